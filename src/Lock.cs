/*
 * Marks the game as a demo version on start, then loads the Splash scene once the submitted text
 * equals password.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Lock : MonoBehaviour
{
    public string password;

	void Start()
	{
		Main.isDemoVersion = true;
	}
	
	void OnSubmit(string val)
	{
		if (val == password)
			SceneManager.LoadScene("Splash");
	}
}
