/*
 * Moves the car along its forward axis by ratio times the player's movement for this frame, and
 * stops once the player is dead.
 */
using UnityEngine;

public class BotCar : MonoBehaviour {

	public float ratio = -0.25f;
	
	void Update () 
	{
		if (!Stats.instance.isDead)
		{
			float change = Movement.instance.BasicSpeed * Time.deltaTime;
			if (Movement.instance.Acceleration > 0)
			{
                // Adds the ½·a·dt² distance term, only when acceleration is positive.
                change += 0.5f * Movement.instance.Acceleration * Time.deltaTime * Time.deltaTime;
			}
			transform.Translate(ratio * change * Vector3.forward);
		}
	}
}
