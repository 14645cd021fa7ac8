/*
 * Routes the game scene's pause, sound, menu, restart and how-to buttons to GameMain, SaveLoad and
 * the tweens. Start subscribes the handlers. The pause toggle and Escape both drive
 * GameMain.pauseGame, which stops clicks and the timer. A shared foreground fade dims the board
 * for pause and for the end of a round, and it covers the screen before each scene load. EndGame
 * is called by GameMain when the round is won; it saves and swaps the pause menu for the end-game
 * layout.
 */
using UnityEngine;
using System.Collections;

public class GameButtonListener : MonoBehaviour
{
	#region Link to Script
	public GameMain				gameScript;
	public SaveLoad				saveLoad;
	public SoundManager			soundManager;
	#endregion
	
	#region Link to TK2D UIButton
	public tk2dUIToggleButton	btnPause;
	public tk2dUIToggleButton	btnSound;
	public tk2dUIItem			btnMenu;
	public tk2dUIItem			btnRestart;
	public tk2dUIItem			btnMenuEnd;
	public tk2dUIItem			btnRestartEnd;
	public tk2dUIItem			btnHowTo;
	#endregion
	
	#region Link to Tweener
	public TweenAlpha			foreground;
	public TweenAlpha			foregroundAdd;
	public TweenAlphaText		labelNoFreeSpace;
	public TweenPosition		menuTwPosition;
	public TweenPosition		endgameTwPosition;
	#endregion
	
	private void Start()
	{
		soundManager	=	GameObject.Find("SoundManager").GetComponent<SoundManager>();
		btnSound.IsOn	=	SoundManager.soundEnable;
		
		btnPause.OnToggle			+=	PauseButton;
		btnSound.OnToggle			+=	SoundButton;
		btnMenu.OnClick				+=	ExitToMenu;
		btnRestart.OnClick			+=	ResetGame;
		btnMenuEnd.OnClick			+=	ExitToMenuEndGame;
		btnRestartEnd.OnClick		+=	ResetGameEndGame;
		
		// A new round starts paused and AfterHideHowto clears that pause; a continued round parks
		// the how-to panel far below the view.
		if(!VariableManager.continueGame)
		{
			btnHowTo.OnClick		+=	HideHowTo;
		}
		else
		{
			btnHowTo.transform.position	=	new Vector3(0f,-30f,-9.2f);
		}
	}
	
	private void Update()
	{
		if (Input.GetKeyDown("escape"))
		{
			// Flipping IsOn gives the same state change the pause toggle reacts to in PauseButton.
			if(btnPause.IsOn)
			{
				btnPause.IsOn	=	false;	
			}
			else
			{
				btnPause.IsOn	=	true;
			}
		}
	}
	
	public void RepositionForeground()
	{
		// Skipped while paused, so the dimming layer shown by PauseOn or EndGame stays in place.
		if(!gameScript.pauseGame)
		{
			foreground.transform.position				=	new Vector3(1000f,1000f,1000f);		
		}
	}
	
	private void PauseButton(tk2dUIToggleButton sender)
	{
		// The toggle's on state means playing, so off pauses.
		if(!sender.IsOn)
		{
			PauseOn();
		}
		else
		{
			PauseOff();	
		}
	}
	
	
	
	private void PauseOn()
	{
		gameScript.pauseGame							=	true;
		menuTwPosition.PlayForward();
		foreground.from									=	0.5f;
		foreground.to									=	0f;
		foreground.transform.position					=	new Vector3(3.5f,4.5f,-8.5f);
		// Played in reverse, the fade runs from 0 up to 0.5 alpha in front of the board.
		foreground.PlayReverse();
		foregroundAdd.PlayReverse();
	}
	
	private void PauseOff()
	{
		gameScript.pauseGame							=	false;
		menuTwPosition.PlayReverse();
		foreground.PlayForward();
		foregroundAdd.PlayForward();
	}
	
	public void EndGame()
	{
		saveLoad.UpdateScoreBeforeSave();
		saveLoad.SaveNewGame();
		// The pause toggle is let go, so neither it nor Escape can unpause the finished round.
		btnPause.OnToggle								-=	PauseButton;
		gameScript.pauseGame							=	true;
		foreground.from									=	0.5f;
		foreground.to									=	0f;
		foreground.transform.position					=	new Vector3(3.5f,4.5f,-8.5f);
		foreground.PlayReverse();
		labelNoFreeSpace.transform.localPosition			=	new Vector3(0f,0f,-9f);
		endgameTwPosition.PlayForward();
		// Retargets the menu slide to a new end position for the end-game layout.
		menuTwPosition.to								=	new Vector3(-3f,3f,-9f);
		menuTwPosition.PlayForward();
	}
	
	private void SoundButton(tk2dUIToggleButton sender)
	{
		SoundManager.soundEnable	=	sender.IsOn;
		if(soundManager!=null)
		{
			soundManager.SwitchSound();
		}
	}
	
	private void ExitToMenu()
	{
		saveLoad.SaveAllFieldData();
		StartCoroutine(LoadLevel("Menu"));
	}
	
	/// <summary>
	/// No save here, because EndGame already saved the finished round.
	/// </summary>
	private void ExitToMenuEndGame()
	{
		StartCoroutine(LoadLevel("Menu"));
	}
	private void ResetGameEndGame()
	{
		StartCoroutine(LoadLevel("Game"));
	}
		
	private void ResetGame()
	{
		saveLoad.SaveNewGame();
		StartCoroutine(LoadLevel("Game"));
	}
	
	public void LoadNextLevel()
	{
		saveLoad.SaveNextLevel();
		StartCoroutine(LoadLevel("Game"));
	}
	
	IEnumerator LoadLevel(string level)
	{
		foreground.from								=	0.5f;
		foreground.to								=	1f;
		// A z of -9.5 puts the fade nearest the camera of all the layers moved here while it goes
		// from 0.5 to 1 opacity; the scene loads one second later.
		foreground.transform.position				=	new Vector3(3.5f,4.5f,-9.5f);
		foreground.PlayForward();
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(level);
	}
	
	private	void HideHowTo()
	{
		btnHowTo.GetComponent<TweenPosition>().PlayForward();
		
		
	}
	
	public void AfterHideHowto()
	{
		gameScript.pauseGame	=	false;	
	}
}
