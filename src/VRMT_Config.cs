using System.IO;
using UnityEngine;

public static class VRMT_Config
{
	const string ConfigPath = "config.json";

	/// <summary>
	/// The file that saving writes and loading reads.
	/// </summary>
	public static string SceneToLoad = "scene.json";

	public static void GetConfig()
	{
		if (!File.Exists(ConfigPath))
			return;

		JSONObject config = new JSONObject(File.ReadAllText(ConfigPath));
		if (config.HasField("sceneToLoad"))
			SceneToLoad = config.GetField("sceneToLoad").str;
	}
}
