// The scene files the game was built with: each builder makes the objects a scene holds and wires their fields.
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The position is set as a local position, so x and y are relative to the parent when there is
	/// one; z always starts at 0.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
	{
		Text t = Obj(name, parent, x, y).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The BoxCollider2D is what makes the object show in Program's tap list and receive taps;
	/// BtnCommon gets the action name it reports.
	/// </summary>
	public static GameObject Btn(string name, Transform parent, string action, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<BtnCommon>().strBtnAction = action;
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	/// <summary>
	/// Gets no collider; it is still tappable because the tap list also accepts objects with a
	/// Button, whose onClick runs the given action.
	/// </summary>
	public static GameObject UIButton(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<Button>().onClick.AddListener(onClick);
		return go;
	}

	/// <summary>
	/// A 1×1 sprite with no texture and a centred pivot, named so each blank can be told apart.
	/// </summary>
	public static Sprite Blank(string name) { Sprite s = Sprite.Create(null, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); s.name = name; return s; }

	/// <summary>
	/// A one-sample, one-channel, non-streamed clip at 44100 Hz, named after its use.
	/// </summary>
	public static AudioClip BlankClip(string name) { return AudioClip.Create(name, 1, 1, 44100, false); }

	// Fills every still-null GameObject/Text/SpriteRenderer/Sprite/AudioClip inspector field: a GameObject field with
	// the child of its name when there is one, the rest with a blank one.
	public static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			// Only public fields and fields marked [SerializeField] are handled, the ones an
			// inspector would show.
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
			object v = f.GetValue(c);
			// Unity objects are compared with Unity's overloaded !=, so destroyed ones count as
			// empty. Any other non-null value is kept, and fields a builder has already set are
			// never replaced.
			if (v is UnityEngine.Object o ? o != null : v != null) continue;
			Type t = f.FieldType;
			if (t == typeof(GameObject))
			{
				// transform.Find looks among the component's children by the field's name. A child
				// created here whose name starts with "txt" also gets a Text, so code reading text
				// from it has one.
				GameObject go = c.transform.Find(f.Name)?.gameObject;
				if (go == null) { go = Obj(f.Name, c.transform); if (f.Name.StartsWith("txt")) go.AddComponent<Text>(); }
				f.SetValue(c, go);
			}
			else if (t == typeof(Text)) f.SetValue(c, Label(f.Name, c.transform));
			else if (t == typeof(SpriteRenderer)) f.SetValue(c, Obj(f.Name, c.transform).AddComponent<SpriteRenderer>());
			else if (t == typeof(Sprite)) f.SetValue(c, Blank(f.Name));
			else if (t == typeof(AudioClip)) f.SetValue(c, BlankClip(f.Name));
		}
		return c;
	}

	/// <summary>
	/// Set by Register and cleared by the first scene builder that runs, so the persistent objects
	/// are made at most once per Register.
	/// </summary>
	static bool needPersistent;

	// Registers every scene in build order; the first scene built also makes the persistent objects.
	public static void Register(bool persistentFirst = false)
	{
		needPersistent = persistentFirst;
		Add("Loading", Loading); Add("Title", Title); Add("Main", Main); Add("Game", Game);
		Add("Skill", Skill); Add("History", History); Add("UMenu", UMenu);
	}

	static void Add(string name, Action build)
	{
		// Each builder is wrapped so that whichever scene is built first also builds the
		// persistent objects ahead of its own.
		Engine.AddScene(name, () => { if (needPersistent) { needPersistent = false; Persistent(); } build(); });
	}

	// What the Loading scene makes once and keeps across scene loads (the camera here, the rest in their Awake).
	public static void Persistent()
	{
		// The MainCamera tag is what lets Camera.main find this camera; Effects relies on it for
		// the effect manager's camTransform.
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		UnityEngine.Object.DontDestroyOnLoad(cam);
		GameObject snd = Obj("SoundManager");
		snd.AddComponent<AudioSource>();
		SoundManager sm = snd.AddComponent<SoundManager>();
		// Every clip array is sized from its enum, so each enum value can index a clip.
		sm.sndEffect = Clips("effect", typeof(enumEffect));
		sm.sndUser = Clips("user", typeof(enumVoice));
		sm.sndChar0 = Clips("char0", typeof(enumVoice));
		sm.sndChar1 = Clips("char1", typeof(enumVoice));
		sm.sndChar2 = Clips("char2", typeof(enumVoice));
		GameObject bgm = Obj("BgmManager");
		bgm.AddComponent<AudioSource>();
		Fill(bgm.AddComponent<BgmManager>());
		Obj("ADInfo").AddComponent<ADInfo>().USE_VIDEO = true;
		Obj("UNative").AddComponent<UNative>();
		Obj("UAndroid").AddComponent<UAndroid>();
		Fill(Obj("MyGoogle").AddComponent<MyGoogle>());
		Obj("MySavedGame").AddComponent<MySavedGame>();
	}

	static AudioClip[] Clips(string name, Type e)
	{
		int n = 0;
		// The array size is the largest enum value plus one, so gaps are covered. For example,
		// values 0, 1 and 5 give six clips, and an empty enum gives none.
		foreach (object v in Enum.GetValues(e)) n = Math.Max(n, Convert.ToInt32(v) + 1);
		AudioClip[] a = new AudioClip[n];
		for (int i = 0; i < n; i++) a[i] = BlankClip(name + i);
		return a;
	}

	public static void Loading()
	{
		// Loading always makes the persistent objects itself; this is why Program passes false to
		// Register when it starts here.
		Persistent();
		GameObject go = Obj("SceneLoader");
		SceneLoader sl = go.AddComponent<SceneLoader>();
		sl.imgProgress = Obj("imgProgress", go.transform, 0, -3).AddComponent<Image>();
		sl.txtLoading = Label("txtLoading", go.transform, "", 0, -3.5f);
	}

	public static void Title()
	{
		Obj("TitleKeyManager").AddComponent<TitleKeyManager>();
		GameObject g = Obj("BtnGoogle", null, 1.8f, 3.8f);
		g.AddComponent<BoxCollider2D>();
		// The Google button gets a collider and an on-state label object that its script can show
		// or hide.
		g.AddComponent<BtnGoogle>().btnOn = Label("btnOn", g.transform, "구글 로그인").gameObject;
		LoadingBar lb = Bar(-3);
		// Start goes through the inactive LoadingBar rather than loading the scene directly.
		UIButton("BtnStart", null, () => lb.ChangeScene("Main"), 0, -2);
		// The cloud popup stays hidden until BtnCloud activates it; its OK and Cancel buttons
		// report SelectLeft and SelectRight.
		GameObject pop = Popup<PopCloud>("PopCloud", out PopCloud _);
		Btn("BtnOk", pop.transform, "SelectLeft", -1, -2);
		Btn("BtnCancel", pop.transform, "SelectRight", 1, -2);
		UIButton("BtnCloud", null, () => pop.SetActive(true), -1.8f, 3.8f);
	}

	// A LoadingBar carries a scene's changes of scene (OnClick with a scene name); inactive until used.
	static LoadingBar Bar(float y)
	{
		// The bar gets a "progress" child before its LoadingBar is added, then is switched off.
		GameObject bar = Obj("LoadingBar", null, 0, y);
		Obj("progress", bar.transform);
		LoadingBar lb = bar.AddComponent<LoadingBar>();
		bar.SetActive(false);
		return lb;
	}

	// An inactive popup object with its component (fields filled) at the front.
	static GameObject Popup<T>(string name, out T c, Transform parent = null) where T : Component
	{
		GameObject go = Obj(name, parent);
		// The popup is pulled to z -5, so it sits in front of the scene's other objects.
		go.transform.localPosition = new Vector3(0, 0, -5);
		// Fill runs before the object is deactivated, so every field is set by the time the popup
		// is first shown.
		c = Fill(go.AddComponent<T>());
		go.SetActive(false);
		return go;
	}

	public static void History()
	{
		GameObject go = Obj("HistoryManager");
		HistoryManager hm = go.AddComponent<HistoryManager>();
		hm.txtStart = Label("txtStart", go.transform, "", 0, 4);
		// Both arrays hold D.MAX_RECORD entries. Row i sits at y = 3 - i, with its image at x -1.5
		// and its text at x 0.5. Every row starts hidden.
		hm.images = new GameObject[D.MAX_RECORD];
		hm.arrayTextHistory = new Text[D.MAX_RECORD];
		for (int i = 0; i < D.MAX_RECORD; i++)
		{
			(hm.images[i] = Obj("image" + i, go.transform, -1.5f, 3 - i)).SetActive(false);
			(hm.arrayTextHistory[i] = Label("txtHistory" + i, go.transform, "", 0.5f, 3 - i)).gameObject.SetActive(false);
		}
		// The three panels keep themselves across loads once shown, so each is a root object of its own.
		hm.popSavedGameForLoad = Popup<GoogleSavedGameLoad>("PopSavedGameLoad", out GoogleSavedGameLoad gl);
		// The saved-game and CS popups' buttons call methods on the popup scripts themselves.
		UIButton("BtnClose", gl.transform, gl.BtnClose, 1.5f, 2);
		UIButton("ButtonLoad", gl.transform, gl.ButtonLoad, -1, -2);
		UIButton("ButtonSave", gl.transform, gl.ButtonSave, 1, -2);
		hm.popSavedGameForSave = Popup<GoogleSavedGameSave>("PopSavedGameSave", out GoogleSavedGameSave gs);
		UIButton("BtnCancel", gs.transform, gs.BtnCancel, 1, -2);
		UIButton("BtnOk", gs.transform, gs.BtnOk, -1, -2);
		hm.popCS = Popup<CSPopup>("CSPopup", out CSPopup cs);
		UIButton("BtnCancel", cs.transform, cs.BtnCancel, 1, -2);
		UIButton("BtnOk", cs.transform, cs.BtnOk, -1, -2);
		UIButton("BtnLoad", go.transform, hm.BtnLoad, -1.5f, -3);
		UIButton("BtnSave", go.transform, hm.BtnSave, 0, -3);
		UIButton("BtnRank", go.transform, hm.BtnRank, 1.5f, -3);
		UIButton("BtnExit", go.transform, hm.BtnExit, 1.8f, 4.2f);
		UIButton("BtnHidden", go.transform, hm.BtnHidden, -2, 4.2f);
	}

	public static void UMenu()
	{
		global::UMenu m = Obj("UMenu").AddComponent<global::UMenu>();
		var acts = new (string, UnityAction)[] { ("ButtonAd", m.ButtonAd), ("ButtonAdVideo", m.ButtonAdVideo), ("ShowToastS", m.ShowToastS),
			("ShowToastL", m.ShowToastL), ("ShowToastST", m.ShowToastST), ("ShowToastLT", m.ShowToastLT), ("ShowNotice", m.ShowNotice),
			("ShowDialog", m.ShowDialog), ("SetAlarm", m.SetAlarm), ("SetAlarmRepeat", m.SetAlarmRepeat), ("CancelAlarm", m.CancelAlarm),
			("CancelAlarmRepeat", m.CancelAlarmRepeat), ("ButtonPermisison", m.ButtonPermisison), ("ButtonExit", m.ButtonExit) };
		// Buttons fill two columns by index parity and move down one unit per pair. For example,
		// index 13 (ButtonExit) lands at x 1, y 4 - 6 = -2.
		for (int i = 0; i < acts.Length; i++) UIButton(acts[i].Item1, m.transform, acts[i].Item2, i % 2 == 0 ? -1 : 1, 4 - i / 2);
	}

	public static void Main()
	{
		GameObject go = Obj("MainManager");
		go.transform.position = new Vector3(0, 0, 10);
		// MainManager sits at z 10 with a 6×10 collider, which makes it tappable as a whole.
		go.AddComponent<BoxCollider2D>().size = new Vector2(6, 10);
		MainManager mm = go.AddComponent<MainManager>();
		mm.trMap = Obj("Map").transform;
		GameObject lv = Obj("Level");
		Level level = lv.AddComponent<Level>();
		// The level prefab has seven children: "char" first, then the six state marks that
		// Program.Shown reads.
		level.childs = new GameObject[7];
		string[] marks = { "char", "win", "lose", "expire", "reborn", "play", "open" };
		for (int i = 0; i < 7; i++) (level.childs[i] = Obj(marks[i], lv.transform)).AddComponent<SpriteRenderer>();
		lv.AddComponent<BoxCollider2D>();
		mm.pfLevel = Engine.ToPrefab(lv);
		int shown = 0;
		// sprEnable gets one blank sprite for each number up to the largest entry in D.LEVEL_SHOW.
		foreach (int n in D.LEVEL_SHOW) shown = Math.Max(shown, n);
		mm.sprEnable = Blanks("enable", shown);
		mm.sprEventEnable = Blanks("event", (int)enumSpecial.total);
		mm.sprBig = Blanks("big", GameText.grades.Length);

		mm.popStart = PopMain<PopStart>("PopStart", "시작", "닫기");
		mm.popStart.marks = Blanks("mark", GameText.grades.Length);
		mm.popSpecial = PopMain<PopSpecial>("PopSpecial", "시작", "닫기").gameObject;
		mm.popSpecial.GetComponent<PopSpecial>().titles = Blanks("title", (int)enumSpecial.total);
		mm.popNotMulti = PopMain<PopNotMulti>("PopNotMulti", "이동", "닫기").gameObject;
		// A null right label gives a one-button popup.
		mm.popKing = PopMain<PopKing>("PopKing", "다시 시작", null).gameObject;
		mm.popGradeUp = PopMain<PopGradeUp>("PopGradeUp", "확인", null).gameObject;
		mm.popReview = PopMain<PopReview>("PopReview", "평가하기", "다음에").gameObject;
		mm.popWelcome = PopMain<PopWelcome>("PopWelcome", "확인", null).gameObject;
		PopSetting set = PopMain<PopSetting>("PopSetting", "닫기", null);
		var toggles = new (string, enumMenu)[] { ("SetBGM", enumMenu.BGM), ("SetSound", enumMenu.Sound), ("SetSpeed", enumMenu.Speed),
			("SetGoogle", enumMenu.Google), ("SetFullScreen", enumMenu.FullScreen), ("SetHandDisplay", enumMenu.HandDisplay) };
		for (int i = 0; i < toggles.Length; i++)
		{
			// The settings toggles are stacked 0.8 apart downward from y 2 and named after their
			// enum value, for example BtnBGM.
			GameObject t = Obj("Btn" + toggles[i].Item2, set.transform, 0, 2 - i * 0.8f);
			t.AddComponent<BoxCollider2D>();
			BtnToggle bt = t.AddComponent<BtnToggle>();
			bt.strAction = toggles[i].Item1;
			bt.btnType = toggles[i].Item2;
			// Each toggle gets "on" and "off" labels for BtnToggle to switch between.
			bt.objOn = Label("on", t.transform, "켜짐").gameObject;
			bt.objOff = Label("off", t.transform, "꺼짐").gameObject;
		}

		// The back key closes the settings popup (the scene has no penalty popup: a blank inactive one).
		KeyManager km = Obj("KeyManager").AddComponent<KeyManager>();
		// The key manager is handed the settings popup.
		km.popSetting = set.gameObject;
		(km.popPenalty = Obj("PopPenalty")).SetActive(false);

		// The scene's buttons.
		LoadingBar lb = Bar(-4.2f);
		// Scene changes go through the inactive LoadingBar made just above.
		UIButton("BtnHistory", null, () => lb.ChangeScene("History"), -1.6f, -4.6f);
		UIButton("BtnSkill", null, () => lb.ChangeScene("Skill"), 0, -4.6f);
		UIButton("BtnSetting", null, () => set.gameObject.SetActive(true), 1.6f, -4.6f);
		GameObject share = Obj("BtnShare", null, 1.8f, 4.5f);
		share.AddComponent<BoxCollider2D>();
		Fill(share.AddComponent<BtnShare>());
	}

	/// <summary>
	/// Blank sprites named by prefix plus index, for example "card0" to "card51".
	/// </summary>
	static Sprite[] Blanks(string name, int n)
	{
		Sprite[] a = new Sprite[n];
		for (int i = 0; i < n; i++) a[i] = Blank(name + i);
		return a;
	}

	// A popup of the Main scene: inactive, fields filled, with its left/right buttons (right one left out when null).
	static T PopMain<T>(string name, string left, string right) where T : Component
	{
		GameObject go = Popup<T>(name, out T c);
		// The label is a child of its button, so the text appears under the button's path, for
		// example PopStart/BtnLeft/lblLeft.
		Label("lblLeft", Btn("BtnLeft", go.transform, "SelectLeft", -1, -2).transform, left);
		if (right != null) Label("lblRight", Btn("BtnRight", go.transform, "SelectRight", 1, -2).transform, right);
		return c;
	}

	public static void Skill()
	{
		GameObject go = Obj("SkillManager");
		SkillManager sm = go.AddComponent<SkillManager>();
		enumItem[] items = { enumItem.gwang, enumItem.hongdan, enumItem.chungdan, enumItem.chodan, enumItem.godori, enumItem.pi, enumItem.milgi };
		sm.txtCounts = new Text[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			// The item is copied into a variable scoped to each iteration. A lambda using i
			// directly would share the single loop variable and see its final value.
			int item = (int)items[i];
			sm.txtCounts[i] = Label("txt_" + items[i], go.transform, "", -1, 3 - i);
			UIButton("BtnEarn_" + items[i], go.transform, () => sm.BtnEarnItem(item), 1, 3 - i);
		}
		// The exit button is placed at the top right.
		UIButton("BtnExit", go.transform, sm.BtnExit, 1.8f, 4.5f);
	}

	// The Game scene as its scene file holds it: the table (deck holder, field, both players), the info panels,
	// popups, effects, menus and buttons, with the inspector fields the scripts read. Also the board print.
	const float Z_POP = -3f, Z_MENU = -4f, Z_PANEL = -5f;

	/// <summary>
	/// The card and slot prefabs are made first, because the Ground and PlayManager fields point at
	/// them.
	/// </summary>
	public static void Game()
	{
		GameObject pfCard = CardPrefab();
		GameObject pfSlot = Obj("Slot");
		pfSlot.AddComponent<Slot>();
		Engine.ToPrefab(pfSlot);

		Obj("Ground").AddComponent<Ground>().pfSlot = pfSlot;
		// The enemy flag is passed on to that player's PiCounter.
		Player("User", false);
		Player("Enemy", true);

		// The user's info panel sits at y -2.3 and the computer's at y 3.6.
		PlayInfo userInfo = Info("UserInfo", false, -2.3f);
		PlayInfo enemyInfo = Info("EnemyInfo", true, 3.6f);

		PlayManager pm = Obj("PlayManager").AddComponent<PlayManager>();
		pm.pfCard = pfCard;
		pm.objUserInfo = userInfo.gameObject;
		pm.objEnemyInfo = enemyInfo.gameObject;
		// The stage money text PlayManager uses is the one on the enemy info panel.
		pm.txtStageMoney = enemyInfo.txtStageMoney;
		pm.sprCards = Blanks("card", 52);	// 0..49, the bomb face at 51
		pm.sprCharacter = Blanks("char", 2 * D.COUNT_LEVEL);	// by shown level
		pm.sprSpecial = Blanks("special", (int)enumSpecial.total);
		pm.sprUser = Blanks("user", GameText.grades.Length);

		Effects();
		PopupManager popups = Popups();

		GameObject bg = Obj("Background");
		bg.transform.position = new Vector3(0, 0, 5);
		BackControlGame bc = bg.AddComponent<BackControlGame>();
		bc.objUI = Obj("bg", bg.transform);
		bc.objUI.AddComponent<SpriteRenderer>();
		// Fill comes after the background fields are set, so it only adds what is still empty.
		bc.bgSprite = Blanks("bg", 5);
		Fill(bc);

		SlideMenu menu = Menu();
		BackKeyManager bk = Obj("BackKeyManager").AddComponent<BackKeyManager>();
		bk.objSlideMenu = menu.gameObject;
		bk.objResult = popups.popResult;
		bk.objResultSpecial = popups.popResultSpecial;
		UIButton("BtnMenuOpen", null, menu.MoveToInside, 2.3f, 4.55f);
		// auto play: the computer plays the user's turns until it is stopped
		UIButton("BtnAuto", null, pm.StartAutoMode, 1.6f, 4.55f);
		UIButton("BtnAutoStop", null, pm.StopAutoMode, 0.9f, 4.55f);

		// the captured-card rows open the panels that list them
		BtnAlpha ba = Collider(Obj("BtnAlphaUser"), 5.4f, 0.7f).AddComponent<BtnAlpha>();
		ba.transform.position = new Vector3(0, D.POS_USER_GET_Y, -0.5f);
		ba.objInfo = Panel<UserPanel>("UserPanel", 10).gameObject;
		ba = Collider(Obj("BtnAlphaEnemy"), 5.4f, 0.7f).AddComponent<BtnAlpha>();
		ba.transform.position = new Vector3(0, D.POS_OP_GET_Y, -0.5f);
		ba.objInfo = Panel<EnemyPanel>("EnemyPanel", -10).gameObject;
		ba.isEnemy = true;

		// Skill, share and exit buttons are small 0.6×0.4 colliders along the top edge.
		Collider(Obj("BtnSkillMenu", null, 1.6f, 4.55f), 0.6f, 0.4f).AddComponent<BtnSkillMenu>();
		Fill(Collider(Obj("BtnShare", null, -2.3f, 4.55f), 0.6f, 0.4f).AddComponent<BtnShare>());
		Fill(Collider(Obj("BtnExit", null, -1.6f, 4.55f), 0.6f, 0.4f).AddComponent<BtnExit>());
	}

	// The card prefab: children in the order of D.CHILD_*, marks hidden, a collider of the card's size.
	static GameObject CardPrefab()
	{
		GameObject go = Obj("Card");
		go.tag = "Card";
		Card card = go.AddComponent<Card>();
		Collider(go, D.CARD_W, D.CARD_H);
		const int n = 8;	// D.CHILD_* are 0..7
		string[] names = new string[n];
		names[D.CHILD_SHADOW] = "shadow"; names[D.CHILD_STATIC2] = "static2"; names[D.CHILD_FRONT] = "front"; names[D.CHILD_BACK] = "back";
		names[D.CHILD_ENABLE] = "enable"; names[D.CHILD_STATIC1] = "static1"; names[D.CHILD_BOMB] = "bomb"; names[D.CHILD_BELL] = "bell";
		card.childs = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			GameObject c = card.childs[i] = Obj(names[i], go.transform);
			// The four flat children carry their SpriteRenderer themselves; the other four carry
			// it on an "img" child. Only the front and back start active.
			bool flat = i == D.CHILD_SHADOW || i == D.CHILD_STATIC2 || i == D.CHILD_FRONT || i == D.CHILD_BACK;
			(flat ? c : Obj("img", c.transform)).AddComponent<SpriteRenderer>();
			c.SetActive(i == D.CHILD_FRONT || i == D.CHILD_BACK);
		}
		// The back is turned 180° about y, so it faces the opposite way from the front.
		card.childs[D.CHILD_BACK].transform.localRotation = Quaternion.Euler(0, 180, 0);
		// sprChilds holds the front renderer first and the back renderer second.
		card.sprChilds = new SpriteRenderer[] { card.childs[D.CHILD_FRONT].GetComponent<SpriteRenderer>(), card.childs[D.CHILD_BACK].GetComponent<SpriteRenderer>() };
		return Engine.ToPrefab(go);
	}

	static void Player(string name, bool enemy)
	{
		GameObject go = Obj(name);
		CardPlayer p = go.AddComponent<CardPlayer>();
		p.slotHand = Obj("slotHand", go.transform).AddComponent<Slot>();
		p.slotTwenty = Obj("slotTwenty", go.transform).AddComponent<Slot>();
		p.slotTen = Obj("slotTen", go.transform).AddComponent<Slot>();
		p.slotFive = Obj("slotFive", go.transform).AddComponent<Slot>();
		p.slotOne = Obj("slotOne", go.transform).AddComponent<Slot>();
		PiCounter pc = Obj("PiCounter", go.transform).AddComponent<PiCounter>();
		pc.isEnemy = enemy;
		pc.objBox = Obj("box", pc.transform);
		pc.txtCount = Label("txtCount", pc.transform).gameObject;
		// The pile counter is hidden as soon as it is built.
		pc.HideSelf();
		p.piCounter = pc;
	}

	static PlayInfo Info(string name, bool enemy, float y)
	{
		PlayInfo pi = Obj(name, null, 0, y).AddComponent<PlayInfo>();
		pi.objChar = Obj("objChar", pi.transform, -1.8f, 0);
		pi.objChar.AddComponent<SpriteRenderer>();
		// Only the enemy panel gets a txtStageMoney label; PlayManager is wired to it in Game.
		if (enemy) pi.txtStageMoney = Label("txtStageMoney", pi.transform, "", 1.5f, 0.4f);
		return Fill(pi);
	}

	static void Effects()
	{
		EffectManager em = Obj("EffectManager").AddComponent<EffectManager>();
		Transform t = em.transform;
		// 43 effect prefabs. Indices 26 and 35 get MyEffectShake, with three and four card
		// renderers; every other index gets a plain MyEffect.
		em.pfEffects = new GameObject[43];
		for (int i = 0; i < em.pfEffects.Length; i++)
		{
			GameObject fx = Obj("effect" + i);
			if (i == 26 || i == 35) fx.AddComponent<MyEffectShake>().cards = Renderers(fx.transform, "card", i == 26 ? 3 : 4);
			else fx.AddComponent<MyEffect>();
			em.pfEffects[i] = Engine.ToPrefab(fx);
		}
		// The literal 0 converts to any enum type, so these score popups get the ClickEvent whose
		// value is 0 for both sides.
		em.pop2Gwang = Pop<P2Gwang>("pop2Gwang", "삼광(비광) 2점", t, 0, 0, "btnOk", "SelectLeft").gameObject;
		em.pop2Gwang.GetComponent<P2Gwang>().childs = Renderers(em.pop2Gwang.transform, "card", 3);
		em.pop3Gwang = Pop<P3Gwang>("pop3Gwang", "삼광 3점", t, 0, 0, "btnOk", "SelectLeft").gameObject;
		em.pop3Gwang.GetComponent<P3Gwang>().childs = Renderers(em.pop3Gwang.transform, "card", 3);
		em.pop4Gwang = Pop<P4Gwang>("pop4Gwang", "사광 4점", t, 0, 0, "btnOk", "SelectLeft").gameObject;
		em.pop4Gwang.GetComponent<P4Gwang>().childs = Renderers(em.pop4Gwang.transform, "card", 4);
		em.pop5Gwang = Pop<P5Gwang.P4Gwang>("pop5Gwang", "오광 15점", t, 0, 0, "btnOk", "SelectLeft").gameObject;
		em.popGodori = Pop<PSimple>("popGodori", "고도리 5점", t, 0, 0, "btnOk", "SelectLeft").gameObject;
		em.popHongdan = Pop<PSimple>("popHongdan", "홍단 3점", t, 0, 0, "btnOk", "SelectLeft").gameObject;
		em.popChungdan = Pop<PSimple>("popChungdan", "청단 3점", t, 0, 0, "btnOk", "SelectLeft").gameObject;
		em.popChodan = Pop<PSimple>("popChodan", "초단 3점", t, 0, 0, "btnOk", "SelectLeft").gameObject;
		em.objToastUser = Toast("ToastUser", t, false, -0.6f);
		em.objToastEnemy = Toast("ToastEnemy", t, true, 2.2f);
		// Every direct child that carries a BasePop starts hidden; other children keep their
		// state.
		foreach (Transform pop in t) if (pop.GetComponent<BasePop>() != null) pop.gameObject.SetActive(false);
		// camTransform is set only when a camera tagged MainCamera already exists, that is, once
		// the persistent objects have been built.
		if (Camera.main != null) em.camTransform = Camera.main.transform;
	}

	static GameObject Toast(string name, Transform parent, bool enemy, float y)
	{
		StaticToast st = Obj(name, parent, 0, y).AddComponent<StaticToast>();
		st.isEnemy = enemy;
		return Fill(st).gameObject;
	}

	static PopupManager Popups()
	{
		PopupManager pm = Obj("PopupManager").AddComponent<PopupManager>();
		Transform t = pm.transform;
		// Choosing either card raises the same event on both sides; the card buttons report
		// SelectLeft and SelectRight.
		PSelectFirst sf = Pop<PSelectFirst>("popSelectFirst", "어느 패를 드시겠소?", t, ClickEvent.a_ADD_WAIT_CARD, ClickEvent.a_ADD_WAIT_CARD);
		sf.cards = new[] { CardBtn("cardLeft", sf.transform, "SelectLeft", -0.8f), CardBtn("cardRight", sf.transform, "SelectRight", 0.8f) };
		pm.popSelectFirst = sf.gameObject;
		PSelectSecond ss = Pop<PSelectSecond>("popSelectSecond", "어느 패를 드시겠소?", t, ClickEvent.a_ADD_WAIT_CARD_AFTER_FLIP, ClickEvent.a_ADD_WAIT_CARD_AFTER_FLIP);
		ss.cards = new[] { CardBtn("cardLeft", ss.transform, "SelectLeft", -0.8f), CardBtn("cardRight", ss.transform, "SelectRight", 0.8f) };
		pm.popSelectSecond = ss.gameObject;
		PShakeUser sh = Pop<PShakeUser>("popShakeUser", "흔드시겠소?", t, ClickEvent.b_SHAKE_OK, ClickEvent.b_SHAKE_CANCEL, "btnShake", "SelectLeft", "btnCancel", "SelectRight");
		sh.cards = Renderers(sh.transform, "card", 3);
		pm.popShakeUser = sh.gameObject;
		PShakeUserFour sh4 = Pop<PShakeUserFour>("popShakeUserFour", "흔드시겠소?", t, ClickEvent.b_SHAKE_OK, ClickEvent.b_SHAKE_CANCEL, "btnShake", "SelectLeft", "btnCancel", "SelectRight");
		sh4.cards = Renderers(sh4.transform, "card", 4);
		pm.popShakeUserFour = sh4.gameObject;
		pm.popSelect32 = Pop<PSelect32>("popSelect32", "국진을 쌍피로 쓰시겠소?", t, ClickEvent.e_SELECT_32_OK, ClickEvent.e_SELECT_32_CALCEL, "btnPi", "SelectLeft", "btnTen", "SelectRight").gameObject;
		PChongtong ct = Pop<PChongtong>("popChongtongUser", "총통! 스톱하시겠소?", t, ClickEvent.c_CHONGTONG_STOP, ClickEvent.c_CHONGTONG_GO, "btnStop", "SelectLeft", "btnGo", "SelectRight");
		ct.cards = Renderers(ct.transform, "card", 4);
		pm.popChongtongUser = ct.gameObject;
		ct = Pop<PChongtong>("popChongtongUserInPlay", "총통! 스톱하시겠소?", t, ClickEvent.z_CHONGTONG_INPLAY_STOP, ClickEvent.z_CHONGTONG_INPLAY_GO, "btnStop", "SelectLeft", "btnGo", "SelectRight");
		ct.cards = Renderers(ct.transform, "card", 4);
		pm.popChongtongUserInPlay = ct.gameObject;
		PChongtongOther co = Pop<PChongtongOther>("popChongtongEnemy", "상대 총통", t, ClickEvent.y_CHONGTONG_GO_ENEMY, ClickEvent.y_CHONGTONG_GO_ENEMY, "btnOk", "SelectLeft");
		co.cards = Renderers(co.transform, "card", 4);
		pm.popChongtongEnemy = co.gameObject;
		co = Pop<PChongtongOther>("popChongtongEnemyInPlay", "상대 총통", t, ClickEvent.z_CHONGTONG_INPLAY_GO_ENEMY, ClickEvent.z_CHONGTONG_INPLAY_GO_ENEMY, "btnOk", "SelectLeft");
		co.cards = Renderers(co.transform, "card", 4);
		pm.popChongtongEnemyInPlay = co.gameObject;
		PChongtongGround cg = Pop<PChongtongGround>("popChongtongGround", "바닥 총통", t, ClickEvent.c_CHONGTONG_STOP, ClickEvent.c_CHONGTONG_DRAW, "btnStop", "SelectLeft", "btnDraw", "SelectRight");
		cg.cards = Renderers(cg.transform, "card", 4);
		pm.popChongtongGround = cg.gameObject;

		PopGoStop gs = Pop<PopGoStop>("popGoStopUser", "고? 스톱?", t, ClickEvent.d_GOSTOP_GO_USER, ClickEvent.d_GOSTOP_STOP_USER, "btnGo", "SelectLeft", "btnStop", "SelectRight");
		// The go-stop popups get ten title objects, title0 to title9.
		gs.titles = Objs(gs.transform, "title", 10);
		gs.sprAlpha = new[] { Obj("box", gs.transform).AddComponent<SpriteRenderer>() };
		Collider(Obj("btnAlpha", gs.transform, 0, 1.2f), 0.8f, 0.4f).AddComponent<BtnGostopAlpah>();
		pm.popGoStopUser = Fill(gs).gameObject;
		PopGoStopSpecial gss = Pop<PopGoStopSpecial>("popGoStopSpecial", "고? 스톱?", t, ClickEvent.d_GOSTOP_GO_USER, ClickEvent.d_GOSTOP_STOP_USER, "btnGo", "SelectLeft", "btnStop", "SelectRight");
		gss.titles = Objs(gss.transform, "title", 10);
		pm.popGoStopSpecial = Fill(gss).gameObject;

		// The user and enemy variants differ only in the ClickEvent their single OK button raises.
		pm.popBBuck = BBuck<PopBBuck>("popBBuck", t, ClickEvent.f_BBUCK_OK_USER);
		pm.popBBuckEnemy = BBuck<PopBBuck>("popBBuckEnemy", t, ClickEvent.f_BBUCK_OK_OTHER);
		pm.popBBuckSpecial = BBuck<PopBBuckSpecial>("popBBuckSpecial", t, ClickEvent.f_BBUCK_OK_USER);
		pm.popBBuckSpecialEnemy = BBuck<PopBBuckSpecial>("popBBuckSpecialEnemy", t, ClickEvent.f_BBUCK_OK_OTHER);
		pm.popNagari = Fill(Pop<PopNagari>("popNagari", "나가리", t, ClickEvent.x_NAGARI_OK, ClickEvent.x_NAGARI_OK, "btnOk", "SelectLeft")).gameObject;

		PopResult r = Pop<PopResult>("popResult", "결과", t, 0, 0, "btnOk", "SelectRight", "btnContinue", "SelectRight", "btnExit", "SelectLeft",
			"btnBankruptExit", "SelectRight", "btnDetail", "SelectDetail");
		// D.COUNT_MILGI_ADD + 1 milgi buttons, all at the same spot (1.4, -2.2), each reporting
		// SelectLeft.
		r.btnMilgi = new GameObject[D.COUNT_MILGI_ADD + 1];
		for (int i = 0; i < r.btnMilgi.Length; i++) r.btnMilgi[i] = Collider(Btn("btnMilgi" + i, r.transform, "SelectLeft", 1.4f, -2.2f), 1.2f, 0.5f);
		r.objMarks = Objs(r.transform, "mark", 4);
		// The score detail popup is nested inside the result popup; see Detail.
		r.objDetail = Detail(r.transform);
		r.gameObject.AddComponent<AudioSource>();
		pm.popResult = Fill(r).gameObject;
		PopResultSpecial rs = Pop<PopResultSpecial>("popResultSpecial", "결과", t, 0, 0, "btnContinue", "SelectLeft", "btnExit", "SelectRight",
			"btnBankruptExit", "SelectRight", "btnDetail", "SelectDetail");
		rs.objMarks = Objs(rs.transform, "mark", 4);
		rs.objDetail = Detail(rs.transform);
		rs.gameObject.AddComponent<AudioSource>();
		pm.popResultSpecial = Fill(rs).gameObject;

		PSkill sk = Pop<PSkill>("popSkill", "기술 사용", t, 0, 0);
		// Seven items but only six slots in objBtns. The close button is built and tappable, but
		// it is not stored there.
		enumItem[] items = { enumItem.gwang, enumItem.hongdan, enumItem.chungdan, enumItem.chodan, enumItem.godori, enumItem.pi, enumItem.close };
		sk.objBtns = new GameObject[6];
		for (int i = 0; i < items.Length; i++)
		{
			// The button name is "btn" plus the item name with its first letter raised;
			// enumItem.hongdan gives btnHongdan.
			GameObject b = Collider(Obj("btn" + char.ToUpper(items[i].ToString()[0]) + items[i].ToString().Substring(1), sk.transform, -0.8f, 1.2f - 0.5f * i), 1f, 0.4f);
			BtnSkill bs = b.AddComponent<BtnSkill>();
			bs.strBtnAction = "UseSkill";
			bs.itemType = items[i];
			if (i < 6) sk.objBtns[i] = b;
		}
		pm.popSkill = sk.gameObject;
		// Every child of the popup manager is switched off, whatever kind it is.
		foreach (Transform pop in t) pop.gameObject.SetActive(false);
		return pm;
	}

	// A popup: the BasePop script, its title, a touch guard behind its buttons, and buttons given as (name, action) pairs, left to right.
	static T Pop<T>(string name, string title, Transform parent, ClickEvent left, ClickEvent right, params string[] buttons) where T : BasePop
	{
		GameObject go = Obj(name, parent);
		Label("lblTitle", go.transform, title, 0, 1.6f);
		// After Obj sets the local position, the world position is set to z Z_POP.
		go.transform.position = new Vector3(0, 0, Z_POP);
		T p = go.AddComponent<T>();
		p.eventLeft = left;
		p.eventRight = right;
		GameObject guard = Collider(Obj("TouchGuard", go.transform), 20f, 20f);
		// The 20×20 guard lies one unit further along z than the buttons, which sit at local z 0.
		guard.transform.localPosition = new Vector3(0, 0, 1f);
		guard.AddComponent<TouchGuard>();
		for (int i = 0; i < buttons.Length; i += 2)
			Collider(Btn(buttons[i], go.transform, buttons[i + 1], -1.4f + 1.4f * (i / 2 % 3), -1.6f - 0.6f * (i / 6)), 1.2f, 0.5f);
		return p;
	}

	static GameObject BBuck<T>(string name, Transform parent, ClickEvent left) where T : BasePop
	{
		// Both sides raise the same event, and the single OK button reports SelectLeft.
		T p = Pop<T>(name, "뻑", parent, left, left, "btnOk", "SelectLeft");
		GameObject[] titles = Objs(p.transform, "title", 3);
		// The two popup types each get the three titles through their own objTitle field.
		if (p is PopBBuck b) b.objTitle = titles; else (p as PopBBuckSpecial).objTitle = titles;
		return Fill(p).gameObject;
	}

	static GameObject Detail(Transform parent)
	{
		PopResultDetail d = Pop<PopResultDetail>("popResultDetail", "점수 내역", parent, 0, 0, "btnClose", "SelectLeft");
		// The detail popup sits 1.5 in front of its parent result popup, with its close button
		// moved to (1.4, -2.2). It starts hidden.
		d.transform.localPosition = new Vector3(0, 0, -1.5f);
		d.transform.Find("btnClose").localPosition = new Vector3(1.4f, -2.2f, 0);
		Fill(d).gameObject.SetActive(false);
		return d.gameObject;
	}

	static GameObject CardBtn(string name, Transform parent, string action, float x)
	{
		// A card-sized 0.9×1.3 button with a SpriteRenderer for the card face.
		GameObject go = Collider(Btn(name, parent, action, x, 0.2f), 0.9f, 1.3f);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	static SlideMenu Menu()
	{
		SlideMenu m = Obj("SlideMenu").AddComponent<SlideMenu>();
		// The slide menu starts at y -6.5. Its 20×20 touch guard sits 4.4 above it and stays off
		// until the menu enables it.
		m.transform.position = new Vector3(0, -6.5f, Z_MENU);
		GameObject guard = Collider(Obj("TouchGuardMenu", m.transform), 20f, 20f);
		guard.transform.localPosition = new Vector3(0, 4.4f, 0.5f);
		guard.AddComponent<TouchGuardMenu>();
		guard.SetActive(false);
		m.objTouchGuard = guard;
		enumMenu[] kinds = { enumMenu.Sound, enumMenu.Speed, enumMenu.Background, enumMenu.Item, enumMenu.Rank, enumMenu.Google, enumMenu.Share, enumMenu.Exit, enumMenu.Back, enumMenu.Update, enumMenu.MoreGames };
		// The number of "state" children for each kind, in the same order as kinds; only Sound,
		// Speed and Background have any, so only they set needToUpdateChild.
		int[] childs = { 2, 2, 5, 0, 0, 0, 0, 0, 0, 0, 0 };
		for (int i = 0; i < kinds.Length; i++)
		{
			// Five menu buttons per row, 0.8 apart. For example, i = 7 (Exit) gives x -1.6 + 1.6 =
			// 0 and y 0.4 - 0.8 = -0.4.
			BtnMenu b = Collider(Obj("BtnMenu" + kinds[i], m.transform, -1.6f + 0.8f * (i % 5), 0.4f - 0.8f * (i / 5)), 0.7f, 0.7f).AddComponent<BtnMenu>();
			b.menuType = kinds[i];
			b.childs = Objs(b.transform, "state", childs[i]);
			b.needToUpdateChild = childs[i] > 0;
		}
		return Fill(m);
	}

	static T Panel<T>(string name, float xOut) where T : MonoBehaviour
	{
		GameObject go = Obj(name);
		go.transform.position = new Vector3(xOut, 0, Z_PANEL);
		// a group per kind with its card places (the panel finds card1, card2, ..); Fill wires the groups by name and adds txtName/txtMoney
		string[] groups = { "objTwenty", "objTen", "objFive", "objOne" };
		// Card places per group are numbered from 1: objTwenty has card1 to card5, and objOne has
		// card1 to card30.
		int[] counts = { 5, 10, 10, 30 };
		for (int g = 0; g < 4; g++)
		{
			Transform grp = Obj(groups[g], go.transform, 0, 2 - g).transform;
			for (int i = 1; i <= counts[g]; i++) Obj("card" + i, grp).AddComponent<SpriteRenderer>();
		}
		// The back button's name depends on the panel type, and it gets an empty childs array.
		BtnMenu back = Collider(Obj(typeof(T) == typeof(UserPanel) ? "btnBackUser" : "btnBackEnemy", go.transform, 0, -3.5f), 1.2f, 0.5f).AddComponent<BtnMenu>();
		back.menuType = enumMenu.Back;
		back.childs = new GameObject[0];
		return Fill(go.AddComponent<T>());
	}

	static GameObject Collider(GameObject go, float w, float h)
	{
		// An object that already has a BoxCollider2D, such as one made by Btn, keeps it and only
		// its size changes.
		BoxCollider2D c = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		return go;
	}

	static GameObject[] Objs(Transform parent, string prefix, int n)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++) a[i] = Obj(prefix + i, parent);
		return a;
	}

	static GameObject[] Renderers(Transform parent, string prefix, int n)
	{
		GameObject[] a = Objs(parent, prefix, n);
		foreach (GameObject go in a) go.AddComponent<SpriteRenderer>();
		return a;
	}

	// ---- board print ----

	static string CardText(GameObject go)
	{
		Card c = go.GetComponent<Card>();
		// An index outside 0 to TOTAL_CARDS - 1 prints as "N:bomb". Others print two digits with
		// the month and kind from CardInfo, for example 7 as "07:" followed by MONTH[7] and
		// KIND[7].
		if (c.Index < 0 || c.Index >= CardInfo.TOTAL_CARDS) return c.Index + ":bomb";
		return c.Index.ToString("00") + ":" + CardInfo.MONTH[c.Index] + "/" + CardInfo.KIND[c.Index];
	}

	/// <summary>
	/// Takes any sequence of card GameObjects. With marks, '*' follows a touchable card and '+'
	/// follows one whose enable child is active.
	/// </summary>
	static string Cards(IEnumerable cards, bool marks = false)
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in cards)
		{
			if (sb.Length > 0) sb.Append(' ');
			sb.Append(CardText(go));
			if (!marks) continue;
			Card c = go.GetComponent<Card>();
			if (c.IsTouchable) sb.Append('*');
			if (c.childs[D.CHILD_ENABLE].activeSelf) sb.Append('+');
		}
		return sb.ToString();
	}

	static void Taken(StringBuilder sb, string who, CardPlayer p)
	{
		sb.Append(who).Append(" taken: 20[").Append(Cards(p.slotTwenty.cards)).Append("] 10[").Append(Cards(p.slotTen.cards))
			.Append("] 5[").Append(Cards(p.slotFive.cards)).Append("] 1[").Append(Cards(p.slotOne.cards)).Append("] score ").Append(p.totalScore).Append('\n');
	}

	public static void PrintBoard(StringBuilder sb)
	{
		PlayManager pm = PlayManager.Instance;
		// Nothing is printed until the play manager, ground slots and the user's hand list exist.
		if (pm == null || pm.ground == null || pm.ground.listSlot == null || pm.user.slotHand.cards == null) return;
		sb.Append("-- board: ").Append(pm.IsUserTurn ? "your turn" : "computer's turn")
			.Append(", computer holds ").Append(pm.enemy.slotHand.GetCount()).Append(" cards, center pile ").Append(pm.ground.GetCenterCount()).Append('\n');
		sb.Append("field:");
		foreach (GameObject so in pm.ground.listSlot)
		{
			Slot s = so.GetComponent<Slot>();
			// Only non-empty field slots are printed, each as m plus its month and its cards.
			if (s.GetCount() > 0) sb.Append(" m").Append(s.Month).Append("[").Append(Cards(s.cards)).Append(']');
		}
		sb.Append('\n');
		Taken(sb, "computer", pm.enemy);
		Taken(sb, "you", pm.user);
		sb.Append("your hand (* playable, + matches field): ").Append(Cards(pm.user.slotHand.cards, true)).Append('\n');
	}
}
