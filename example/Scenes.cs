using UnityEngine;

/// <summary>
/// The Menu and Game scenes, built in code with the objects and links that the scene files would hold.
/// Clips are blank placeholders: a name and a length.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each name maps to the method that builds that scene in code. The tests switch scenes by
	/// these names and check them against Application.loadedLevelName.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["Menu"]	=	BuildMenu;
		Engine.scenes["Game"]	=	BuildGame;
	}

	#region Menu
	static void BuildMenu()
	{
		GameObject sound									=	new GameObject("SoundManager");
		sound.AddComponent<AudioSource>();
		// Three clips give the player other tracks to move to. The sound test waits out each
		// clip's length six times and expects a different clip each time.
		sound.AddComponent<SoundManager>().musicSound		=	new[] { new AudioClip("Meadow", 95f), new AudioClip("Forest", 120f), new AudioClip("Night", 150f) };
		new GameObject("Localization").AddComponent<Localization>();

		GameObject menuObject								=	new GameObject("Menu");
		Menu menu											=	menuObject.AddComponent<Menu>();
		menu.saveLoad										=	menuObject.AddComponent<SaveLoad>();

		Transform ui										=	new GameObject("UI").AddComponent<LocalizationRoot>().transform;
		// Slide takes the button's current localPosition as its start, so each button is placed
		// before its tween is made.
		GameObject play										=	Button(ui, "Play", "Play", new Vector3(0f, 1f, 0f));
		menu.playButton										=	play.GetComponent<tk2dUIItem>();
		menu.playPosition									=	Slide(play, new Vector3(-3f, 1f, 0f), null, null);
		// Reset starts at y -10, away from the other buttons, and its tween brings it to (3, 1),
		// beside where Play ends up at (-3, 1).
		GameObject reset									=	Button(ui, "Reset", "NewGame", new Vector3(0f, -10f, 0f));
		menu.resetButton									=	reset.GetComponent<tk2dUIItem>();
		menu.resetPosition									=	Slide(reset, new Vector3(3f, 1f, 0f), null, null);
		// When this panel finishes scaling to 7×7, it sends SetTweenerData to the Menu object.
		menu.playPanel										=	Child(ui, "PlayPanel", new Vector3(0f, 1f, 1f)).AddComponent<TweenScale2dtk>();
		menu.playPanel.to									=	new Vector3(7f, 7f, 1f);
		menu.playPanel.receiver								=	menuObject;
		menu.playPanel.finishMessage						=	"SetTweenerData";
		menu.btnSound										=	Toggle(ui, "Sound", "Sound");
		menu.btnLanguage									=	Toggle(ui, "Language", "Language");
		Label(ui, "DifficultyCaption", "Foxes", new Vector3(0f, -2f, 0f));
		menu.scrollerDifficulty								=	Child(ui, "Difficulty", new Vector3(0f, -3f, 0f)).AddComponent<tk2dUIScrollableArea>();
		menu.scrollerDifficulty.SendMessageTarget			=	menuObject;
		// On each scroll, this method name is sent to the Menu object. In the tests, scrolling to
		// 0.5 gives 20 foxes and 1 gives 30, against a default of 10.
		menu.scrollerDifficulty.SendMessageOnScrollMethodName	=	"OnScrollCounterBloks";
		Label(ui, "TotalScoreCaption", "TotalTime", new Vector3(-3f, -4f, 0f));
		// The value labels get no key, so localization leaves them alone and their text comes from
		// code.
		menu.totalScore										=	Label(ui, "TotalScore", null, new Vector3(3f, -4f, 0f));
		Label(ui, "BestScoreCaption", "BestScore", new Vector3(-3f, -5f, 0f));
		menu.bestScore										=	Label(ui, "BestScore", null, new Vector3(3f, -5f, 0f));
		Label(ui, "CurrentScoreCaption", "CurrentScore", new Vector3(-3f, -6f, 0f));
		menu.currentScore									=	Label(ui, "CurrentScore", null, new Vector3(3f, -6f, 0f));
		menu.foreground										=	Fade(ui, menuObject, "RepositionForeground");
	}
	#endregion

	#region Game
	static void BuildGame()
	{
		// Every game component sits on the one Game object and is linked both ways by hand, as a
		// scene file would hold the links.
		GameObject game										=	new GameObject("Game");
		AudioSource audio									=	game.AddComponent<AudioSource>();
		SaveLoad saveLoad									=	game.AddComponent<SaveLoad>();
		GameGenerateField field								=	game.AddComponent<GameGenerateField>();
		GameMain main										=	game.AddComponent<GameMain>();
		GameButtonListener listener							=	game.AddComponent<GameButtonListener>();
		saveLoad.gameGenerateField							=	field;
		field.gameMain										=	main;
		field.saveLoad										=	saveLoad;
		main.gameGenerateField								=	field;
		main.gameButtonListener								=	listener;
		main.saveLoad										=	saveLoad;
		main._audioSource									=	audio;
		main.acClick										=	new AudioClip("click", 0.2f);
		main.acOpen											=	new[] { new AudioClip("yelp", 0.5f), new AudioClip("bark", 0.5f) };
		listener.gameScript									=	main;
		listener.saveLoad									=	saveLoad;

		// The tile prefab that GameGenerateField clones; it is no tile itself.
		GameObject block									=	new GameObject("Block");
		block.AddComponent<tk2dSprite>();
		block.AddComponent<tk2dUIItem>();
		// This child text mesh is where a tile shows its count or "fox".
		Child(block.transform, "Label", new Vector3(0f, 0f, 0f)).AddComponent<tk2dTextMesh>();
		field.cloneBlock									=	block.transform;

		Transform ui										=	new GameObject("UI").AddComponent<LocalizationRoot>().transform;
		listener.btnPause									=	Toggle(ui, "Pause", "Pause");
		listener.btnSound									=	Toggle(ui, "Sound", "Sound");
		// The pause menu waits at y -10 and slides to (3.5, 4.5, -9). The pause test expects it at
		// exactly that place.
		GameObject pauseMenu								=	Child(ui, "PauseMenu", new Vector3(3.5f, -10f, -9f));
		listener.menuTwPosition								=	Slide(pauseMenu, new Vector3(3.5f, 4.5f, -9f), null, null);
		listener.btnMenu									=	Button(pauseMenu.transform, "Menu", "Menu", new Vector3(0f, 1f, 0f)).GetComponent<tk2dUIItem>();
		listener.btnRestart									=	Button(pauseMenu.transform, "Restart", "Restart", new Vector3(0f, -1f, 0f)).GetComponent<tk2dUIItem>();
		// The end panel slides to (5, 3, -9). The round-end test checks for that position.
		GameObject endPanel									=	Child(ui, "EndPanel", new Vector3(3.5f, -10f, -9f));
		listener.endgameTwPosition							=	Slide(endPanel, new Vector3(5f, 3f, -9f), null, null);
		listener.btnMenuEnd									=	Button(endPanel.transform, "MenuEnd", "Menu", new Vector3(0f, 1f, 0f)).GetComponent<tk2dUIItem>();
		listener.btnRestartEnd								=	Button(endPanel.transform, "RestartEnd", "Restart", new Vector3(0f, -1f, 0f)).GetComponent<tk2dUIItem>();
		// HowTo starts in view and is shown first. Its tween moves it up to y 20 and then sends
		// AfterHideHowto to Game. The tests expect the timer to stay at 00:00:00 until then.
		GameObject howTo									=	Button(ui, "HowTo", "HowTo", new Vector3(3.5f, 4.5f, -9.2f));
		listener.btnHowTo									=	howTo.GetComponent<tk2dUIItem>();
		Slide(howTo, new Vector3(3.5f, 20f, -9.2f), game, "AfterHideHowto");
		listener.foreground									=	Fade(ui, game, "RepositionForeground");
		listener.foregroundAdd								=	Child(ui, "ForegroundAdd", new Vector3(3.5f, 4.5f, -8.4f)).AddComponent<TweenAlpha>();
		// These tweens are disabled at build time so they only run when code enables them.
		listener.foregroundAdd.enabled						=	false;
		GameObject noFreeSpace								=	Label(ui, "NoFreeSpace", "NoFreeSpace", new Vector3(0f, -30f, -9f)).gameObject;
		listener.labelNoFreeSpace							=	noFreeSpace.AddComponent<TweenAlphaText>();
		listener.labelNoFreeSpace.enabled					=	false;
		main.labelOpenBlocks								=	Label(ui, "OpenBlocks", null, new Vector3(0f, 9f, 0f));
		main.labelCounterStep								=	Label(ui, "Steps", null, new Vector3(3f, 9f, 0f));
		main.labelTimer										=	Label(ui, "Timer", null, new Vector3(6f, 9f, 0f));
		// The timer starts at zero. The tests compare it against this exact text.
		main.labelTimer.text								=	"00:00:00";
	}
	#endregion

	#region Parts
	static GameObject Child(Transform parent, string name, Vector3 position)
	{
		GameObject child									=	new GameObject(name);
		// The parent is set before the position, so the position is taken relative to the parent.
		child.transform.parent								=	parent;
		child.transform.localPosition						=	position;
		return child;
	}

	/// <summary>
	/// A text mesh, localized where a key is given.
	/// </summary>
	static tk2dTextMesh Label(Transform parent, string name, string key, Vector3 position)
	{
		GameObject label									=	Child(parent, name, position);
		// A null key leaves the label unlocalized, and code sets its text.
		if (key != null)
		{
			label.AddComponent<UILocalize>().key			=	key;
		}
		return label.AddComponent<tk2dTextMesh>();
	}

	static GameObject Button(Transform parent, string name, string key, Vector3 position)
	{
		GameObject button									=	Label(parent, name, key, position).gameObject;
		button.AddComponent<tk2dUIItem>();
		return button;
	}

	static tk2dUIToggleButton Toggle(Transform parent, string name, string key)
	{
		return Label(parent, name, key, new Vector3(0f, 0f, 0f)).gameObject.AddComponent<tk2dUIToggleButton>();
	}

	/// <summary>
	/// A TweenPosition that waits, from where the panel stands to the given place.
	/// </summary>
	static TweenPosition Slide(GameObject panel, Vector3 to, GameObject receiver, string finishMessage)
	{
		TweenPosition tween									=	panel.AddComponent<TweenPosition>();
		tween.from											=	panel.transform.localPosition;
		tween.to											=	to;
		tween.receiver										=	receiver;
		tween.finishMessage									=	finishMessage;
		// The tween is disabled until code enables it. Its start is the position at the moment of
		// this call.
		tween.enabled										=	false;
		return tween;
	}

	/// <summary>
	/// The overlay that fades out at start and then calls its scene's RepositionForeground.
	/// </summary>
	static TweenAlpha Fade(Transform ui, GameObject receiver, string finishMessage)
	{
		// Unlike Slide, this tween stays enabled, so the overlay fades to alpha 0 as soon as the
		// scene starts.
		TweenAlpha fade										=	Child(ui, "Foreground", new Vector3(0f, 0f, -9f)).AddComponent<TweenAlpha>();
		fade.to												=	0f;
		fade.receiver										=	receiver;
		fade.finishMessage									=	finishMessage;
		return fade;
	}
	#endregion
}
