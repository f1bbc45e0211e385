/*
 * Runs Google Mobile Ads on Android through one ADInfo kept across scenes: Awake keeps the first
 * instance and runs Init, which loads an interstitial and, when USE_VIDEO is set, a reward video.
 * SDK events drive reloading, since a closed or failed interstitial and a closed reward video each
 * request a new ad at once. Show throttles interstitials with a counter, a granted reward goes to
 * DataManager, and the exit methods destroy the interstitial before quitting.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

/*
AD Center
*/
public class ADInfo : MonoBehaviour
{
    public static ADInfo	Instance = null;
	
	/// <summary>
	/// Read only once, in Init during Awake, so it must be set in the inspector beforehand.
	/// </summary>
	public bool			USE_VIDEO = false;

	/// <summary>
	/// Counts every Show call, shown or skipped; with miFrequency 2 the counts 0, 2, 4 show an ad
	/// and 1, 3, 5 skip, so every other call displays one, starting with the first.
	/// </summary>
	private int			miRequestCount = 0;
	private int 		miFrequency = 2;
	public int 			miMilgiFree = 2;

	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	private bool rewardBasedEventHandlersSet = false;

// Initialize!
void Awake()
	{
        if (null == Instance)
        {
            Instance = this;
            Init();
        }
        else if (this != Instance)
        {
            Destroy(this.gameObject);
        }
		DontDestroyOnLoad(this.gameObject);		//AD Manager not Destory Always
	}


void Init()
	{
		// Outside Android the ad fields stay null, which is why later methods repeat this platform
		// check.
		if( Application.platform == RuntimePlatform.Android){
			InitInterstitial();
			LoadInterstitial();

			if( USE_VIDEO) {
				InitRewardVideo();
				LoadRewardVideo();
			}
		}
		
	}
	
	/////////////////////////////////////////////////////
	//인터 스티셜 Ad Handler
	public void 		InitInterstitial()
	{
		// Handlers are attached before LoadInterstitial so the load result reaches them.
		interstitial = new InterstitialAd (MyConst.ADMOB_ID);
		interstitial.OnAdLoaded += HandleAdLoaded;
		interstitial.OnAdFailedToLoad += HandleAdFailedToLoad;
		interstitial.OnAdClosed += HandleAdClosed;
	}
	
	
	//반드시 Show 하기전에 Ready Check하여 에러 방지
	public bool 		IsReady()
	{
		if( Application.platform == RuntimePlatform.Android){
			return interstitial.IsLoaded();
		}
		return false;
	}
	
	//인터스티셜 Ad 로드
	public void 		LoadInterstitial()
	{
		if( Application.platform == RuntimePlatform.Android){
			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd(request);
		}
	}

	public void 		LoadFailed()
	{
		LoadInterstitial();
	}
	
	//Exit 시점에 강제 출력
	public void 		Show()
	{
		if( Application.platform == RuntimePlatform.Android){
			if( miRequestCount % miFrequency != 0)
			{
				miRequestCount++;
				return;
			}
			miRequestCount++;
			interstitial.Show();
		}
	}
	
	// 인터스트셜이 로드 되었을 때 처리할 함수.
	public void HandleAdLoaded(object sender, EventArgs args)
	{

	}


	//광고를 로딩하지 못했을 때 처리할 함수.
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// Retries at once with a fresh request, so each failure starts another load.
		LoadFailed();
	}

	// 광고가 닫혔을 때 처리할 함수.
	public void HandleAdClosed(object sender, EventArgs args)
	{
        // An interstitial is shown once, so a new one is loaded after each close for the next
        // Show.
        LoadInterstitial();
    }


	/////////////////////////////////////////////////////
	//리워드 Ad Handler
	private void 		InitRewardVideo()
	{
		// Guards against adding the same handlers twice to the shared RewardBasedVideoAd
		// singleton, which would run each handler more than once per event.
		if (!rewardBasedEventHandlersSet)
		{
			// Get singleton reward based video ad reference.
			this.rewardBasedVideo = RewardBasedVideoAd.Instance;
			
			// RewardBasedVideoAd is a singleton, so handlers should only be registered once.
			this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
			this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
			this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
			this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
			this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
			this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
			this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;


			this.rewardBasedEventHandlersSet = true;
		}
		this.LoadRewardVideo();
	}

	public void 		LoadRewardVideo()
	{
		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		AdRequest request = new AdRequest.Builder().Build();
		this.rewardBasedVideo.LoadAd(request, MyConst.ADMOB_REWARD_ID);
	}
	
	public bool 		IsReadyVideo()
	{
		if( Application.platform == RuntimePlatform.Android){
			return rewardBasedVideo.IsLoaded();
		}
		return false;
	}

	public void 		ShowVideo()
	{
		if( Application.platform == RuntimePlatform.Android){
			this.rewardBasedVideo.Show();
		}
	}
	
	
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		
	}
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
	{
		
	}
	
	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
        // Fires when the user earns the reward; granting it is left to DataManager.
        DataManager.Instance.GiveReward();
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// Requests the next video so IsReadyVideo can turn true again.
		LoadRewardVideo();
    }
	

    //완전 종료
    public void     FastExit()
	{
		try
		{
			// Any exception is only logged, so the caller never sees it.
			Clear();
			Application.Quit();
		}
		catch(Exception ex)
		{
			Debug.Log("FastExit Exception Occurred : "+ex.Message);
		}
	}
	
	//진짜 종료
	public void     RealApplicationQuit()
	{
		if( Application.platform == RuntimePlatform.Android){
			//실제 앱 종료
			AndroidJavaClass 	jc			= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject 	activity	= jc.GetStatic<AndroidJavaObject>("currentActivity");
			// moveTaskToBack(true) sends the task to the background and finish closes the current
			// activity, before Application.Quit ends the player.
			activity.Call<bool>("moveTaskToBack",true);
			activity.Call("finish");
		}
		Application.Quit();
	}
	
	public void     Clear()
	{
		// The null check covers non-Android platforms, where InitInterstitial never runs.
		if (interstitial != null) interstitial.Destroy();
	}
	
}
