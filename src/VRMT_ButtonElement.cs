/*
 * A clickable button that holds an action name and its parameters, and that highlights itself by
 * swapping its material for the shared selected material and back.
 */
using System.Reflection;
using UnityEngine;

public class VRMT_ButtonElement : VRMT_UIElement
{
	public string action;
	public string parameters;
	public GameObject[] objectParameters;
	public bool makeClickSound;
	public VRMT_Interface vrmtInterface;
	public FieldInfo reflectedField;
	public object reflectedObject;
	/// <summary>
	/// The enum row the button belongs to, if any.
	/// </summary>
	public VRMT_EnumElement buttonGroup;

	Material normalMaterial;
	bool normalMaterialKept;

	public void SetSelected(bool selected)
	{
		Renderer buttonRenderer = GetComponent<Renderer>();
		// Keeps the first material it sees, before any highlight, so that deselecting restores it;
		// Renderer.material gives this button its own copy.
		if (!normalMaterialKept)
		{
			normalMaterial = buttonRenderer.material;
			normalMaterialKept = true;
		}
		buttonRenderer.material = selected ? VRMT_GameController.me.uiSettings.selectedMaterial : normalMaterial;
	}

	public void SetSelectedInGroup()
	{
		if (buttonGroup)
			buttonGroup.SetSelectedButton(this);
	}
}
