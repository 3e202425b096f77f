using UnityEngine;

/// <summary>
/// On the player object, whose child is the main camera. While walking, the player stands on the
/// terrain below it; while flying it stays where it is.
/// </summary>
public class VRMT_Player : MonoBehaviour
{
	public static VRMT_Player me;

	public float turnStep = 45;
	/// <summary>
	/// Degrees a second.
	/// </summary>
	public float continuousTurnSpeed = 90;
	/// <summary>
	/// Degrees a pixel of horizontal mouse movement.
	/// </summary>
	public float gearTurnSpeed = 0.5f;
	public float mouseLookSensitivity = 2;

	bool flying;
	bool mouseLookEnabled = true;
	float lastTurnTime;
	Vector3 startPosition;
	Quaternion startRotation;

	void Awake()
	{
		me = this;
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	void Update()
	{
		if (mouseLookEnabled)
		{
			if (VRMT_GameController.PlayerYawEnabled)
				transform.Rotate(0, Input.GetAxis("Mouse X") * mouseLookSensitivity, 0);
			Camera.main.transform.Rotate(-Input.GetAxis("Mouse Y") * mouseLookSensitivity, 0, 0);
		}

		RaycastHit hit;
		if (!flying && Physics.Raycast(new Ray(transform.position + Vector3.up, Vector3.down), out hit, Mathf.Infinity, VRMT_Layers.TerrainMask))
			transform.position = hit.point;
	}

	public static void ToggleWalkAndFly()
	{
		SetWalkOrFly(!me.flying);
	}

	public static void SetWalkOrFly(bool fly)
	{
		me.flying = fly;
		VRMT_UIController.SetFlyWalkButtonText(fly);
	}

	public static void TurnAvatar(bool right)
	{
		me.transform.Rotate(0, right ? me.turnStep : -me.turnStep, 0);
	}

	public static void StartContinuousTurn()
	{
		me.lastTurnTime = Time.time;
	}

	/// <summary>
	/// Turns by the time since the press or the last tick.
	/// </summary>
	public static void DoContinuousTurnTick(bool right)
	{
		float angle = me.continuousTurnSpeed * (Time.time - me.lastTurnTime);
		me.lastTurnTime = Time.time;
		me.transform.Rotate(0, right ? angle : -angle, 0);
	}

	public static void DoGearTurnTick(float dx)
	{
		me.transform.Rotate(0, dx * me.gearTurnSpeed, 0);
	}

	public static void Teleport(Vector3 position)
	{
		me.transform.position = position;
	}

	public static void Reset()
	{
		me.transform.position = me.startPosition;
		me.transform.rotation = me.startRotation;
		SetWalkOrFly(false);
	}

	public static void SetMouseLookEnabled(bool enabled)
	{
		me.mouseLookEnabled = enabled;
	}
}
