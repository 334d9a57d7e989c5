/*
 * Kills a player that stays inside this trigger, but only on the client whose PhotonView owns that
 * player.
 */
using UnityEngine;

public class LaserTrigger : MonoBehaviour {

  private void OnTriggerStay(Collider other) {
    if(other.tag == "Player" && other.GetComponent<PhotonView>().isMine) {
      other.GetComponent<PlayerScript>().kill();
    }
  }

}
