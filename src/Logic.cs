/// <summary>
/// Enums for item kinds, a three-way state and tool input interface choices.
/// </summary>
public enum ItemType
{
	Prop,
	Tool
}

public enum State
{
	On,
	Off,
	Neutral
}

public enum LeapToolInterface
{
	SingleButton
}

public enum LeapToolSettingInterface
{
	SingleButton,
	Joystick3D
}
