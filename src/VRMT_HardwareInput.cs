/*
 * Base component holding the last button and raycast hit for subclasses.
 */
using UnityEngine;

public class VRMT_HardwareInput : MonoBehaviour {
    protected VRMT_ButtonElement lastButton;
    protected RaycastHit hit;
}
