/*
 * Grows or shrinks the object toward targetScale at a random constant rate once started, and
 * restores the original scale whenever it is disabled.
 */
using UnityEngine;

public class ScaleObject : MonoBehaviour {

    public float minSpeed;
    public float maxSpeed;
    public Vector3 targetScale;
    public bool started;

    float speed;
    Vector3 scale;

	// Use this for initialization
	void Start () {
        scale = transform.localScale;
        speed = Random.Range(minSpeed, maxSpeed);
	}
	
	// Update is called once per frame
	void Update () {
        if (started)
        {
            // The speed is a distance in scale space per second, so the object stops exactly at
            // targetScale.
            transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, speed * Time.deltaTime);
        }
	}

    void GoGoGo()
    {
        started = true;
    }

    void OnDisable()
    {
        // The reset is unconditional, so a re-enabled object waits for GoGoGo again from its
        // original size.
        started = false;
        transform.localScale = scale;
    }
}
