using System;
using UnityEngine;

/// <summary>
/// Mouse, touch and the doTool button all hand on to DoToolDown, DoTool and DoToolDisplay with the aim
/// of their input components.
/// </summary>
public class VRMT_Tool : MonoBehaviour
{
	public static void SetupAllTools()
	{
		VRMT_Tool[] tools = VRMT_GameController.me.tools;
		for (int i = 0; i < tools.Length; i++)
			tools[i].Setup(i);
	}

	public static void HandleSelectToolButton(VRMT_ButtonElement button, State state)
	{
		button.vrmtInterface.SetSelected(ItemType.Tool, Convert.ToInt32(button.parameters));
	}

	/// <summary>
	/// Sets the button's field to the enum value whose index is the button's parameter.
	/// </summary>
	public static void HandleSelectToolSettingButton(VRMT_ButtonElement button, State state)
	{
		Array values = Enum.GetValues(button.reflectedField.FieldType);
		button.reflectedField.SetValue(button.reflectedObject, values.GetValue(Convert.ToInt32(button.parameters)));
	}

	/// <summary>
	/// Records the tool's index in VRMT_GameController.tools.
	/// </summary>
	protected virtual void Setup(int toolIdx)
	{
	}

	public void DoToolDown_Mouse(VRMT_MouseComponents components) { DoToolDown(components); }
	public void DoTool_Mouse(VRMT_MouseComponents components) { DoTool(components); }
	public void DoToolDisplay_Mouse(VRMT_MouseComponents components) { DoToolDisplay(components); }
	public void DoToolDown_Touchscreen(VRMT_TouchscreenComponents components) { DoToolDown(components); }
	public void DoTool_Touchscreen(VRMT_TouchscreenComponents components) { DoTool(components); }

	protected virtual void DoToolDown(VRMT_InputComponents components)
	{
	}

	protected virtual void DoTool(VRMT_InputComponents components)
	{
	}

	protected virtual void DoToolDisplay(VRMT_InputComponents components)
	{
	}

	public virtual void DoToolUp()
	{
	}

	public virtual void Unselect()
	{
	}
}
