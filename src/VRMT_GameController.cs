/*
 * Sets up the scene on Awake in a fixed order: layers and config, artpack clones, initial hardware
 * and input state, an optional saved scene, the default avatar, tools and interfaces. It sets
 * SetupDone last. It publishes itself as the static `me` first, so other components can read its
 * settings and scene references. It also holds global toggles read elsewhere, such as
 * save-on-quit, player yaw and VR activity. It handles debug keys, the reset and terrain actions,
 * and networked entity creation, which mirrors each creation to other peers through a buffered
 * RPC.
 */
using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class VRMT_GameController : MonoBehaviour 
{
    public static VRMT_GameController me;
    public TextAsset defaultLevel;

    public static bool gamepadConnected = false;    // Set in CheckInputs based on Input.GetJoystickNames
    static bool hydraConnected = false;
    /// <summary>
    /// Always reports false, whatever CheckInputs finds.
    /// </summary>
    public static bool HydraConnectedAndInitialized { get { return false; } }
    static bool saveOnQuit = false;
    static NetworkView netView;

    public static bool SaveOnQuit { get { return saveOnQuit; } }

    static bool playerYawEnabled = true;
    public static bool PlayerYawEnabled { get { return playerYawEnabled; } }

    public IOModeShortcut ioModeShortcut;
    public VRMT_IOHardwareMode[] ioModes;
    public VRMT_Tool[] tools;
    public VRMT_Artpack[] artpacks;
    public VRMT_Avatar[] avatars;
    public VRMT_UISettings uiSettings;
    public VRMT_StaticStuff staticStuff;

    public bool showReticle = true;

    [Header("Scene refs")]
    public GameObject sixenseLeftHandContainer;
    public GameObject sixenseRightHandContainer;
    public GameObject staticEnvironment;
    public GameObject terrainContainer;
    public Transform reticleDisplay;

    [Header("Testing")]
    public bool breakOnRightBumper = false;
    public bool breakOnNumPadZero = false;

    public static bool SetupDone { get; private set; }

    public static bool VrActive { get; private set; }

    public float loadIterationDelay = 0.05f;

    void Awake()
    {
        // Must come before anything below that, directly or through other classes, reads
        // VRMT_GameController.me.
        me = this;
        netView = GetComponent<NetworkView>();

        VRMT_Layers.Init();
        VRMT_Config.GetConfig();
        
        // The prefab references in artpacks are replaced by scene clones before InitializeArtpack
        // runs, so it works on the instances.
        InstantiateArtpacks();
        VRMT_Artpack.InitializeArtpack();

        SetInitialStates();

        // Creations
        if (PlayerPrefs.HasKey("scene"))
        {
            // This only runs when the "scene" PlayerPrefs key exists. The empty string is passed
            // as the scene parameter.
            VRMT_EntitySaveLoad.LoadScene(string.Empty);
        }

        VRMT_Avatar.SetAvatar(0);
        VRMT_Tool.SetupAllTools();
        VRMT_Interface.InitAllInterfaces();
        // Set last, so any code checking it sees tools and interfaces already set up.
        SetupDone = true;
    }

    void Update()
    {
        // debug stuff
        if (Input.GetKeyDown(KeyCode.F10))
            playerYawEnabled = !playerYawEnabled;

        // Escape quits. F10 above flips player yaw, "c" clears the world console, and the backtick
        // key shows or hides it.
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();

        if (Input.GetKeyDown("c"))
            VRMT_WorldConsole.Clear();

        if (Input.GetKeyDown("`"))
            VRMT_WorldConsole.Toggle();

        if (breakOnNumPadZero && Input.GetKeyDown(KeyCode.Keypad0))
            Debug.Break();
    }

    void OnApplicationQuit()
    {
        if (saveOnQuit)
            VRMT_EntitySaveLoad.Save();
    }

    #region Setup/initialization

    void SetInitialStates()
    {
        sixenseLeftHandContainer.SetActive(false);
        sixenseRightHandContainer.SetActive(false);

        CheckInputs();
        SetupIOHardwareModes();

        // Runs once here, so the cursor's lock and visibility start flipped from Unity's defaults.
        ToggleMouse();
    }

    void CheckInputs()
    {
        // Set 'have inputs' booleans appropriately
        string[] joysticks = Input.GetJoystickNames();
        for (int i = 0; i < joysticks.Length; i++) {
            // The match ignores case and looks for a substring anywhere in the joystick name.
            // Flags are only ever set to true, never cleared.
            if (joysticks[i].ToLower().Contains("xbox 360"))
                gamepadConnected = true;
            if (joysticks[i].ToLower().Contains("razer hydra"))
                hydraConnected = true;
        }
    }

    void SetupIOHardwareModes()
    {
        // With no shortcut, the modes keep their inspector settings, UpdateModeActive is not
        // called, and VrActive is not recomputed.
        if (ioModeShortcut == IOModeShortcut.NoModeShortcut) 
            return;

        VrActive = false;

        switch (ioModeShortcut) {
            case IOModeShortcut.VR:
                foreach (VRMT_IOHardwareMode mode in ioModes)
                {
                    // Modes are matched by their object name. Every mode not listed for the chosen
                    // shortcut is disabled.
                    mode.enabled = (mode.name == "Rift" || mode.name == "Hydra" || mode.name == "Leap");
                    if (mode.enabled && mode.name == "Rift")
                        VrActive = true;
                }
                break;

            case IOModeShortcut.ScreenAndMouse:
                foreach (VRMT_IOHardwareMode mode in ioModes)
                    mode.enabled = (mode.name == "Keyboard / Mouse" || mode.name == "Non-VR Camera");
                break;
        }

        // Each mode applies its enabled flag here. VrActive ends up true only if a mode named
        // "Rift" is enabled.
        foreach (VRMT_IOHardwareMode mode in ioModes)
        {
            mode.UpdateModeActive();
            if (mode.name == "Rift" && mode.enabled)
                VrActive = true;
        }
    }

    void InstantiateArtpacks()
    {
        for (int artpackArrIdx = 0; artpackArrIdx < artpacks.Length; artpackArrIdx++)
            artpacks[artpackArrIdx] = ((GameObject)Instantiate(artpacks[artpackArrIdx].gameObject)).GetComponent<VRMT_Artpack>();
    }

    #endregion

    #region Interaction helper methods

    public static void Reset()
    {
        // Resets the artpack, the player and all entities, then loads a scene with an empty
        // parameter, the same call Awake makes for a saved scene.
        VRMT_Artpack.SwitchToArtpack(0, false);
        VRMT_Player.Reset();
        VRMT_Entity.DestroyAll();
        VRMT_EntitySaveLoad.LoadScene(string.Empty);
    }

    public static void ToggleSaveOnQuit()
    {
        saveOnQuit = !saveOnQuit;
        VRMT_WorldConsole.Log("Will save on quit: " + saveOnQuit);
    }
    #endregion

    #region Instant methods

    public static void ToggleTerrain()
    {
        // Update state
        var newState = !me.terrainContainer.activeSelf;
        me.terrainContainer.SetActive(newState);

        // Flyup(Walk) button
        VRMT_UIController.me.flyWalkButton.SetActive(newState);
        // When the terrain is hidden, the fly/walk button is hidden as well and the player's mode
        // is forced through SetWalkOrFly. It cannot be switched back from that button until the
        // terrain returns.
        if (!newState)
            VRMT_Player.SetWalkOrFly(true);
    }

    public static void ToggleMouse()
    {
        // Both values are flipped rather than set, so each call reverses the current cursor state.
        Screen.lockCursor = !Screen.lockCursor;
        Screen.showCursor = !Screen.showCursor;
    }

    #endregion

    #region Networking methods

    public static Transform CreateEntity(int artpackPropIdx, Vector3 position, Quaternion rotation)
    {
        // OthersBuffered excludes this peer, so the entity is created locally on the next line.
        // Buffering means peers that join later also receive the creation.
        netView.RPC("CreateEntity_RPC", RPCMode.OthersBuffered, artpackPropIdx, position, rotation);
        return VRMT_Entity.Create(artpackPropIdx, position, rotation);
    }

    [RPC]
    void CreateEntity_RPC(int artpackPropIdx, Vector3 position, Quaternion rotation)
    {
        VRMT_Entity.Create(artpackPropIdx, position, rotation);
    }

    #endregion
}
