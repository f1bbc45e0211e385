using UnityEngine;

/// <summary>
/// Constants and level tables. Layout is in world units of a portrait screen 5.4 wide and 9.6 high
/// (480x854 aspect, x -2.7..2.7, y -4.8..4.8, origin at the centre). A card sprite is CARD_W x
/// CARD_H at scale 1.
/// </summary>
public static class D
{
	// card prefab children, in this order (Card.childs)
	public const int CHILD_FRONT = 0;
	public const int CHILD_BACK = 1;
	public const int CHILD_SHADOW = 2;
	public const int CHILD_ENABLE = 3;
	public const int CHILD_STATIC1 = 4;
	public const int CHILD_STATIC2 = 5;
	public const int CHILD_BOMB = 6;
	public const int CHILD_BELL = 7;

	public const float CARD_W = 1.0f;
	public const float CARD_H = 1.5f;

	// speeds, indexed by DataManager.miSpeed (0 normal, 1 fast)
	public static readonly float[] CARD_SPEED = { 12f, 18f };
	public static readonly float[] FLIP_SPEED = { 0.3f, 0.2f };
	public static readonly float[] LEAN_SPEED = { 12f, 18f };
	public static readonly float[] LEAN_TIME = { 0.3f, 0.2f };
	public const float DELAY_NORMAL = 0.1f;
	public const float DELAY_SHARE = 0.05f;

	// scales
	public const float SCALE_FIELD = 0.55f;
	public const float SCALE_MOVE = 0.7f;
	public const float SCALE_UP = 0.75f;
	public const float SCALE_USER_HAND = 0.7f;
	public const float SCALE_OP_HAND = 0.4f;
	public const float SCALE_GET = 0.45f;
	public const float SCALE_USER_HAND_WAIT = 0.5f;
	public const float SCALE_OP_HAND_WAIT = 0.35f;

	// sort orders
	public const int SORT_ORDER_GROUND = 10;
	public const int SORT_ORDER_GET = 70;
	public const int SORT_ORDER_HAND = 100;
	public const int SORT_ORDER_MOVE = 150;
	public const int SORT_ORDER_FLIP = 160;

	// Slot arrangement
	public const int SLOT_ARR_HORIZONTAL = 0;
	public const int SLOT_ARR_VERTICAL = 1;
	public const float EAT_CARD_INT_MAX = 0.2f;
	public const float EAT_CARD_MAX_HEIGHT = 0.3f;
	public const float INTERVAL_MOVEUP_X = 0.3f;
	public const float INTERVAL_MOVEUP_Y = 0.5f;

	// field: BASIC_CARD_KIND slots around the centre pile
	public const int BASIC_CARD_KIND = 12;
	public static readonly float[] POS_FIELD_X = { -2.05f, -1.3f, 1.3f, 2.05f, -2.05f, -1.3f, 1.3f, 2.05f, -2.05f, -1.3f, 1.3f, 2.05f };
	public static readonly float[] POS_FIELD_Y = { 1.35f, 1.35f, 1.35f, 1.35f, 0.35f, 0.35f, 0.35f, 0.35f, -0.65f, -0.65f, -0.65f, -0.65f };
	public const float POS_CENTER_X = 0f;
	public const float POS_CENTER_Y = 0.35f;
	public const float INT_CENTER_Y = 0.005f;
	public const float POS_GIFT_X = 0f;
	public const float POS_GIFT_Y = 1.6f;

	// taken cards: one row of slots (20, 10, 5, 1), INT_GET_X apart; extra rows INT_GET_Y away
	// from the centre (user down, opponent up)
	public const float INT_GET_X = 0.1f;
	public const float INT_GET_Y = -0.25f;

