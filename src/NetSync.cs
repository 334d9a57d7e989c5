using UnityEngine;

/// <summary>
/// Keeps a networked object in step: the owner sends its position, and on other clients the object
/// moves towards the last position received.
/// </summary>
public class NetSync : Photon.MonoBehaviour {

	public Vector3 correctPlayerPos;
	float smoothing = 10f;

	void Start(){
		correctPlayerPos = transform.position;
	}

	void Update(){
		if(!photonView.isMine){
			transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * smoothing);
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if(stream.isWriting){
			stream.SendNext(transform.position);
		}else{
			correctPlayerPos = (Vector3)stream.ReceiveNext();
		}
	}
}
