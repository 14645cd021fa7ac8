// A small working replacement for 2D Toolkit (tk2d): the sprite, text mesh and UI items that the scripts
// call, keeping their state without drawing. A click from the host is Click, or flipping IsOn.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public string					spriteName;

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string					text		=	"";
	public Vector3					scale		=	new Vector3(1f, 1f, 1f);
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action					OnClick;
	public event Action<tk2dUIItem>		OnClickUIItem;

	public void Click()
	{
		if (OnClick != null) OnClick();
		if (OnClickUIItem != null) OnClickUIItem(this);
	}
}

/// <summary>
/// On until set; setting another value fires OnToggle.
/// </summary>
public class tk2dUIToggleButton : MonoBehaviour
{
	bool								isOn		=	true;
	public event Action<tk2dUIToggleButton>	OnToggle;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (isOn == value) return;
			isOn	=	value;
			if (OnToggle != null) OnToggle(this);
		}
	}
}

/// <summary>
/// Value runs from 0 to 1; setting another value sends SendMessageOnScrollMethodName, with the area,
/// to SendMessageTarget.
/// </summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
	float								mValue;
	public GameObject					SendMessageTarget;
	public string						SendMessageOnScrollMethodName;

	public float Value
	{
		get { return mValue; }
		set
		{
			value	=	Math.Clamp(value, 0f, 1f);
			if (value == mValue) return;
			mValue	=	value;
			if (SendMessageTarget != null) SendMessageTarget.SendMessage(SendMessageOnScrollMethodName, this);
		}
	}
}
