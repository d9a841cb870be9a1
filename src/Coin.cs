using UnityEngine;

/// <summary>
/// A spinning coin. While the magnet pickup is active and the coin is less than 15 units ahead of
/// the player, it latches onto the player and keeps flying toward it at 60 units per second. When
/// the player touches it, it scores the coin and plays a sound, then hides itself until Reset
/// restores it.
/// </summary>
public class Coin : MonoBehaviour {
    public float rotationSpeed;
    public Transform coin;

    public AudioSource coinSound;

    private bool magnet;

	void Update () {
        coin.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        if (Stats.instance.isDead) return;

        if (PickUps.instance.IsMagnetActive())
        {
            // Only z is compared, so coins behind the player also qualify.
            if (transform.position.z - PlayerInit.instance.transform.position.z < 15)
            {
                magnet = true;
            }
        }
        if (magnet)
        {
            transform.position = Vector3.MoveTowards(transform.position, PlayerInit.instance.transform.position, 60 * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            if (!Stats.instance.isDead)
            {
                PickUps.instance.GetCoin();
                // The magnet statistic only counts coins collected outside a headstart.
                if (magnet && Movement.instance.HeadstartTime == 0)
                {
                    Stats.instance.counters[Stats.CounterType.CoinsWithMagnet]++;
                }

                coinSound.pitch = PickUps.instance.coinPitch;
                coinSound.Play();
            }
            // Disabling the collider blocks a second trigger, and disabling this script stops the
            // spin and the magnet pull.
            coin.gameObject.SetActive(false);
            GetComponent<Collider>().enabled = false;
            enabled = false;
        }
    }

    void Reset(){
        coin.localRotation = Quaternion.identity;
        if(!coin.gameObject.activeSelf){
            coin.gameObject.SetActive(true);
        }
        GetComponent<Collider>().enabled = true;
        enabled = true;
        // Clears the latch so a reused coin does not fly toward the player without an active
        // magnet.
        magnet = false;
    }
}
