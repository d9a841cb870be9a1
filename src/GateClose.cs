/*
 * Once GoGoGo is called, swings the local X angle to zero at a random 100–120 degrees per second;
 * disabling stops the swing and restores the starting angles.
 */
using UnityEngine;

public class GateClose : MonoBehaviour {
  private bool started = false;
  private Vector3 vec;
  private float speed;
  private Vector3 rot;
  
  void Start () {
    speed = Random.Range(100f,120f);
    rot = vec = transform.localEulerAngles;
  }
	
	void Update () {
	  if(started) {
      vec.x = Mathf.MoveTowardsAngle(vec.x,0f,speed*Time.deltaTime);
      transform.localEulerAngles = vec;
    }     
	}
  
  void GoGoGo() {
    started = true;
  }
  
  void OnDisable() {
    started = false;
    transform.localEulerAngles = vec = rot;
  }
}
