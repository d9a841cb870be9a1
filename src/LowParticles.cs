/*
 * Hides particle objects while the lowParticles preference is 1 and records them in a shared
 * static list. Activate later turns all recorded objects back on and replays the ones that play on
 * awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class LowParticles : MonoBehaviour {

    static List<GameObject> gameObjects;

    ParticleSystem particle;

    void Awake()
    {
        // Every instance's Awake assigns a new list, replacing whatever earlier instances had
        // recorded.
        gameObjects = new List<GameObject>();
    }

	// Use this for initialization
	void Start () {
        particle = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {

        if (PlayerPrefs.GetInt("lowParticles", 0) == 1 && gameObject.activeSelf)
        {
            gameObjects.Add(gameObject);
            gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("lowParticles", 0) == 0 && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            // Re-activating does not by itself replay a system here, so playOnAwake is honoured
            // manually.
            if (particle.playOnAwake)
            {
                particle.Play();
            }
        }
	}

    public static void Activate()
    {
        foreach (GameObject obj in gameObjects)
        {
            obj.SetActive(true);
            ParticleSystem particle = obj.GetComponent<ParticleSystem>();
            if(particle.playOnAwake)
            {
                particle.Play();
            }
        }
        // Emptied so a later Activate does not replay the same objects.
        gameObjects.Clear();
    }
}
