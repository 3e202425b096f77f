using UnityEngine;
using System;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;

/// <summary>
/// Represents a grouping of two or more buttons -- each represents a setting for one
/// setting object (eg a certain selected ToolSetting for the CurrentToolSettings)
/// </summary>
public class VRMT_EnumElement : VRMT_UIElement
{
    [NonSerialized]
    public VRMT_ButtonElement lastSelectedButton = null;
    
    /// <summary>
    /// Builds one row with a button per enum name, spaced along the row's local forward axis, then
    /// selects the button matching the field's current value. The button's child index equals the
    /// enum index, so the field's enum values must run 0, 1, 2… in declaration order.
    /// </summary>
    public static VRMT_EnumElement CreateToolSettingsEnum(FieldInfo reflectedField, object reflectedObject, VRMT_Interface _interface)
    {
        // Each row is offset down from the group by buttonRowMargin times the running element
        // number, so rows stack in creation order within the current group.
        float BUTTON_MARGIN = VRMT_GameController.me.uiSettings.buttonMargin;
        GameObject buttonPrefab = VRMT_GameController.me.staticStuff.button;
        Transform parent = VRMT_UIElement.CurrentGroup;

        // Create enumItem from prefab & set it up with a Component if it doesn't already have one
        Transform enumItem_t = ((GameObject)Object.Instantiate(VRMT_GameController.me.staticStuff.enumElement, parent.position
            + parent.up * -VRMT_GameController.me.uiSettings.buttonRowMargin * VRMT_UIElement.GetAndIncrementElementNumber(), parent.rotation)).transform;
        VRMT_EnumElement enumItem = enumItem_t.GetComponent<VRMT_EnumElement>();
        if (!enumItem)
            enumItem = enumItem_t.gameObject.AddComponent<VRMT_EnumElement>();

        // The names of each item in the enum
        string[] itemNames = Enum.GetNames(reflectedField.FieldType);
        // Button i sits at BUTTON_MARGIN * i, e.g. a margin of 0.1 puts the third button at 0.2
        // along local forward.
        for (int i = 0; i < itemNames.Length; i++)
        {
            //// Button (base)
            Transform button_t = ((GameObject)Object.Instantiate(buttonPrefab)).transform;
            // Space the buttons evenly along the enum row
            button_t.parent = enumItem_t;
            button_t.localPosition = Vector3.forward * BUTTON_MARGIN * i;
            button_t.localRotation = Quaternion.Euler(Vector3.forward * 90);  // Correct for weird upstream rotation in ButtonStandard prefab
            button_t.name = itemNames[i];
            
            // Set up button
            VRMT_ButtonElement button = button_t.GetComponent<VRMT_ButtonElement>();
            if (!button)
                button = button_t.gameObject.AddComponent<VRMT_ButtonElement>();
            button.reflectedField = reflectedField;
            button.reflectedObject = reflectedObject;
            button.action = "selectToolSetting";
            button.buttonGroup = enumItem;
            // The enum index travels as a string in parameters; SetSelectedButton later relies on
            // it matching the child index.
            button.parameters = i.ToString();
            button.vrmtInterface = _interface;
            button.uiElementType = uiElementType.Enum;

            //// Icon - prefab from Resources.Load
            Transform icon_t;
            // A "None" item always gets the shared icon, with no Resources lookup.
            if (itemNames[i] == "None")
            {
                icon_t = ((GameObject)Object.Instantiate(VRMT_GameController.me.staticStuff.noneSettingsIcon)).transform;
            }
            else
            {
                // Icon path is "Tool settings icons/<first word of the object's ToString>/<field
                // name>/<item name>"; a missing prefab falls back to the missing-settings icon
                // with a warning rather than failing.
                string path = GetResourcePath(reflectedObject) + reflectedField.Name + "/" + itemNames[i];
                GameObject icon_prefab = Resources.Load(path) as GameObject;
                if (icon_prefab)
                    icon_t = ((GameObject)Object.Instantiate(icon_prefab)).transform;
                else
                {
                    icon_t = ((GameObject)Object.Instantiate(VRMT_GameController.me.staticStuff.missingSettingsIcon)).transform;
                    Debug.LogWarning("Didn't find icon at " + path);
                }
            }

            // positioning
            icon_t.position = button_t.position + button_t.up * -VRMT_GameController.me.uiSettings.settingsIconElevation;
            icon_t.rotation = button_t.rotation;
            // The icon is reparented after placing it in world space, so it keeps the world pose
            // set here under the button.
            icon_t.localScale = new Vector3(1, -1, 1);   // Turn upside-down to help reader see
            icon_t.parent = button_t;
            icon_t.name = reflectedField.Name + " Icon";
        }

        enumItem_t.parent = parent;
        enumItem_t.name = "Enum - " + reflectedField.Name;
        // The cast to int only works when the enum's underlying type is int.
        enumItem.SetSelectedButton((int)reflectedField.GetValue(reflectedObject));
        return enumItem;
    }

    /// <summary>
    /// childIdx is used directly as a child index, so an index past the last button throws rather
    /// than being ignored.
    /// </summary>
    public void SetSelectedButton(int childIdx)
    {
        VRMT_ButtonElement button = transform.GetChild(childIdx).GetComponent<VRMT_ButtonElement>();
        if (button)
            SetSelectedButton(button);
    }

    /// <summary>
    /// Only one button in the group stays selected: the previous one is cleared first.
    /// </summary>
    public void SetSelectedButton(VRMT_ButtonElement button)
    {
        if (lastSelectedButton)
            lastSelectedButton.SetSelected(false);
        button.SetSelected(true);
        lastSelectedButton = button;
    }
}
