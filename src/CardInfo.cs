/*
 * Static lookup tables and predicates describe each of 50 cards by a shared index i, so MONTH[i],
 * KIND[i] and SCORE[i] all describe the same card. Months 1 to 11 take four consecutive indices
 * each, starting at 4*(month-1); month 12 takes 44 to 47, and 48 and 49 carry month 13. Predicates
 * either match exact indices or test MONTH[i]. None checks bounds, so an index outside 0 to 49
 * throws IndexOutOfRangeException.
 */
using UnityEngine;


public class CardInfo
{
	/// <summary>
	/// Equals the length of MONTH, KIND and SCORE.
	/// </summary>
	public static int TOTAL_CARDS = 50;	//기본 방석포함
	
	public static int C_KUKJIN = 32;

	public const int C_TWENTY = 20;
	public const int C_TEN = 10;
	public const int C_FIVE = 5; 
	public const int C_ONE = 1;

	/// <summary>
	/// Lies outside the 0 to 49 index range and is the starting value of BOMB_CARD_INDEX.
	/// </summary>
	public const int C_BLANK = 99;


	public const int JOKER_MONTH = 13;

	/// <summary>
	/// Same indices as JOKERS; both have KIND 1, and SCORE 2 and 3 respectively.
	/// </summary>
	public static int IDX_BONUS2 = 48;
	public static int IDX_BONUS3 = 49;

	public static int[] MONTH = new int[] {
		1 ,1, 1, 1,								//	1[0]	송학
		2 ,2, 2, 2,								//	2[4]	매조
		3, 3, 3 ,3,								//	3[8]	벚꽃
		4 ,4 ,4 ,4,								//	4[12]	흑싸리
		5, 5, 5, 5,								//	5[16]	난초
		6, 6, 6, 6,								//	6[20]	모란
		7,7,7,7,								//	7[24]	홍싸리
		8,8,8,8,								//	8[28]	굴비
		9, 9, 9, 9,								//	9[32]	국화
		10, 10, 10,10,							//	10[36]	단풍
		11,11,11,11,							//	11[40]	오동
		12,12,12,12,13,13						//	12[44]	조커
	};

	public static int[] KIND = new int[] {
		20,5,1,1,								//	1[0]	20	
		10,5,1,1,								//	2[4]	10
		20,5,1,1,								//	3[8]	20
		10,5,1,1,								//	4[12]	10
		10,5,1,1,								//	5[16]	10
		10,5,1,1,								//	6[20]	10
		10,5,1,1,								//	7[24]	10
		20,10,1,1,								//	8[28]	20
		10,5,1,1,								//	9[32]	10
		10,5,1,1,								//	10[36]	10
		20,1,1,1,								//	11[40]	20
		20,10,5,1,1,1							//  12[44]	20
	};

	/// <summary>
	/// Indices 32, 41 and 47 score 2, matching DOUBLES.
	/// </summary>
	public static int[] SCORE = new int[] {
		1,1,1,1,								//	1[0]	송학
		1,1,1,1,								//	2[4]	매조
		1,1,1,1,								//	3[8]	벚꽃
		1,1,1,1,								//	4[12]	흑싸리
		1,1,1,1,								//	5[16]	난초
		1,1,1,1,								//	6[20]	모란
		1,1,1,1,								//	7[24]	홍싸리
		1,1,1,1,								//	8[28]	굴비
		2,1,1,1,								//	9[32]	국화
		1,1,1,1,								//	10[36]	단풍
		1,2,1,1,								//	11[40]	오동
		1,1,1,2,2,3								//  12[44]	20
	};

	/// <summary>
	/// Holds every index whose KIND is 20, and TWENTY_MONTH lists their months in the same order,
	/// e.g. 28 is month 8.
	/// </summary>
	public static int[] TWENTIES = new int[] {
		0,	//송학광
		8,	//벚꽃 광
		28,	//공산 광
		40,	//오동 광
		44
	};


	public static int[] TWENTY_MONTH = new int[] {
		1,	//송학광
		3,	//벚꽃 광
		8,	//공산 광
		11,	//오동 광
		12
	};

	public static int[] JOKERS = new int[] {
		48,49
	};

	public static int[] DOUBLES = new int[]{		//국화쌍피, 오동쌍피, 비쌍피
		32,41,47
	};

	public static int[] DOUBLE_MONTH= new int[]{
		9,11,12
	};

	public static int BOMB_CARD_INDEX = C_BLANK;


	public static bool GetIsTwenty(int i){
		return KIND[i]==C_TWENTY?true:false;
	}

	/// <summary>
	/// Returns 1 or 0 as an int, unlike the bool of GetIsTwenty.
	/// </summary>
	public static int GetIsTen(int i){
		return (KIND[i]==C_TEN)?1:0;
	}

	public static int GetIsFive(int i){
		return (KIND[i]==C_FIVE)?1:0;
	}
	
	public static int GetIsOne(int i){
		return (KIND[i]==C_ONE)?1:0;
	}

	/// <summary>
	/// Indices 4, 12 and 29 are the KIND 10 cards of months 2, 4 and 8.
	/// </summary>
	public static bool GetIsGodori(int i){
		return i == 4 || i ==12 || i ==29?true:false;
	}

	/// <summary>
	/// These three and the next two predicates each pick three KIND 5 indices, whose months match
	/// the Is...Month checks below.
	/// </summary>
	public static bool GetIsHongdan (int i){
		return i==1||i==5||i==9?true:false;
	}

	public static bool GetIsChungdan(int i){
		return i ==21||i==33||i==37?true:false;
	}

	public static bool GetIsChodan(int i){
		return i == 13||i ==17||i ==25?true:false;
	}

	public static bool GetIsDouble(int i){
		return i==32||i==41||i==47?true:false;
	}


	/// <summary>
	/// Matches the whole month, so index 30 (month 8, KIND 1) returns 1.
	/// </summary>
	public static int GetIsTwentyMonth(int i){
		return (MONTH[i]==1||MONTH[i]==3||MONTH[i]==8||MONTH[i]==11||MONTH[i]==12)?1:0;
	}

	/// <summary>
	/// True only for indices 48 and 49.
	/// </summary>
	public static  bool GetIsJoker(int i){
		return MONTH[i] == JOKER_MONTH?true:false;
	}

	/// <summary>
	/// True for all four cards of a month, e.g. index 31 passes here but fails GetIsGodori.
	/// </summary>
	public static bool IsGodoriMonth(int i) {
		return MONTH[i]==2 || MONTH[i]==4 || MONTH[i]==8?true:false;
	}
	
	public static bool IsHongdanMonth(int i) {
		return MONTH[i]==1||MONTH[i]==2||MONTH[i]==3?true:false;
	}
	
	public static bool IsChungdanMonth(int i) {
		return MONTH[i]==6 || MONTH[i]==9 || MONTH[i]==10?true:false;
	}
	
	public static bool IsChodanMonth(int i) {
		return MONTH[i]==4 || MONTH[i]==5 || MONTH[i]==7?true:false;
	}

	public static bool IsDoubleMonth(int i) {
		return MONTH[i]==9 ||MONTH[i]==11||MONTH[i]==12?true:false ;
	}
}
