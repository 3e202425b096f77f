using UnityEngine;

/// <summary>
/// The project's layer settings: fixed layer numbers, and the masks that raycasts use.
/// </summary>
public static class VRMT_Layers
{
	public const int Terrain = 8;
	public const int vrGUI = 9;
	public const int uGUI = 5;
	public const int SpanPointEntity = 10;
	public const int Span = 11;

	public static int SpanPointEntityNum;
	public static int SpanNum;
	public static int TerrainMask;
	public static int vrGUIMask;
	public static int uGUIMask;

	public static void Init()
	{
		SpanPointEntityNum = SpanPointEntity;
		SpanNum = Span;
		TerrainMask = 1 << Terrain;
		vrGUIMask = 1 << vrGUI;
		uGUIMask = 1 << uGUI;
	}
}
