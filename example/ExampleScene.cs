/*
 * Assembles a complete test scene from code: a player rig with cameras and avatars, a terrain
 * slab, an inactive container of prefab templates, and input, audio, console and UI objects. It
 * also creates a game controller whose fields are filled with all of these. Build sets the two
 * statics blank and prefabs before anything else, because Visible reads blank and Artpack parents
 * its props under prefabs. Make, Visible and Label each create one GameObject with a reset local
 * transform, and SetField reaches non-public fields by reflection. Build ends by passing the
 * controller and UI controller types to Engine.LoadScene.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that the scripts expect, with blank placeholders for all art, and wakes it
/// in Unity's script order: the game controller, then the UI controller, then the rest.
/// </summary>
public static class ExampleScene
{
	/// <summary>
	/// Sets the length of every artpack's props array; with VRMT_PropUI's 8 props per page, 10
	/// props fill page 0 with indexes 0 to 7 and page 1 with indexes 8 and 9.
	/// </summary>
	public const int PropsPerArtpack = 10;

	/// <summary>
	/// Parent of every template; being inactive, it keeps the templates out of the live scene,
	/// while copies made with Object.Instantiate start at the root with their own active flag.
	/// </summary>
	static Transform prefabs;
	/// <summary>
	/// Shared material that Visible puts on every renderer, so it must exist before the first
	/// Visible call.
	/// </summary>
	static Material blank;

	public static void Build(IOModeShortcut ioModeShortcut)
	{
		Engine.NewScene();
		blank = new Material("Blank");
		prefabs = new GameObject("Prefabs").transform;
		// Deactivated before any template is created under it, so no template is ever active in
		// the scene.
		prefabs.gameObject.SetActive(false);

		// Player, camera, crosshair and the anchor of the floating interface
		Transform player = Make("Player", null, Vector3.zero).transform;
		player.gameObject.AddComponent<VRMT_Player>();
		// The camera sits 1.7 above the player's origin and is pitched 30 degrees down; the
		// crosshair, interface anchor, UI and snapped logo are its children and so follow its turn
		// and pitch.
		GameObject cameraObject = Make("Main Camera", player, new Vector3(0, 1.7f, 0));
		cameraObject.transform.localRotation = Quaternion.Euler(30, 0, 0);
		cameraObject.tag = "MainCamera";
		Camera mainCamera = cameraObject.AddComponent<Camera>();
		Transform crosshair = Visible("Crosshair", cameraObject.transform, new Vector3(0, 0, 1), 0.005f).transform;
		Transform interfaceAnchor = Make("Interface Anchor", cameraObject.transform, new Vector3(0.3f, 0.3f, 1)).transform;
		// A second camera, also tagged MainCamera, under the Rift object, which the Rift IO mode
		// lists and which is created disabled.
		GameObject rift = Make("Rift", player, new Vector3(0, 1.7f, 0));
		GameObject riftCamera = Make("Rift Camera", rift.transform, Vector3.zero);
		riftCamera.tag = "MainCamera";
		riftCamera.AddComponent<Camera>();
		// Two avatars, so that an index of 1 has a second avatar to show; VRMT_Avatar.SetAvatar
		// activates one by index and deactivates the other.
		var avatars = new[] { Visible("Avatar 0", player, Vector3.zero, 1).AddComponent<VRMT_Avatar>(), Visible("Avatar 1", player, Vector3.zero, 1).AddComponent<VRMT_Avatar>() };

		GameObject terrainContainer = Make("Terrain Container", null, Vector3.zero);
		// The box collider is a unit cube scaled to 1000 by 1 by 1000, centred at y -0.5, so its
		// top face is at y 0; raycasts with VRMT_Layers.TerrainMask hit it through the Terrain
		// layer.
		GameObject terrain = Visible("Terrain", terrainContainer.transform, new Vector3(0, -0.5f, 0), 1);
		terrain.transform.localScale = new Vector3(1000, 1, 1000);
		terrain.layer = VRMT_Layers.Terrain;
		terrain.AddComponent<BoxCollider>();
		// The scene's single light, which VRMT_GraphicsSettings.IncrementShadowSetting finds
		// through FindObjectsOfType<Light>.
		Make("Light", null, new Vector3(0, 10, 0)).AddComponent<Light>();

		// Prefabs
		GameObject button = Visible("Button", prefabs, Vector3.zero, 0.02f);
		// The vrGUI layer and the collider let raycasts with vrGUIMask hit this template and every
		// copy of it.
		button.layer = VRMT_Layers.vrGUI;
		button.AddComponent<BoxCollider>();
		button.AddComponent<VRMT_ButtonElement>().makeClickSound = true;
		GameObject spanPoint = Visible("Span Point", prefabs, Vector3.zero, 0.2f);
		spanPoint.AddComponent<VRMT_SpanPointEntity>();
		GameObject wallCollider = Make("Wall Collider", prefabs, Vector3.zero);
		wallCollider.AddComponent<BoxCollider>();
		wallCollider.AddComponent<VRMT_Span>();
		// Templates that code copies at run time; VRMT_Interface.CreateButton clones button for
		// every tool and prop button.
		var staticStuff = new VRMT_StaticStuff {
			button = button,
			enumElement = Make("Enum Element", prefabs, Vector3.zero),
			missingSettingsIcon = Visible("Missing Settings Icon", prefabs, Vector3.zero, 0.01f),
			noneSettingsIcon = Visible("None Settings Icon", prefabs, Vector3.zero, 0.01f),
			spanPointPrefab = spanPoint,
			wallColliderBase = wallCollider
		};
		staticStuff.enumElement.AddComponent<VRMT_EnumElement>();
		// Artpack parents its objects under prefabs, so this line must come after prefabs is
		// created.
		var artpacks = new[] { Artpack(0), Artpack(1) };

		// The only tool, so its index in controller.tools is 0, the same value as
		// uiSettings.defaultTool.
		Transform spraybeam = Make("Spraybeam", null, Vector3.zero).transform;
		VRMT_SpraybeamTool tool = spraybeam.gameObject.AddComponent<VRMT_SpraybeamTool>();
		tool.indicator = Visible("Indicator", spraybeam, Vector3.zero, 0.1f);

		// Input, interface, console, audio, reticle and snapper
		GameObject input = Make("Input", null, Vector3.zero);
		var keyboardMouse = input.AddComponent<VRMT_KeyboardMouseInput>();
		// GetField returns null for a name the type does not have, and SetValue then throws a
		// NullReferenceException.
		SetField(keyboardMouse, "interfaceAnchor", interfaceAnchor);
		SetField(keyboardMouse, "crosshair", crosshair);
		var touchscreen = input.AddComponent<VRMT_TouchscreenInput>();
		GameObject floatingInterface = Make("Floating Interface", null, Vector3.zero);
		floatingInterface.AddComponent<VRMT_FloatingInterface>().settingsButton = Visible("Settings Button", floatingInterface.transform, new Vector3(-0.05f, 0, 0), 0.02f);
		// Parented to the player rather than the camera, so the console turns with the player but
		// not with the camera's pitch.
		GameObject consoleContainer = Make("World Console", player, new Vector3(0, 1.4f, 1));
		GameObject console = Make("Console Text", consoleContainer.transform, Vector3.zero);
		console.AddComponent<Text>();
		console.AddComponent<VRMT_WorldConsole>().container = consoleContainer;
		GameObject audio = Make("Audio", null, Vector3.zero);
		var audioController = audio.AddComponent<VRMT_AudioController>();
		audioController.buttonPressed = new AudioClip();
		audioController.consoleMessage = audio.AddComponent<AudioSource>();
		GameObject reticle = Visible("Gaze Reticle", null, Vector3.zero, 0.05f);
		// The reticle is given the non-VR camera to face.
		reticle.AddComponent<VRMT_GazeReticle>().cameraFacing = mainCamera;
		Visible("Snapped Logo", cameraObject.transform, new Vector3(0, 0.4f, 2), 0.05f).AddComponent<VRMT_UISnapper>();

		// UI controller, its palettes and labels, and a button for each action
		GameObject ui = Make("UI", cameraObject.transform, new Vector3(0, 0, 1));
		VRMT_UIController uiController = ui.AddComponent<VRMT_UIController>();
		uiController.artpackPalette = Make("Artpack Palette", ui.transform, new Vector3(0, -0.2f, 0));
		uiController.artpackPalette.AddComponent<VRMT_UIPalette>();
		uiController.optionsPalette = Make("Options Palette", ui.transform, new Vector3(0, 0.2f, 0));
		uiController.optionsPalette.AddComponent<VRMT_UIPalette>();
		uiController.optionsPages = new[] { Visible("Options Page 1", uiController.optionsPalette.transform, Vector3.zero, 0.1f), Visible("Options Page 2", uiController.optionsPalette.transform, Vector3.zero, 0.1f) };
		uiController.tutorialAndHelpers = Visible("Tutorial And Helpers", ui.transform, new Vector3(0, -0.4f, 0), 0.1f);

		Transform panel = Make("Buttons", ui.transform, new Vector3(-0.65f, 0.45f, 0)).transform;
		var buttons = new Dictionary<string, VRMT_ButtonElement>();
		// One button per action, each named after its action, so Program's click and hold commands
		// can find it by that name.
		string[] actions = { "togglePalette", "changePage", "propSelect", "toolSelect", "selectArtpack", "selectAvatar", "toggleSaveOnQuit",
			"saveScene", "loadScene", "toggleTutorial", "resetDemo", "toggleFlyWalk", "toggleTerrain", "incrementShadowSetting",
			"toggleInvertFlyingY", "setLeapDoMethod", "changePropPage", "turnAvatar", "toggleGridSnapping", "resetTangoPose",
			"doTool", "clearScene", "turnAvatarContinuous", "turnAvatarGear" };
		for (int i = 0; i < actions.Length; i++)
		{
			// Instantiate copies the template with no parent, and the copy is then moved under the
			// panel.
			GameObject b = (GameObject)Object.Instantiate(button);
			b.name = actions[i];
			b.transform.parent = panel;
			// Lays out the buttons in rows of five, 0.06 apart; i = 7 gives column 2 and row 1, so
			// the local position is (0.12, -0.06, 0), and the 24 actions fill five rows.
			b.transform.localPosition = new Vector3(i % 5 * 0.06f, -(i / 5) * 0.06f, 0);
			b.transform.localRotation = Quaternion.identity;
			buttons[actions[i]] = b.GetComponent<VRMT_ButtonElement>();
			buttons[actions[i]].action = actions[i];
			// Every panel button reports to the floating interface, whatever the action.
			buttons[actions[i]].vrmtInterface = floatingInterface.GetComponent<VRMT_FloatingInterface>();
		}
		buttons["togglePalette"].objectParameters = new[] { uiController.optionsPalette, uiController.artpackPalette };
		buttons["changePage"].objectParameters = new[] { uiController.optionsPages[1], uiController.optionsPalette };
		// The indexes are written as strings, the same form that VRMT_Interface.CreateButton
		// writes for its own toolSelect and propSelect buttons.
		buttons["propSelect"].parameters = "2";
		buttons["toolSelect"].parameters = "0";
		buttons["selectArtpack"].parameters = "1";
		buttons["selectAvatar"].parameters = "1";
		buttons["changePropPage"].parameters = "next";
		buttons["turnAvatar"].parameters = "right";
		buttons["turnAvatarContinuous"].parameters = "right";

		Transform labels = Make("Labels", ui.transform, new Vector3(0.3f, -0.4f, 0)).transform;
		// The fly and walk labels are children of the toggleFlyWalk button, so they move and hide
		// with it.
		uiController.flyWalkButton = buttons["toggleFlyWalk"].gameObject;
		uiController.flyText = Label("Fly Text", uiController.flyWalkButton.transform);
		uiController.walkText = Label("Walk Text", uiController.flyWalkButton.transform);
		uiController.hideTutText = Label("Hide Tutorial Text", labels);
		uiController.showTutText = Label("Show Tutorial Text", labels);
		uiController.noShadowsText = Label("No Shadows Text", labels);
		uiController.hardShadowsText = Label("Hard Shadows Text", labels);
		uiController.softShadowsText = Label("Soft Shadows Text", labels);
		uiController.saveScene = Label("Save Scene Text", labels);
		uiController.alreadySaved = Label("Already Saved Text", labels);
		uiController.gridSnapOn = Label("Grid Snap On Text", labels);
		uiController.gridSnapOff = Label("Grid Snap Off Text", labels);
		// Hidden at the start so that each pair shows one side: walk, show tutorial, no shadows,
		// save scene and grid snap off, together with the options pages.
		foreach (GameObject hidden in new[] { uiController.tutorialAndHelpers, uiController.flyText, uiController.hideTutText,
			uiController.hardShadowsText, uiController.softShadowsText, uiController.alreadySaved, uiController.gridSnapOn })
			hidden.SetActive(false);

		// The game controller
		GameObject gameController = Make("Game Controller", null, Vector3.zero);
		VRMT_GameController controller = gameController.AddComponent<VRMT_GameController>();
		controller.ioModeShortcut = ioModeShortcut;
		// Six modes, the first three enabled; each lists the objects and components that belong to
		// it, and params lets a mode omit its components.
		controller.ioModes = new[] {
			Mode("Keyboard / Mouse", true, new GameObject[0], keyboardMouse),
			Mode("Non-VR Camera", true, new[] { cameraObject }),
			Mode("Touchscreen", true, new GameObject[0], touchscreen),
			Mode("Rift", false, new[] { rift }),
			Mode("Hydra", false, new[] { Make("Hydra", null, Vector3.zero) }),
			Mode("Leap", false, new[] { Make("Leap", null, Vector3.zero) })
		};
		controller.tools = new VRMT_Tool[] { tool };
		controller.artpacks = artpacks;
		controller.avatars = avatars;
		// The Vector2 offset becomes a localPosition with z 0 in VRMT_Interface.Init, which puts
		// each prop group 0.06 below the tool row.
		controller.uiSettings = new VRMT_UISettings {
			selectedMaterial = new Material("Selected"),
			screenSelectedMaterial = new Material("Screen Selected"),
			screenNormalMaterial = new Material("Screen Normal"),
			defaultTool = 0,
			uiGroupOffset = new Vector2(0, -0.06f)
		};
		controller.staticStuff = staticStuff;
		controller.sixenseLeftHandContainer = Make("Sixense Left Hand", null, Vector3.zero);
		controller.sixenseRightHandContainer = Make("Sixense Right Hand", null, Vector3.zero);
		controller.terrainContainer = terrainContainer;

		// The scene is started only after every field above has been filled.
		Engine.LoadScene(typeof(VRMT_GameController), typeof(VRMT_UIController));
	}

	/// <summary>
	/// An artpack prefab with its props; prop 0 has a sub-entity part.
	/// </summary>
	static VRMT_Artpack Artpack(int idx)
	{
		GameObject artpackObject = Make("Artpack " + idx, prefabs, Vector3.zero);
		VRMT_Artpack artpack = artpackObject.AddComponent<VRMT_Artpack>();
		artpack.props = new GameObject[PropsPerArtpack];
		for (int i = 0; i < PropsPerArtpack; i++)
			artpack.props[i] = Visible("Prop " + idx + "-" + i, prefabs, Vector3.zero, 0.5f);
		// Part sits one unit above prop 0, so every entity cloned from prop 0 carries a
		// VRMT_SubEntity whose id is part.
		Visible("Part", artpack.props[0].transform, Vector3.up, 1).AddComponent<VRMT_SubEntity>().id = "part";
		artpack.wallPiece = Visible("Wall Piece " + idx, prefabs, Vector3.zero, 1);
		// The wall piece's collider is 0.2 thick, 2 high and 1 long.
		artpack.wallPiece.AddComponent<BoxCollider>().size = new Vector3(0.2f, 2, 1);
		return artpack;
	}

	static VRMT_IOHardwareMode Mode(string name, bool enabled, GameObject[] gameobjects, params MonoBehaviour[] components)
	{
		return new VRMT_IOHardwareMode { name = name, enabled = enabled, gameobjects = gameobjects, components = components };
	}

	/// <summary>
	/// Assigning parent keeps the object's world pose, so the local position, rotation and scale
	/// are set afterwards to make them relative to the parent.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>
	/// A blank placeholder for art: an object with a renderer.
	/// </summary>
	static GameObject Visible(string name, Transform parent, Vector3 localPosition, float scale)
	{
		GameObject go = Make(name, parent, localPosition);
		go.transform.localScale = Vector3.one * scale;
		go.AddComponent<MeshRenderer>().material = blank;
		return go;
	}

	static GameObject Label(string name, Transform parent)
	{
		GameObject go = Make(name, parent, Vector3.zero);
		go.AddComponent<Text>().text = name;
		return go;
	}

	/// <summary>
	/// Sets a field that Unity's inspector would set, [SerializeField] private ones too.
	/// </summary>
	static void SetField(object target, string field, object value)
	{
		// Looks the field up on the runtime type with both public and non-public instance binding
		// flags.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
