/*
 * Runs a round: it starts or restores the field, handles cell clicks, counts steps and time, and
 * ends the round once every fox is found. GameGenerateField attaches OpenBlock to each cell clone,
 * and OpenBlock finds the clicked cell from its "i:j" name. pauseGame is shared with
 * GameButtonListener and gates both clicks and the timer.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameMain : MonoBehaviour 
{
	#region Link to Script
	public GameGenerateField	gameGenerateField;
	public GameButtonListener	gameButtonListener;
	public SaveLoad				saveLoad;
	#endregion
	
	#region Link to TK2D TextMesh
	public tk2dTextMesh			labelOpenBlocks;
	public tk2dTextMesh			labelCounterStep;
	public tk2dTextMesh			labelTimer;
	#endregion
	
	#region Link to Sounds Fx
	public	AudioSource			_audioSource;
	public	AudioClip			acClick;
	public	AudioClip[]			acOpen;
	#endregion
	
	public bool					pauseGame;
	
	
	private void Start()
	{
		if(VariableManager.continueGame)
		{
			gameGenerateField.LoadMainField();
			labelTimer.text				=	TimeSpan.FromSeconds(VariableManager.currentTime).ToString();
			labelOpenBlocks.text		=	VariableManager.currentScore+" / "+VariableManager.currentCounterBlocksOnField;
			labelCounterStep.text		=	VariableManager.counterStep.ToString();
		}
		else
		{
			// A new round waits paused for the how-to panel, and GameButtonListener.AfterHideHowto
			// lifts the pause.
			VariableManager.currentCounterBlocksOnField	=	VariableManager.counterBlocksOnField;
			pauseGame									=	true;
			labelOpenBlocks.text						=	"0 / "+VariableManager.currentCounterBlocksOnField;
			labelCounterStep.text						=	"0";
			gameGenerateField.GenerateField();
		}

		StartCoroutine(GameTimer());
	}
	
	public void OpenBlock(tk2dUIItem sender)
	{
		if(pauseGame) return;
		VariableManager.counterStep++;
		labelCounterStep.text							=	VariableManager.counterStep.ToString();
		
		// Reads one digit on each side of the colon, so the name "3:5" gives i=3, j=5.
		int	i											=	int.Parse(sender.name.Substring(0,1));
		int j											=	int.Parse(sender.name.Substring(2,1));

		// Clicking a fox that is already open falls through both branches and only counts a step.
		if(gameGenerateField.blocks[i,j].value && !gameGenerateField.blocks[i,j].state)
		{
			_audioSource.PlayOneShot(acOpen[UnityEngine.Random.Range(0,acOpen.Length)]);
			gameGenerateField.blocks[i,j]._textMesh.scale	=	new Vector3(0.7f,0.7f,1f);
			gameGenerateField.blocks[i,j]._textMesh.text	=	"fox";
			gameGenerateField.blocks[i,j]._sprite.SetSprite("block_fox");
			VariableManager.currentScore					++;
			labelOpenBlocks.text							=	""+VariableManager.currentScore+" / "+VariableManager.currentCounterBlocksOnField;
	
			// The win test compares found foxes with the fox total fixed when the round began.
			if(VariableManager.currentScore>=VariableManager.currentCounterBlocksOnField)
			{
				EndGame();
			}
		}
		else if(!gameGenerateField.blocks[i,j].value)
		{
			_audioSource.PlayOneShot(acClick);
			int findBlocks											=	FindBlocks(i,j);
			
			gameGenerateField.blocks[i,j]._textMesh.text	=	findBlocks.ToString();
			gameGenerateField.blocks[i,j].countFindBlock	=	findBlocks;
			if(findBlocks<10)
			{
				gameGenerateField.blocks[i,j]._sprite.SetSprite("block_0"+findBlocks);
			}
			else
			{
				gameGenerateField.blocks[i,j]._sprite.SetSprite("block_"+findBlocks);
			}
		}
		
		
		
		
		gameGenerateField.blocks[i,j].state				=	true;
	}

	/// <summary>
	/// Counts foxes on the vertical, horizontal and both diagonal lines through (i, j). It is
	/// called only for a cell without a fox, so the cell itself adds nothing. Second indices are
	/// bounded by width, so the grid is taken as square. For (2,3) at k=4, the diagonals check
	/// [4,5] and [4,1].
	/// </summary>
	private int FindBlocks(int i, int j)
	{
		int count												=	0;
		for(int k=0;k<gameGenerateField.width;k++)
		{	
			
			if (gameGenerateField.blocks[i,k].value)
			{
				count++;
			}
			if (gameGenerateField.blocks[k,j].value)
			{
				count++;
			}
			int di												=	j+(k-i);
			int dj												=	j-(k-i);
			if (di >= 0 && di < gameGenerateField.width && gameGenerateField.blocks[k,di].value)
			{
				count++;
			}
			if (dj >= 0 && dj < gameGenerateField.width && gameGenerateField.blocks[k,dj].value)
			{
				count++;
			}
		}
		return count;
	}
	
	IEnumerator GameTimer()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			if(!pauseGame)
			{
				VariableManager.currentTime++;
				VariableManager.totalTime++;
				// The format is hh:mm:ss, so 65 seconds shows 00:01:05.
				labelTimer.text				=	TimeSpan.FromSeconds(VariableManager.currentTime).ToString();
			}
		}
	}
	
	
	private void EndGame()
	{
		pauseGame	=		true;
		gameButtonListener.EndGame();
	}
	
	private void OnApplicationQuit()
	{
		// Saves the board on quit, as ExitToMenu does.
		saveLoad.SaveAllFieldData();
	}
	
}
