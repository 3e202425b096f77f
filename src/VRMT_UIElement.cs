/*
 * Gives generated settings UI a shared build context: a static current group that new elements are
 * parented to, and a row counter that restarts for each group. FieldUiElementPair links a
 * reflected field to its button or enum element. It writes values through reflection and keeps the
 * element's highlight in step with the field.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Linq;
using Object = UnityEngine.Object;


/// <summary>
/// Base class for Bool and Enum UI elements.
/// </summary>
public class VRMT_UIElement : MonoBehaviour {
    
    public uiElementType uiElementType;
    static Transform currentGroup;
    static int nElement = 0;
    /// <summary>
    /// Reading this with no group still returns a usable transform by creating an unparented group
    /// named "Null Group!", and logs an error.
    /// </summary>
    public static Transform CurrentGroup
    {
        get 
        {
            if (!currentGroup)
            {
                CreateUIGroup(null, "Null Group!");
                Debug.LogError("UI Element created without a group!! Fail!");
            }
            return currentGroup; 
        }
    }

    public static Transform CreateUIGroup(Transform parent, string groupName)
    {
        Transform group_t = new GameObject(groupName).transform;
        group_t.parent = parent;
        group_t.localPosition = Vector3.zero;
        group_t.localRotation = Quaternion.identity;
        currentGroup = group_t;

        // The counter restarts, so the first element in each new group gets row 0.
        nElement = 0;

        return group_t;
    }

    public static int GetAndIncrementElementNumber()
    {
        // Post-increment returns 0, 1, 2 on successive calls. Enum rows use this to step down by
        // buttonRowMargin each time.
        return nElement++;
    }

    protected static string GetResourcePath(object reflectedObject)
    {
        // Takes the text before the first space of the object's string form. For example, "Brush
        // (SomeTool)" gives "Tool settings icons/Brush/". The string must contain a space, since
        // IndexOf returns -1 otherwise and Substring then throws.
        return string.Format("{0}/{1}/", "Tool settings icons", reflectedObject.ToString().Substring(0, reflectedObject.ToString().IndexOf(" ")));
    }
}


/// <summary>
/// Represents a UI element that is linked to a field of an object, such as
/// ToolSetting.visible or a tool's selected ToolSetting
/// </summary>
public class FieldUiElementPair
{
    public FieldInfo field;
    public VRMT_UIElement uiElement;
    public uiElementType elemType;

    public FieldUiElementPair(FieldInfo field, VRMT_UIElement uiElement)
    {
        this.field = field;
        this.uiElement = uiElement;

        // Types are told apart by name. Nested types print with "+" in their name, so they count
        // as Enum. Fields of any other type leave elemType unset and reach the logging fallbacks
        // below.
        if (field.FieldType.ToString() == "System.Boolean")
            elemType = uiElementType.Bool;
        else if (field.FieldType.ToString().Contains("+"))
            elemType = uiElementType.Enum;
    }

    public void SetValue(object obj, object value)
    {
        field.SetValue(obj, value);
        // The display is refreshed right after the write, so the element's highlight matches the
        // new field value.
        UpdateElementDisplayToFieldValue(obj);
    }

    public void SetValueOff(object obj)
    {
        switch (elemType)
        {
            case uiElementType.Bool:
                SetValue(obj, false);
                return;
            case uiElementType.Enum:
                // The "off" value for an enum is 0, its first value.
                SetValue(obj, 0);
                return;
            default:
                break;
        }

        Debug.LogError(string.Format("UI element type undefined for field {0} / elem {1}", field.Name, uiElement.name), uiElement);
    }

    public void UpdateElementDisplayToFieldValue(object obj)
    {
        switch (elemType)
        {
            case uiElementType.Bool:
                (uiElement as VRMT_ButtonElement).SetSelected((bool)field.GetValue(obj));
                return;
            case uiElementType.Enum:
                (uiElement as VRMT_EnumElement).SetSelectedButton((int)field.GetValue(obj));
                return;
            default:
                break;
        }

        // Unlike SetValueOff, this fallback reports through the world console rather than the
        // Unity error log.
        VRMT_WorldConsole.Log(string.Format("UI element type undefined for field {0} / elem {1}", field.Name, uiElement.name), uiElement);
    }
}
