using UnityEngine;

/// <summary>
/// This script, when attached to a tk2dTextMesh or tk2dSprite, will automatically localize its text or sprite.
/// </summary>

public class UILocalize : MonoBehaviour
{
	/// <summary>
	/// Localization key.
	/// </summary>

	public string key;

	string mLanguage;
	/// <summary>
	/// mStarted keeps OnEnable from localizing before Start on the first enable.
	/// </summary>
	bool mStarted = false;

	void OnLocalize (Localization loc) { Localize(); }

	/// <summary>
	/// Localize the text on enable.
	/// </summary>

	void OnEnable ()
	{
		if (mStarted && Localization.instance != null)
			Localize();
	}

	/// <summary>
	/// Localize the text on start.
	/// </summary>

	void Start ()
	{
		mStarted = true;
		if (Localization.instance != null)
			Localize();
	}

	/// <summary>
	/// Force-localize the text.
	/// </summary>

	public void Localize ()
	{
		Localization loc = Localization.instance;
		Transform tr = transform;
		tk2dTextMesh tk2dLabel = tr.GetComponent<tk2dTextMesh>();
		tk2dSprite tk2dSprite = tr.GetComponent<tk2dSprite>();
		

		// On the first run with no key, the label's current text becomes the key. mLanguage is set
		// afterward, so this happens only once.
		if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && tk2dLabel != null)
		{
			key = tk2dLabel.text;
		}

		// An empty key gives an empty string without a lookup.
		string val = string.IsNullOrEmpty(key) ? string.Empty : loc.Get(key);
		

		// A label takes priority when both a label and a sprite exist.
		if (tk2dLabel != null)
		{
			tk2dLabel.text = val;
		}
	    else if (tk2dSprite != null)
	    {
		    tk2dSprite.SetSprite(val);
	    }

	    mLanguage = loc.currentLanguage;
	}
}
