/*
 * Spins the nitro model and hides it when the player dies or touches it. A touch starts nitro only
 * if the player is alive.
 */
using UnityEngine;

public class Nitro : MonoBehaviour
{
	public float rotationSpeed;
	public Transform nitro;

	// Update is called once per frame
	private void Update ()
	{
		nitro.Rotate (Vector3.up, rotationSpeed * Time.deltaTime);

		if (Stats.instance.isDead)
			gameObject.SetActive (false);
	}
	
	private void OnTriggerEnter (Collider collider)
	{
		if (collider.tag == "Player")
		{
			if(!Stats.instance.isDead)
				PickUps.instance.NitroStart ();

			gameObject.SetActive (false);
		}
	}
}
