/*
 * Routes every button press to the action named by the button's action string, then does the
 * shared follow-up of click sound, group selection, remembering the button and raising
 * ButtonPressed. One static timestamp debounces every button together, so a press that comes too
 * soon after the previous accepted one is dropped before any work is done. HandleButtonHeld is the
 * separate path for buttons that act on each call while held. It keeps the last pointer position
 * between calls so gear turning can work from the mouse x movement.
 */
using UnityEngine;
using System;

/// <summary>
/// The entry point for all button handling. Upon a button getting pressed, it should get sent here.
/// </summary>
public class VRMT_ButtonHandler
{
    /// <summary>
    /// Set after every handled press, including actions that do nothing else, but not for
    /// unsupported actions, which return earlier.
    /// </summary>
    public static VRMT_ButtonElement lastPokedButton;
    /// <summary>
    /// Pointer position from the previous HandleButtonHeld call. It stays null until the first held
    /// call, so gear turning has no delta on that first call.
    /// </summary>
    public static Vector2? lastTouchPosition = null;
    /// <summary>
    /// Starts at -1 so a press at game start passes whenever the configured delay is under one
    /// second.
    /// </summary>
    private static float lastButtonTime = -1;

    /// <summary>
    /// Called when a button gets pressed, with information about the button and the state (up or down)
    /// </summary>
    public static event ButtonPressedHandler ButtonPressed;
    public delegate void ButtonPressedHandler(VRMT_ButtonHandlerEventArgs args);

    /// <summary>
    /// The debounce covers all buttons at once. With a delay of 0.3, an accepted press at 1.0 makes
    /// a press at 1.2 return early without updating the timestamp, while a press at 1.35 goes
    /// through. The timestamp is updated before the action is checked, so an unsupported action
    /// still starts a new interval.
    /// </summary>
    public static void HandleButton(VRMT_ButtonElement button, State state = State.Neutral)
    {
        // Ensure reasonable time interval between button presses
        float currentTime = Time.time;
        if (currentTime - lastButtonTime < VRMT_GameController.me.uiSettings.delayBetweenButtonPresses)
            return;
        lastButtonTime = currentTime;

        switch (button.action)
        {
            case "togglePalette":
                TogglePalette(button, state);
                break;
            case "changePage":
                ChangePage(button, state);
                break;
            case "propSelect":
                SelectProp(button, state);
                break;
            case "toolSelect":
                VRMT_Tool.HandleSelectToolButton(button, state);
                break;
            case "selectToolSetting":
                VRMT_Tool.HandleSelectToolSettingButton(button, state);
                break;
            case "selectArtpack":
                SelectArtpack(button, state);
                break;
            case "selectAvatar":
                SelectAvatar(button, state);
                break;
            case "toggleSaveOnQuit":
                VRMT_GameController.ToggleSaveOnQuit();
                break;
            case "saveScene":
                VRMT_EntitySaveLoad.Save();
                break;
            case "loadScene":
                // The options palette is closed first, then every entity is destroyed before
                // loading, so the loaded scene replaces the current one rather than adding to it.
                // The button's parameters name the scene to load.
                VRMT_UIController.CloseOptionsPalette();

                VRMT_Entity.DestroyAll();
                VRMT_EntitySaveLoad.LoadScene(button.parameters);
                break;
            case "toggleTutorial":
                VRMT_DemoSequence.ToggleTutorialActive();
                break;
            case "resetDemo":
                VRMT_GameController.Reset();
                break;
            case "toggleFlyWalk":
                VRMT_Player.ToggleWalkAndFly();
                break;
            case "toggleTerrain":
                VRMT_GameController.ToggleTerrain();
                break;
            case "incrementShadowSetting":
                VRMT_GraphicsSettings.IncrementShadowSetting();
                break;
            // These two actions are accepted and still get the shared sound, selection and event
            // below, but do nothing else here.
            case "toggleInvertFlyingY":
                break;
            case "setLeapDoMethod":
                break;
            case "changePropPage":
                // Only the exact parameter "next" moves forward; any other value moves back. The
                // page change applies to the prop UI of the active artpack.
                button.vrmtInterface.propUIs[VRMT_Artpack.ActiveArtpack].ChangePage(button.parameters == "next");
                break;
            case "turnAvatar":
                // Any parameter other than "right" turns the other way.
                VRMT_Player.TurnAvatar(button.parameters == "right");
                break;
            case "toggleGridSnapping":
                VRMT_Snapping.ToggleSnapToGrid();
                break;
            case "resetTangoPose":
                // Moves the player to world position (0, 1, 0).
                VRMT_Player.Teleport(Vector3.up);
                break;
            case "doTool":
                VRMT_FloatingInterface.me.SelectedTool.DoToolDown_Mouse(new VRMT_MouseComponents { _interface = VRMT_FloatingInterface.me });
                break;
            case "clearScene":
                VRMT_Entity.DestroyAll();
                break;
            case "turnAvatarContinuous":
                VRMT_Player.StartContinuousTurn();
                break;
            default:
                // Returning here skips the click sound, group selection, lastPokedButton and the
                // event.
                Debug.LogError("Unsupported button action " + button.action + "! See VRMT_ButtonStrings.cs.", button);
                return;
        }
        if (button.makeClickSound)
            AudioSource.PlayClipAtPoint(VRMT_AudioController.buttonPressedClip, button.transform.position, VRMT_AudioController.buttonPressedVolume);

        button.SetSelectedInGroup();
        lastPokedButton = button;

        // Call events
        if (ButtonPressed != null)
            ButtonPressed(new VRMT_ButtonHandlerEventArgs { button = button, state = state });
    }

