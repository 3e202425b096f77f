/*
 * Turns the first touch on a touchscreen into calls on the selected voxel tool. It also works out
 * the Forward direction that VRMT_TouchscreenComponents hands to tools.
 */
using UnityEngine;

public class VRMT_TouchscreenInput : VRMT_HardwareInput 
{
	public static bool clickStartedOnUI;
	private static VRMT_Interface _interface;
	private static VRMT_TouchscreenComponents touchscreenComponents;
	private Vector3 position;
	private Touch touch;

	public static Vector3 Forward { get; private set; }

	void Start() 
	{
		_interface = VRMT_FloatingInterface.me;
		touchscreenComponents = new VRMT_TouchscreenComponents{ _interface = VRMT_FloatingInterface.me };
	}
	
	void Update() 
	{
		// To draw indicator and whatnot
		VRMT_FloatingInterface.me.SelectedTool.DoToolDisplay_Mouse(new VRMT_MouseComponents { _interface = VRMT_FloatingInterface.me });

		// If there are touches
		if (Input.touchCount == 0) return;
		
		position = Camera.main.transform.position;
		// Only the first touch is read; any further fingers are ignored.
		touch = Input.touches[0];
		// The point sits 0.1 units in front of the camera at the touch's screen position, so
		// Forward points from the camera through the touch and is not normalized.
		Forward = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0.1f)) - Camera.main.transform.position;

		// Edit the voxels only if not starting on UI
		if (!clickStartedOnUI && touch.phase == TouchPhase.Began) 
			_interface.SelectedTool.DoToolDown_Touchscreen(touchscreenComponents);	
		else if (!clickStartedOnUI && touch.phase == TouchPhase.Moved) 		
			_interface.SelectedTool.DoTool_Touchscreen    (touchscreenComponents);
		else if (!clickStartedOnUI && touch.phase == TouchPhase.Ended) 
		{
			// On release the tool is finished and then unselected; Stationary and Canceled phases
			// call no tool method.
			_interface.SelectedTool.DoToolUp();
			_interface.SelectedTool.Unselect();
		}
	}
}
