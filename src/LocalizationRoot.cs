using UnityEngine;

/// <summary>
/// The script broadcasts notifications when the language changes, so that localized labels would update.
/// </summary>

public class LocalizationRoot : MonoBehaviour
{
	/// <summary>
	/// This is set in Awake. Broadcast called before any root has woken has no transform to use.
	/// </summary>
	public static Transform _transform;
	
	void Awake () {
		_transform = transform;
	}

	/// <summary>
	/// Message sent out to all subscribed objects letting them know the localization language has changed.
	/// </summary>

	public static void Broadcast (string funcName)
	{
		// The message reaches this object and all its children. Objects without the method are
		// skipped.
		_transform.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Message sent out to all subscribed objects letting them know the localization language has changed.
	/// </summary>
	
	public static void Broadcast (string funcName, object param) 
	{
		// A null parameter is logged and nothing is sent.
		if (param == null) Debug.LogError("SendMessage is bugged when you try to pass 'null' in the parameter field. It behaves as if no parameter was specified.");
		
		else if(_transform!=null)
		{
			_transform.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);					
		}


	}
}
