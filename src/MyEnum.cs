/// <summary>
/// Events a popup button hands to PopupManager.SetEvent.
/// </summary>
public enum ClickEvent
{
	a_ADD_WAIT_CARD, a_ADD_WAIT_CARD_AFTER_FLIP,
	b_SHAKE_OK, b_SHAKE_CANCEL,
	c_CHONGTONG_STOP, c_CHONGTONG_GO, c_CHONGTONG_DRAW,
	d_GOSTOP_GO_USER, d_GOSTOP_STOP_USER, d_GOSTOP_GO_OTHER, d_GOSTOP_STOP_OTHER,
	e_SELECT_32_OK, e_SELECT_32_CALCEL,
	f_BBUCK_OK_USER, f_BBUCK_OK_OTHER,
	g_JJOCK_OK_USER, g_JJOCK_OK_OTHER,
	h_DDADAK_OK_USER, h_DDADAK_OK_OTHER,
	i_SSEL_OK_USER, i_SSEL_OK_OTHER,
	j_RESULT_OK, j_RESULT_EXIT,
	k_MONEY_LACK_OK, k_MONEY_LACK_GO_SAFE,
	l_AUTO_PLAY_CANCEL,
	o_END_GAME_BBUCK,
	p_RESULT_DRAW_OK,
	s_LOSE_BONUS_OK,
	t_POP_EXIT_OK, t_POP_EXIT_CANCEL,
	v_INIT_DATA_CANCEL,
	w_GO_TITLE,
	x_NAGARI_OK,
	y_CHONGTONG_GO_ENEMY, y_RESULT_MILGI,
	z_CHONGTONG_INPLAY_GO, z_CHONGTONG_INPLAY_STOP, z_CHONGTONG_INPLAY_GO_ENEMY, z_RESULT_FORCE_MINGI
}

/// <summary>
/// Sound index (SoundManager.sndEffect) and, for the members Ground casts to int, the effect code
/// EffectManager.SpawnEffect switches on: put 9, eat 10, jjok 23, bbuck 24, clean 25, bombN 33,
/// ppuk 34, steal 56, jaPpuk 57, spsurprise 58, spbomb 59. Sound-only members fill the gaps.
/// </summary>
public enum enumEffect
{
	none = 0, btn, camera, card_arrange, card_basic, card_empty, card_move, card_shake, card_strong,
	put = 9, eat = 10,
	card_stronger = 11, chongtong, dan, ddadak, getbbuck, go, godori, gwang, jabbuk, mark, maybe, myturn,
	jjok = 23, bbuck = 24, clean = 25,
	nagari = 26, popup, popup_gostop, push, sorry, ssakssl, stop,
	bombN = 33, ppuk = 34,
	steal = 56, jaPpuk = 57, spsurprise = 58, spbomb = 59
}

/// <summary>
/// Voice clip index (sndUser, sndChar0..2).
/// </summary>
public enum enumVoice
{
	go1, go2, go3, go4, go5, go6, go7, go8, go9,
	stop, chongtong, nagari, ssakssl, sake, bomb, bbuk,
	gwang2, gwang3, gwang4, gwang5, godori, dan_hong, dan_chung, dan_cho,
	none
}

/// <summary>
/// Skill items (stored counts, GameText.strItem) plus the card groups and close button of PSkill.
/// </summary>
public enum enumItem { gwang, hongdan, chungdan, chodan, godori, pi, milgi, twenty, close }

/// <summary>
/// Stored per level; 0 (close) is what a new install reads.
/// </summary>
public enum enumState { close = 0, open, play, expire, win, lose, reborn }

public enum enumMenu
{
	Back, Sound, BGM, Speed, Background, FullScreen, HandDisplay, Item, Google, Rank, Share, Email, MoreGames, Update, Exit
}

/// <summary>
/// Stored per level: InitLevelSpecial casts 0..2, none (3) is the stored default.
/// </summary>
public enum enumSpecial { spirit = 0, barbarian = 1, stupid = 2, none = 3, total }

public enum enumType { normal, special }

public enum enumGameResult { win, lose, enemyBankrupt, userBankrupt, specialWin, specialLose, specialBankrupt }

public enum enumMainPopType { none, king, upgrade, review, bankrupt }

public enum enumActionSlot
{
	Idle, Add, Add32, AddWithEffect, AddWithEffectFromCenter, Arrange, CallFlip, CallMoveGetListToPlayer, CallNextTurnProcess
}

public enum enumNoticeAction { }

public enum MyAlign { Left, Center, Right }
