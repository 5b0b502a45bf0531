/*
 * Holds the inspector-set list of effect templates, clones them into a character's slots and sends
 * effect requests to a target. Effects describes one effect: its visuals, camera effect, duration
 * and a list of EffectControl entries, each changing one CharSpec stat once or on a period.
 * GenerarEfecto routes a request through a Photon RPC when connected, or straight to the target's
 * CharEffects when offline. Start loads each template's image from its atlas in a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class EffectsControl : MonoBehaviour {

    public Effects[] effects;

    [Serializable]
    public class Effects
    {
        public string name = string.Empty;
        public string description = string.Empty;
        public string atlasName = string.Empty;
        public string imageName = string.Empty;
        /// <summary>
        /// Filled at startup by ControlEffectsImage from atlasName and imageName.
        /// </summary>
        [HideInInspector]
        public Texture2D image;

        public enum emisoresEfecto
        {
            beneficio,
            perjuicio
        }
        public emisoresEfecto emisorEfecto;

        [Serializable]
        public class EffectControl
        {

            public string name = string.Empty;

            public enum charSpec
            {
                vidaTotal,
                vidaActual,
                damage,
                poderHechizos,
                armadura,
                defensaMagica,
                golpeCritico,
                mana,
                energia,
                lifesteal,
                esquivar,
                velocidadAtaque,
                velocidadMovimiento,
                pararMovimiento,
                silenciar,
                furia,
                escudoActual,
                regVida,
                regMana,
                regEnergia
            };

            public charSpec specAfectado;
            /// <summary>
            /// efectoUnico entries are applied once by BasicEffect. Other entries are applied on
            /// matching ticks of ControlEfecto.
            /// </summary>
            public bool efectoUnico = false;
            /// <summary>
            /// Only read for one-shot entries, where it skips the undo when the duration ends.
            /// </summary>
            public bool effectForEver = false;

            public enum EffectType
            {
                aumentar,
                reducir
            }
            /// <summary>
            /// reducir negates the value before it is applied.
            /// </summary>
            public EffectType effectType;
            public CharSpec.Habilidades.DamageTypes damageType;
            /// <summary>
            /// The fraction of the caster's ataque or poderHechizos that is added to the value,
            /// chosen by damageType.
            /// </summary>
            public float porcentajeExtra;
            public bool ignoreArmor;
            public float valorEfecto = 0.0f;
            public float valorPorNivel=0.0f;
            /// <summary>
            /// The number of ticks between periodic applications, which must be nonzero for
            /// periodic entries.
            /// </summary>
            public int tiempoEntreEfecto;
        }

        
        public EffectControl[] effectsControl;

        //Ataque del jugador que ha generado el efecto, ataque del enemigo atacado
        [HideInInspector]
        public float ataque;
        //PoderHechizos del jugador que ha generado el efecto, d el enemigo atacado.
        [HideInInspector]
        public float poderHechizos;
        //Golpe critico del jugador que ha generado el efecto.
        [HideInInspector]
        public float golpeCritico;
        [HideInInspector]
        public int nivelJugador=1;

        public GameObject efectoVisual;
        public string efectoCamara;

        public float duracionEfecto;
        /// <summary>
        /// activado marks a running slot, and ejecutado marks that its coroutine has started.
        /// </summary>
        [HideInInspector]
        public bool activado;
        [HideInInspector]
        public bool ejecutado;
    }

    /// <summary>
    /// Builds a new Effects from the template's descriptive and timing fields. effectsControl is
    /// the template's own array, not a copy, and the caster stats stay at their defaults for the
    /// caller to set.
    /// </summary>
    public Effects Clone(Effects efectoClonar)
    {
        Effects clonedEffect = new Effects();
        clonedEffect.name = efectoClonar.name;
        clonedEffect.effectsControl = efectoClonar.effectsControl;
        clonedEffect.description = efectoClonar.description;
        clonedEffect.image = efectoClonar.image;
        clonedEffect.emisorEfecto = efectoClonar.emisorEfecto;
        clonedEffect.effectsControl = efectoClonar.effectsControl;
        clonedEffect.duracionEfecto = efectoClonar.duracionEfecto;
        clonedEffect.activado = efectoClonar.activado;
        clonedEffect.ejecutado = efectoClonar.ejecutado;
        clonedEffect.efectoVisual = efectoClonar.efectoVisual;
        clonedEffect.efectoCamara = efectoClonar.efectoCamara;
        return clonedEffect;
    }

    //Generar efecto manda una string co toda la informacion del efecto.
    public void GenerarEfecto(GameObject objetivo,int efecto, float ataque, float poderHechizos, float golpeCritico)
    {
        if (GameLogic.connected)
        {
            // Fields are joined with '-' in the order effect index, local player level, ataque,
            // poderHechizos, golpeCritico. The RPC then runs on every client.
            string stringGeneradora = efecto + "-" + PlayerController.instance.GetPlayerLevel() +"-"+ ataque +"-"+ poderHechizos+"-"+golpeCritico;
            objetivo.GetComponent<PhotonView>().RPC("GenerarEfecto", PhotonTargets.All, new object[] { stringGeneradora});
        }
        else
        {
            // Offline, the template at index efecto goes straight to the CharEffects on the
            // target's mainPlayer.
            objetivo.GetComponent<CharInvo>().mainPlayer.GetComponent<CharEffects>().GenerarEfecto(effects[efecto], PlayerController.instance.GetPlayerLevel(), ataque, poderHechizos, golpeCritico);
        }
    }
	void Start () {
        StartCoroutine(ControlEffectsImage());

	}

    /// <summary>
    /// Loads one texture per template with a 0.1 second wait after each, so 20 templates take about
    /// 2 seconds. A failed lookup is logged and leaves image unset.
    /// </summary>
    IEnumerator ControlEffectsImage()
    {
        for (int i = 0; i < effects.Length; i++)
        {
            if (effects[i].atlasName != string.Empty)
            {
                try
                {
                    effects[i].image = TPackManager.getAtlas(effects[i].atlasName).getUnityTexture(effects[i].imageName);
                }
                catch
                {
                    Debug.LogWarning("La imagen del efecto con nombre " + effects[i].name + " no se ha procesado correctamente");
                }
            }
            yield return StartCoroutine(HerramientasSistema.instance.WaitForRealSeconds(0.1f));
        }
    }
}
