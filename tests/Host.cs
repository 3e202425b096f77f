using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scene through the example's own code and drives it with the example host's commands.
/// </summary>
static class Host
{
	public static VRMT_FloatingInterface Interface { get { return VRMT_FloatingInterface.me; } }
	public static Transform Player { get { return VRMT_Player.me.transform; } }

	public static void Start(IOModeShortcut mode = IOModeShortcut.ScreenAndMouse)
	{
		File.Delete(VRMT_Config.SceneToLoad);
		// A new scene in the same process: the span point container is made anew, as in a new run.
		typeof(VRMT_SpanPointEntity).GetField("spanPointContainer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		ExampleScene.Build(mode);
		// The press interval is timed across scenes: the last test's press must not drop this one's.
		Run("wait 0.1");
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Program.Step(line);
	}

	/// <summary>
	/// The first object of that name under an active root, active or not.
	/// </summary>
	public static GameObject Find(string name)
	{
		return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(Tree).First(t => t.name == name).gameObject;
	}

	static Transform[] Tree(Transform t)
	{
		return new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree)).ToArray();
	}

	public static string Material(string name)
	{
		return Find(name).GetComponent<Renderer>().material.name;
	}

	public static Transform[] Entities
	{
		get { return VRMT_Entity.entityContainer == null ? new Transform[0] : VRMT_Entity.entityContainer.Cast<Transform>().ToArray(); }
	}

	public static string ConsoleText { get { return Find("Console Text").GetComponent<Text>().text; } }

	public static float Yaw { get { Vector3 f = Player.forward; return (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI); } }

	public static Vector3 ScreenPoint(string name)
	{
		return Camera.main.WorldToScreenPoint(Find(name).transform.position);
	}

	/// <summary>
	/// What Debug wrote while the action ran.
	/// </summary>
	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	public static void Near(float expected, float actual, float tolerance = 0.01f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}
}
