using UnityEngine;

public static class VRMT_GraphicsSettings
{
	public static ShadowSetting ShadowSetting { get; private set; }

	/// <summary>
	/// Steps None, Hard, Soft and round again, and gives every light those shadows.
	/// </summary>
	public static void IncrementShadowSetting()
	{
		ShadowSetting = (ShadowSetting)(((int)ShadowSetting + 1) % 3);
		foreach (Light light in Object.FindObjectsOfType<Light>())
			light.shadows = (LightShadows)ShadowSetting;
		VRMT_UIController.UpdateShadowSetting();
	}
}
