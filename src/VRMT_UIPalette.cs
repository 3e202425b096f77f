/*
 * Tracks which palettes are open and supports one global hide/show toggle across them. The toggle
 * shows or hides the open palettes without changing the open list. Opening any palette while
 * everything is hidden brings all open palettes back. The toggle also sets the floating
 * interface's settings button to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class VRMT_UIPalette : MonoBehaviour
{
    static List<VRMT_UIPalette> allOpenPalettes = new List<VRMT_UIPalette>();
    static bool allPalettesHidden = true;

    GameObject lastExclusivelyActiveGO = null;

    /// <summary>
    /// When fromHide is true, the open list is not touched. ToggleAllPalettesHidden calls this
    /// while looping over that list, and an Add or Remove during the loop would throw.
    /// </summary>
    void SetActive(bool active, bool fromHide)
    {
        gameObject.SetActive(active);

        if (fromHide)
            return;

        if (active)
        {
            allOpenPalettes.Add(this);
            // This palette is already in the list, so the toggle below shows it along with the
            // others.
            if (allPalettesHidden)
                ToggleAllPalettesHidden();
        }
        else
            allOpenPalettes.Remove(this);
    }

    public void SetActive(bool active)
    {
        SetActive(active, false);
    }

    public static void ToggleAllPalettesHidden()
    {
        allPalettesHidden = !allPalettesHidden;

        foreach (VRMT_UIPalette palette in allOpenPalettes)
            palette.SetActive(!allPalettesHidden, true);

        VRMT_FloatingInterface.SetSettingsButtonActive(!allPalettesHidden);
    }

    /// <summary>
    /// Only one object at a time is kept active this way. The previous one is turned off before the
    /// new one is turned on.
    /// </summary>
    public void SetExclusiveActiveObject(GameObject go)
    {
        if (lastExclusivelyActiveGO)
            lastExclusivelyActiveGO.SetActive(false);
        
        lastExclusivelyActiveGO = go;
        go.SetActive(true);
    }
}
