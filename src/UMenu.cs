/*
 * Button handlers for a test menu. Each one forwards to ADInfo for ads, or to UNative for toasts,
 * dialogs, alarms and permissions, or quits the app.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UMenu : MonoBehaviour 
{
	public void ButtonAd()
	{
		ADInfo.Instance.Show();
	}

	public void ButtonAdVideo()
	{
		ADInfo.Instance.ShowVideo();
	}

	public void ShowToastS()
	{
		UNative.Instance.ShowToastShort( "short toast test" );
	}

	public void ShowToastL()
	{
		UNative.Instance.ShowToastLong( "long toast test" );
	}

	public void ShowToastST()
	{
		UNative.Instance.ShowToastShortTop( "short top toast test" );
	}	

	public void ShowToastLT()
	{
		UNative.Instance.ShowToastLongTop( "long top toast test" );
	}			
	
	public void ShowNotice()
	{
		if( !UNative.Instance.CheckGranted() )
		{
			// Shown only while the storage permission is missing. On confirm, UNative calls
			// ShowPermission on this GameObject by name through SendMessage, so that method must
			// keep its name.
			UNative.Instance.ShowNotice( "알림", "안정적인 실행과 게임진행정보의 저장을 위해 권한을 필요로 합니다.", "확인", this.gameObject, "ShowPermission" );			
		}
	}
	
	public void ShowDialog()
	{
		// Confirm leads to MoveToMarket, again called by name through SendMessage.
		UNative.Instance.ShowDialog( "title", "message", "확인", "취소", this.gameObject, "MoveToMarket" );
	}

	void MoveToMarket()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=kr.velvavan.gostop_king");
	}

	public void SetAlarm()
	{
		// Request code 100 is how CancelAlarm finds this alarm. Zero hours from now gives a delay
		// of 0 seconds.
		UNative.Instance.SetAlarm (100, "Alarm Test", "Alarm Test 1 Minute later", 0);
	}

	public void SetAlarmRepeat()
	{
		// Repeats every INTERVAL_FIFTEEN_MINUTES (900000 ms), and code 101 pairs with
		// CancelAlarmRepeat.
		UNative.Instance.SetAlarmRepeat (101, "Alarm Test", "Alarm Test 1 Minute later Repeated in 15 min.", 0, UNative.INTERVAL_FIFTEEN_MINUTES);
	}

	public void CancelAlarm()
	{
		UNative.Instance.CancelAlarm (100);
	}

	public void CancelAlarmRepeat()
	{
		UNative.Instance.CancelAlarm (101);
	}

	public void ButtonExit()
	{
		Application.Quit();
	}

	public void ButtonPermisison()
	{
		if( !UNative.Instance.CheckGranted() )
		{
			UNative.Instance.ShowNotice( "알림", "안정적인 실행과 게임진행정보의 저장을 위해 권한을 필요로 합니다.", "확인", this.gameObject, "ShowPermission" );			
		}
	}	

	void ShowPermission()
	{
		UNative.Instance.RequestPermission ();
	}	
}
