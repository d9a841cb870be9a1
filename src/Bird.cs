/*
 * On start, one bird in four hides itself. The rest drift sideways at a random fixed speed.
 */
using UnityEngine;

public class Bird : MonoBehaviour {

    private float rand;

	// Use this for initialization
	void Start () {
        // The integer Range(0, 4) yields 0 to 3, so only 0 (one chance in four) hides the bird.
        gameObject.SetActive(Random.Range(0, 4) != 0);
        rand = Random.Range(-2.0f, 1.0f);
	}

    void Update(){
        transform.Translate(Vector3.right * rand * Time.deltaTime);
    }
}
