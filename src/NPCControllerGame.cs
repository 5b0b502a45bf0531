using UnityEngine;

/// <summary>
/// The spawner side of an NPC, tagged InvocadorNPC. PresenciaPlayer keeps mainPlayerARango up to
/// date, and the NPC object is shown only while the player is in range.
/// </summary>
public class NPCControllerGame : MonoBehaviour {

	/// <summary>
	/// The NPC shown and hidden (usually a child). Empty leaves every NPC as it is.
	/// </summary>
	public GameObject npc;

	[HideInInspector]
	public bool mainPlayerARango;

	void Update () {
		if (npc != null && npc.activeSelf != mainPlayerARango) {
			npc.SetActive(mainPlayerARango);
		}
	}
}
