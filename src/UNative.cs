/*
 * Bridges the game to an Android Java plugin for toasts, dialogs, alarms, the storage permission
 * and sharing. The plugin object is created lazily by CheckObject and shared statically. Each
 * public call does nothing on other platforms, where CheckGranted reports true. Dialogs and
 * notices record a target GameObject and method name in static fields. A Java click listener only
 * raises a flag, and Update clears it on the main thread and sends the message. Only one callback
 * is held at a time, so a newer dialog replaces the target of an older one.
 */
using System;
using System.IO;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UNative : MonoBehaviour 
{
	public static UNative Instance = null;

	static AndroidJavaObject plugin;

	/// <summary>
	/// Repeat intervals in milliseconds; for example, a day is 24 × 3600 × 1000 = 86400000.
	/// </summary>
	public const long INTERVAL_DAY = 86400000L;
	public const long INTERVAL_HOUR = 3600000L;
	public const long INTERVAL_FIFTEEN_MINUTES = 900000L;
	public const long INTERVAL_HALF_DAY = 43200000L;
	public const long INTERVAL_HALF_HOUR = 1800000L;	
	
	const string YES = "Yes";
	const string NO = "No";
	
	string yes = "Yes";
	string no = "No";	

	string title;
	string message;

	/// <summary>
	/// Implements Java's DialogInterface.OnClickListener through a proxy; the UNative argument is
	/// not kept.
	/// </summary>
	class PositiveButtonListner : AndroidJavaProxy
	{
		public PositiveButtonListner(UNative d) : base("android.content.DialogInterface$OnClickListener") {}
		// Runs on the Android UI thread, where no engine call may be made; Update makes the call.
		public void onClick(AndroidJavaObject obj, int value) 
		{
			positivePressed = true;
		}
	}	

	/// <summary>
	/// Same interface for the negative button, where a click leaves the stored callback unsent.
	/// </summary>
	class NegativeButtonListner : AndroidJavaProxy
	{
		public NegativeButtonListner(UNative d) : base("android.content.DialogInterface$OnClickListener") {}
		public void onClick(AndroidJavaObject obj, int value) 
		{
		}
	}

	static GameObject objCallbackTarget;
	static string strCallbackMethod;
	/// <summary>
	/// Marked volatile because the listener writes it on the Android UI thread while Update reads
	/// it on the main thread.
	/// </summary>
	static volatile bool positivePressed;

	void Awake()
	{
		if( null == Instance )
		{
			Instance = this;
		}
		else
		{
			if( this != Instance )
				Destroy(this.gameObject);
		}

		DontDestroyOnLoad( this.gameObject );
	}	

	void Update()
	{
		if (positivePressed)
		{
			positivePressed = false;
			// A destroyed target compares equal to null under Unity's overloaded operator, so the
			// message is skipped then.
			if (null != objCallbackTarget) 
			{
				objCallbackTarget.SendMessage(strCallbackMethod);
			}
		}
	}
	const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";

	public const int DURATION_SHORT = 0;
	public const int DURATION_LONG  = 1;

	string ShareFileName = "screenshot.png";

	public void SetAlarm(int _reqCode, string _title, string _message, double _hoursFromNow)
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			DateTime timeNow = DateTime.Now;			
			DateTime setDate = timeNow.AddHours( _hoursFromNow );
			
			TimeSpan diffDate = setDate.Subtract(timeNow);
			// The delay goes over as whole seconds: 1.5 hours gives 5400, and any fraction of a
			// second is truncated.
			int diffSeconds = (int)diffDate.TotalSeconds;

			CheckObject();					
			// Calling CallStatic on the instance invokes a static Java method of the plugin's
			// class.
			plugin.CallStatic("SetAlarm", _reqCode, _title, _message, diffSeconds );
		}
	}

	public void SetAlarmRepeat(int _reqCode, string _title, string _message, double _hoursFromNow, long _interval )
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			DateTime timeNow = DateTime.Now;			
			DateTime setDate = timeNow.AddHours( _hoursFromNow );
			
			TimeSpan diffDate = setDate.Subtract(timeNow);
			int diffSeconds = (int)diffDate.TotalSeconds;
			CheckObject();					
			plugin.CallStatic("SetAlarmRepeat", _reqCode, _title, _message, diffSeconds, _interval );
		}
	}	

	public void CancelAlarm(params int[] list)
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			CheckObject();					
			// The params array goes across as a single int array, so several request codes can be
			// cancelled in one call.
			plugin.CallStatic("CancelAlarm", list);
		}
	}

	public void ShowDialog(string _title, string _message, string _txtYes, string _txtNo, GameObject _callbackTarget, string _callbackMethod)
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			objCallbackTarget = _callbackTarget;
			strCallbackMethod = _callbackMethod;

			CheckObject();
			plugin.CallStatic ("ShowDialog", _title, _message, _txtYes, _txtNo, new PositiveButtonListner(this), new NegativeButtonListner(this));
		}
	}

	public void ShowNotice(string _title, string _message, string _txtYes, GameObject _callbackTarget, string _callbackMethod)
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			objCallbackTarget = _callbackTarget;
			strCallbackMethod = _callbackMethod;

			CheckObject();
			plugin.CallStatic ("ShowNotice", _title, _message, _txtYes, new PositiveButtonListner(this));
		}
	}

	public bool CheckGranted()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			CheckObject ();
			// Only WRITE_EXTERNAL_STORAGE is checked.
			return (plugin.CallStatic<bool> ("CheckGranted", WRITE_EXTERNAL_STORAGE));
		}
		else
		{
			return true;
		}
	}

	public void RequestPermission()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			CheckObject ();
			plugin.CallStatic ("RequestPermission", WRITE_EXTERNAL_STORAGE);
		}
	}	

	public void ShowToastShort( string _message )
	{
		ShowToast (_message, DURATION_SHORT, false);
	}

	public void ShowToastLong( string _message )
	{
		ShowToast (_message, DURATION_LONG, false);
	}	

	public void ShowToastLongTop( string _message )
	{
		ShowToast (_message, DURATION_LONG, true);
	}	

	public void ShowToastShortTop( string _message )
	{
		ShowToast (_message, DURATION_SHORT, true);
	}
	
	public void ShowToast(string _message, int _duration, bool _top)
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			CheckObject ();
			plugin.CallStatic ("ShowToast", _message, _duration, _top);
		}
	}

	public void SendShare(string _title, string _message)
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			CheckObject ();
			plugin.CallStatic ("SendShare", _title, _message );
		}
	}

	public void SendShareCapture(string _title, string _message)
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			// Same file name that CaptureScreen writes. On mobile, Unity saves a relative
			// screenshot name under persistentDataPath, which is why this path matches.
			string path = Path.Combine(Application.persistentDataPath, ShareFileName);

			if (!File.Exists (path)) 
			{
				Instance.ShowToastShort ("There is no captured image.");				
				return;
			}

			CheckObject ();
			plugin.CallStatic ("SendShareCapture", _title, _message, path );
		}
	}

	public void CaptureScreen()
	{
		try 
		{
			ScreenCapture.CaptureScreenshot (ShareFileName);
		}
		catch(IOException e)
		{
			Debug.Log ("Exception : " + e.Message);
		}		
	}

	void CheckObject()
	{
		if( null == plugin )
		{
			// Created once, then reused by every later call.
			plugin = new AndroidJavaObject("kr.britevan.plugina.UNative");
		}
	}	
}
