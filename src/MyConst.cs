/// <summary>
/// Holds compile-time settings for the game: debug and feature flags, app identity and store links,
/// a version number, leaderboard and AdMob ad unit IDs, and fixed dialog and notification texts;
/// ADInfo reads ADMOB_ID and ADMOB_REWARD_ID.
/// </summary>
public static class MyConst
{
	public const bool	mbDebugPrint = false;
	public const bool	mbForGrade = false;


	public const bool	USE_SAVED_GAMES = true;

	public const bool	IS_MULTIPLAY_GAME = false;

    /* Game version */
    public const string APP_NAME = "Gostop King";
    public const string PACKAGE_NAME = "kr.velvavan.gostop_king";
    public const string COMPANY = "LannoNia";
    public const string DEVELOPER_ID = "YOUR_DEVELOPER_ID";
    public const int VERSION = 121;
    public const string URL_MARKET_WEB = "https://play.google.com/store/apps/details?id=kr.velvavan.gostop_king";
    public const string URL_MARKET_MOBILE = "market://details?id=kr.velvavan.gostop_king";
    public const string URL_MARKET_PUB_WEB = "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";
    public const string URL_MARKET_PUB_MOB = "market://dev?id=YOUR_DEVELOPER_ID";
    public const string EMAIL_ADDRESS = "help@studio.example";
    public const string EMAIL_SUBJECT = "맞고왕 Help";


    /* LEADERBOARD ID */
    public const string GOOGLE_LEADERBOARD1 = "YOUR_LEADERBOARD_ID_1";
    public const string GOOGLE_LEADERBOARD2 = "YOUR_LEADERBOARD_ID_2";
    public const string GOOGLE_LEADERBOARD3 = "";
    public const string GOOGLE_LEADERBOARD4 = "";
    /// <summary>
    /// An array can't be const, so this is static readonly; only the reference is fixed, and its
    /// two elements can still be replaced at runtime.
    /// </summary>
    public static readonly string[] GOOGLE_LEADERBOARD_WEEK = { string.Empty, string.Empty };

    /* ADMOB ID */
    public const string ADMOB_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
    public const string ADMOB_REWARD_ID = "YOUR_ADMOB_REWARD_ID";

	/* Dialog */
	public const string TITLE_EXIT = "맞고왕을 정말 종료하시겠습니까?";
    public const string TITLE_GO_MAIN = "게임을 중단하고 나가시겠소?";
    public const string TITLE_SHARE = "'맞고왕(GOSTOP KING)' 정말 재미있습니다!\n";

    public const string TXT_OK = "예";
	public const string TXT_CANCEL = "아니오";

	/* Alarm Message */
	public const string ALARM_MESSAGE1 = "맞고왕을 향하여 정진하시오~";
	public const string ALARM_MESSAGE2 = "최고 기록에 도전해 보세요 ~";
	public const string ALARM_MESSAGE2_1 = "나의 베스트 기록은 ";
	public const string ALARM_MESSAGE2_2 = " 입니다.";
	public const string ALARM_MESSAGE3 = "돈을 따고 친구들에게 자랑하세요.";
	/// <summary>
	/// 1*24*60*60 gives 86400, the number of seconds in one day.
	/// </summary>
	public const int ALARM_TIME = 1*24*60*60;	/*1 day */
}




/// <summary>
/// Groups an image, a rank, a name and a score text into one value; the score is kept as a string
/// rather than a number.
/// </summary>
public struct S_Rank
{
	public UnityEngine.Texture2D 	image;
	public int 						rank;
	public string 					name;
	public string 					score;

	/// <summary>
	/// Sets all four fields, as C# requires every field of a struct to be assigned in its
	/// constructor.
	/// </summary>
	public S_Rank(UnityEngine.Texture2D _image, int _rank, string _name, string _score)
	{
		image	= _image;
		rank	= _rank;
		name	= _name;
		score	= _score;
	}
}
