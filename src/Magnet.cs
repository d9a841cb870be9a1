/*
 * Spinning magnet pickup. When Player touches it, it starts the magnet power through PickUps
 * unless the player is dead, then hides itself; it also hides as soon as the player dies.
 */
using UnityEngine;

public class Magnet : MonoBehaviour
{
    public float rotationSpeed;

    public Transform magnet;
	
	void Update()
	{
        magnet.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
		if (Stats.instance.isDead)
		{
			gameObject.SetActive(false);
		}
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
			if (!Stats.instance.isDead)
			{
				PickUps.instance.MagnetStart();
			}
            gameObject.SetActive(false);
        }
    }
}
