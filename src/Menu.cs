/*
 * Drives the main menu: it loads saved progress, shows total, best and last-round scores, and
 * handles play, reset, sound, language, difficulty and Escape. Awake loads the data before Start
 * reads VariableManager. Scene loads and quitting both run a foreground fade first and act after a
 * short delay.
 */
using UnityEngine;
using System.Collections;
using System;

public class Menu : MonoBehaviour 
{
	#region Link to script
	public SaveLoad		saveLoad;
	#endregion
	
	#region Link to TK2D UI Items
	public	tk2dUIItem				playButton;
	public	tk2dUIItem				resetButton;
	public	tk2dUIToggleButton		btnSound;
	public	tk2dUIToggleButton		btnLanguage;
	#endregion
	#region Tween Links
	public TweenScale2dtk		playPanel;
	public TweenPosition		playPosition;
	public TweenPosition		resetPosition;
	public	TweenAlpha			foreground;
	#endregion
	#region Score Link
	public	tk2dTextMesh		totalScore;
	public	tk2dTextMesh		bestScore;
	public	tk2dTextMesh		currentScore;
	#endregion
	private	bool				openContinue;
	SoundManager				soundManager;
	private bool				firstAccess;
	public 	tk2dUIScrollableArea scrollerDifficulty;
	
	private void Awake()
	{
		saveLoad.LoadAllData();
	}
	
	private void Start()
	{
		soundManager	=	GameObject.Find("SoundManager").GetComponent<SoundManager>();
		btnSound.IsOn	=	SoundManager.soundEnable;
		// The language toggle is on for English, so a stored Russian choice turns it off.
		if(PlayerPrefs.GetString("Language")=="Russian")
		{
			btnLanguage.IsOn	=	false;
		}
		
		playButton.OnClick				+=	PlayGame;
		resetButton.OnClick				+=	ResetGame;
		btnSound.OnToggle				+=	SoundButton;
		btnLanguage.OnToggle			+=	SwitchLanguage;
		totalScore.text					=	TimeSpan.FromSeconds(VariableManager.totalTime).ToString();
		string time						=	TimeSpan.FromSeconds(VariableManager.bestTime).ToString();
		// TimeSpan prints hh:mm:ss, so Substring(3,5) keeps mm:ss: 00:04:27 gives 04:27, and hours
		// are dropped.
		bestScore.text					=	time.Substring(3,5)+" / "+VariableManager.bestStep;
		time							=	TimeSpan.FromSeconds(VariableManager.currentTime).ToString();
		currentScore.text				=	time.Substring(3,5)+" / "+VariableManager.counterStep;	
		// This is the inverse of OnScrollCounterBloks: 15 blocks gives (15-10.3)/20+0.012=0.247,
		// which maps back to round(15.24)=15.
		scrollerDifficulty.Value		=	(VariableManager.counterBlocksOnField-10.3f)/20f+0.012f;
		
	}
	
	private void Update()
	{
		if (Input.GetKeyDown("escape"))
		{
			StartCoroutine(ExitFromGame());
		}
	}
	
	private void PlayGame()
	{
		// With a saved round, the first press opens the continue/reset panel and the next press
		// loads the game.
		if(!openContinue && VariableManager.continueGame)
		{
			playPanel.PlayForward();
			playPosition.PlayForward();
			resetPosition.PlayForward();
			openContinue								=	true;
		}
		else
		{
			StartCoroutine(LoadLevel("Game"));
		}
	}
	private void ResetGame()
	{
		// Same load as PlayGame, but SaveNewGame runs first.
		saveLoad.SaveNewGame();
		StartCoroutine(LoadLevel("Game"));
	}

	IEnumerator LoadLevel(string level)
	{
		// Moving the fade to z -9 puts it in front of the menu while it plays in reverse for one
		// second.
		foreground.transform.position				=	new Vector3(0f,0f,-9f);
		foreground.PlayReverse();
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(level);
	}
	
	public void RepositionForeground()
	{
		foreground.transform.position				=	new Vector3(1000f,1000f,1000f);		
	}
	
	private void SoundButton(tk2dUIToggleButton sender)
	{
		SoundManager.soundEnable	=	sender.IsOn;
		if(soundManager!=null)
		{
			soundManager.SwitchSound();
		}
	}
	
	private void SwitchLanguage(tk2dUIToggleButton sender)
	{
		if(sender.IsOn)
		{
			Localization.instance.currentLanguage	=	"English";
			PlayerPrefs.SetString("Language","English");
		}
		else
		{
			Localization.instance.currentLanguage	=	"Russian";
			PlayerPrefs.SetString("Language","Russian");
		}
	}
	
	public void SetTweenerData()
	{
		// Guarded so the retarget below happens on the first call only.
		if(firstAccess) return;
		firstAccess									=	true;
		StartCoroutine(YieldSetTweenerData());
	}
	
	IEnumerator YieldSetTweenerData()
	{
		yield return new WaitForSeconds(0.2f);
		// After 0.2 s the panel's scale tween is retargeted to stretch from 7 to 22 on x with no
		// delay, then reset to its start.
		playPanel.from								=	new Vector3(7f,7f,1f);
		playPanel.to								=	new Vector3(22f,7f,1f);
		playPanel.delay								=	0f;
		playPanel.ResetToBeginning();
	}
	IEnumerator ExitFromGame()
	{
		foreground.transform.position				=	new Vector3(0f,0f,-9f);
		foreground.PlayReverse();
		yield return new	WaitForSeconds(0.8f);
		Application.Quit();
	}
	
	private void OnScrollCounterBloks(tk2dUIScrollableArea sender)
	{
		// The slider range 0..1 maps to 10.3..30.3, which rounds to 10..30 foxes; the value is
		// also kept in PlayerPrefs.
		VariableManager.counterBlocksOnField					=	Mathf.RoundToInt(10.3f+sender.Value*20f);		
		PlayerPrefs.SetInt("counter_blocks_on_field",VariableManager.counterBlocksOnField);
		Debug.Log(sender.Value+"   "+VariableManager.counterBlocksOnField);
	}
}