    /// <summary>
    /// There is no debounce here, so each call acts. The pointer position is recorded after the
    /// switch for every action, which is what lets the next call compute a gear delta.
    /// </summary>
    public static void HandleButtonHeld(VRMT_ButtonElement button)
    {
        switch (button.action)
        {
            case "turnAvatarContinuous":
                VRMT_Player.DoContinuousTurnTick(button.parameters == "right");
                break;
            case "turnAvatarGear":
                if (lastTouchPosition != null)
                    VRMT_Player.DoGearTurnTick(Input.mousePosition.x - ((Vector2)lastTouchPosition).x);
                break;
            case "doTool":
                VRMT_FloatingInterface.me.SelectedTool.DoTool_Mouse(new VRMT_MouseComponents { _interface = VRMT_FloatingInterface.me });
                break;
        }

        lastTouchPosition = Input.mousePosition;
    }

    #region HandleButton methods for specific button actions

    #region UI interactions
    /// <summary>
    /// Every object in objectParameters is flipped. wasActive is read before the flip, so for the
    /// options palette it means the palette has just been closed.
    /// </summary>
    static void TogglePalette(VRMT_ButtonElement button, State state)
    {
        foreach (GameObject palette_go in button.objectParameters)
        {
            VRMT_UIPalette palette = palette_go.GetComponent<VRMT_UIPalette>();
            bool wasActive = palette_go.activeSelf;

            if (palette)
                palette.SetActive(!palette_go.activeSelf);
            else
            {
                // The error is logged, but the loop still runs the options palette check for this
                // object and moves on.
                Debug.LogError("Palettes to switch to must have the VRMT_UIPalette MB.", palette_go);
            }

            // If it's the options palette check if floating interface stuff should be enabled too
            if (palette_go == VRMT_UIController.me.optionsPalette && VRMT_FloatingInterface.me)
            {
                // The floating interface comes back only when the options palette was just closed
                // and the Hydra check reports false. Opening the palette always hides it.
                if (wasActive && !VRMT_GameController.HydraConnectedAndInitialized)
                    VRMT_FloatingInterface.me.gameObject.SetActive(true);
                else
                    VRMT_FloatingInterface.me.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Needs at least two entries in objectParameters. Every child of the group is turned off
    /// except the one that is the target page, so exactly one page stays on if the target is a
    /// child of the group.
    /// </summary>
    static void ChangePage(VRMT_ButtonElement button, State state)
    {
        // Index 0 is pageToEnable
        Transform changeToPage = button.objectParameters[0].transform;
        // Index 1 is group
        foreach (Transform groupChild_t in button.objectParameters[1].transform)
            groupChild_t.gameObject.SetActive(groupChild_t == changeToPage);
    }
    #endregion

    static void SelectArtpack(VRMT_ButtonElement button, State state)
    {
        int newSetIdx;
        // A parameter that does not parse logs an error and returns before any network call.
        try { newSetIdx = Convert.ToInt32(button.parameters); }
        catch (Exception e)
        {
            Debug.LogError("In changing brushset, failed to convert button param: " + e);
            return;
        }

        // RPCMode.All runs the switch on every peer, including this one. The call goes through the
        // network view of the currently active artpack.
        VRMT_Artpack.ActiveArtpack.networkView.RPC("SwitchToArtpack_RPC", RPCMode.All, newSetIdx);

    }

    static void SelectAvatar(VRMT_ButtonElement button, State state)
    {
        // Because SetAvatar is inside the try, an exception it throws is also caught and reported
        // under the conversion message.
        try { VRMT_Avatar.SetAvatar(Convert.ToInt32(button.parameters)); }
        catch (Exception e)
        {
            Debug.LogError("In changing avatar, failed to convert button param: " + e);
        }
    }

    /// <summary>
    /// The button's index counts within the current prop page and is turned into an absolute prop
    /// index. If it is out of range or the button has no interface, nothing is selected, but
    /// HandleButton still plays the sound and raises the event.
    /// </summary>
    static void SelectProp(VRMT_ButtonElement button, State state)
    {
        int newTexIdx = -1;
        try { newTexIdx = Convert.ToInt32(button.parameters); }
        catch (Exception e)
        {
            Debug.LogError("Error! Unable to convert prop button param to int. {" + e.Message + "}");
            return;
        }

        VRMT_Interface _interface = button.vrmtInterface;

        // If a valid prop is given then select it along with the spraybeam tool
        if (newTexIdx >= 0 && newTexIdx < VRMT_Artpack.Props.Length && _interface != null)
        {
            // With 16 props on earlier pages and a button parameter of 3, the selected prop is 19.
            // Note that the bounds check above tests the page-relative index against the total
            // prop count.
            _interface.SetSelected(ItemType.Prop, _interface.CurrentPropUi.NumPropsOnPrevPages + newTexIdx);
            _interface.SetSelected(ItemType.Tool, VRMT_SpraybeamTool.toolNum);
        }
    }

    /// <summary>
    /// Returns -1 on a parse failure. A parameter of "-1" also gives -1, so the two cases cannot be
    /// told apart.
    /// </summary>
    static int ButtonParamToInt(VRMT_ButtonElement button)
    {
        int newSetIdx;
        try { newSetIdx = Convert.ToInt32(button.parameters); }
        catch (Exception e)
        {
            Debug.LogError("In changing brushset, failed to convert button param: " + e);
            return -1;
        }

        return newSetIdx;
    }
    #endregion
}

/// <summary>
/// The payload handed to ButtonPressed subscribers, carrying the button and the press state.
/// </summary>
[Serializable]
public class VRMT_ButtonHandlerEventArgs
{
    public VRMT_ButtonElement button;
    public State state;
}
