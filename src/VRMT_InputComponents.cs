using UnityEngine;

// The base class for computing hardware info
// Contains members that can be overridden in derived classes (NOT MonoBehaviours)
public class VRMT_InputComponents
{
	public VRMT_Interface _interface;

	public VRMT_InputComponents(){}

	/// Returns false when cannot use the tool (there is UI in the way, for example)
	public virtual bool   	Valid 	 { get { return true; } }
	/// <summary>
	/// Defaults apply when a derived class does not override: origin at world zero, facing +Z, no
	/// rotation.
	/// </summary>
	public virtual Vector3    Position { get { return Vector3.zero; } }
	public virtual Vector3 	Forward  { get { return Vector3.forward; } }
	public virtual Quaternion Rotation { get { return Quaternion.identity; } }
}

public class VRMT_MouseComponents : VRMT_InputComponents
{
	public VRMT_MouseComponents(){}

	/// <summary>
	/// Both values come from VRMT_KeyboardMouseInput statics, so they are only usable after its
	/// Start has run.
	/// </summary>
	public override Vector3    Position { get { return VRMT_KeyboardMouseInput.CameraPosition; } }
	public override Vector3    Forward  { get { return VRMT_KeyboardMouseInput.Forward; } }
}
public class VRMT_TouchscreenComponents : VRMT_InputComponents
{
	public VRMT_TouchscreenComponents(){}
	
	public override Vector3    Position { get { return Camera.main.transform.position; } }
	/// <summary>
	/// Zero until the first touch has been processed.
	/// </summary>
	public override Vector3    Forward  { get { return VRMT_TouchscreenInput.Forward; } }
}

public class VRMT_TouchTrigger : MonoBehaviour
{
	public virtual bool ToolSettingsStack { get { return true; } }
}

public class VRMT_HydraInputModule : MonoBehaviour
{

}
