/*
 * Spins the box model and hides the box when the player dies or touches it. A touch grants a
 * mystery box only if the player is alive.
 */
using UnityEngine;

public class MysteryBox : MonoBehaviour
{
	public float rotationSpeed;
	public Transform mysteryBox;

	// Update is called once per frame
	private void Update ()
	{
		mysteryBox.Rotate (Vector3.up, rotationSpeed * Time.deltaTime);

		if (Stats.instance.isDead)
			gameObject.SetActive (false);
	}

	private void OnTriggerEnter (Collider collider)
	{
		if (collider.tag == "Player")
		{
			if(!Stats.instance.isDead)
				PickUps.instance.GetMysteryBox ();

			gameObject.SetActive (false);
		}
	}
}
