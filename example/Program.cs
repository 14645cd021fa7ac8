using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part on a console. Typed commands go in, and the screen comes out as text.
/// </summary>
public static class Program
{
	/// <summary>
	/// The time run after each command, long enough for the one-second fades and scene loads.
	/// </summary>
	const float				settle			=	2.5f;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "PlayerPrefs.json");
		Console.WriteLine(Screen());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Do(line) ?? Screen());
		}
		if (!Engine.quit)
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// A new start on the given PlayerPrefs file, up to the Menu.
	/// </summary>
	public static void Start(string prefsPath)
	{
		Engine.Reset();
		Scenes.Register();
		PlayerPrefs.path	=	prefsPath;
		Engine.Load("Menu");
		Engine.Run(settle);
	}

	#region Commands
	/// <summary>
	/// Runs one command and the frames after it; what was wrong with it, or null.
	/// </summary>
	public static string Do(string command)
	{
		string[] words					=	command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb						=	words.Length > 0 ? words[0] : "";
		GameObject target				=	words.Length == 2 || verb == "scroll" && words.Length == 3 ? GameObject.Find(words[1]) : null;
		float number					=	0f;
		bool numbered					=	float.TryParse(words.LastOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		tk2dUIItem item					=	verb == "click" && target != null ? target.GetComponent<tk2dUIItem>() : null;
		tk2dUIToggleButton toggle		=	verb == "click" && target != null ? target.GetComponent<tk2dUIToggleButton>() : null;
		tk2dUIScrollableArea area		=	verb == "scroll" && target != null ? target.GetComponent<tk2dUIScrollableArea>() : null;

		if (item != null)												item.Click();
		else if (toggle != null)										toggle.IsOn	=	!toggle.IsOn;
		else if (area != null && numbered)								area.Value	=	number;
		else if (verb == "key" && words.Length == 2 && (words[1] == "escape" || words[1] == "q"))	Engine.Press(words[1]);
		else if (verb == "wait" && words.Length == 2 && numbered && number >= 0f)	{}
		else if (verb == "quit" && words.Length == 1)					Application.Quit();
		else															return "unknown command or name: " + command;
		Engine.Run(verb == "wait" ? number : settle);
		return null;
	}
	#endregion

	#region Screen
	/// <summary>
	/// The scene's name; every label, toggle and slider, and where each tweened object stands; the music;
	/// in the Game, the board.
	/// </summary>
	public static string Screen()
	{
		StringBuilder screen			=	new StringBuilder("== " + Application.loadedLevelName + " ==\n");
		foreach (GameObject o in Engine.objects)
		{
			tk2dTextMesh label				=	o.GetComponent<tk2dTextMesh>();
			tk2dUIToggleButton toggle		=	o.GetComponent<tk2dUIToggleButton>();
			tk2dUIScrollableArea area		=	o.GetComponent<tk2dUIScrollableArea>();
			UITweener tween					=	o.GetComponent<UITweener>();
			Transform parent				=	o.transform.parent;
			if (o.GetComponent<tk2dSprite>() != null || parent != null && parent.GetComponent<tk2dSprite>() != null) continue;
			string line						=	(label != null ? " " + label.text.Replace("\n", "\n    ") : "")
											+	(toggle != null ? (toggle.IsOn ? " [on]" : " [off]") : "")
											+	(area != null ? " [" + area.Value.ToString("0.00", CultureInfo.InvariantCulture) + "]" : "")
											+	(tween != null ? " at " + o.transform.position : "");
			if (line != "") screen.Append(o.name + ":" + line + "\n");
		}
		AudioSource music				=	SoundManager.soundManager != null ? SoundManager.soundManager.mainAudioSource : null;
		if (music != null) screen.Append("music: " + music.clip.name + ", volume " + music.volume + "\n");
		GameObject game					=	GameObject.Find("Game");
		Block[,] blocks					=	game != null ? game.GetComponent<GameGenerateField>().blocks : null;
		if (blocks == null) return screen.ToString();
		screen.Append("j\\i");
		for (int i = 0; i < blocks.GetLength(0); i++) screen.Append(i.ToString().PadLeft(4));
		for (int j = blocks.GetLength(1) - 1; j >= 0; j--)
		{
			screen.Append("\n" + j.ToString().PadLeft(3));
			for (int i = 0; i < blocks.GetLength(0); i++) screen.Append((blocks[i, j].state ? blocks[i, j]._textMesh.text : ".").PadLeft(4));
		}
		return screen.Append("\n").ToString();
	}
	#endregion
}
