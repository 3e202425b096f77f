/*
 * Drives the example scene through Host's command lines (keys, clicks, mouse, touch, waits) and
 * checks what the game's controllers and UI expose after each step. Each test begins with Start,
 * which rebuilds the scene. Static settings a test flips, such as save-on-quit or grid snapping,
 * outlive the scene, so the test flips them back at its end. Clicks on on-screen buttons follow
 * "key space", which frees the cursor. A "wait 0.1" separates presses that come close together,
 * since a press inside the press interval is dropped.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;
using Object = UnityEngine.Object;

public class JobTests
{
	static VRMT_GameController Game { get { return VRMT_GameController.me; } }
	static VRMT_UIController UI { get { return VRMT_UIController.me; } }

	[Fact]
	public void StartUpSetsUpArtpackAvatarInterfaceAndDefaults()
	{
		// Start with no argument uses ScreenAndMouse mode. The checks pin the defaults: the first
		// artpack and avatar are active, the first artpack's prop UI is current, and tool 0 and
		// prop 1 are selected.
		Start();
		Assert.Equal(0, VRMT_Artpack.ActiveArtpackIdx);
		Assert.True(Game.artpacks[0].gameObject.activeSelf && !Game.artpacks[1].gameObject.activeSelf);
		Assert.True(Game.avatars[0].gameObject.activeSelf && !Game.avatars[1].gameObject.activeSelf);
		Assert.Same(Interface.propUIs[Game.artpacks[0]], Interface.CurrentPropUi);
		Assert.False(Interface.propUIs[Game.artpacks[1]].gameObject.activeSelf);
		// Counts prop buttons by action but leaves out the object named exactly propSelect, so the
		// eight counted are the per-slot buttons named like "propSelect 0".
		Assert.Equal(8, Object.FindObjectsOfType<VRMT_ButtonElement>().Count(b => b.action == "propSelect" && b.name != "propSelect"));
		Assert.Same(Game.tools[0], Interface.SelectedTool);
		Assert.Equal(1, Interface.SelectedProp);
		// Selection is shown by swapping a button's material, so the test reads the material name,
		// Selected or Blank.
		Assert.Equal("Selected", Material("toolSelect 0"));
		Assert.Equal("Selected", Material("propSelect 1"));
		Assert.Equal("Blank", Material("propSelect 0"));
	}

	[Fact]
	public void IOModeShortcutsTurnOnTheirModes()
	{
		Start();
		Assert.True(Object.FindObjectsOfType<VRMT_KeyboardMouseInput>()[0].enabled);
		Assert.False(Object.FindObjectsOfType<VRMT_TouchscreenInput>()[0].enabled);
		Assert.Equal("Main Camera", Camera.main.name);
		// Each Start rebuilds the scene, so each mode's checks see only that mode's input
		// components and camera.
		Start(IOModeShortcut.Manual);
		Assert.True(Object.FindObjectsOfType<VRMT_TouchscreenInput>()[0].enabled);
		Assert.False(VRMT_GameController.VrActive);
		Start(IOModeShortcut.VR);
		Assert.True(VRMT_GameController.VrActive);
		Assert.Equal("Rift Camera", Camera.main.name);
		Assert.False(Object.FindObjectsOfType<VRMT_KeyboardMouseInput>()[0].enabled);
		// Even in VR mode, with keyboard-mouse input disabled, the backquote key still opens the
		// world console.
		Run("key `");
		Assert.True(Find("World Console").activeInHierarchy);
	}

	[Fact]
	public void KeysToggleConsoleMouseLookAndSaveOnQuit()
	{
		Start();
		Run("key `");
		VRMT_WorldConsole.Log("hello");
		Assert.True(Find("World Console").activeSelf);
		Assert.Contains("hello", ConsoleText);
		Run("key c");
		Assert.Equal(string.Empty, ConsoleText);

		float yaw = Yaw;
		// A nonzero Mouse X axis turns the player while mouse look is on, and the wait gives it
		// frames to turn.
		Run("axis Mouse X 1", "wait 0.1");
		Assert.NotEqual(yaw, Yaw);
		// After f10, yaw holds across a wait even though the Mouse X axis is still 1.
		Run("key f10");
		yaw = Yaw;
		Run("wait 0.1");
		Assert.Equal(yaw, Yaw);
		// f10 turns mouse look back on, but space then shows the cursor, which also stops turning.
		// A second space resumes it, and yaw changes before the axis is zeroed.
		Run("key f10", "key space");
		Assert.True(Screen.showCursor);
		yaw = Yaw;
		Run("wait 0.1");
		Assert.Equal(yaw, Yaw);
		Run("key space", "wait 0.1", "axis Mouse X 0");
		Assert.NotEqual(yaw, Yaw);

		// The placement click leaves unsaved changes. Turning save-on-quit on and then quitting
		// with escape writes the scene file, which holds propIdx.
		Run("down 0", "up 0", "key space", "click toggleSaveOnQuit", "key escape");
		Assert.True(Application.HasQuit);
		Assert.Contains("propIdx", File.ReadAllText(VRMT_Config.SceneToLoad));
		// Toggled back so later tests start with save-on-quit off.
		VRMT_GameController.ToggleSaveOnQuit();
	}

	[Fact]
	public void ClickRunsTheButtonsActionOnceAnInterval()
	{
		Start();
		int presses = 0;
		VRMT_ButtonHandler.ButtonPressedHandler count = args => presses++;
		VRMT_ButtonHandler.ButtonPressed += count;
		try
		{
			Run("key space", "click turnAvatar");
			Near(45, Yaw);
			// The mouse still rests on turnAvatar after the click. Of the two down/up pairs, only
			// one counts because the other falls inside the press interval. That gives two presses
			// and 90 degrees.
			Run("down 0", "up 0", "down 0", "up 0");
			Assert.Equal(2, presses);
			Near(90, Yaw);
			Find("turnAvatar").GetComponent<VRMT_ButtonElement>().action = "spin";
			// The wait clears the press interval. An unknown action is logged and raises no
			// ButtonPressed, so the count stays at two.
			Run("wait 0.1");
			Assert.Contains("Unsupported button action spin", Log(() => Run("click turnAvatar")));
			Assert.Equal(2, presses);
		}
		finally { VRMT_ButtonHandler.ButtonPressed -= count; }
	}

	[Fact]
	public void PalettesOpenPagesChangeAndSpaceHidesThem()
	{
		Start();
		// togglePalette opens both palettes and hides the floating interface. A second
		// togglePalette brings the interface back.
		Run("key space", "click togglePalette");
		Assert.True(UI.optionsPalette.activeSelf && UI.artpackPalette.activeSelf);
		Assert.False(Interface.gameObject.activeSelf);
		Run("click changePage");
		Assert.True(!UI.optionsPages[0].activeSelf && UI.optionsPages[1].activeSelf);
		Run("key space");
		Assert.False(UI.optionsPalette.activeSelf);
		Run("key space");
		Assert.True(UI.optionsPalette.activeSelf);
		Run("click togglePalette");
		Assert.False(UI.optionsPalette.activeSelf);
		Assert.True(Interface.gameObject.activeSelf);
	}

	[Fact]
	public void PropSelectPicksThePropOnTheCurrentPage()
	{
		Start();
		Run("key space", "click propSelect 3");
		Assert.Equal(3, Interface.SelectedProp);
		Assert.Equal("Selected", Material("propSelect 3"));
		Assert.Equal("Blank", Material("propSelect 1"));
		// Slot 1 on the second prop page is prop 9, just after the first page's eight. Picking a
		// prop also selects the spraybeam tool. A further page change wraps back to a page with no
		// props before it.
		Run("click changePropPage", "click propSelect 1");
		Assert.Equal(9, Interface.SelectedProp);
		Assert.Same(Game.tools[VRMT_SpraybeamTool.toolNum], Interface.SelectedTool);
		Run("click changePropPage");
		Assert.Equal(0, Interface.CurrentPropUi.NumPropsOnPrevPages);
	}

	[Fact]
	public void ToolSelectSelectsTheTool()
	{
		Start();
		// The material is replaced first, so the assertion shows that the click set Selected again
		// rather than leaving the start-up value.
		Find("toolSelect 0").GetComponent<Renderer>().material = new Material("Other");
		Run("key space", "click toolSelect");
		Assert.Equal("Selected", Material("toolSelect 0"));
		Assert.Same(Game.tools[0], Interface.SelectedTool);
	}

	[Fact]
	public void SelectArtpackSwitchesAndReplacesEntities()
	{
		Start();
		// A prop is placed first so the switch has an entity to replace. Afterwards the only
		// entity is artpack 1's matching prop, at the same z and scaled to 0.5.
		Run("down 0", "up 0", "key space", "click selectArtpack");
		Assert.Equal(1, VRMT_Artpack.ActiveArtpackIdx);
		Assert.True(Game.artpacks[1].gameObject.activeSelf && !Game.artpacks[0].gameObject.activeSelf);
		Assert.True(Interface.propUIs[Game.artpacks[1]].gameObject.activeSelf);
		Assert.False(Interface.propUIs[Game.artpacks[0]].gameObject.activeSelf);
		Transform entity = Assert.Single(Entities);
		Assert.Equal("Prop 1-1(Clone)", entity.name);
		Near(2.94f, entity.position.z);
		Near(0.5f, entity.localScale.x);
	}

	[Fact]
	public void SelectAvatarShowsThatAvatar()
	{
		Start();
		Run("key space", "click selectAvatar");
		Assert.True(Game.avatars[1].gameObject.activeSelf && !Game.avatars[0].gameObject.activeSelf);
	}

	[Fact]
	public void FlyWalkAndTerrain()
	{
		Start();
		Run("key f");
		Assert.True(UI.flyText.activeSelf && !UI.walkText.activeSelf);
		// From y 5, switching to walk drops the player to y 0.
		VRMT_Player.Teleport(new Vector3(0, 5, 0));
		Run("key space", "click toggleFlyWalk");
		Assert.True(UI.walkText.activeSelf && !UI.flyText.activeSelf);
		Near(0, Player.position.y);
		// Without terrain the fly/walk button hides and fly mode is shown. A player teleported to
		// y 5 stays there through a wait.
		Run("click toggleTerrain");
		Assert.False(Game.terrainContainer.activeSelf || UI.flyWalkButton.activeSelf);
		Assert.True(UI.flyText.activeSelf);
		VRMT_Player.Teleport(new Vector3(0, 5, 0));
		Run("wait 0.1");
		Near(5, Player.position.y);
	}

	[Fact]
	public void TurningByStepWhileHeldAndByGear()
	{
		Start();
		Run("key space", "click turnAvatar");
		Near(45, Yaw);
		// Holding the continuous turn button adds about 90 degrees to the 45 from the step,
		// checked within one degree.
		Run("hold turnAvatarContinuous 1");
		Near(135, Yaw, 1);
		Vector3 p = ScreenPoint("turnAvatarGear");
		// A four-pixel drag across the gear adds about two degrees. The wait keeps the press from
		// being dropped.
		Run("wait 0.1", "mouse " + p.x + " " + p.y, "down 0", "mouse " + (p.x + 4) + " " + p.y, "up 0");
		Near(137, Yaw, 1);
	}

	[Fact]
	public void TutorialShowsAndHides()
	{
		Start();
		// The tutorial's starting state is read rather than assumed, and each toggle is checked
		// against it.
		bool showing = VRMT_DemoSequence.ShowingTutorial;
		Run("key space", "click toggleTutorial");
		Assert.NotEqual(showing, VRMT_DemoSequence.ShowingTutorial);
		Assert.Equal(!showing, UI.tutorialAndHelpers.activeSelf);
		Assert.Equal(!showing, UI.hideTutText.activeSelf);
		Assert.Equal(showing, UI.showTutText.activeSelf);
		Run("click toggleTutorial");
		Assert.Equal(showing, UI.tutorialAndHelpers.activeSelf);
	}

	[Fact]
	public void ShadowsCycleOnTheLightsAndLabels()
	{
		Start();
		Run("key space");
		var seen = new System.Collections.Generic.List<ShadowSetting>();
		for (int i = 0; i < 3; i++)
		{
			Run("click incrementShadowSetting");
			seen.Add(VRMT_GraphicsSettings.ShadowSetting);
			// The shadow setting casts straight to Unity's LightShadows, so the two enums must
			// line up by value. Exactly one label shows per setting, and three clicks visit three
			// distinct settings.
			Assert.Equal((LightShadows)VRMT_GraphicsSettings.ShadowSetting, Object.FindObjectsOfType<Light>()[0].shadows);
			Assert.Equal(1, new[] { UI.noShadowsText, UI.hardShadowsText, UI.softShadowsText }.Count(t => t.activeSelf));
		}
		Assert.Equal(3, seen.Distinct().Count());
	}

	[Fact]
	public void GridSnappingRoundsThePlacedProp()
	{
		Start();
		Run("key space", "click toggleGridSnapping");
		// Snapping may already be on, and the first click would then turn it off. The second click
		// makes sure it ends on.
		if (!VRMT_Snapping.SnapToGrid)
			Run("click toggleGridSnapping");
		Assert.True(UI.gridSnapOn.activeSelf && !UI.gridSnapOff.activeSelf);
		Run("key space", "down 0", "up 0");
		// With snapping on, the prop that would land near 2.94 is rounded to z 3.
		Assert.Equal(3, Assert.Single(Entities).position.z);
		VRMT_Snapping.ToggleSnapToGrid();
	}

	[Fact]
	public void ResetTangoPoseAndResetDemo()
	{
		Start();
		// Changes artpack, yaw and fly/walk before resetTangoPose, which puts the player at (0, 1,
		// 0). resetDemo then restores artpack 0, the origin, zero yaw, walk mode and one artpack-0
		// prop.
		Run("down 0", "up 0", "key space", "click saveScene", "click selectArtpack", "click turnAvatar", "click toggleFlyWalk", "click resetTangoPose");
		Assert.Equal(Vector3.up, Player.position);
		Run("click resetDemo");
		Assert.Equal(0, VRMT_Artpack.ActiveArtpackIdx);
		Assert.Equal(Vector3.zero, Player.position);
		Near(0, Yaw);
		Assert.True(UI.walkText.activeSelf);
		Assert.Equal("Prop 0-1(Clone)", Assert.Single(Entities).name);
	}

	[Fact]
	public void ClearSceneRemovesTheEntities()
	{
		Start();
		Run("down 0", "up 0", "key space", "click clearScene");
		Assert.Empty(Entities);
	}

	[Fact]
	public void SpraybeamByMousePlacesAndSpraysWhileHeld()
	{
		Start();
		// Pressing button 0 places a prop at once. Its originalArtpackPropIdx is 1, the default
		// prop, and the scene is marked unsaved.
		Run("down 0");
		Transform first = Assert.Single(Entities);
		Near(2.94f, first.position.z);
		Assert.Equal(0, first.GetComponent<VRMT_Entity>().originalArtpackPropIdx - 1);
		Assert.False(VRMT_EntitySaveLoad.AllChangesSaved);
		// Turning while the button is held sprays more props, and the test accepts three or four
		// in all. After release, turning adds none.
		Run("axis Mouse X 2", "wait 0.2", "axis Mouse X 0", "up 0");
		int sprayed = Entities.Length;
		Assert.InRange(sprayed, 3, 4);
		Run("axis Mouse X 2", "wait 0.2", "axis Mouse X 0");
		Assert.Equal(sprayed, Entities.Length);

		Transform crosshair = Find("Crosshair").transform;
		// Button 1 with mouse movement moves the crosshair off centre. Releasing it puts the
		// crosshair back at x 0.
		Run("down 1", "axis Mouse X 0.5", "wait 0.1");
		Assert.True(crosshair.localPosition.x > 0);
		Run("axis Mouse X 0", "up 1");
		Assert.Equal(0, crosshair.localPosition.x);
	}

	[Fact]
	public void DoToolButtonPlacesAndSpraysFromTheCrosshair()
	{
		Start();
		Vector3 p = ScreenPoint("doTool");
		Run("key space", "mouse " + p.x + " " + p.y, "down 0");
		Near(2.94f, Assert.Single(Entities).position.z);
		// Moving the player while doTool is held lands the second prop at x 3, so spraying aims
		// from the current crosshair.
		VRMT_Player.Teleport(new Vector3(3, 0, 0));
		Run("wait 0.1", "up 0");
		Assert.Equal(2, Entities.Length);
		Near(3, Entities[1].position.x);
	}

	[Fact]
	public void TouchPlacesAndSpraysUnlessAClickBeganOnTheUI()
	{
		Start(IOModeShortcut.Manual);
		Run("touch began 400 300");
		Near(2.94f, Assert.Single(Entities).position.z);
		Run("touch moved 400 150", "touch ended 400 150");
		Assert.Equal(2, Entities.Length);
		Vector3 p = ScreenPoint("toggleInvertFlyingY");
		// A mouse press that begins on a UI button keeps the touch from placing anything, so the
		// count stays at two.
		Run("key space", "mouse " + p.x + " " + p.y, "down 0", "touch began 400 300", "touch ended 400 300", "up 0");
		Assert.Equal(2, Entities.Length);
	}

	[Fact]
	public void UISnapperPutsItsObjectAtTheScreenEdgeInFront()
	{
		Start();
		Vector3 p = ScreenPoint("Snapped Logo");
		// The snapped logo's screen x is at the right edge, and a positive z puts it in front of
		// the camera.
		Near(Screen.width, p.x, 0.5f);
		Assert.True(p.z > 0);
	}

	[Fact]
	public void GazeReticleFollowsTheTerrainHit()
	{
		Start();
		GameObject reticle = Find("Gaze Reticle");
		Near(2.94f, reticle.transform.position.z);
		Assert.True(reticle.GetComponent<Renderer>().enabled);
		Run("key space", "click toggleTerrain");
		Assert.False(reticle.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void WorldConsoleHidesItsTextAfterTheDelay()
	{
		Start();
		Run("key `");
		VRMT_WorldConsole.Log("first");
		var text = Find("Console Text").GetComponent<UnityEngine.UI.Text>();
		// The second line restarts the hide delay. Three seconds after the first line, but 1.5
		// after the second, the text still shows; 0.6 later it is hidden. Both lines remain,
		// joined by a newline.
		Run("wait 1.5");
		VRMT_WorldConsole.Log("second");
		Run("wait 1.5");
		Assert.True(text.enabled);
		Run("wait 0.6");
		Assert.False(text.enabled);
		Assert.EndsWith("first\nsecond", ConsoleText);
	}
}
