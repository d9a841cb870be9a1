/*
 * Rocks the object's local rotation around its starting angles with a sine wave per axis. Speeds
 * are drawn once at start and maxSwing sets each axis's amplitude in degrees.
 */
using UnityEngine;

public class SwingObject : MonoBehaviour {

    public Vector3 maxSwing;
    public Vector3 minSpeed;
    public Vector3 maxSpeed;

    Vector3 startRot;
    Vector3 currRot;
    Vector3 dir;

    float timer;

    // Use this for initialization
    void Start () {

        startRot = transform.localEulerAngles;

        // Each axis gets its own random angular speed between the matching min and max components.
        dir =
            Vector3.right * Random.Range(minSpeed.x, maxSpeed.x) +
            Vector3.up * Random.Range(minSpeed.y, maxSpeed.y) +
            Vector3.forward * Random.Range(minSpeed.z, maxSpeed.z);
	}
	
	// Update is called once per frame
	void Update () {

        timer += Time.deltaTime;

        currRot.x = Mathf.Sin(timer * dir.x) * maxSwing.x;
        currRot.y = Mathf.Sin(timer * dir.y) * maxSwing.y;
        currRot.z = Mathf.Sin(timer * dir.z) * maxSwing.z;
        
        // Example: maxSwing.z 10 and dir.z 1 tilt z between -10 and +10 degrees around the start,
        // once every 2π seconds.
        transform.localEulerAngles = startRot + currRot;
	}
}
