/*
 * Once GoGoGo sets started, it rotates the barrier toward a local X angle of 75 degrees. Explode
 * hides the barrier and its death collider and plays the explosion particles.
 */
using UnityEngine;

public class AutomaticBarrier : MonoBehaviour {

    public Transform barrier;
    public float speed;

    public Collider blockadeDeath;

    public ParticleSystem explosionParticle;

    private bool started;
	void Update () {
        if(started){
            // MoveTowards steps all Euler components by at most speed degrees per second; at speed
            // 30, going from 0 to 75 takes 2.5 seconds.
            barrier.localEulerAngles = Vector3.MoveTowards(barrier.localEulerAngles, Vector3.right * 75, speed * Time.deltaTime);
        }
	}

    private void Explode(){
        barrier.gameObject.SetActive(false);
        blockadeDeath.gameObject.SetActive(false);
        explosionParticle.Play();
    }

    private void GoGoGo(){
        started = true;
    }
}
