/*
 * Builds the grid of Block records and their clickable sprite clones, either fresh or from saved
 * field data. Each clone is named "i:j" and placed at world position (i, j). GameMain.OpenBlock
 * reads that name back to find its Block, so both sizes must stay at 10 or below. A fresh field
 * subscribes every clone to clicks; a loaded field subscribes only cells that are still closed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameGenerateField : MonoBehaviour 
{
	public	GameMain		gameMain;
	public	SaveLoad		saveLoad;
	public int				width				=	8;
	public int				height				=	8;
	public Transform		cloneBlock;
	public Block[,]			blocks;
	
	#region  Gen field
	public void GenerateField()
	{	
		blocks												=	new Block[width,height];
		for(int i=0;i<width;i++)
		{
			for(int j=0;j<height;j++)
			{
				Block tempBlocks							=	ScriptableObject.CreateInstance<Block>();
				Transform tempClone							=	Instantiate(cloneBlock) as Transform;
				tempClone.name								=	i+":"+j;
				tempClone.position							=	new Vector3(i*1f,j*1f,0);
				tempBlocks._sprite							=	tempClone.GetComponent<tk2dSprite>();
				tempBlocks._textMesh						=	tempClone.GetChild(0).GetComponent<tk2dTextMesh>();
				tempClone.GetComponent<tk2dUIItem>().OnClickUIItem += gameMain.OpenBlock;
				blocks[i,j]									=	tempBlocks;
			}
		}
		
		// place blocks on field
		for(int i=0;i<VariableManager.counterBlocksOnField;i++)
		{
			int u;
			int w;
			do
			{
				u													=	Random.Range(0,width);
				w													=	Random.Range(0,height);
			}
			while(blocks[u,w].value);
			blocks[u,w].value										=	true;
		}
	}
	#endregion
	
	public void LoadMainField()
	{
		List<object>	data								=	saveLoad.LoadFieldData("field_data");
		blocks												=	new Block[width,height];
		Transform tempClone;
		string[]	indexBlock;
		
		// initialisation
		for(int i=0;i<width;i++)
		{
			for(int j=0;j<height;j++)
			{
				blocks[i,j]									=	ScriptableObject.CreateInstance<Block>();			
			}
		}
		
		foreach( Dictionary<string,object> item in data)
		{
			// Keys: b is the "i:j" name, c the fox flag, d the opened flag, e the stored count.
			indexBlock										=	item["b"].ToString().Split(':');
			
			int i											=	int.Parse(indexBlock[0]);
			int j										=	int.Parse(indexBlock[1]);
			blocks[i,j].value							=	bool.Parse(item["c"].ToString());
			blocks[i,j].state							=	bool.Parse(item["d"].ToString());
			blocks[i,j].countFindBlock					=	int.Parse(item["e"].ToString());
			
			tempClone									=	Instantiate(cloneBlock) as Transform;
			tempClone.position							=	new Vector3(i*1f,j*1f,0);
			tempClone.name								=	item["b"].ToString();
			blocks[i,j]._sprite							=	tempClone.GetComponent<tk2dSprite>();
			blocks[i,j]._textMesh						=	tempClone.GetChild(0).GetComponent<tk2dTextMesh>();
			if(blocks[i,j].state)
			{
				if(blocks[i,j].value)
				{
					blocks[i,j]._textMesh.scale			=	new Vector3(0.7f,0.7f,1f);
					blocks[i,j]._textMesh.text			=	"fox";
					blocks[i,j]._sprite.SetSprite("block_fox");
				}
				else
				{
					Debug.Log(i+"  "+j+"  "+blocks[i,j].countFindBlock);
					blocks[i,j]._textMesh.text			=	blocks[i,j].countFindBlock.ToString();
					// Sprite names pad counts below 10, so 3 gives block_03 and 12 gives block_12.
					if(blocks[i,j].countFindBlock<10)
					{
					blocks[i,j]._sprite.SetSprite("block_0"+blocks[i,j].countFindBlock);
					}
					else
					{
						blocks[i,j]._sprite.SetSprite("block_"+blocks[i,j].countFindBlock);
					}
				}
			}
			else
			{
				// Opened cells stay unsubscribed, so they ignore further clicks.
				tempClone.GetComponent<tk2dUIItem>().OnClickUIItem += gameMain.OpenBlock;
			}
		}
	}
}
