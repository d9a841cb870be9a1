/*
 * When this object is disabled, the assigned button is shown again if hidden.
 */
using UnityEngine;

public class StatPopup : MonoBehaviour
{
	public GameObject button;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	void OnDisable()
	{
		if(button != null && !button.activeSelf)
		{
			button.SetActive(true);
		}
	}
}
