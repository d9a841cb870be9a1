/*
 * Reacts when the player's trigger touches an object tagged Bot or Obstacle, after a crash sound
 * at a random pitch. With nitro or headstart active, the object is thrown or hidden, nitro ends
 * and a smash counter in PlayerPrefs advances. Otherwise a glancing side contact bumps the player
 * sideways and tosses the object, while a frontal hit either replays the tutorial step or kills
 * the player. Death turns the player into a free physics body flung by random force and torque,
 * raises GameEvents.PlayerDeath and shows the revive popup two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeathCollision : MonoBehaviour {
  public AudioSource crashSound;
  public GameObject revivePopup;
  public Vector3 maxForce, maxTorque;
  public List<AudioSource> hornSounds;

  private Vector3 extents;

  void Start () {
    // Half-size of the player's own collider, cached once; its z decides whether a contact counts
    // as a side scrape or a frontal hit.
    extents = GetComponent<Collider>().bounds.extents;
  }

  void OnTriggerEnter(Collider collider) {
    if (Stats.instance.isDead)
      return;
    if (collider.tag == "Bot" || collider.tag == "Obstacle") {
      
      Rigidbody obstacle = collider.transform.gameObject.GetComponent<Rigidbody>();
      
      crashSound.pitch = Random.Range(0.7f, 1.3f);
      crashSound.Play();

      // Nitro or headstart makes the player smash through the object instead of being hurt.
      if (PickUps.instance.IsNitroActive() || Movement.instance.HeadstartTime > 0f)
      {
        if (obstacle != null)
        {
          Vector3 force = 15000.0f * Vector3.up + 15000.0f * Vector3.forward;
          Vector3 torque = Random.Range(10000.0f, 20000.0f) * Vector3.right + Random.Range(-100.0f, 100.0f) * Vector3.forward;
          obstacle.isKinematic = false;
          obstacle.AddForce(force);
          obstacle.AddTorque(torque);
        }
        else
        {
          collider.transform.gameObject.SetActive(false);
        }

        collider.tag = "Untagged";
        PickUps.instance.NitroEnd();
        PlayerInit.instance.destroyParticle.Play();
        int nb = PlayerPrefs.GetInt("smashNumber", 0);
        // The counter stops at 50, and the achievement fires only on the step to 50: a stored 49
        // becomes 50, calls check(3) and is saved, while later reads of 50 skip the whole block.
        if (nb < 50)
        {
          nb++;
          if (nb == 50)
          {
            AchievementsManager.instance.check(3);
          }
          PlayerPrefs.SetInt("smashNumber", nb);
        }
      }
      else{
        float distX = collider.transform.position.x - transform.position.x;
        float distXAbs = Mathf.Abs(distX);
        // A positive distX means the object is to the player's right. A side contact needs the
        // centres further apart in x than the object's half-width, and the point 0.3 of the
        // player's half-length ahead of its centre must already be past the object's rear face; if
        // either test fails, the hit is handled as frontal below.
        if (distXAbs > collider.bounds.extents.x) {
          //uderzenie bokiem
          if (transform.position.z + 0.3f * extents.z > collider.transform.position.z - collider.bounds.extents.z) {
            //kolizja poboczna
            Vector3 torque = Random.Range(1000.0f, 100000.0f) * Vector3.up;
            // An object on the right pushes the player left; one on the left pushes it right, and
            // the object's spin is reversed.
            if (distX > 0.0f) {
              //zahaczylismy go bokiem po prawej
              Controls.instance.BumpLeft();
            } else {
              //zahaczyl nas bokiem po lewej
              Controls.instance.BumpRight();
              torque = -torque;
            }
            if (transform.position.x > - 1f) {
              if (transform.position.x < 1f) {
                Stats.instance.counters[Stats.CounterType.TakeDown]++;
              }
            }
            if (obstacle != null){
              obstacle.isKinematic = false;
              obstacle.AddForce(1000f*Vector3.up);
              obstacle.AddTorque(torque);
            }
            if(hornSounds.Count>0 && collider.tag=="Bot"){
              hornSounds[Random.Range(0,hornSounds.Count)].Play();
            }
            collider.tag = "Untagged";
            return;
          }
        }

        // During the tutorial a frontal hit clears nearby obstacles and replays the step instead
        // of killing the player.
        if(Enemies.instance.TutorialStep>-1){
          Enemies.instance.RepeatTutorial();
        } else {
          Death(collider);
        }
      }
     }
  }

  private void Death(Collider collider){
    PlayerInit.instance.Death();
    HUDControls.instance.ShowControls(false);
    Stats.instance.counters[Stats.CounterType.Die]++;
    Stats.instance.isDead = true;

    GetComponent<Controls>().enabled = false;
    GetComponent<Movement>().enabled = false;

    Vector3 force = new Vector3();
    force.y = Mathf.Abs(Random.Range(maxForce.y/2.0f, maxForce.y));
    float distX = transform.position.x - collider.transform.position.x;
    Vector3 torque = new Vector3();
    torque.x = Random.Range(-maxTorque.x, maxTorque.x);
    torque.z = Random.Range(-maxTorque.z, maxTorque.z);
    // This distX has the opposite sign to the one in the trigger: it is positive when the player
    // is right of the object. Within ±0.1 there is no sideways push and the player is thrown along
    // -z instead; for example, player x 0.05 against object x 0 gives 0.05.
    if (distX > 0.1f){
      force.x = -Random.Range(maxForce.x/2.0f, maxForce.x);
      torque.y = -Random.Range(maxTorque.y/2.0f, maxTorque.y);
    } else if (distX < -0.1f) {
      force.x = Random.Range(maxForce.x/2.0f, maxForce.x);
      torque.y = Random.Range(maxTorque.y/2.0f, maxTorque.y);
    }else{
      force.z = -Mathf.Abs(Random.Range(maxForce.z/2.0f, maxForce.z));
    }
    
    Rigidbody rb = GetComponent<Rigidbody>();
    rb.isKinematic = false;
    rb.AddForce(force);
    rb.AddTorque(torque);
    GetComponent<Collider>().isTrigger = false;

    if (Movement.instance.headstartParticle.isPlaying)
    {
      Movement.instance.headstartParticle.Stop();
    }

    GameEvents.OnPlayerDeath();

    Invoke("RevivePopup", 2f);
    enabled = false;
  }

  private void RevivePopup() {
    NGUITools.SetActive(revivePopup, true);
  }
}
