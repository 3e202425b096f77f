/*
 * Turns keyboard and mouse input into interface presses and voxel tool actions. Start caches the
 * camera, the crosshair and one shared mouse components object in static fields, and the static
 * Forward, CameraPosition and CrosshairRay read those fields, so they need Start to have run
 * first. Each Update then does one of two things. With the cursor shown, it presses UI buttons
 * under the cursor. With the cursor hidden, it steers the crosshair and drives the selected tool.
 */
using UnityEngine;

public class VRMT_KeyboardMouseInput : VRMT_HardwareInput 
{
	[SerializeField] private Transform interfaceAnchor;
	[SerializeField] private Transform crosshair;
	[SerializeField] private Vector2 crosshairMoveSensitivity = new Vector2(10, 10);
	
	private VRMT_Interface _interface;
	/// <summary>
	/// Shared by every tool call from this class; its Position and Forward read the static camera
	/// and crosshair fields below.
	/// </summary>
	private static VRMT_MouseComponents mouseComponents;
	private static Transform cameraTransform;
	private static Transform Crosshair;
	private float rotationY;

	public VRMT_KeyboardMouseInput(){}
	
	public static Ray CrosshairRay
	{
		get { return new Ray(cameraTransform.position, Crosshair.position - cameraTransform.position); }
	}
	public static Vector3 CameraPosition
	{
		get { return cameraTransform.position; }
	}
	public static Vector3 Forward
	{
		// Not normalized, so its length is the distance from the camera to the crosshair.
		get { return Crosshair.position - cameraTransform.position; }
	}
	
	void Start() 
	{
		_interface = VRMT_FloatingInterface.me;
		mouseComponents = new VRMT_MouseComponents{ _interface = _interface };
		cameraTransform = Camera.main.transform;
		Crosshair = crosshair;

		VRMT_FloatingInterface.AnchorTo(interfaceAnchor);
	}
	
	void Update() 
	{
		HandleKeyboardAndMouseInput();
	}
	
	private void HandleKeyboardAndMouseInput()
	{
		if (Input.GetKeyDown(KeyCode.Space)) 
		{
			VRMT_GameController.ToggleMouse();
			// Runs after ToggleMouse, so mouse look ends up enabled exactly when the toggled
			// cursor is hidden.
			VRMT_Player.SetMouseLookEnabled(!Screen.showCursor);
			VRMT_UIPalette.ToggleAllPalettesHidden();
		}
		if (Input.GetKeyDown("f")) VRMT_Player.ToggleWalkAndFly();
		
		if (Screen.showCursor)
		{
			// Clicked on cursor
			if (Input.GetMouseButtonDown(0))
			{
				RaycastHit hit;
				// If the mouse is on the UI layer
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, VRMT_Layers.vrGUIMask | VRMT_Layers.uGUIMask))
				{
					var button = hit.collider.GetComponent<VRMT_ButtonElement>();
					if (button) VRMT_ButtonHandler.HandleButton(button, State.On);
					// Set even when the hit collider has no button, so the touchscreen handler
					// skips tool edits until the mouse button is released.
					VRMT_TouchscreenInput.clickStartedOnUI = true;
				}
			}
			// Holding down cursor
			if (Input.GetMouseButton(0))
			{
				// Held presses test only the vrGUI layer, while the first press also hits uGUI.
				RaycastHit hit;
				// If the mouse is on the UI layer
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, VRMT_Layers.vrGUIMask))
				{
					var button = hit.collider.GetComponent<VRMT_ButtonElement>();
					if (button) VRMT_ButtonHandler.HandleButtonHeld(button);
				}
			}
			// Released cursor
			if (Input.GetMouseButtonUp(0))
			{
				VRMT_ButtonHandler.lastTouchPosition = null;
				VRMT_TouchscreenInput.clickStartedOnUI = false;
			}
		}
		else 
		{
			// Holding the right mouse button (using the mouse look)
			if (Input.GetMouseButtonDown(1)) 
				VRMT_Player.SetMouseLookEnabled(false);
			else if (Input.GetMouseButton(1)) 
			{
				// The offset scales with frame time, so with sensitivity 10, a Mouse Y of 0.5 and
				// a deltaTime of 0.02, the crosshair moves 0.1 units up that frame.
				crosshair.localPosition += Vector3.up   * Input.GetAxis("Mouse Y") * crosshairMoveSensitivity.y*Time.deltaTime 
										+  Vector3.right* Input.GetAxis("Mouse X") * crosshairMoveSensitivity.x*Time.deltaTime;
			}
			else if (Input.GetMouseButtonUp(1))
			{
				VRMT_Player.SetMouseLookEnabled(true);
				// Recentres the crosshair in x and y but keeps its depth z.
				crosshair.localPosition = new Vector3(0, 0, crosshair.localPosition.z);
			}
			
			// Edits/views the voxels
			if (Input.GetMouseButtonDown(0)) _interface.SelectedTool.DoToolDown_Mouse(mouseComponents);
			else if (Input.GetMouseButton(0)) _interface.SelectedTool.DoTool_Mouse(mouseComponents);
			else if (Input.GetMouseButtonUp(0)) _interface.SelectedTool.DoToolUp();
			else
			{
				// Only the idle display path checks for a missing interface.
				if (!_interface) return;
				_interface.SelectedTool.DoToolDisplay_Mouse(mouseComponents);
			}
		}
	}
}
