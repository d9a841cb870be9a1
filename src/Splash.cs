using UnityEngine;

public class Splash : MonoBehaviour {
	public ParticleSystem splashParticles;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter(Collider other)
	{
		// Only x and z follow the collider, so the particles keep their own height.
		Vector3 p = splashParticles.transform.position;
		p.x = other.transform.position.x;
		p.z = other.transform.position.z;
		splashParticles.transform.position = p;
		splashParticles.Play();
		GetComponent<AudioSource>().Play();
	}
}
