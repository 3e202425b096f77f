using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Does the Unity host's part: builds the scene, then reads standard input, a line a step, and runs the
/// frames each step asks for.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		ExampleScene.Build(args.Length > 0 ? (IOModeShortcut)Enum.Parse(typeof(IOModeShortcut), args[0]) : IOModeShortcut.ScreenAndMouse);
		string line;
		while (!Application.HasQuit && (line = Console.ReadLine()) != null)
			Step(line);
		Application.Quit();
	}

	/// <summary>
	/// Runs one command; an unknown command or object name is reported and skipped.
	/// </summary>
	public static void Step(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string rest = string.Join(" ", words.Skip(1));
		try
		{
			switch (words[0])
			{
				case "key": Input.PressKey(rest); Engine.Frame(); return;
				case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); Engine.Frame(); return;
				case "down": Input.SetMouseButton(int.Parse(words[1]), true); Engine.Frame(); return;
				case "up": Input.SetMouseButton(int.Parse(words[1]), false); Engine.Frame(); return;
				case "axis": Input.SetAxis(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words.Last())); Engine.Frame(); return;
				case "touch":
					Input.SetTouch((TouchPhase)Enum.Parse(typeof(TouchPhase), words[1], true), new Vector2(Number(words[2]), Number(words[3])));
					Engine.Frame();
					return;
				case "click": Hold(rest, 0); Wait(VRMT_GameController.me.uiSettings.delayBetweenButtonPresses); return;
				case "hold": Hold(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words.Last())); return;
				case "wait": Wait(Number(words[1])); return;
				case "show": Show(Console.Out); return;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
		}
		Console.WriteLine("Unknown command: " + line);
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Presses mouse button 0 where the named object is on the screen, holds it for that long and
	/// releases it.
	/// </summary>
	static void Hold(string name, float seconds)
	{
		Transform target = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name);
		if (target == null)
			throw new ArgumentException("no object " + name);
		Input.mousePosition = Camera.main.WorldToScreenPoint(target.position);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Wait(seconds);
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
			Engine.Frame();
	}

	/// <summary>
	/// Prints each active object indented under its parent, with its world position, its scale and its
	/// renderer's material: what the screen would show.
	/// </summary>
	public static void Show(TextWriter output)
	{
		foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
			Show(output, root, 0);
	}

	static void Show(TextWriter output, Transform t, int depth)
	{
		Renderer renderer = t.GetComponent<Renderer>();
		output.WriteLine("{0}{1} at {2} scale {3}{4}", new string(' ', depth * 2), t.name, t.position, t.lossyScale,
			renderer != null && renderer.enabled && renderer.material != null ? " " + renderer.material.name : string.Empty);
		foreach (Transform child in t)
			if (child.gameObject.activeSelf)
				Show(output, child, depth + 1);
	}
}
