using UnityEngine;

/// <summary>
/// The interface that floats in front of the camera.
/// </summary>
public class VRMT_FloatingInterface : VRMT_Interface
{
	public static VRMT_FloatingInterface me;

	public GameObject settingsButton;

	void Awake()
	{
		me = this;
	}

	public static void AnchorTo(Transform anchor)
	{
		me.transform.parent = anchor;
		me.transform.localPosition = Vector3.zero;
		me.transform.localRotation = Quaternion.identity;
	}

	public static void SetSettingsButtonActive(bool active)
	{
		me.settingsButton.SetActive(active);
	}
}
