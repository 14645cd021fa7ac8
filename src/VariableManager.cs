/// <summary>
/// The game's state shared by the Menu and Game scenes. SaveLoad loads it from PlayerPrefs and
/// saves it back.
/// </summary>
public static class VariableManager
{
	public static int			firstRun;
	public static bool			music;
	public static bool			continueGame;
	public static int			totalTime;
	public static int			bestTime;
	public static int			bestStep;
	public static int			currentTime;
	public static int			currentScore;
	public static int			counterStep;
	public static int			counterBlocksOnField;
	public static int			currentCounterBlocksOnField;
}
