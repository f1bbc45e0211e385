/*
 * Plays feedback for game events: an integer effect code selects a sound, an optional voice line,
 * and a prefab from pfEffects spawned at a fixed or caller-given spot, and sometimes also a camera
 * shake or half-speed time. SpawnEffect handles the user's turn and hands other turns to
 * SpawnEnemyEffect, which uses opponent-side positions. Codes queued with AddToEffectList are
 * replayed one per second by SpawnInterval, which then calls ShowPopList. Each ShowPopList call
 * opens only the most recently queued popup, and it calls PlayManager.TurnCheckProcess3 only when
 * it finds that queue empty. StartShake and Shake share the shake countdown and originalPos, and
 * Awake must run before any spawn because it caches the toasts and creates both lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour {

	/// <summary>
	/// Only the first Awake sets this. Later instances leave it pointing at the first one and are
	/// not destroyed.
	/// </summary>
	public static EffectManager Instance;

	/// <summary>
	/// Holds boxed int codes for SpawnInterval. Because it is an ArrayList, Remove(i) finds entries
	/// through Equals on boxed ints, so it matches by value.
	/// </summary>
	ArrayList listEffect;
	/// <summary>
	/// Used as a stack: ShowPopList takes entries from the end, so the last code added opens first.
	/// </summary>
	ArrayList listPop;

	/// <summary>
	/// Opened by ShowPopList for codes 15 to 18. The first three get SetInfo before SetActive, and
	/// the 5-gwang popup is only activated.
	/// </summary>
	public GameObject pop2Gwang;
	public GameObject pop3Gwang;
	public GameObject pop4Gwang;
	public GameObject pop5Gwang;

	/// <summary>
	/// Opened by ShowPopList for codes 22, 19, 20 and 21 in that order of fields.
	/// </summary>
	public GameObject popGodori;
	public GameObject popHongdan;
	public GameObject popChungdan;
	public GameObject popChodan;

	/// <summary>
	/// Awake reads a StaticToast from each of these, so both must be assigned and carry that
	/// component.
	/// </summary>
	public GameObject objToastEnemy;
	public GameObject objToastUser;

	StaticToast toastEnemy;
	StaticToast toastUser;

	/// <summary>
	/// If left unassigned, InitShake falls back to this object's own transform.
	/// </summary>
	public Transform camTransform;
	/// <summary>
	/// Remaining shake countdown. Shake lowers it each call and stops at zero or below.
	/// </summary>
	float shake = 0f;
	public float shakeAmount = 0.025f;
    /// <summary>
    /// Scales how fast the countdown falls: at 1.0 a StartShake(0.3f) lasts about 0.3 scaled
    /// seconds, and at 2.0 about 0.15.
    /// </summary>
    public float decreaseFactor = 1.0f;
	/// <summary>
	/// Captured once in InitShake. Every shake jitters around it and ends by snapping the camera
	/// back to it, so a camera moved afterwards is pulled back here.
	/// </summary>
	Vector3 originalPos;

	/// <summary>
	/// Indexed directly by most effect codes, up to 42 for the push codes, so a shorter array
	/// throws IndexOutOfRangeException for those codes. Codes 56 to 59 reuse entries 10 and 11.
	/// </summary>
	public GameObject[] pfEffects;


	void Awake() {

		if (Instance == null) {
			Instance = this;
		}

		// Runs first so originalPos is taken before anything can move the camera.
		InitShake();

		toastEnemy = objToastEnemy.GetComponent<StaticToast> ();
		toastUser = objToastUser.GetComponent<StaticToast> ();

		// Both lists exist only after Awake, so AddToEffectList or AddToPopList called earlier
		// throws NullReferenceException.
		listEffect = new ArrayList ();
		listPop = new ArrayList ();

	}

	void InitShake() {
		if (camTransform == null) {
			// GetComponent(typeof(Transform)) returns a Component, hence the as-cast.
			camTransform = GetComponent (typeof(Transform)) as Transform;
		}
		originalPos = camTransform.localPosition;
	}
		
	/// <summary>
	/// On the user's turn, the default position (0, POS_EFF_USER_Y, 0) is kept by codes 0 to 8, 13
	/// and 32. For example, code 3 plays the go sound and voice go4 and spawns pfEffects[3] there.
	/// Card-level codes use _pos, and the others pick a fixed spot.
	/// </summary>
	public void SpawnEffect(int _idx, Vector3 _pos) {

		Vector3 pos = new Vector3(0, D.POS_EFF_USER_Y, 0);

		// Any non-user turn is delegated entirely, so this method's positions apply only to the
		// user's side.
		if(!PlayManager.Instance.IsUserTurn) {	
			//적
			SpawnEnemyEffect(_idx, _pos);
			return;
		}

		switch(_idx){
		// Codes 9 and 10 use the caller's position and their own prefab with no voice.
		case 9:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_empty);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 10:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_basic);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		// Reuses prefab 10 with a louder sound, then halves game speed for 0.8 scaled seconds and
		// shakes for 0.7.
		case 59:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_stronger);
			Instantiate(pfEffects[10], pos, Quaternion.identity);
			//느린화면
			ShowSlowVideo(0.8f);
			//흔들기
			StartShake(0.7f);
			break;
		// Also uses prefab 10, with the basic sound and a short shake.
		case 58:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_basic);
			Instantiate(pfEffects[10], pos, Quaternion.identity);
			//흔들기
			StartShake(0.3f);
			break;
		case 11:
		case 12:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_stronger);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			//흔들기
			StartShake (0.3f);
			break;
		// For the go counts 0 to 8, the voice is always one step ahead of the code: code 0 plays
		// go1 and code 8 plays go9.
		case 0:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 1:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go2);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 2:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go3);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 3:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go4);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 4:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go5);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 5:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go6);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 6:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go7);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 7:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go8);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 8:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go9);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 32:
			SoundManager.Instance.PlayEffect(enumEffect.stop);
			SoundManager.Instance.PlayVoice(DataManager.curPlayLevel, enumVoice.stop);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 13:
			SoundManager.Instance.PlayEffect (enumEffect.chongtong);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.chongtong);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 14:
			SoundManager.Instance.PlayEffect (enumEffect.nagari);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.nagari);
			// Centred effects (14, 25, and 37 to 42) sit at z 1 rather than the z 0 of the default
			// user position.
			pos = new Vector3(0, D.POS_EFF_CENTER_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 25:
			SoundManager.Instance.PlayEffect (enumEffect.ssakssl);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.ssakssl);
			pos = new Vector3(0, D.POS_EFF_CENTER_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		// Code 26 spawns nothing here. Prefab 26 is used only by ShowShake.
		case 26:
			break;
		// For codes 15 to 18, the voice is gwang2 to gwang5, which is the code minus 13. Each
		// spawns at the gwang column on the user's capture row.
		case 15:
			SoundManager.Instance.PlayEffect (enumEffect.gwang);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.gwang2);
			pos = new Vector3(D.POS_EFF_GWANG_X, D.POS_USER_GET_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 16:
			SoundManager.Instance.PlayEffect (enumEffect.gwang);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.gwang3);
			pos = new Vector3(D.POS_EFF_GWANG_X, D.POS_USER_GET_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 17:
			SoundManager.Instance.PlayEffect (enumEffect.gwang);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.gwang4);
			pos = new Vector3(D.POS_EFF_GWANG_X, D.POS_USER_GET_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 18:
			SoundManager.Instance.PlayEffect (enumEffect.gwang);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.gwang5);
			pos = new Vector3(D.POS_EFF_GWANG_X, D.POS_USER_GET_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		// Godori (22) spawns at the 10-point column, and the three dan codes (19 to 21) at the
		// 5-point column, all on the user's capture row.
		case 22:
			SoundManager.Instance.PlayEffect (enumEffect.godori);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.godori);
			pos = new Vector3(D.POS_USER_GET_10_X, D.POS_USER_GET_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 19:
			SoundManager.Instance.PlayEffect (enumEffect.dan);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.dan_hong);
			pos = new Vector3(D.POS_USER_GET_5_X, D.POS_USER_GET_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 20:
			SoundManager.Instance.PlayEffect (enumEffect.dan);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.dan_chung);
			pos = new Vector3(D.POS_USER_GET_5_X, D.POS_USER_GET_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 21:
			SoundManager.Instance.PlayEffect (enumEffect.dan);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.dan_cho);
			pos = new Vector3(D.POS_USER_GET_5_X, D.POS_USER_GET_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		// Codes 27 to 31 do nothing on this side.
		case 27:
		case 28:
		case 29:
		case 30:
		case 31:
			break;
		// Code 23 plays two sound effects and no voice.
		case 23:
			SoundManager.Instance.PlayEffect (enumEffect.jjok);
			SoundManager.Instance.PlayEffect (enumEffect.card_strong);
			pos = _pos;
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 24:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.bbuck);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.bbuk);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		case 33:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.ddadak);
			SoundManager.Instance.PlayEffect (enumEffect.card_strong);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			StartShake(0.3f);
			break;
		// Code 57 reuses prefab 11 and passes _pos straight in without going through pos.
		case 57:
			SoundManager.Instance.PlayEffect (enumEffect.getbbuck);
			SoundManager.Instance.PlayEffect (enumEffect.card_stronger);
			Instantiate(pfEffects[11], _pos, Quaternion.identity);
			StartShake(0.3f);
			break;
		case 34:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.jabbuk);
			SoundManager.Instance.PlayEffect (enumEffect.card_strong);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			StartShake(0.3f);
			break;
		case 56:
			SoundManager.Instance.PlayEffect (enumEffect.card_stronger);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.bomb);
			Instantiate(pfEffects[11], _pos, Quaternion.identity);
			StartShake(0.5f);
			break;
		case 36:
			SoundManager.Instance.PlayEffect (enumEffect.card_empty);
			// Index 36 here equals _idx for this case.
			Instantiate(pfEffects[36], _pos, Quaternion.identity);
			StartShake(0.7f);
			break;
		// These codes only queue a user toast, with no sound or prefab. Code 55 falls to default
		// here and does nothing, while SpawnEnemyEffect toasts it.
		case 51:
		case 52:
		case 53:
		case 54:
			SetUserToast(GameText.strEffectToast [_idx]);
			break;
		// The six push codes share one sound and the centre position but spawn their own prefab.
		case 37:
		case 38:
		case 39:
		case 40:
		case 41:
		case 42:
			SoundManager.Instance.PlayEffect (enumEffect.push);
			pos = new Vector3(0, D.POS_EFF_CENTER_Y, 1);
			Instantiate(pfEffects[_idx], pos, Quaternion.identity);
			break;
		default:
			break;
		}
	}
		
	/// <summary>
	/// Can be called directly and does not check the turn. The default position is the world
	/// origin, and fixed positions use the opponent rows: POS_EFF_ENEMY_Y for calls and
	/// POS_OP_GET_Y for captures. Code 57 here plays only card_stronger, not getbbuck.
	/// </summary>
	public void SpawnEnemyEffect(int _idx, Vector3 _pos) {
		Vector3 pos = Vector3.zero;

		switch (_idx) {
		case 9:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_empty);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 10:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_basic);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 59:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_stronger);
			Instantiate (pfEffects [10], pos, Quaternion.identity);
			ShowSlowVideo (0.8f);
			StartShake (0.7f);
			break;
		case 58:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_basic);
			Instantiate (pfEffects [10], pos, Quaternion.identity);
			//흔들기
			StartShake (0.3f);
			break;
		case 11:
		case 12:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.card_stronger);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			StartShake (0.3f);
			break;
		case 0:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go1);
			// Go, stop and chongtong effects for the opponent sit at z 1 on the enemy row, where
			// the user's versions use z 0.
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 1:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go2);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 2:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go3);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 3:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go4);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 4:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go5);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 5:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go6);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 6:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go7);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 7:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go8);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 8:
			SoundManager.Instance.PlayEffect (enumEffect.go);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.go9);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 32:
			SoundManager.Instance.PlayEffect (enumEffect.stop);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.stop);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 13:
			SoundManager.Instance.PlayEffect (enumEffect.chongtong);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.chongtong);
			pos = new Vector3 (0, D.POS_EFF_ENEMY_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 14:
			SoundManager.Instance.PlayEffect (enumEffect.nagari);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.nagari);
			pos = new Vector3 (0, D.POS_EFF_CENTER_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 25:
			SoundManager.Instance.PlayEffect (enumEffect.ssakssl);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.ssakssl);
			pos = new Vector3 (0, D.POS_EFF_CENTER_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 26:
			break;
		case 15:
			SoundManager.Instance.PlayEffect (enumEffect.gwang);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.gwang2);
			// Gwang, godori and dan effects mirror the user cases on the opponent's capture row
			// and columns.
			pos = new Vector3 (D.POS_EFF_GWANG_X, D.POS_OP_GET_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 16:
			SoundManager.Instance.PlayEffect (enumEffect.gwang);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.gwang3);
			pos = new Vector3 (D.POS_EFF_GWANG_X, D.POS_OP_GET_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 17:
			SoundManager.Instance.PlayEffect (enumEffect.gwang);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.gwang4);
			pos = new Vector3 (D.POS_EFF_GWANG_X, D.POS_OP_GET_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 18:
			SoundManager.Instance.PlayEffect (enumEffect.gwang);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.gwang5);
			pos = new Vector3 (D.POS_EFF_GWANG_X, D.POS_OP_GET_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 22:
			SoundManager.Instance.PlayEffect (enumEffect.godori);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.godori);
			pos = new Vector3 (D.POS_OP_GET_10_X, D.POS_OP_GET_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 19:
			SoundManager.Instance.PlayEffect (enumEffect.dan);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.dan_hong);
			pos = new Vector3 (D.POS_OP_GET_5_X, D.POS_OP_GET_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 20:
			SoundManager.Instance.PlayEffect (enumEffect.dan);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.dan_chung);
			pos = new Vector3 (D.POS_OP_GET_5_X, D.POS_OP_GET_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 21:
			SoundManager.Instance.PlayEffect (enumEffect.dan);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.dan_cho);
			pos = new Vector3 (D.POS_OP_GET_5_X, D.POS_OP_GET_Y, 1);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 27:
		case 28:
		case 29:
		case 30:
		case 31:
			break;
		case 23:
			SoundManager.Instance.PlayEffect (enumEffect.jjok);
			SoundManager.Instance.PlayEffect (enumEffect.card_strong);
			pos = _pos;
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 24:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.bbuck);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.bbuk);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			break;
		case 33:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.ddadak);
			SoundManager.Instance.PlayEffect (enumEffect.card_strong);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			StartShake (0.3f);
			break;
		case 57:
			SoundManager.Instance.PlayEffect (enumEffect.card_stronger);
			Instantiate (pfEffects [11], _pos, Quaternion.identity);
			StartShake (0.3f);
			break;
		case 34:
			pos = _pos;
			SoundManager.Instance.PlayEffect (enumEffect.jabbuk);
			SoundManager.Instance.PlayEffect (enumEffect.card_strong);
			Instantiate (pfEffects [_idx], pos, Quaternion.identity);
			StartShake (0.3f);
			break;
		case 56:
			SoundManager.Instance.PlayEffect (enumEffect.card_stronger);
			SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.bomb);
			Instantiate (pfEffects [11], _pos, Quaternion.identity);
			StartShake (0.5f);
			break;
		case 36:
			SoundManager.Instance.PlayEffect (enumEffect.card_empty);
			Instantiate (pfEffects [36], _pos, Quaternion.identity);
			StartShake (0.7f);
			break;
		// Adds code 55, so the opponent can be toasted for five codes where the user gets four.
		case 51:
		case 52:
		case 53:
		case 54:
		case 55:
			SetEnemyToast (GameText.strEffectToast [_idx]);
			break;
		default:
			break;
		}


	}

	/// <summary>
	/// Each message is queued before StartShow, so messages arriving in a row are added to the same
	/// toast.
	/// </summary>
	public void SetUserToast(string _msg) {
		toastUser.AddMessage (_msg);
		toastUser.StartShow ();
	}

	public void SetEnemyToast(string _msg) {
		toastEnemy.AddMessage (_msg);
		toastEnemy.StartShow ();
	}
		
	/// <summary>
	/// Uses prefab 26 at the alert row of whichever side has the turn, at z 0, and hands the card
	/// indices to its MyEffectShake component. The prefab must carry that component or SetIndex
	/// throws.
	/// </summary>
	public void ShowShake(int[] indexies) {
		SoundManager.Instance.PlayEffect (enumEffect.card_shake);
		SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.sake);
		Vector3 pos = new Vector3 (0, 
			(PlayManager.Instance.IsUserTurn == true ? D.POS_ALERT_Y_USER : D.POS_ALERT_Y_ENEMY), 0);
		
		GameObject add = Instantiate (pfEffects [26], pos, Quaternion.identity);
		MyEffectShake me = add.GetComponent<MyEffectShake> ();
		me.SetIndex (indexies);
	}

	/// <summary>
	/// Same as ShowShake except that it spawns prefab 35.
	/// </summary>
	public void ShowShakeFour(int[] indexies) {
		SoundManager.Instance.PlayEffect (enumEffect.card_shake);
		SoundManager.Instance.PlayVoice (DataManager.curPlayLevel, enumVoice.sake);
		Vector3 pos = new Vector3 (0, 
			(PlayManager.Instance.IsUserTurn == true ? D.POS_ALERT_Y_USER : D.POS_ALERT_Y_ENEMY), 0);

		GameObject add = Instantiate (pfEffects [35], pos, Quaternion.identity);
		MyEffectShake me = add.GetComponent<MyEffectShake> ();
		me.SetIndex (indexies);
	}

    /// <summary>
    /// Clears only the effect queue, not listPop.
    /// </summary>
    public void ClearList() {
		listEffect.Clear ();
	}

	/// <summary>
	/// Codes 15 to 18 replace any queued gwang code. The loop removes one occurrence each of 15, 16
	/// and 17 but not 18. For example, with [19, 15] queued, adding 17 leaves [19, 17].
	/// </summary>
	public void AddToEffectList(int _effCode) {

		if (_effCode >= 15 && _effCode <= 18) {
			//상위 꺼 없애고
			for (int i = 15; i < 18; i++) {
				listEffect.Remove (i);
			}
		}

		listEffect.Add (_effCode);
	}

	/// <summary>
	/// Each call starts its own coroutine, so a second call before the first finishes walks the
	/// same list twice.
	/// </summary>
	public void SpawnInterval() {
		StartCoroutine (IESpawnInterval ());
	}

	/// <summary>
	/// Timing, in scaled seconds: three queued codes spawn at 0, 1 and 2, and the list is cleared
	/// and pops start at 3.5. An empty list waits only 0.5. listEffect must not change during the
	/// loop, or ArrayList's enumerator throws InvalidOperationException on its next step.
	/// </summary>
	IEnumerator IESpawnInterval() {

		foreach (int eff in listEffect) {
			// Passes Vector3.zero, so queued codes that read _pos spawn at the world origin. The
			// turn check inside SpawnEffect still applies at each step.
			SpawnEffect (eff, Vector3.zero);
			yield return new WaitForSeconds (1.0f);
		}

		yield return new WaitForSeconds (0.5f);

		// Clearing after the loop, not inside it, keeps the enumerator valid.
		listEffect.Clear ();
		ShowPopList ();

	}

	/// <summary>
	/// No duplicate check, so the same popup code can be queued and shown more than once.
	/// </summary>
	public void AddToPopList(int _effCode) {
		listPop.Add (_effCode);
	}

	public void ShowPopList() {

		int cnt = listPop.Count;
		
		if (cnt <= 0) {
			PlayManager.Instance.TurnCheckProcess3 ();
			return;
		}

		// The unboxing cast requires every entry to be a boxed int.
		int que = (int)listPop [cnt - 1];
		listPop.RemoveAt (cnt - 1);

		// A code with no case is still removed, nothing opens, and TurnCheckProcess3 is not called
		// on that call.
		switch (que) {
		case 15:
			P2Gwang p2;
			p2 = pop2Gwang.GetComponent<P2Gwang>();
			// Always reads the user's slotTwenty indices, whatever side's turn it is.
			p2.SetInfo(PlayManager.Instance.user.slotTwenty.GetAllIndex());
			pop2Gwang.SetActive(true);
			break;
		case 16:
			P3Gwang p3;
			p3 = pop3Gwang.GetComponent<P3Gwang>();
			p3.SetInfo(PlayManager.Instance.user.slotTwenty.GetAllIndex());
			pop3Gwang.SetActive(true);
			break;
		case 17:
			P4Gwang p4;
			p4 = pop4Gwang.GetComponent<P4Gwang>();
			p4.SetInfo(PlayManager.Instance.user.slotTwenty.GetAllIndex());
			pop4Gwang.SetActive(true);
			break;
		case 18:
			pop5Gwang.SetActive(true);
			break;
		case 22: 
			popGodori.SetActive (true);
			break;
		case 19:
			popHongdan.SetActive (true);
			break;
		case 20:
			popChungdan.SetActive (true);
			break;
		case 21:
			popChodan.SetActive (true);
			break;
		}

	}

	/// <summary>
	/// Each call restarts the countdown at _time and the one repeating Shake, which cancels itself
	/// once the countdown reaches zero. With shakeAmount 0.025 the camera jitters up to 0.025 units
	/// from originalPos in any direction.
	/// </summary>
	public void StartShake(float _time){
		shake = _time;
		// Cancelling first keeps a single repeating Shake. Two stacked repeats would each subtract
		// from the countdown and end the shake early.
		CancelInvoke ("Shake");
		InvokeRepeating ("Shake", 0, 0.01f);
	}

	/// <summary>
	/// Each call offsets the camera by a random point inside a sphere of radius shakeAmount around
	/// originalPos, then subtracts deltaTime times decreaseFactor. Because deltaTime is scaled, the
	/// shake lasts longer in real time while ShowSlowVideo has time at half speed.
	/// </summary>
	void Shake(){
		if (shake > 0) {
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			shake -= Time.deltaTime * decreaseFactor;
		} else {
			// Clamps a countdown that went negative. The camera is restored exactly before the
			// repeat stops.
			shake = 0;
			camTransform.localPosition = originalPos;
			CancelInvoke ("Shake");
		}
	}
		
	/// <summary>
	/// Slows the whole game, including Shake's countdown. Invoke also runs on scaled time, so a
	/// _time of 0.8 gives about 1.6 real seconds. Each call schedules its own rollback, and the
	/// first one to fire restores speed.
	/// </summary>
	void ShowSlowVideo(float _time) {

		Time.timeScale = 0.5f;
		Invoke ("RollbackTimeScale", _time);
	}

	void RollbackTimeScale() {

		// Always restores 1, not whatever scale was set before the slow-down.
		Time.timeScale = 1;
	}


}
