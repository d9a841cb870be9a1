/*
 * A spinning pickup that starts the score multiplier through PickUps when the Player touches it
 * while alive, and hides itself on that touch whether or not the player was alive.
 */
using UnityEngine;

public class ScoreMulti : MonoBehaviour {
    public float rotationSpeed;
    public Transform scoreMulti;
    
	void Update () {
        scoreMulti.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        // The pickup vanishes once the player is dead.
        if (Stats.instance.isDead) gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            if (!Stats.instance.isDead)
            {
                PickUps.instance.ScoreMultiStart();
            }
            gameObject.SetActive(false);
        }
    }
}
