/*
 * Spins a pickup that, when the player touches it alive, starts a random timed power-up and hides
 * itself; it also hides once the player dies.
 */
using UnityEngine;

public class RandomBoost : MonoBehaviour {
    public float rotationSpeed;
    public Transform randomBoost;
    
	void Update () {
        randomBoost.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        if (Stats.instance.isDead) gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            if (!Stats.instance.isDead)
            {
                // One of the three timed power-ups, drawn at random.
                int draw = Random.Range(0, 3);
                if (draw == 0) PickUps.instance.MagnetStart();
                else if (draw == 1) PickUps.instance.CoinMultiStart();
                else PickUps.instance.ScoreMultiStart();
            }
            // Runs on any player touch, so a touch after death also removes it without granting
            // anything.
            gameObject.SetActive(false);
        }
    }
}
