/*
 * Builds a tool-settings row from an enum field of a small test tool and checks that row buttons
 * and FieldUiElementPair write the tool's fields and show the choice through button materials.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

/// <summary>
/// Holds one field of each kind the tests need: an enum, a bool, and an int that has no matching UI
/// element type.
/// </summary>
public class SettingsTool : VRMT_Tool
{
	public enum Shape { None, Line, Fill }

	public Shape shape = Shape.Line;
	public bool visible;
	public int count;
}

public class UIElementTests
{
	static SettingsTool tool;

	/// <summary>
	/// Shared by both tests. It stores the new tool in the static field so the tests can read it
	/// back.
	/// </summary>
	static VRMT_EnumElement Row()
	{
		Start();
		tool = new GameObject("Settings").AddComponent<SettingsTool>();
		VRMT_UIElement.CreateUIGroup(Interface.transform, "Tool Settings");
		return VRMT_EnumElement.CreateToolSettingsEnum(typeof(SettingsTool).GetField("shape"), tool, Interface);
	}

	static string ButtonMaterial(VRMT_EnumElement row, int idx)
	{
		return row.transform.GetChild(idx).GetComponent<Renderer>().material.name;
	}

	[Fact]
	public void ToolSettingsRowButtonsSetTheField()
	{
		VRMT_EnumElement row = null;
		// The row has one button per enum value, named after it, with the current value Line
		// marked. The missing Fill icon is logged.
		Assert.Contains("Didn't find icon at Tool settings icons/Settings/shape/Fill", Log(() => row = Row()));
		Assert.Equal(new[] { "None", "Line", "Fill" }, row.transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal("Selected", ButtonMaterial(row, 1));
		VRMT_ButtonHandler.HandleButton(row.transform.GetChild(2).GetComponent<VRMT_ButtonElement>(), State.On);
		Assert.Equal(SettingsTool.Shape.Fill, tool.shape);
		Assert.Equal("Selected", ButtonMaterial(row, 2));
		Assert.Equal("Blank", ButtonMaterial(row, 1));
	}

	[Fact]
	public void FieldUiElementPairShowsAndSetsBoolAndEnumFields()
	{
		VRMT_EnumElement row = Row();
		var button = Find("toggleInvertFlyingY").GetComponent<VRMT_ButtonElement>();
		// Pairs the bool field with an existing toggle button. Setting true marks the button
		// Selected, and SetValueOff clears both the field and the mark.
		var visible = new FieldUiElementPair(typeof(SettingsTool).GetField("visible"), button);
		visible.SetValue(tool, true);
		Assert.True(tool.visible);
		Assert.Equal("Selected", Material("toggleInvertFlyingY"));
		visible.SetValueOff(tool);
		Assert.False(tool.visible);
		Assert.Equal("Blank", Material("toggleInvertFlyingY"));

		var shape = new FieldUiElementPair(typeof(SettingsTool).GetField("shape"), row);
		shape.SetValue(tool, SettingsTool.Shape.Fill);
		Assert.Equal("Selected", ButtonMaterial(row, 2));
		// For an enum, SetValueOff sets the first value, None, and selects button 0.
		shape.SetValueOff(tool);
		Assert.Equal(SettingsTool.Shape.None, tool.shape);
		Assert.Equal("Selected", ButtonMaterial(row, 0));

		var count = new FieldUiElementPair(typeof(SettingsTool).GetField("count"), button);
		// An int field has no UI element type, so SetValueOff only logs.
		Assert.Contains("UI element type undefined for field count", Log(() => count.SetValueOff(tool)));
	}
}
