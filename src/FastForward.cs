/*
 * Holds the living player's AdditionalSpeed at 20 while it stays in this trigger.
 */
using UnityEngine;

public class FastForward : MonoBehaviour {

  private void OnTriggerStay(Collider collider) {
    if (collider.tag == "Player" && !Stats.instance.isDead)
    {
      Movement.instance.AdditionalSpeed = 20f;
    }
  }

}
