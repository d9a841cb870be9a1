/*
 * On contact with the player while alive, switches off its own collider, counts a jump and starts
 * one; Reset, sent when the obstacle is reused, switches the collider back on.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour
{
	void OnTriggerEnter(Collider collider) 
	{		
		if(collider.tag == "Player" && !Stats.instance.isDead)
		{	
			GetComponent<Collider>().enabled = false;
			
			Stats.instance.counters[Stats.CounterType.Jump] += 1;
			
			Controls.instance.StartJump();
		}
	}
	
	void Reset()
	{
		GetComponent<Collider>().enabled = true;
	}
}
