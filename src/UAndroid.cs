/*
 * Opens this app's page in the Android system settings, where the user can change its permissions.
 * On other platforms ShowApplicationSettings does nothing, and one instance is kept across scenes
 * as Instance.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UAndroid : MonoBehaviour 
{
	public static UAndroid Instance;

	const string APPLICATION_DETAILS_SETTINGS = "android.settings.APPLICATION_DETAILS_SETTINGS";
	/// <summary>
	/// Android's Intent.FLAG_ACTIVITY_NEW_TASK value.
	/// </summary>
	const int FLAG_ACTIVITY_NEW_TASK = 0x10000000;
	const string CATEGORY_DEFAULT = "android.intent.category.DEFAULT";

	AndroidJavaObject currentActivity;
	
	void Awake()
	{
		if( null == Instance )
		{
			Instance = this;
		}
		else
		{
			if( this != Instance )
				Destroy( this.gameObject );
		}		

		DontDestroyOnLoad( this.gameObject );
	}

	public void ShowApplicationSettings()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			ShowApplicationSettingAndroid();
		}
	}

	/// <summary>
	/// Posts ShowApplicationSettingAndroid to the Android UI thread by wrapping it in an
	/// AndroidJavaRunnable and passing it to runOnUiThread.
	/// </summary>
	void ShowApplicationSettinsOnUiThread()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		currentActivity.Call ("runOnUiThread", new AndroidJavaRunnable(ShowApplicationSettingAndroid));
	}

	void ShowApplicationSettingAndroid()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent");
		AndroidJavaClass uriCls = new AndroidJavaClass ("android.net.Uri");
		// Builds the URI package:<application identifier>, which the details-settings action needs
		// in order to pick this app.
		AndroidJavaObject uri   = uriCls.CallStatic<AndroidJavaObject> ("fromParts", "package", Application.identifier , null);

		intent.Call<AndroidJavaObject> ("setAction", APPLICATION_DETAILS_SETTINGS);
		intent.Call<AndroidJavaObject> ("setData", uri);
		intent.Call<AndroidJavaObject> ("addCategory", CATEGORY_DEFAULT);
		intent.Call<AndroidJavaObject> ("addFlags", FLAG_ACTIVITY_NEW_TASK);

		// Launched from the current Unity activity, which is fetched again on each call.
		currentActivity.Call ("startActivity", intent);
	}	
}