	// user side: hand rows of 6 (a card is 0.7 wide, 0.85 apart; the 2nd row 1.2 lower)
	public const float POS_USER_HAND_X = -2.125f;
	public const float POS_USER_HAND_Y = -3.0f;
	public const float INT_USER_HAND_X = 0.85f;
	public const float INT_USER_HAND_Y = -1.2f;
	public const float POS_USER_HAND_WAIT_X = -2.42f;
	public const float POS_USER_HAND_WAIT_INT_X = 0.44f;
	public const float POS_USER_HAND_WAIT_Y = -3.55f;
	public const float POS_USER_GET_Y = -1.85f;
	public const float POS_USER_GET_20_X = -2.45f;
	public const float POS_USER_GET_10_X = -1.55f;
	public const float POS_USER_GET_5_X = -0.4f;
	public const float POS_USER_GET_1_X = 0.85f;
	public const float POS_USER_ONE_COUNT_X = 0.3f;
	public const float POS_USER_ONE_COUNT_Y = 0.2f;

	// opponent side
	public const float POS_OP_HAND_X = -1.25f;
	public const float POS_OP_HAND_Y = 3.9f;
	public const float INT_OP_HAND_X = 0.5f;
	public const float POS_OP_HAND_WAIT_Y = 3.9f;
	public const float POS_OP_GET_Y = 2.75f;
	public const float POS_OP_GET_20_X = -2.45f;
	public const float POS_OP_GET_10_X = -1.55f;
	public const float POS_OP_GET_5_X = -0.4f;
	public const float POS_OP_GET_1_X = 0.85f;

	// effects
	public const float POS_EFF_USER_Y = -2.4f;
	public const float POS_EFF_ENEMY_Y = 2.4f;
	public const float POS_EFF_CENTER_Y = 0.35f;
	public const float POS_EFF_GWANG_X = -2.25f;
	public const float POS_ALERT_Y_USER = -1.0f;
	public const float POS_ALERT_Y_ENEMY = 1.7f;

	// colours
	public static readonly Color colorDefault = new Color(1f, 1f, 1f, 1f);
	public static readonly Color colorAlpha = new Color(1f, 1f, 1f, 0.5f);
	public static readonly Color colorOrigin = new Color(1f, 1f, 1f, 1f);
	public static readonly Color colorDark = new Color(0.35f, 0.35f, 0.35f, 1f);

	// counts
	public const int COUNT_GET_CARDS = 8;
	public const int COUNT_POP_CARDS = 4;
	public const int COUNT_REWARD = 3;
	public const int MAX_ITEM = 30;
	public const int MAX_RECORD = 5;
	public const int FIRST_BBUCK_SCORE = 7;
	public const int COUNT_MILGI = 3;
	public const int COUNT_MILGI_ADD = 5;

	// levels: no special at 0 nor among the last three; at most 99 normal and 9 special
	public const int COUNT_LEVEL = 36;
	const enumType N = enumType.normal;
	const enumType X = enumType.special;
	public static readonly enumType[] LEVEL_TYPE = {
		N, N, N, N,  N, N, N, X, N, N,  N, N, N, N, X, N,  N, N, N, N, X, N,
		N, N, N, N, X, N,  N, N, N, N,  N, N, N, N };
	public static readonly int[] LEVEL_SHOW = {
		1, 2, 3, 4,  5, 6, 7, 7, 8, 9,  10, 11, 12, 13, 13, 14,  15, 16, 17, 18, 18, 19,
		20, 21, 22, 23, 23, 24,  25, 26, 27, 28,  29, 30, 31, 32 };
	public static readonly int[] LEVEL_GROUP = {
		0, 0, 0, 0,  1, 1, 1, 1, 1, 1,  2, 2, 2, 2, 2, 2,  3, 3, 3, 3, 3, 3,
		4, 4, 4, 4, 4, 4,  5, 5, 5, 5,  6, 6, 6, 6 };
	public static readonly int[] IDX_LEVELUP = { 5, 11, 17, 23, 29, 33 };
	// voice set (0-2) per shown level (LEVEL_SHOW - 1) and per enumSpecial
	public static readonly int[] NORMAL_VOICES = {
		0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0,
		1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1 };
	public static readonly int[] SPECIAL_VOICES = { 2, 0, 1, 0 };
}
