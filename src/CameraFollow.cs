/*
 * Keeps the camera, a child of the player, at its starting local pose. It eases its height toward
 * the player's height so jumps lag, and shifts it sideways against the player's x. On death it
 * detaches so it stops following. Reset reparents it and restores the pose saved in Start.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public static CameraFollow instance;

	private float height;
	private Vector3 position;
	private Vector3 offset;
	private Quaternion rotation;
	private Transform player;
	
	void Awake () 
	{
        instance = this;
	}
	
	void Start () 
	{
		position = transform.localPosition;
		rotation = transform.localRotation;
		player = transform.parent;
		height = 0;
		offset = Vector3.zero;
	}
	
	void LateUpdate () 
	{
		if (Stats.instance.isDead)
		{
			transform.parent = null;
		}
		else
		{
			// The easing speed is proportional to the gap, so the camera moves fast when far off
			// and slows as it closes in; a 2 unit gap moves at 16 units per second.
			float height_change = 8.0f * Mathf.Abs(player.position.y - height);
			height = Mathf.MoveTowards(height, player.position.y, height_change * Time.deltaTime);
			offset.x = - 0.5f * player.position.x;
			// Because the camera is parented to the player, subtracting the player's y cancels its
			// rise and leaves only the eased height.
			offset.y = height - player.position.y;
			transform.localPosition = position + offset;
		}
	}
	
	public void Reset () {
		// Relies on Start having stored the player parent.
		transform.parent = player;
		transform.localPosition = position;
		transform.localRotation = rotation;
		height = 0;
		offset = Vector3.zero;
	}
}
