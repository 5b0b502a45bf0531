/*
 * Holds a character's timed effects in a table of 24 slots and applies them to the sibling
 * CharSpec. GenerarEfecto copies a template from EffectsControl into a slot with fresh
 * ControlEfectos. Update then starts ControlEfecto for the slot once it is activated, but only
 * offline or on the owning client. ControlEfecto spawns visuals and camera effects, starts a
 * BasicEffect coroutine for each one-shot entry, and applies periodic entries on each tick until
 * the duration runs out. Both paths compute strength with AplicarPoderExtra and write stats with
 * AplicarEfecto, and the EliminarEfecto overloads deactivate a slot and stop its coroutine.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CharEffects : MonoBehaviour {
    /// <summary>
    /// One counter per character. Each stun takes the next value as its ticket, and only the stun
    /// holding the latest ticket may clear pararMovimiento when it expires.
    /// </summary>
    private int stunMasReciente= 0;
    /// <summary>
    /// Taken from the parent object. Its playerEsencial flag and m_PhotonView ownership decide
    /// whether coroutines and camera effects run on this client.
    /// </summary>
    CharInvo charInvo;
    CharSpec charSpec;
    /// <summary>
    /// Assigned in Start only when charInvo.playerEsencial is set, and used only under that same
    /// check in ControlEfecto.
    /// </summary>
    EffectsCamera effectsCamera;

    /// <summary>
    /// Found by object name in Start. It supplies Clone and the template list that
    /// EliminarEfecto(int, bool) indexes.
    /// </summary>
    EffectsControl effectsControl;

    /// <summary>
    /// Per-slot run state kept parallel to effects. On the owner, duracionActual counts whole
    /// ticks, one per loop pass; on other clients it counts seconds through deltaTime. hilo holds
    /// the ControlEfecto coroutine so that EliminarEfecto can stop it, and it is set only offline
    /// or on the owner.
    /// </summary>
    [System.Serializable]
    public class ControlEfectos
    {
        public float duracionActual;
        public int numEfectosRealizados;
        public Coroutine hilo;
    }
    [HideInInspector]
    public ControlEfectos[] controlEfectos;
    /// <summary>
    /// Uses the same index as controlEfectos. A null entry is a free slot, and an entry whose
    /// activado is false can also be reused.
    /// </summary>
    [HideInInspector]
    public EffectsControl.Effects[] effects = new EffectsControl.Effects[24];

    void Start() {
        charSpec= GetComponent<CharSpec>();
        effectsControl=GameObject.Find("ControlEfectos").GetComponent<EffectsControl>();
        charInvo = transform.parent.gameObject.GetComponent<CharInvo>();
        if(charInvo.playerEsencial)
        {
            effectsCamera = GameObject.Find("Camera").transform.FindChild("EffectsCamera").GetComponent<EffectsCamera>();
        }
        // Start replaces both arrays and discards anything already in them. Before Start,
        // controlEfectos is null, so GenerarEfecto needs Start to have run first.
        effects = new EffectsControl.Effects[24];
        controlEfectos = new ControlEfectos[effects.Length];
    }
    void Update() {

        for (int i = 0; i < effects.Length; i++)
        {
            if (effects[i] != null)
            {
                if (controlEfectos[i] != null)
                {
                    // A slot is removed once elapsed time passes duracionEfecto. With
                    // duracionEfecto 5, the owner removes it when duracionActual reaches 6, and
                    // other clients remove it once the count passes 5.0. The counter is not reset
                    // here, so this branch repeats every frame until the slot is reused.
                    if (effects[i].duracionEfecto - controlEfectos[i].duracionActual < 0 ){
                        EliminarEfecto(i);
                    }
                    else if (effects[i].activado && !effects[i].ejecutado)
                    {
                        // Only the offline game or the owning client runs the coroutine, and
                        // setting ejecutado keeps it from starting twice.
                        if(!GameLogic.connected || charInvo.m_PhotonView.isMine)
                        {
                            controlEfectos[i].hilo = StartCoroutine(ControlEfecto(i));
                            effects[i].ejecutado = true;
                        }
                        else
                        {
                            // Other clients never set ejecutado, so each frame they only add
                            // seconds until the removal branch above deactivates the effect.
                            controlEfectos[i].duracionActual += 1 * Time.deltaTime;
                        }
                        
                    }
                }
                else
                {
                    // A slot that gained an effect without run state gets it here, and the effect
                    // is handled from the next frame on.
                    controlEfectos[i] = new ControlEfectos();
                }
            }
        }
    }

    public void GenerarEfecto(EffectsControl.Effects efecto, int nivelJugador, float ataque, float poderHechizos, float golpeCritico)
    {
        int huecoLibre = -1;
        // Scans every slot and keeps the last one that is empty or inactive. With slots 3 and 10
        // free, the effect goes to slot 10.
        for (int i = 0; i < effects.Length; i++)
        {
            if (effects[i] == null)
            {
                huecoLibre=i;
            }
            else if (effects[i] != null && !effects[i].activado)
            {
                huecoLibre=i;
            }
        }
        if (huecoLibre >= 0)
        {
            // Clone leaves the caster stats and level unset, so they are filled in here. activado
            // and ejecutado come from the template.
            effects[huecoLibre] = effectsControl.Clone(efecto);
            effects[huecoLibre].nivelJugador = nivelJugador;
            effects[huecoLibre].ataque = ataque;
            effects[huecoLibre].poderHechizos = poderHechizos;
            effects[huecoLibre].golpeCritico = golpeCritico;
            // New run state restarts duracionActual at 0 and drops the coroutine handle of any
            // earlier occupant.
            controlEfectos[huecoLibre] = new ControlEfectos();
            huecoLibre++;
        }
        else
        {
            // When all 24 slots are active, the effect is dropped and only a warning is logged.
            Debug.LogWarning("Hay mas de " + effects.Length + " efectos activados");
        }
    }

    public void EliminarEfecto(int numeroEfecto)
    {
        // Deactivation happens on every client, but only the side that started hilo stops it.
        effects[numeroEfecto].activado = false;
        if(!GameLogic.connected || charInvo.m_PhotonView.isMine)
        {
            // Any exception from StopCoroutine is caught and logged, so the caller, including
            // Update's loop, keeps going.
            try
            {
                StopCoroutine(controlEfectos[numeroEfecto].hilo);
            }
            catch
            {
                Debug.LogError("Error al eliminar un efecto desde su hilo");
            }
        }
    }

    /// <summary>
    /// Stops only the first running slot with this name. One-shot BasicEffect coroutines run apart
    /// from hilo, so their revert still happens after the full duration.
    /// </summary>
    public void EliminarEfecto(string nombreEfecto)
    {
        for (int i = 0; i < effects.Length; i++)
        {
            if (effects[i] != null && effects[i].activado && effects[i].name == nombreEfecto)
            {
                effects[i].activado = false;
                StopCoroutine(controlEfectos[i].hilo);
                break;
            }
        }
    }
    /// <summary>
    /// idEfecto indexes the template list in EffectsControl. The running slot is matched by the
    /// template's name.
    /// </summary>
    public void EliminarEfecto(int idEfecto, bool efectoDeEffectsControl)
    {
        for (int i = 0; i < effects.Length; i++)
        {
            
            // Only the first active slot with a matching name is stopped, and other copies of the
            // same effect keep running.
            if (effects[i] != null && effects[i].activado && effects[i].name == effectsControl.effects[idEfecto].name)
            {
                effects[i].activado = false;
                StopCoroutine(controlEfectos[i].hilo);
                break;
            }
        }
    }

    /// <summary>
    /// Runs one slot's effect offline or on the owner. idEfecto is a slot index into effects and
    /// controlEfectos, not a template index.
    /// </summary>
    IEnumerator ControlEfecto(int idEfecto)
    {
        if(effects[idEfecto].efectoVisual != null)
        {
            GameObject efectoInvocado;
            if (GameLogic.connected)
            {
                // The instantiation data carries the parent's PhotonView viewID and the visual's
                // name joined with the local player level, so every networked copy receives them.
                object[] data = new object[2];
                data[0] = transform.parent.GetComponent<PhotonView>().viewID;
                data[1] = effects[idEfecto].efectoVisual.name + "-" + PlayerController.instance.GetPlayerLevel();
                efectoInvocado = PhotonNetwork.Instantiate(effects[idEfecto].efectoVisual.name,transform.position,transform.rotation, 0, data);
            }
            else
            {
                efectoInvocado = (GameObject)Instantiate(effects[idEfecto].efectoVisual, transform.position, transform.rotation);
            }
            // Parenting makes the visual follow the character.
            efectoInvocado.transform.parent = transform;
        }
        //Activamos el efecto en la cámara
        if(effects[idEfecto].efectoCamara != string.Empty && charInvo.playerEsencial)
        {
            //Comprobamos que estamos en multijugador y que el jugador conectado es mio.
            if ((GameLogic.connected && charInvo.m_PhotonView.isMine) || !GameLogic.connected)
            {
                // The camera effect lasts for the whole duracionEfecto.
                effectsCamera.ActivarEfecto(effects[idEfecto].efectoCamara,effects[idEfecto].duracionEfecto,false);
            }
        }

        //CODIGO REFERENTE A LOS EFECTOS
        for (int i = 0; i < effects[idEfecto].effectsControl.Length; i++)
        {
            // Each one-shot entry runs in its own BasicEffect coroutine, applied at once and
            // undone after duracionEfecto.
            if (effects[idEfecto].effectsControl[i].efectoUnico)
            {
                StartCoroutine(BasicEffect(effects[idEfecto].duracionEfecto,
                                                effects[idEfecto].effectsControl[i],
                                                effects[idEfecto].nivelJugador,
                                                effects[idEfecto].ataque,
                                                effects[idEfecto].poderHechizos,
                                                effects[idEfecto].golpeCritico
                                                ));
            }
        }

        // The loop runs with duracionActual at 0, 1, up to duracionEfecto, so duracionEfecto 5
        // gives six passes.
        while (controlEfectos[idEfecto].duracionActual <= effects[idEfecto].duracionEfecto)
        {

            // A periodic entry fires when the whole tick count is a multiple of tiempoEntreEfecto,
            // so a value of 2 fires at ticks 0, 2 and 4. tiempoEntreEfecto must be nonzero for
            // periodic entries, because integer modulo by zero throws DivideByZeroException.
            for (int i = 0; i < effects[idEfecto].effectsControl.Length; i++)
            {
                //Logica de multiples efectos (vida por segundo, mana por segundo,quemaduras, ralentizacion...)
                if (!effects[idEfecto].effectsControl[i].efectoUnico && (int)controlEfectos[idEfecto].duracionActual%effects[idEfecto].effectsControl[i].tiempoEntreEfecto == 0)
                {
                    float valorEfecto=1;
                    //Comprobamos si es una reduccion
                    if (effects[idEfecto].effectsControl[i].effectType == EffectsControl.Effects.EffectControl.EffectType.reducir)
                    {
                        valorEfecto = -1;
                    }
                    // Strength is recomputed each tick from the stored caster stats and level. For
                    // example, valorEfecto 10, valorPorNivel 2 and level 3 give 16 before
                    // AplicarPoderExtra.
                    float poderEfectoFinal = AplicarPoderExtra(
                                        effects[idEfecto].effectsControl[i].valorEfecto + effects[idEfecto].effectsControl[i].valorPorNivel * effects[idEfecto].nivelJugador,
                                        effects[idEfecto].effectsControl[i].damageType,
                                        effects[idEfecto].ataque,
                                        effects[idEfecto].poderHechizos,
                                        effects[idEfecto].effectsControl[i].porcentajeExtra);

                    // Ticks pass primerEfecto false, so a periodic pararMovimiento or silenciar
                    // entry clears its flag. Other specs just add the value.
                    AplicarEfecto(poderEfectoFinal,
                                  valorEfecto,
                                  effects[idEfecto].effectsControl[i],
                                  effects[idEfecto].nivelJugador,
                                  false, 
                                  effects[idEfecto].ataque,
                                  effects[idEfecto].poderHechizos,
                                  effects[idEfecto].golpeCritico);
                }
            }
            //Realizamos una espera de 1 segundo
            controlEfectos[idEfecto].duracionActual++;
            // The tick counter advances before the wait, so Update can see the new value while the
            // wait runs.
            yield return StartCoroutine(HerramientasSistema.instance.WaitForRealSeconds(1.0f));
        }
        StopCoroutine(controlEfectos[idEfecto].hilo);
        effects[idEfecto].activado = false;
    }

  

    /// <summary>
    /// Applies a one-shot entry once. After duracionEfecto it applies the same computed value with
    /// the opposite sign to undo it, unless effectForEver is set.
    /// </summary>
    IEnumerator BasicEffect(float duracionEfecto, EffectsControl.Effects.EffectControl effectAplied, int nivelJugador, float ataque, float poderHechizos, float golpeCritico )
    {
        float valorEfecto=1;
        int thisStun=0;

        if(effectAplied.specAfectado == EffectsControl.Effects.EffectControl.charSpec.pararMovimiento)
        {
            // Each stun takes a ticket when it starts.
            stunMasReciente++;
            thisStun = stunMasReciente;
        }

        //Comprobamos si es una reduccion
        if (effectAplied.effectType == EffectsControl.Effects.EffectControl.EffectType.reducir)
        {
            valorEfecto = -1;
        }
        // The value is computed once, so the undo uses the same number even if the caster's stats
        // change in between.
        float poderEfectoFinal = AplicarPoderExtra(effectAplied.valorEfecto + effectAplied.valorPorNivel * nivelJugador,effectAplied.damageType, ataque, poderHechizos, effectAplied.porcentajeExtra);
        AplicarEfecto(poderEfectoFinal, valorEfecto, effectAplied, nivelJugador, true,ataque,poderHechizos,golpeCritico);

        if (!effectAplied.effectForEver)
        {
            yield return new WaitForSeconds(duracionEfecto);
            // For example, stun A gets ticket 1 and stun B gets ticket 2. When A ends the counter
            // is 2, so A leaves pararMovimiento set and B clears it later.
            if (effectAplied.specAfectado != EffectsControl.Effects.EffectControl.charSpec.pararMovimiento || stunMasReciente==thisStun)
            {
                AplicarEfecto(poderEfectoFinal,-valorEfecto, effectAplied, nivelJugador, false,ataque,poderHechizos,golpeCritico);
            }
        }
        else
        {
            // Permanent entries are never undone, and this only yields once before the coroutine
            // ends.
            yield return new WaitForSeconds(0);
        }
    
    }

    /// <summary>
    /// Adds poderEfectoFinal times multiplicador (1 or -1) to the CharSpec stat chosen by
    /// specAfectado. The flag specs ignore the value and follow primerEfecto instead.
    /// </summary>
    void AplicarEfecto(float poderEfectoFinal, float multiplicador, EffectsControl.Effects.EffectControl effectAplied, int nivelJugador, bool primerEfecto,float ataque, float poderHechizos,float golpeCritico)
    {
        float poderFinalEfectivo = poderEfectoFinal*multiplicador;
        switch (effectAplied.specAfectado)
        {
            case EffectsControl.Effects.EffectControl.charSpec.vidaTotal:
                charSpec.vidaTotal += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.vidaActual:
                // A loss of current health goes through DamageReceived as a positive amount, along
                // with golpeCritico, damageType and ignoreArmor. A gain is added straight to
                // vidaActual.
                if (poderFinalEfectivo < 0)
                {
                    
                    charSpec.DamageReceived(-poderFinalEfectivo,-poderFinalEfectivo, golpeCritico,effectAplied.damageType,effectAplied.ignoreArmor);
                }
                else
                {
                    charSpec.vidaActual += poderFinalEfectivo;
                }
                break;
            case EffectsControl.Effects.EffectControl.charSpec.damage:
                // The damage spec writes charSpec.ataque.
                charSpec.ataque += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.poderHechizos:
                charSpec.poderHechizos += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.armadura:
                charSpec.armadura += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.escudoActual:
                charSpec.escudoActual += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.defensaMagica:
                charSpec.defensaMagica += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.golpeCritico:
                charSpec.golpeCritico += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.mana:
                // The mana, furia and energia specs write manaActual, furiaActual and
                // energiaActual.
                charSpec.manaActual += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.furia:
                charSpec.furiaActual += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.energia:
                charSpec.energiaActual += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.lifesteal:
                charSpec.lifesteal += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.esquivar:
                charSpec.esquivar += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.velocidadAtaque:
                charSpec.velocidadAtaque += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.velocidadMovimiento:
                charSpec.velocidadMovimiento += poderFinalEfectivo;
                break;
            case EffectsControl.Effects.EffectControl.charSpec.pararMovimiento:
                // When primerEfecto is true, as on BasicEffect's first application, the flag is
                // set. Any other call clears it.
                if (primerEfecto)
                {
                    charSpec.pararMovimiento = true;
                }
                else{
                    charSpec.pararMovimiento = false;
                }
                break;
            case EffectsControl.Effects.EffectControl.charSpec.silenciar:
                
                if (primerEfecto)
                {
                    charSpec.silenciado = true;
                }
                else
                {
                    charSpec.silenciado = false;
                }
                break;

            case EffectsControl.Effects.EffectControl.charSpec.regVida:
                charSpec.regVida += poderFinalEfectivo;
                break;

            case EffectsControl.Effects.EffectControl.charSpec.regMana:
                charSpec.regMana += poderFinalEfectivo;
                break;

            case EffectsControl.Effects.EffectControl.charSpec.regEnergia:
                charSpec.regEnergia += poderFinalEfectivo;
                break;
        }
    }

    /// <summary>
    /// Adds porcentajeExtra times the caster stat that matches the damage type: ataque for fisico,
    /// poderHechizos for magico, and the larger of the two for mixto, with ties using
    /// poderHechizos. Any other type returns the input unchanged. For example, 16 with fisico,
    /// porcentajeExtra 0.5 and ataque 40 gives 36.
    /// </summary>
    float AplicarPoderExtra(float poderInicial, CharSpec.Habilidades.DamageTypes damageType, float ataque, float poderHechizos, float porcentajeExtra)
    {
        if (damageType == CharSpec.Habilidades.DamageTypes.fisico)
        {
            poderInicial = poderInicial + (porcentajeExtra * ataque);
        }
        else if (damageType == CharSpec.Habilidades.DamageTypes.magico)
        {
            poderInicial = poderInicial + (porcentajeExtra * poderHechizos);
        }
        else if (damageType == CharSpec.Habilidades.DamageTypes.mixto)
        {
            if (ataque > poderHechizos)
            {
                poderInicial = poderInicial + (porcentajeExtra * ataque);
            }
            else
            {
                poderInicial = poderInicial + (porcentajeExtra * poderHechizos);
            }
        }

        return poderInicial;
    }

}
