/*
 * Serializable settings holders that Unity shows and saves in the inspector. One groups materials,
 * a button prefab, default numbers and layout sizes. The other groups prefab references under
 * inspector headers. Neither holds logic; they only carry values set in the editor.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class VRMT_UISettings
{
	public Material selectedMaterial = null;
	public Material screenSelectedMaterial = null;
	public Material screenNormalMaterial = null;
	public GameObject slideButtonPrefab = null;

	public int defaultTool = 2;
	public int defaultProp = 1;

	public Vector2 uiGroupOffset = Vector2.zero;
	public float delayBetweenButtonPresses = 0.1f;
	public float buttonMargin = 0.028f;
	public float buttonRowMargin = 0.03f;
	public float settingsIconElevation = 0.001f;
	public float propIconScaleNumerator = 0.05f;
}

[System.Serializable]
public class VRMT_StaticStuff
{
	/// <summary>
	/// Header attributes only add inspector captions; they do not change what gets serialized.
	/// </summary>
	[Header("Generic UI")]
	public GameObject button = null;
	public GameObject enumElement = null;
	public GameObject leapForwardButton = null;

	[Header ("Tool settings common icons")]
	public GameObject missingSettingsIcon = null;
	public GameObject noneSettingsIcon = null;

	[Header ("Tutorial and Helpers")]
	public GameObject helperArrow = null;

	[Header ("Spans")]
	public GameObject spanPointPrefab = null;
	public GameObject wallColliderBase = null;
}
