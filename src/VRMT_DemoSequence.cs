/// <summary>
/// Holds the tutorial flag, which starts false, and refreshes the UI on each toggle.
/// </summary>
public static class VRMT_DemoSequence
{
	public static bool ShowingTutorial { get; private set; }

	public static void ToggleTutorialActive()
	{
		ShowingTutorial = !ShowingTutorial;
		VRMT_UIController.UpdateTutorialVisibility();
	}
}
