using UnityEngine;

/// <summary>
/// Route events of a roaming NPC (children of NPCS_Dinamicos). Options enables it together with
/// the NPC's navMove and NavMeshAgent on quality levels above 1, and disables it when the routes
/// stop.
/// </summary>
public class NPCPatchEvents : MonoBehaviour {
}
