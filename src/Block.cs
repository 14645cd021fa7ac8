/*
 * One grid cell: sprite, label, fox flag, opened flag and count.
 */
using UnityEngine;

public class Block : ScriptableObject 
{
	public tk2dSprite			_sprite;
	public tk2dTextMesh			_textMesh;
	public bool					value;
	public bool					state;
	public int					countFindBlock;
}
