/*
 * Plays the game end to end through text commands. Each test gets a new instance, whose
 * constructor starts Program on its own temporary PlayerPrefs JSON file. The test then sends
 * click, scroll, key, wait and quit commands through Program.Do, and reads the results from named
 * scene objects, the 8x8 block grid on the Game object, VariableManager's static fields and
 * PlayerPrefs. Calling Program.Start again on the same file acts as a restart that loads what the
 * previous run saved. Tests run one at a time because they share this static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job: each starts the program anew on a fresh PlayerPrefs file, as example/ joins the scenes,
/// and plays through the console's commands.
/// </summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// A Guid name gives every test its own prefs file, so no saved setting or round carries over
	/// between tests.
	/// </summary>
	readonly string		prefs		=	Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

	public GameTests() { Program.Start(prefs); }
	public void Dispose() { PlayerPrefs.path = null; File.Delete(prefs); }

	#region Helpers
	/// <summary>
	/// Commands run in order, and the first one whose result isn't null fails the test without
	/// sending the rest.
	/// </summary>
	static void Do(params string[] commands)
	{
		foreach (string command in commands) Assert.Null(Program.Do(command));
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }
	/// <summary>
	/// Returns the game's own array, so writes through it change the live field.
	/// </summary>
	static Block[,] Blocks() { return GameObject.Find("Game").GetComponent<GameGenerateField>().blocks; }
	static Vector3 Position(string name) { return GameObject.Find(name).transform.position; }

	static IEnumerable<string> Tiles(bool foxes)
	{
		Block[,] blocks		=	Blocks();
		// Yields row:column keys row by row, in the form the click command takes; value true marks
		// a fox.
		for (int i = 0; i < 8; i++) for (int j = 0; j < 8; j++) if (blocks[i, j].value == foxes) yield return i + ":" + j;
	}

	/// <summary>
	/// Every block's value, state and label in row-major order; two equal snapshots mean the same
	/// field.
	/// </summary>
	static string Board() { return string.Join(",", Blocks().Cast<Block>().Select(b => b.value + "/" + b.state + "/" + b._textMesh.text)); }
	#endregion

	[Fact]
	public void FirstStartWritesDefaultsAndShowsZeroTimes()
	{
		Assert.Equal(1, PlayerPrefs.GetInt("first_run"));
		Assert.Contains("\"counter_blocks_on_field\":10", File.ReadAllText(prefs));
		Assert.False(VariableManager.continueGame);
		Assert.Equal(10, VariableManager.counterBlocksOnField);
		Assert.Equal("00:00:00", Text("TotalScore"));
		Assert.Equal("00:00 / 0", Text("BestScore"));
		Assert.Equal("00:00 / 0", Text("CurrentScore"));
	}

	[Fact]
	public void DifficultySetsTheFoxesAndIsKept()
	{
		// From this test and the next, a slider at 0.5 gives 20 foxes and at 1 gives 30, against
		// the default 10. The restart shows the choice was saved.
		Do("scroll Difficulty 0.5");
		Program.Start(prefs);
		Assert.Equal(20, VariableManager.counterBlocksOnField);
		Do("click Play");
		Assert.Equal("0 / 20", Text("OpenBlocks"));
	}

	[Fact]
	public void PlayMakesAPausedFieldUntilTheHowToIsHidden()
	{
		// The click on 0:0 comes while the how-to panel is up, so it counts no step and the timer
		// stays at zero despite the wait.
		Do("scroll Difficulty 1", "click Play", "wait 5", "click 0:0");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(30, Tiles(true).Count());
		Assert.Equal(64, Blocks().Length);
		Assert.Equal("00:00:00", Text("Timer"));
		Assert.Equal("0", Text("Steps"));
		Do("click HowTo", "wait 3");
		Assert.NotEqual("00:00:00", Text("Timer"));
	}

	[Fact]
	public void OpeningTilesCountsFoxesOnTheRowColumnAndDiagonals()
	{
		Do("click Play", "click HowTo");
		Block[,] blocks		=	Blocks();
		foreach (Block block in blocks) block.value = false;
		// fox[0] - '0' turns the one-digit row and column into indexes.
		foreach (string fox in new[] { "2:7", "6:3", "4:5", "0:1", "0:5", "5:0", "5:4", "7:7" }) blocks[fox[0] - '0', fox[2] - '0'].value = true;
		// From 2:3, six foxes lie on its row (2:7), its column (6:3) or its diagonals (4:5, 0:1,
		// 0:5, 5:0). 5:4 and 7:7 are on none of these lines, so the label reads 6.
		Do("click 2:3");
		Assert.Equal("6", blocks[2, 3]._textMesh.text);
		Do("click 6:3");
		Assert.Equal("fox", blocks[6, 3]._textMesh.text);
		// The total stays at the set 10 though only eight foxes were placed, and both clicks count
		// as steps.
		Assert.Equal("1 / 10", Text("OpenBlocks"));
		Assert.Equal("2", Text("Steps"));
		Do("click 6:3");
		Assert.Equal("fox", blocks[6, 3]._textMesh.text);
	}

	[Fact]
	public void PauseByButtonOrEscapeStopsTheTimer()
	{
		Do("click Play", "click HowTo");
		foreach (string pause in new[] { "click Pause", "key escape" })
		{
			Do(pause);
			string stopped		=	Text("Timer");
			Do("wait 5");
			Assert.Equal(stopped, Text("Timer"));
			Assert.Equal(new Vector3(3.5f, 4.5f, -9f), Position("PauseMenu"));
			Do(pause, "wait 2");
			Assert.NotEqual(stopped, Text("Timer"));
		}
	}

	[Fact]
	public void FindingTheLastFoxEndsTheRound()
	{
		Do("click Play", "click HowTo");
		// ToList takes every fox's key before the clicks begin; ten clicks make ten steps, which
		// become best_steps.
		foreach (string fox in Tiles(true).ToList()) Do("click " + fox);
		Assert.Equal("10 / 10", Text("OpenBlocks"));
		Assert.Equal(new Vector3(5f, 3f, -9f), Position("EndPanel"));
		Assert.Equal(10, PlayerPrefs.GetInt("best_steps"));
		Assert.Equal("false", PlayerPrefs.GetString("continue_game"));
		string timer		=	Text("Timer");
		// After the round ends, two escapes and a click on an empty tile leave the timer where it
		// stopped.
		Do("key escape", "key escape", "click " + Tiles(false).First());
		Assert.Equal(timer, Text("Timer"));
		Do("click MenuEnd");
		// Substring(3) drops the hours, so a timer of 00:01:07 gives a best score of 01:07 / 10.
		Assert.Equal(timer.Substring(3) + " / 10", Text("BestScore"));
	}

	[Fact]
	public void LeavingAndContinuingRestoresTheRound()
	{
		Do("click Play", "click HowTo");
		Do("click " + Tiles(true).First(), "click " + Tiles(false).First());
		string board		=	Board();
		string timer		=	Text("Timer");
		Do("click Menu");
		Assert.Equal(timer.Substring(3) + " / 2", Text("CurrentScore"));
		Assert.Equal("00:00 / 0", Text("BestScore"));
		Do("click Play");
		// With a round saved, the first Play stays on the menu; the second continues the round.
		Assert.Equal("Menu", Application.loadedLevelName);
		Do("click Play");
		Assert.Equal(board, Board());
		Assert.Equal("1 / 10", Text("OpenBlocks"));
		Assert.Equal("2", Text("Steps"));
		Assert.Equal(new Vector3(0f, -30f, -9.2f), Position("HowTo"));
		// The timer strings have fixed-width digits, so a greater one means time went on from the
		// saved value instead of restarting.
		Assert.True(string.Compare(Text("Timer"), timer) > 0);
	}

	[Fact]
	public void RestartAndNewGameStartAFreshField()
	{
		Do("click Play", "click HowTo");
		Do("click " + Tiles(false).First(), "click Pause", "click Restart");
		Assert.Equal("0", Text("Steps"));
		// state true marks an opened tile; after a restart none is open.
		Assert.DoesNotContain(Blocks().Cast<Block>(), b => b.state);
		Do("click HowTo");
		foreach (string fox in Tiles(true).ToList()) Do("click " + fox);
		Assert.Equal("10", Text("Steps"));
		Do("click RestartEnd");
		Assert.Equal("0 / 10", Text("OpenBlocks"));
		Assert.DoesNotContain(Blocks().Cast<Block>(), b => b.state);
		Do("click HowTo");
		Do("click " + Tiles(false).First(), "click Menu", "click Play", "click Reset");
		Assert.Equal("0", Text("Steps"));
		Assert.Equal(new Vector3(3.5f, 4.5f, -9.2f), Position("HowTo"));
	}

	[Fact]
	public void SoundToggleSetsTheVolumeAndTheNextTrackDiffers()
	{
		AudioSource music	=	SoundManager.soundManager.mainAudioSource;
		Do("click Sound");
		Assert.Equal(0f, music.volume);
		// Saved as capitalised bool text, unlike continue_game's lowercase value.
		Assert.Equal("False", PlayerPrefs.GetString("music"));
		Do("click Play", "click Sound");
		Assert.Equal(1f, music.volume);
		Assert.Equal("True", PlayerPrefs.GetString("music"));
		for (int track = 0; track < 6; track++)
		{
			AudioClip last	=	music.clip;
			// Waiting the playing clip's length lets it end; each of six times the next clip must
			// differ.
			Do("wait " + last.length);
			Assert.NotEqual(last, music.clip);
		}
	}

	[Fact]
	public void LanguageToggleTurnsTheLabelsRussianAndIsKept()
	{
		Do("click Language");
		Assert.Equal("Играть", Text("Play"));
		Program.Start(prefs);
		Assert.Equal("Новая игра", Text("Reset"));
		Do("click Play");
		Assert.Equal("Меню", Text("Menu"));
		Do("click Menu", "click Language");
		Assert.Equal("Play", Text("Play"));
	}

	[Fact]
	public void QuittingARoundSavesItForTheNextStart()
	{
		Do("click Play", "click HowTo");
		Do("click " + Tiles(false).First());
		string board		=	Board();
		Do("quit");
		Program.Start(prefs);
		Do("click Play", "click Play");
		Assert.Equal(board, Board());
		Do("click Menu", "key escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void QClearsAllSavedData()
	{
		// Difficulty 1 is saved first, so the 10 below shows q put it back to the default along
		// with the bests and the saved round.
		Do("scroll Difficulty 1", "click Play", "click HowTo", "click Menu", "key q");
		Assert.Equal("false", PlayerPrefs.GetString("continue_game"));
		Assert.Equal(10, PlayerPrefs.GetInt("counter_blocks_on_field"));
		Assert.Equal(0, PlayerPrefs.GetInt("best_time"));
		Assert.False(VariableManager.continueGame);
	}

	[Fact]
	public void LoadNextLevelKeepsTheScoreAndStartsANewField()
	{
		Do("click Play", "click HowTo");
		Do("click " + Tiles(true).First(), "click Pause");
		int time			=	VariableManager.currentTime;
		GameObject.Find("Game").GetComponent<GameButtonListener>().LoadNextLevel();
		Do("wait 2.5");
		Assert.DoesNotContain(Blocks().Cast<Block>(), b => b.state);
		Assert.Equal(1, PlayerPrefs.GetInt("current_score"));
		Assert.Equal(1, VariableManager.counterStep);
		// The new field starts closed while the step count, score and time of the round carry
		// over.
		Assert.Equal(time, VariableManager.currentTime);
	}

	[Fact]
	public void Md5SumGivesTheHexDigest()
	{
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5Wrapper.Md5Sum(""));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
	}

	public class Score
	{
		public int			bestTime		=	75;
		public string		Name			=	"fox";
		public Steps		steps			=	new Steps();
		public bool			found			=	true;
		public double		rate			=	1.5;
		public long			total			=	7;
		public Steps		last;
	}

	public class Steps
	{
		public int			count			=	3;
	}

	[Fact]
	public void SerializeObjectUnderscoresNamesAndNestsJsonStrings()
	{
		// bestTime becomes best_time and Name becomes _name. The nested Steps is written as an
		// escaped JSON string rather than an object, fields keep their declaration order, and null
		// stays null.
		Assert.Equal("{\"best_time\":75,\"_name\":\"fox\",\"steps\":\"{\\\"count\\\":3}\",\"found\":true,\"rate\":1.5,\"total\":7,\"last\":null}", MiniJSONSerializer.SerializeObject(new Score()));
	}
}
