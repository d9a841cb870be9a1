/*
 * Spins the object around an axis at a random speed once started. It turns either smoothly each
 * frame or in jumps every interval seconds, using scaled or unscaled time, and can restore its
 * starting rotation when disabled.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {

    public Vector3 axis;
    public float minSpeed;
    public float maxSpeed;
    public bool started;
    public bool ignoreTimescale;
    public bool resetOnDisable;
    public float interval;

    float speed;
    Vector3 rot;

    float interv;

    // Use this for initialization
    void Start () {
        // The starting rotation saved for the reset in OnDisable.
        rot = transform.localEulerAngles;
        speed = Random.Range(minSpeed, maxSpeed);

        interv = interval;
    }
	
	// Update is called once per frame
	void Update () {
        if (started)
        {
            if (ignoreTimescale)
            {
                // Zero interval means continuous rotation of speed degrees per second.
                if (interval == 0)
                {
                    transform.Rotate(axis, speed * Time.unscaledDeltaTime);
                }
                else
                {
                    // Counts down the interval. At zero it rotates by the whole interval's worth
                    // at once. Example: speed 90 and interval 0.5 gives a 45-degree step every
                    // half second.
                    interv = Mathf.MoveTowards(interv, 0, Time.unscaledDeltaTime);

                    if (interv == 0)
                    {
                        interv = interval;
                        transform.Rotate(axis, speed * interv);
                    }
                }
            }
            else
            {
                if (interval == 0)
                {
                    transform.Rotate(axis, speed * Time.deltaTime);
                }
                else
                {
                    interv = Mathf.MoveTowards(interv, 0, Time.deltaTime);

                    if(interv == 0)
                    {
                        interv = interval;
                        transform.Rotate(axis, speed * interv);
                    }
                }
            }
        }
	}

    /// <summary>
    /// Starts the rotation, which Update otherwise skips.
    /// </summary>
    void GoGoGo()
    {
        started = true;
    }

    void OnDisable()
    {
        if (resetOnDisable)
        {
            started = false;
            transform.localEulerAngles = rot;
        }
    }
}
