/*
 * A spinning pickup that, when the Player touches it while alive, adds one revive to the saved
 * total (taking 3 as the total when none is stored) and counts a pickup in Stats; it hides itself
 * either way.
 */
using UnityEngine;

public class Revive : MonoBehaviour {
    public float rotationSpeed;
    public Transform revive;
    
	void Update () {
        revive.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        // The pickup vanishes once the player is dead.
        if (Stats.instance.isDead) gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            if (!Stats.instance.isDead)
            {
                PlayerPrefs.SetInt("revivesTotal", PlayerPrefs.GetInt("revivesTotal", 3) + 1);
                Stats.instance.counters[Stats.CounterType.Pickup]++;
            }
            gameObject.SetActive(false);
        }
    }
}
