/*
 * Declares IO mode shortcuts, an enum attribute lookup, and a hardware mode that switches its
 * objects and components together.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

public enum IOModeShortcut
{
	NoModeShortcut,
	Manual,
	VR,
	ScreenAndMouse
}

public static class EnumExtensions
{
	public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
	{
		var type = value.GetType();
		// Gives null if the attribute is absent, and throws if it appears more than once or if the
		// value has no named member.
		return type.GetField (Enum.GetName (type, value)).GetCustomAttributes (false).OfType<TAttribute>().SingleOrDefault();
	}
}

[System.Serializable]
public class VRMT_IOHardwareMode
{
	public string name;
	public bool enabled;
	public GameObject[] gameobjects;
	public MonoBehaviour[] components;

	/// <summary>
	/// Call this after changing enabled; setting the field alone changes nothing in the scene.
	/// </summary>
	public void UpdateModeActive ()
	{
		foreach (GameObject go in gameobjects)
			go.SetActive (enabled);
		foreach (MonoBehaviour component in components) {
			component.enabled = enabled;
		}
	}
}
