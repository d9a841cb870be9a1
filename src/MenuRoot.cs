/*
 * Keeps menu navigation as a stack of panel objects and starts the scene loads for play and
 * tutorial and the quit sequence. Child panels and Invoke call these private methods by name
 * through Unity messages, so renaming one breaks its callers without a compile error. Each switch
 * hides the old top, shows the new one and sets the shared UIPanel alpha to 0, which Update fades
 * back to 1. StartGame, StartTutorial, ExitGame and SkipTutorial clear canBack, so Escape cannot
 * change the stack while a scene load or quit is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Diagnostics;
using System.IO;

public class MenuRoot : MonoBehaviour 
{
	public List<GameObject> panels;
	/// <summary>
	/// panels[0] is pushed in Awake, and neither Back nor SwapActive empties the stack, so Peek
	/// always has a panel to return.
	/// </summary>
	private Stack<GameObject> stack = new Stack<GameObject>();
	public GameObject TopPanel;
	public GameObject LoadingPanel;
	public Transform endPoint;

	private UIPanel mainPanel;

	private bool canBack;

	private void Awake()
	{
		mainPanel = GetComponent<UIPanel>();
		stack.Push(panels[0]);

		canBack = true;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && canBack)
			Back();

		// At 3 per second, a fade that starts from 0 reaches full opacity in about a third of a
		// second.
		mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1f, 3f * Time.deltaTime);
	}

	private void SetActive(int id)
	{
		if (stack.Peek() == panels[id])
			return;

		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(panels[id], true);
		stack.Push(panels[id]);
		mainPanel.alpha = 0;
		mainPanel.Refresh();
	}

    private void SwapActive(int id)
    {
		if (stack.Peek() == panels[id])
            return;

        NGUITools.SetActive(stack.Pop(), false);
        NGUITools.SetActive(panels[id], true);
        stack.Push(panels[id]);
        mainPanel.alpha = 0;
        mainPanel.Refresh();
    }

	private void Refresh()
    {
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(stack.Peek(), true);
        mainPanel.alpha = 0;
        mainPanel.Refresh();
    }

	private void Back()
	{
		// At the root nothing is popped; panels[7] is pushed on top instead, so it opens in place
		// of leaving the menu.
		if (stack.Count == 1)
		{
			SetActive(7);
			return;
		}

		NGUITools.SetActive(stack.Pop(), false);
		NGUITools.SetActive(stack.Peek(), true);
		mainPanel.alpha = 0;
		mainPanel.Refresh();
	}

	private void Bank()
	{
		SetActive(4);
	}

	private void StartGame()
	{
		canBack = false;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(TopPanel, false);
		mainPanel.Refresh();

		MenuCamera.instance.SetTarget(endPoint);
		MenuCamera.instance.SetCurrentPointActive(false);

		Path.instance.MoveFish();
		Invoke("LoadGameplay", 3);
	}

	private void LoadGameplay()
	{
		NGUITools.SetActive(LoadingPanel, true);
        mainPanel.Refresh();

		SceneManager.LoadScene("1");
	}

	private void StartTutorial()
	{
		canBack = false;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(TopPanel, false);
		mainPanel.Refresh();

		Invoke("LoadTutorial", 0.1f);
	}

	private void LoadTutorial()
	{
		SceneManager.LoadScene("1");
	}

	private void ExitGame()
	{
		canBack = false;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(TopPanel, false);
		mainPanel.Refresh();
		Camera.main.gameObject.SetActive(false);

		Invoke("Quit", 1);
	}

	private void Quit()
	{
        UnityEngine.Application.Quit();
		System.Diagnostics.Process.GetCurrentProcess().Kill();
	}

	private void SkipTutorial()
	{
		canBack = false;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(TopPanel, false);
		NGUITools.SetActive(LoadingPanel, true);
        mainPanel.Refresh();

		SceneManager.LoadScene("Menu");
	}

	private void SkipTutorialButton()
	{
		SetActive(7);
	}
}
