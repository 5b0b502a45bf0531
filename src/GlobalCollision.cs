/*
 * Keeps a single GlobalCollision reachable through instance and stores an inspector-set table of
 * Colisiones entries. Each entry names an object, the contact phases it reacts to, and settings
 * for effects, damage, healing and a method to call.
 */
using UnityEngine;
using System;

public class GlobalCollision : MonoBehaviour {
    public static GlobalCollision instance;
    /// <summary>
    /// The first instance is kept. Any later one destroys its whole GameObject, not only this
    /// component.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this.gameObject.GetComponent<GlobalCollision>();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    [Serializable]
    public class Colisiones
    {
        public string nObjetoColision = string.Empty;
        /// <summary>
        /// Values combine the enter, stay and exit phases, and all covers the three together.
        /// </summary>
        public enum TipoColision
        {
            enter,
            stay,
            exit,
            enterStay,
            enterExit,
            stayExit,
            all
        }
        public TipoColision tipoColision;

        public bool habilidadCollision;

        public int effect = -1;

        public int effectNumberBeneficioso = -1;
        public enum GeneradorHabilidad
        {
            heroe,
            enemigo
        }
        

        public float potAtaque = 1.0f;
        public float potHechizos = 1.0f;
        public float potCritico = 1.0f;
        //Tiempo en segundos en el que se ejecuta el efecto
        public float tiempoEntreEfecto;

        public string callMethod = string.Empty;
        public bool generateDamage;
        public bool generateHealing;
        public CharSpec.Habilidades.DamageTypes damageType;
        public bool ignoreArmor;
        public bool habilidadBeneficiosa;

        public GeneradorHabilidad generadorHabilidad;
    }

    public Colisiones[] colisiones;
}
