/*
 * Moves the object back and forth around its starting local position along each axis on a sine
 * wave. Start picks a random angular speed per axis once, and Update adds the offset to the stored
 * start, so the motion never drifts.
 */
using UnityEngine;

public class BounceObject : MonoBehaviour {

    /// <summary>
    /// Peak offset per axis in local units; a zero component keeps that axis still.
    /// </summary>
    public Vector3 maxPos;
    public Vector3 minSpeed;
    public Vector3 maxSpeed;

    Vector3 startPos;
    Vector3 currPos;
    Vector3 dir;

    float timer;

    // Use this for initialization
    void Start () {

        startPos = transform.localPosition;

        // Each component is drawn separately between the matching components of minSpeed and
        // maxSpeed, so the axes fall out of phase.
        dir = 
            Vector3.right * Random.Range(minSpeed.x, maxSpeed.x) + 
            Vector3.up * Random.Range(minSpeed.y, maxSpeed.y) +
            Vector3.forward * Random.Range(minSpeed.z, maxSpeed.z);
	}
	
	// Update is called once per frame
	void Update () {

        timer += Time.deltaTime;

        // Example: with dir.x 2 and maxPos.x 0.5, the offset swings between -0.5 and 0.5 with a
        // period of π seconds.
        currPos.x = Mathf.Sin(timer * dir.x) * maxPos.x;
        currPos.y = Mathf.Sin(timer * dir.y) * maxPos.y;
        currPos.z = Mathf.Sin(timer * dir.z) * maxPos.z;
        
        transform.localPosition = startPos + currPos;
	}
}
