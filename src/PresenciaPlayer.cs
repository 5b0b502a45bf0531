/*
 * Tells nearby objects whether the player is in range, using this object's trigger collider: enemy
 * spawners and NPC controllers get their range flag set, and "ioc" objects are shown or hidden.
 * Enter and stay report in range, exit reports out of range.
 */
using UnityEngine;


public class PresenciaPlayer : MonoBehaviour
{
    private NPCControllerGame otherNPCController;
    private InvocarEnemigo invocarEnemigo;

    private void OnTriggerEnter(Collider otherCollider)
    {
        ControlCollisionInvocadores(otherCollider, true, 0);
    }

    private void OnTriggerStay(Collider otherCollider)
    {
        ControlCollisionInvocadores(otherCollider, true, 1);
    }

    private void OnTriggerExit(Collider otherCollider)
    {
        ControlCollisionInvocadores(otherCollider, false, 2);
    }


    private void ControlCollisionInvocadores(Collider otherCollider, bool mainPlayerARango, int action)
    {
        // Nothing is done until the level has finished loading, so early trigger events are
        // dropped.
        if (LoadingScreen.levelLeidoCorrectamente)
        {
            if (!Application.loadedLevelName.Contains("PVE") && otherCollider.gameObject.tag == "InvocadorEnemigos")
            {
                invocarEnemigo = otherCollider.gameObject.GetComponent<InvocarEnemigo>();
                // A disabled spawner is enabled and started on this pass without setting its range
                // flag. The flag is set on a later call, such as the next OnTriggerStay.
                if (invocarEnemigo.enabled)
                {
                    invocarEnemigo.mainPlayerARango = mainPlayerARango;
                }
                else
                {
                    invocarEnemigo.enabled = true;
                    invocarEnemigo.LateStart();
                }
            }
            if (otherCollider.gameObject.tag == "InvocadorNPC")
            {
                otherNPCController = otherCollider.gameObject.GetComponent<NPCControllerGame>();
                otherNPCController.mainPlayerARango = mainPlayerARango;
            }
            // An "ioc" object's mesh is visible only while the player is in range.
            if (otherCollider.gameObject.tag == "ioc")
            {
                if (mainPlayerARango)
                {
                    otherCollider.gameObject.GetComponent<MeshRenderer>().enabled = true;
                }
                else
                {
                    otherCollider.gameObject.GetComponent<MeshRenderer>().enabled = false;
                }
            }
        }
    }
}
