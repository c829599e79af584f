/*
 * Reads command lines from standard input and writes each reply to standard output until input
 * ends or a quit is requested. Start registers both scene builders, requests scene 0 and runs two
 * frames. The first frame performs the pending load and wakes the new objects, and the second
 * calls their Start and Update. Commands reach objects through Find and Visible and call
 * UIEventListener delegates directly, with no hit testing, while all time passes through
 * Player.Frame in steps of 1/60 second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Unity player's part: loads scene 0, runs frames at 60 a second, and turns typed commands into touches and keys.
/// </summary>
public static class Host
{
	public static void Main()
	{
		Start();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
			Console.Write(Command(line));
	}

	public static void Start()
	{
		Player.RegisterScene(0, "Title", Scenes.Title);
		Player.RegisterScene(1, "Game", Scenes.Game);
		SceneManager.LoadScene(0);
		Player.Frame();
		Player.Frame();
	}

	public static void Wait(float seconds)
	{
		// Rounds to whole frames: wait 0.5 runs 30 frames and 2/60 runs 2. The quit check is
		// repeated each frame, so a quit request ends the wait early.
		for (int i = 0; i < Math.Round(seconds * 60) && !Application.quitRequested; i++)
			Player.Frame();
	}

	/// <summary>Runs one typed command, then two frames, so that what it opened has started; gives what `show` prints, or an error line, else "".</summary>
	public static string Command(string line)
	{
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return "";
		// Every token from the third on is parsed as a number up front, so a non-number there
		// throws FormatException whatever the command is.
		float[] n = a.Skip(2).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		if (a[0] == "wait")
		{
			Wait(float.Parse(a[1], CultureInfo.InvariantCulture));
			return "";
		}
		if (a[0] == "show")
			return Show();
		if (a[0] == "key" && a.Length > 1 && a[1] == "escape")
		{
			// Player.Frame clears keysDown after each frame, so only the first of the two frames
			// sees Escape.
			Input.keysDown.Add(KeyCode.Escape);
			Wait(2 / 60f);
			return "";
		}
		GameObject go = a.Length > 1 ? Find(a[1]) : null;
		if (go == null)
			return "no visible object " + (a.Length > 1 ? a[1] : "") + "\n";
		UIEventListener listener = UIEventListener.Get(go);
		if (a[0] == "click" && listener.onClick != null)
			listener.onClick(go);
		else if (a[0] == "press" && listener.onPress != null)
		{
			listener.onPress(go, true);
			listener.onPress(go, false);
		}
		else if (a[0] == "drag" && n.Length == 4)
		{
			Input.mousePosition = new Vector3(n[0], n[1], 0);
			listener.onDragStart?.Invoke(go);
			// Ten equal steps, one frame each: drag x 0 0 100 50 passes (10, 5), (20, 10) and on
			// to (100, 50), with a delta of (10, 5) every time.
			for (int i = 1; i <= 10; i++)
			{
				Vector3 last = Input.mousePosition;
				Input.mousePosition = new Vector3(n[0] + (n[2] - n[0]) * i / 10, n[1] + (n[3] - n[1]) * i / 10, 0);
				listener.onDrag?.Invoke(go, Input.mousePosition - last);
				Player.Frame();
			}
			listener.onDragEnd?.Invoke(go);
		}
		else
			return "can't " + line + "\n";
		Wait(2 / 60f);
		return "";
	}

	/// <summary>The visible object named NAME, or a/b: b with an ancestor named a.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		return Player.objects.FirstOrDefault(g =>
		{
			// The last part must be the object's own name. Walking up, each ancestor bearing the
			// next expected name consumes it, and ancestors with other names are skipped.
			int i = parts.Length - 1;
			if (!Visible(g) || g.name != parts[i--])
				return false;
			for (Transform t = g.transform.parent; t != null && i >= 0; t = t.parent)
				if (t.gameObject.name == parts[i])
					i--;
			return i < 0;
		});
	}

	/// <summary>What is on screen: each visible label's text, sprite's name and progress bar's value.</summary>
	public static string Show()
	{
		List<string> lines = new List<string>();
		foreach (GameObject g in Player.objects.Where(Visible).ToList())
		{
			string name = (g.transform.parent == null ? "" : g.transform.parent.gameObject.name + "/") + g.name;
			UILabel label = g.GetComponent<UILabel>();
			UISprite sprite = g.GetComponent<UISprite>();
			UIProgressBar bar = g.GetComponent<UIProgressBar>();
			if (label != null)
				lines.Add(name + ": \"" + label.text + "\"");
			if (sprite != null && sprite.color.a > 0)
				lines.Add(name + ": [" + sprite.spriteName + "]" + (g.transform.lossyScale.y < 0 ? " inner" : ""));
			if (bar != null)
				lines.Add(name + ": " + bar.value.ToString("0.00", CultureInfo.InvariantCulture));
		}
		StringBuilder sb = new StringBuilder();
		for (int i = 0, n; i < lines.Count; i += n)
		{
			// Merges runs of identical adjacent lines, so five equal levelIcon lines become one
			// line ending x5. Equal lines that are not adjacent stay separate.
			for (n = 1; i + n < lines.Count && lines[i + n] == lines[i]; n++) { }
			sb.AppendLine(lines[i] + (n > 1 ? " x" + n : ""));
		}
		return sb.ToString();
	}

	static bool Visible(GameObject g)
	{
		// An x of 5000 or more either way counts as off screen, as does a UIPanel of alpha 0 or
		// less on the object or any ancestor.
		if (!g.activeInHierarchy || Math.Abs(g.transform.position.x) >= 5000)
			return false;
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			UIPanel panel = t.gameObject.GetComponent<UIPanel>();
			if (panel != null && panel.alpha <= 0)
				return false;
		}
		return true;
	}
}
