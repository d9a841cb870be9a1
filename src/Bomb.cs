/*
 * A pooled bomb that resets on every enable. It flies forward, drifts sideways and falls ever
 * faster until it goes below y 0, then lands and plays its drop effects. It deactivates itself 2.5
 * seconds after being enabled.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

    public Transform body;
    public ParticleSystem explosionParticle;
    public ParticleSystem dropParticle;
    public AudioSource dropSound;

    private bool running;
    private float timer;
    private float rand;

    void OnEnable(){
        body.localPosition = Vector3.zero;
        body.rotation = PlayerInit.instance.transform.rotation;
        running = true;
        timer = 0;
        // Range(0, 3) gives 0, 1 or 2, which maps to sideways speeds of -2, 0 or 2.
        rand = 2 * (Random.Range(0, 3) - 1);
    }
	// Update is called once per frame
	void Update () {
        if(running){
            body.Translate(Vector3.forward * 30 * Time.deltaTime);
            body.Translate(Vector3.right * rand * Time.deltaTime);
            // The fall speed grows with time as 10 + 10 × timer, so at one second it is 20 units
            // per second.
            body.Translate(Vector3.up * (-10 - 10 * timer) * Time.deltaTime);

            if(body.position.y < 0){
                // Pushes the body back up by its depth below zero along its own up axis, so an
                // upright body lands exactly at y 0.
                body.Translate(Vector3.up * -body.position.y);
                running = false;

                dropSound.pitch = Random.Range(0.9f, 1.1f);
                dropSound.Play();
                dropParticle.Play();
            }
        }
        // The timer keeps running after landing, so the 2.5 second lifetime counts from enable.
        timer += Time.deltaTime;
        if(timer > 2.5f){
            gameObject.SetActive(false);
        }
	}

    private void Explode(){
        explosionParticle.Play();
        GetComponent<AudioSource>().Play();
    }
}
