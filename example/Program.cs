// The start: plays the scenes the way the engine would and reads commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Starts the scene named by the first argument, or Splash when there is none, then runs one
	/// command per input line and writes its output at once. It stops at the end of input or as
	/// soon as Engine.quit is set.
	/// </summary>
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "Splash");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Console.Write(Run(line));
		// As the engine does when the program ends: the last line's change is kept too.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Register fills Engine.scenes and reads data.xml, so it has to run before LoadScene looks the
	/// scene up.
	/// </summary>
	public static void Start(string scene)
	{
		Scenes.Register();
		// Past the Splash scene, the language pack that Loading reads there, in English.
		if (scene != "Splash") LanguagePack.Create(new System.IO.MemoryStream(((TextAsset)Resources.Load("gameTexts")).bytes), 0);
		Engine.LoadScene(scene);
	}

	// Runs one command and returns what it prints.
	public static string Run(string line)
	{
		// RemoveEmptyEntries means repeated spaces never make empty words, and a blank line gives
		// no words, so it returns empty output.
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		switch (words[0])
		{
			case "wait":
				float seconds;
				// A missing or unreadable number breaks out to "unknown command". The frame count
				// is seconds divided by Time.frame and rounded: with a frame of 0.02, "wait 1"
				// runs 50 frames.
				if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) break;
				Frames((int)Math.Round(seconds / Time.frame));
				return "";
			case "send":
				if (words.Length < 3) break;
				// The object name and message are single words. Everything after them is joined
				// back with single spaces into one argument, which is null when there is none.
				return Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
			case "key":
				// Only the escape key is known. It is held down for exactly one frame and then
				// released, so it is not seen again on the next frame.
				if (words.Length < 2 || words[1] != "escape") break;
				Input.keysDown.Add(KeyCode.Escape);
				Frames(1);
				Input.keysDown.Clear();
				return "";
			case "swipe":
				// A swipe starts at (640, 300) and moves 200 units in the given direction. It
				// takes three frames, one each for Began, Moved and Ended.
				Vector2 start = new Vector2(640, 300), delta;
				switch (words.Length < 2 ? "" : words[1])
				{
					case "left": delta = new Vector2(-200, 0); break;
					case "right": delta = new Vector2(200, 0); break;
					case "up": delta = new Vector2(0, 200); break;
					case "down": delta = new Vector2(0, -200); break;
					// A bad direction gets its own message, not the general "unknown command".
					default: return "unknown swipe: " + line + "\n";
				}
				Touch(TouchPhase.Began, start);
				Touch(TouchPhase.Moved, new Vector2(start.x + delta.x, start.y + delta.y));
				Touch(TouchPhase.Ended, new Vector2(start.x + delta.x, start.y + delta.y));
				return "";
			case "tap":
				// A tap is Began and Ended at the same point over two frames, with no Moved phase.
				Touch(TouchPhase.Began, new Vector2(640, 300));
				Touch(TouchPhase.Ended, new Vector2(640, 300));
				return "";
			case "show":
				return Show();
		}
		// Reached by unknown words and by every break above, so a known command with bad arguments
		// reports the same way.
		return "unknown command: " + line + "\n";
	}

	static void Frames(int count)
	{
		// Checks Engine.quit on every frame, so a long wait ends early when a frame quits.
		for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
	}

	static void Touch(TouchPhase phase, Vector2 position)
	{
		// The single touch lasts one frame. Clearing it afterwards keeps the next frame from
		// seeing the same phase again.
		Input.touches = new[] { new Touch { fingerId = 0, phase = phase, position = position } };
		Frames(1);
		Input.touches = new Touch[0];
	}

	// Does what an NGUI control does: sends the message, with the argument in the receiver's type.
	static string Send(string objectName, string message, string argument)
	{
		// Only an object that is active in the hierarchy can receive the message; when several
		// share the name, the first in Engine.Objects is used.
		GameObject target = Engine.Objects.FirstOrDefault(o => o.name == objectName && o.activeInHierarchy);
		if (target == null) return "no active object " + objectName + "\n";
		// Uses the first component whose type Engine.Method finds a method of that name on.
		MethodInfo method = target.GetComponents<MonoBehaviour>().Select(b => Engine.Method(b.GetType(), message)).FirstOrDefault(m => m != null);
		if (method == null) return objectName + " has no " + message + "\n";
		object value = null;
		// A parameter type is taken only for a one-parameter method; for any other method the
		// value stays null.
		Type type = method.GetParameters().Length == 1 ? method.GetParameters()[0].ParameterType : null;
		// An input field submits text, an empty one too.
		if (type == typeof(string) || argument != null && type != null)
		{
			try { value = Convert.ChangeType(argument ?? "", type, CultureInfo.InvariantCulture); }
			catch (FormatException) { return "bad argument " + argument + "\n"; }
		}
		target.SendMessage(message, value);
		return "";
	}

	/// <summary>
	/// Joins the names from the root down with slashes, for example "UI/Main/label".
	/// </summary>
	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	/// <summary>
	/// Writes one line per UILabel on every active object, giving its path and text, and adds the
	/// world position of the object that has PlayerInit.
	/// </summary>
	static string Show()
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy).ToList())
		{
			foreach (UILabel label in o.GetComponents<UILabel>()) text.Append(Path(o.transform) + ": " + label.text + "\n");
			if (o.GetComponent<PlayerInit>() != null) text.Append("Player: " + o.transform.position + "\n");
		}
		return text.ToString();
	}
}
