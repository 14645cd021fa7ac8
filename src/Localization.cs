using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the labels of the current language, read from Resources/&lt;language&gt;.txt, and tells the
/// localized labels when the language changes. One instance lives through scene loads.
/// </summary>

public class Localization : MonoBehaviour
{
	public static Localization instance;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	/// <summary>
	/// Setting the language loads its text and relocalizes every label under LocalizationRoot.
	/// </summary>

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			mDictionary = new ByteReader(Resources.Load(value) as TextAsset).ReadDictionary();
			LocalizationRoot.Broadcast("OnLocalize", this);
		}
	}

	/// <summary>
	/// A second copy, made when the Menu scene loads again, destroys itself. The saved language is
	/// taken, English where none is saved.
	/// </summary>

	void Awake ()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this);
		string language = PlayerPrefs.GetString("Language");
		currentLanguage = string.IsNullOrEmpty(language) ? "English" : language;
	}

	/// <summary>
	/// The value of the key, or the key itself where the language has none.
	/// </summary>

	public string Get (string key)
	{
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
