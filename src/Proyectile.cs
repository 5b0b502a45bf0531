/*
 * Moves a spawned projectile toward objetivo each frame, and destroys it with an impact effect
 * once it is within 0.5 units. Online, Start recovers the target from the PhotonView ID at index 6
 * of the instantiation data; offline, the spawner sets objetivo. Start raises the projectile by
 * alturaProyectil, and Update raises the target by the same amount for the range test and
 * movement, then lowers it back. Online, the owner destroys it through PhotonNetwork, and other
 * copies use a plain Destroy.
 */
using UnityEngine;

public class Proyectile : Photon.MonoBehaviour {
	
	public float speedMove;

	[HideInInspector]
	public GameObject objetivo;
	public GameObject impactEffect;
	float meleeExplosion = 0.5f;
	public float alturaProyectil = 1f;
	void Start () {
		if(GameLogic.connected){
			object[] instantiationData = this.gameObject.GetPhotonView().instantiationData;
			// Index 6 is the target view ID that the spawner writes into its data array.
			objetivo = PhotonView.Find((int)instantiationData[6]).gameObject;
		}

		transform.position = new Vector3(transform.position.x, transform.position.y + alturaProyectil, transform.position.z);
	}

	void Update () {
		try{

			// Destroy takes effect at the end of the frame, so the code below still runs on this
			// frame.
			if(objetivo == null){
				ErrorDestroy();
			}

		}catch{
			ErrorDestroy();
		}

		try {
			// Lifts the target so the projectile aims at a point alturaProyectil above it. The
			// matching line at the end of the block restores it.
			objetivo.transform.position = new Vector3(objetivo.transform.position.x, objetivo.transform.position.y + alturaProyectil, objetivo.transform.position.z);
			if(IsInMeleeRangeOf(objetivo.transform)){
				
				if(GameLogic.connected && photonView.isMine){
					InvocarImpacto();
					PhotonNetwork.Destroy(gameObject);			
				}else{
					InvocarImpacto();
					Destroy(gameObject);	
				} // BEST OPTION FOR ENEMY MELEE PROYECTILE
				
			}else{	
				RotateTowards(objetivo.transform);
				MoveTowards(objetivo.transform);
			}
			objetivo.transform.position = new Vector3(objetivo.transform.position.x, objetivo.transform.position.y - alturaProyectil, objetivo.transform.position.z);	
		} catch{
			Debug.LogWarning("Error en el Proyectil, sin mucha importancia si no se repite mas de 1 vez");
		}
	}

	void ErrorDestroy(){
		if(GameLogic.connected && photonView.isMine){
			PhotonNetwork.Destroy(gameObject);	
		}else{
			Destroy(gameObject);
		}
	}

	void InvocarImpacto(){
		if(impactEffect != null){
			// Online, only the owner spawns the networked impact, which reaches every client.
			if(GameLogic.connected){
				if(photonView.isMine) PhotonNetwork.Instantiate(impactEffect.name, transform.position, transform.rotation, 0);
			}else{
				Instantiate(impactEffect, transform.position, transform.rotation);
			}
		}
	}

	public bool IsInMeleeRangeOf(Transform target){
		float distance = Vector3.Distance(transform.position, target.position);
		bool enRangos = false;
		// The comparison is strict, so exactly 0.5 units still moves on.
		if (distance < meleeExplosion){
			enRangos = true;
		}
		return enRangos;
	}

	private void MoveTowards(Transform target){
		// After LookAt, moves along the local forward axis at speedMove units per second.
		this.GetComponent<Rigidbody>().transform.Translate(Vector3.forward*Time.deltaTime*speedMove);
	}

	private void RotateTowards(Transform target)
	{
		transform.LookAt(target);
	}




	/// <summary>
	/// Empty body, so nothing is written to or read from the stream.
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}
}
