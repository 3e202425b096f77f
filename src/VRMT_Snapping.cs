/// <summary>
/// Holds the grid-snap flag, which starts false; each toggle refreshes the UI.
/// </summary>
public static class VRMT_Snapping
{
	public static bool SnapToGrid { get; private set; }

	public static void ToggleSnapToGrid()
	{
		SnapToGrid = !SnapToGrid;
		VRMT_UIController.UpdateGridSnapping();
	}
}
