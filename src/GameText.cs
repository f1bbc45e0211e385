/// <summary>
/// Texts shown in the game.
/// </summary>
public static class GameText
{
	/// <summary>
	/// Opponent title per level (D.COUNT_LEVEL entries).
	/// </summary>
	public static readonly string[] arrayName = {
		"동네 꼬마", "엿장수", "나무꾼", "머슴",
		"주막 주모", "보부상", "뱃사공", "떠돌이 손님", "대장장이", "서당 훈장",
		"포졸", "역관", "의원", "선비", "떠돌이 손님", "객주",
		"포도대장", "현감", "진사", "장원 급제자", "떠돌이 손님", "거상",
		"군수", "부사", "목사", "관찰사", "떠돌이 손님", "한량 대감",
		"참판", "판서", "우의정", "좌의정",
		"영의정", "대군", "세자", "임금"
	};

	/// <summary>
	/// Grade names, 0 to 6 (D.LEVEL_GROUP).
	/// </summary>
	public static readonly string[] grades = { "풋내기", "초보", "하수", "중수", "고수", "달인", "지존" };

	// per special character (enumSpecial spirit, barbarian, stupid)
	public static readonly string[] specialName = { "산신령", "산적 두목", "어수룩한 부자" };
	public static readonly string[] specialWealth = { "헤아릴 수 없음", "0냥", "999억 9999만냥" };
	public static readonly string[] specialMission = { "세 판 중 더 많이 이기시오", "세 판을 버티시오", "세 판 동안 최대한 따시오" };
	public static readonly string[] specialMissionDetail = {
		"져도 잃는 돈이 없고\n이기면 다음 세 곳이 한꺼번에 열리오.",
		"이기면 딴 돈을 가져가고\n지면 가진 돈을 잃소.",
		"져도 잃는 돈이 없고\n이기면 딴 돈을 모두 가져가오."
	};
	public static readonly string[] specialLabel = { "전적", "남은 판", "남은 판" };

	/// <summary>
	/// Toasts by effect code; only 51 to 55 are used.
	/// </summary>
	public static readonly string[] strEffectToast = MakeEffectToast();

	static string[] MakeEffectToast()
	{
		string[] ret = new string[56];
		for (int i = 0; i < ret.Length; i++)
			ret[i] = string.Empty;
		ret[51] = "피 한 장을 빼앗았소!";
		ret[52] = "피 두 장을 빼앗았소!";
		ret[53] = "보너스 피를 얻었소!";
		ret[54] = "흔들었소! 점수가 두 배요.";
		ret[55] = "폭탄이오! 점수가 두 배요.";
		return ret;
	}

	/// <summary>
	/// Item names per enumItem.
	/// </summary>
	public static readonly string[] strItem = { "광 뺏기", "홍단 뺏기", "청단 뺏기", "초단 뺏기", "고도리 뺏기", "피 뺏기", "밀기", "광", "닫기" };

	public static readonly string strKing = "천하의 고수를 모두 꺾고 왕좌에 올랐소!\n처음부터 다시 올라 {0}대 왕이 되어 보시겠소?";
	public static readonly string strKingBonus = "{0}대 왕 보너스 x{0}";
}
