/*
 * A spinning pickup that starts the coin multiplier when the living player touches it. It
 * deactivates on touch, or as soon as the player is dead.
 */
using UnityEngine;

public class CoinMulti : MonoBehaviour {
    public float rotationSpeed;
    public Transform coinMulti;
    
	void Update () {
        coinMulti.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        if (Stats.instance.isDead) gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            if (!Stats.instance.isDead)
            {
                PickUps.instance.CoinMultiStart();
            }
            gameObject.SetActive(false);
        }
    }
}
