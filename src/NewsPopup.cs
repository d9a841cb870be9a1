/*
 * Animates a frame open on each enable: its saved scale and position become the targets, it starts
 * at y scale 1 and y 75, and the inner panel appears once the position arrives. OnDisable restores
 * both values, so the next enable saves the same ones.
 */
using UnityEngine;

public class NewsPopup : MonoBehaviour 
{
	public Transform frame;
	public GameObject panel;
	
	private Vector3 scale;
	private Vector3 pos;

	private void OnEnable()
	{
		scale = frame.localScale;
		pos = frame.localPosition;
		frame.localScale = new Vector3(frame.localScale.x, 1, frame.localScale.z);
		frame.localPosition = new Vector3(frame.localPosition.x, 75, frame.localPosition.z);
		panel.SetActive(false);
	}

	private void Update()
	{
		frame.localScale = Vector3.MoveTowards(frame.localScale, scale, 250 * Time.deltaTime);
		frame.localPosition = Vector3.MoveTowards(frame.localPosition, pos, 125 * Time.deltaTime);

		if (frame.localPosition == pos)
			panel.SetActive(true);
	}

	private void OnDisable()
	{
		frame.localScale = scale;
		frame.localPosition = pos;
		panel.SetActive(false);
	}
}
