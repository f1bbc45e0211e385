// The scene files the game was built with: each builder makes the objects a scene holds and wires their fields.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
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

	public static GameObject Btn(string name, Transform parent, string action, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<BtnCommon>().strBtnAction = action;
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	public static GameObject UIButton(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<Button>().onClick.AddListener(onClick);
		return go;
	}

	public static Sprite Blank(string name) { Sprite s = Sprite.Create(null, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); s.name = name; return s; }

	public static AudioClip BlankClip(string name) { return AudioClip.Create(name, 1, 1, 44100, false); }

	// Fills every still-null GameObject/Text/SpriteRenderer/Sprite/AudioClip inspector field: a GameObject field with
	// the child of its name when there is one, the rest with a blank one.
	public static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
			object v = f.GetValue(c);
			if (v is UnityEngine.Object o ? o != null : v != null) continue;
			Type t = f.FieldType;
			if (t == typeof(GameObject))
			{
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
		Engine.AddScene(name, () => { if (needPersistent) { needPersistent = false; Persistent(); } build(); });
	}

	// What the Loading scene makes once and keeps across scene loads (the camera here, the rest in their Awake).
	public static void Persistent()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		UnityEngine.Object.DontDestroyOnLoad(cam);
		GameObject snd = Obj("SoundManager");
		snd.AddComponent<AudioSource>();
		SoundManager sm = snd.AddComponent<SoundManager>();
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
		foreach (object v in Enum.GetValues(e)) n = Math.Max(n, Convert.ToInt32(v) + 1);
		AudioClip[] a = new AudioClip[n];
		for (int i = 0; i < n; i++) a[i] = BlankClip(name + i);
		return a;
	}

	public static void Loading()
	{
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
		g.AddComponent<BtnGoogle>().btnOn = Label("btnOn", g.transform, "구글 로그인").gameObject;
		LoadingBar lb = Bar(-3);
		UIButton("BtnStart", null, () => lb.ChangeScene("Main"), 0, -2);
		GameObject pop = Popup<PopCloud>("PopCloud", out PopCloud _);
		Btn("BtnOk", pop.transform, "SelectLeft", -1, -2);
		Btn("BtnCancel", pop.transform, "SelectRight", 1, -2);
		UIButton("BtnCloud", null, () => pop.SetActive(true), -1.8f, 3.8f);
	}

	// A LoadingBar carries a scene's changes of scene (OnClick with a scene name); inactive until used.
	static LoadingBar Bar(float y)
	{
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
		go.transform.localPosition = new Vector3(0, 0, -5);
		c = Fill(go.AddComponent<T>());
		go.SetActive(false);
		return go;
	}

	public static void History()
	{
		GameObject go = Obj("HistoryManager");
		HistoryManager hm = go.AddComponent<HistoryManager>();
		hm.txtStart = Label("txtStart", go.transform, "", 0, 4);
		hm.images = new GameObject[D.MAX_RECORD];
		hm.arrayTextHistory = new Text[D.MAX_RECORD];
		for (int i = 0; i < D.MAX_RECORD; i++)
		{
			(hm.images[i] = Obj("image" + i, go.transform, -1.5f, 3 - i)).SetActive(false);
			(hm.arrayTextHistory[i] = Label("txtHistory" + i, go.transform, "", 0.5f, 3 - i)).gameObject.SetActive(false);
		}
		// The three panels keep themselves across loads once shown, so each is a root object of its own.
		hm.popSavedGameForLoad = Popup<GoogleSavedGameLoad>("PopSavedGameLoad", out GoogleSavedGameLoad gl);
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
		for (int i = 0; i < acts.Length; i++) UIButton(acts[i].Item1, m.transform, acts[i].Item2, i % 2 == 0 ? -1 : 1, 4 - i / 2);
	}

	public static void Main()
	{
		GameObject go = Obj("MainManager");
		go.transform.position = new Vector3(0, 0, 10);
		go.AddComponent<BoxCollider2D>().size = new Vector2(6, 10);
		MainManager mm = go.AddComponent<MainManager>();
		mm.trMap = Obj("Map").transform;
		GameObject lv = Obj("Level");
		Level level = lv.AddComponent<Level>();
		level.childs = new GameObject[7];
		string[] marks = { "char", "win", "lose", "expire", "reborn", "play", "open" };
		for (int i = 0; i < 7; i++) (level.childs[i] = Obj(marks[i], lv.transform)).AddComponent<SpriteRenderer>();
		lv.AddComponent<BoxCollider2D>();
		mm.pfLevel = Engine.ToPrefab(lv);
		int shown = 0;
		foreach (int n in D.LEVEL_SHOW) shown = Math.Max(shown, n);
		mm.sprEnable = Blanks("enable", shown);
		mm.sprEventEnable = Blanks("event", (int)enumSpecial.total);
		mm.sprBig = Blanks("big", GameText.grades.Length);

		mm.popStart = PopMain<PopStart>("PopStart", "시작", "닫기");
		mm.popStart.marks = Blanks("mark", GameText.grades.Length);
		mm.popSpecial = PopMain<PopSpecial>("PopSpecial", "시작", "닫기").gameObject;
		mm.popSpecial.GetComponent<PopSpecial>().titles = Blanks("title", (int)enumSpecial.total);
		mm.popNotMulti = PopMain<PopNotMulti>("PopNotMulti", "이동", "닫기").gameObject;
		mm.popKing = PopMain<PopKing>("PopKing", "다시 시작", null).gameObject;
		mm.popGradeUp = PopMain<PopGradeUp>("PopGradeUp", "확인", null).gameObject;
		mm.popReview = PopMain<PopReview>("PopReview", "평가하기", "다음에").gameObject;
		mm.popWelcome = PopMain<PopWelcome>("PopWelcome", "확인", null).gameObject;
		PopSetting set = PopMain<PopSetting>("PopSetting", "닫기", null);
		var toggles = new (string, enumMenu)[] { ("SetBGM", enumMenu.BGM), ("SetSound", enumMenu.Sound), ("SetSpeed", enumMenu.Speed),
			("SetGoogle", enumMenu.Google), ("SetFullScreen", enumMenu.FullScreen), ("SetHandDisplay", enumMenu.HandDisplay) };
		for (int i = 0; i < toggles.Length; i++)
		{
			GameObject t = Obj("Btn" + toggles[i].Item2, set.transform, 0, 2 - i * 0.8f);
			t.AddComponent<BoxCollider2D>();
			BtnToggle bt = t.AddComponent<BtnToggle>();
			bt.strAction = toggles[i].Item1;
			bt.btnType = toggles[i].Item2;
			bt.objOn = Label("on", t.transform, "켜짐").gameObject;
			bt.objOff = Label("off", t.transform, "꺼짐").gameObject;
		}

		// The back key closes the settings popup (the scene has no penalty popup: a blank inactive one).
		KeyManager km = Obj("KeyManager").AddComponent<KeyManager>();
		km.popSetting = set.gameObject;
		(km.popPenalty = Obj("PopPenalty")).SetActive(false);

		// The scene's buttons.
		LoadingBar lb = Bar(-4.2f);
		UIButton("BtnHistory", null, () => lb.ChangeScene("History"), -1.6f, -4.6f);
		UIButton("BtnSkill", null, () => lb.ChangeScene("Skill"), 0, -4.6f);
		UIButton("BtnSetting", null, () => set.gameObject.SetActive(true), 1.6f, -4.6f);
		GameObject share = Obj("BtnShare", null, 1.8f, 4.5f);
		share.AddComponent<BoxCollider2D>();
		Fill(share.AddComponent<BtnShare>());
	}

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
			int item = (int)items[i];
			sm.txtCounts[i] = Label("txt_" + items[i], go.transform, "", -1, 3 - i);
			UIButton("BtnEarn_" + items[i], go.transform, () => sm.BtnEarnItem(item), 1, 3 - i);
		}
		UIButton("BtnExit", go.transform, sm.BtnExit, 1.8f, 4.5f);
	}
}
