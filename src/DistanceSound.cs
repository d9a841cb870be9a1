/*
 * Plays a looping-style ambient sound whose volume fades with distance along z from the player.
 */
using UnityEngine;

public class DistanceSound : MonoBehaviour {

    const float maxDistance = 50;

    AudioSource sound;

	// Use this for initialization
	void Start () {
        sound = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        if (sound != null)
        {
            float dist = Mathf.Abs(Movement.instance.transform.position.z - transform.position.z);
            if (dist < maxDistance)
            {
                // Linear falloff. At 25 units the volume is 0.5.
                sound.volume = 1.0f - dist / maxDistance;
                if (!sound.isPlaying)
                    sound.Play();
            }
            else
            {
                // Beyond 50 units the source is muted but left playing.
                sound.volume = 0;
            }
        }


	}
}
