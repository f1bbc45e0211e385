// The console host: plays Unity's part. Builds the scenes, runs frames, turns typed commands into taps and keys,
// and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Flags are read in pairs, each taking the next argument through ++i; because the loop needs i
	/// + 1 in range, a flag given last with no value is ignored. For example, "--scene Game --seed
	/// 7" sets scene to Game and seeds Unity's random generator with 7 before any scene is built.
	/// </summary>
	public static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		string scene = "Loading", data = "data";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--scene") scene = args[++i];
			else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
			else if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--map") { string[] kv = args[++i].Split('=', 2); Engine.HostMap[kv[0]] = kv[1]; }
		}
		// The data folder is created before its absolute path becomes persistentDataPath, so the
		// game's saves land in an existing directory.
		Directory.CreateDirectory(data);
		Application.persistentDataPath = System.IO.Path.GetFullPath(data);
		// The Loading builder makes the persistent objects itself, so only a start from another
		// scene asks Register to have the first built scene make them.
		Scenes.Register(scene != "Loading");
		// An ArgumentException while loading the first scene is reported as an unknown scene name,
		// and the process exits with code 1.
		try { Engine.LoadFirstScene(scene); }
		catch (ArgumentException) { Console.WriteLine("unknown scene: " + scene); return 1; }
		// Only a Loading start shows its progress lines before the first settle.
		if (scene == "Loading") ShowLoading();
		Settle();
		PrintScreen();
		string line;
		// The loop ends on the quit command, at end of input, or once the game requests quitting.
		// Blank lines are skipped, so Command never gets an empty line.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			if (line == "quit") break;
			// The screen is printed again only after a command that ran, once the frames it set
			// off have been settled.
			if (Command(line)) { Settle(); PrintScreen(); }
		}
		return 0;
	}

	/// <summary>
	/// Runs frames through Engine.RunUntilIdle, with 60 seconds as its argument, so what Screen
	/// prints reflects the state after the command's effects have played out.
	/// </summary>
	public static void Settle() { Engine.RunUntilIdle(60f); }

	// While the Loading scene runs, prints its loading text each time it changes.
	static void ShowLoading()
	{
		// The first object carrying a SceneLoader; when there is none, the Unity bool test on
		// loader skips the printing but frames still run.
		SceneLoader loader = Engine.Objects.Select(o => o.GetComponent<SceneLoader>()).FirstOrDefault(c => c != null);
		string last = null;
		// Runs at most 3000 frames and stops as soon as the active scene is no longer Loading.
		for (int i = 0; i < 3000 && SceneManager.GetActiveScene().name == "Loading"; i++)
		{
			// The last text is kept, so a value that stays the same over many frames prints once.
			if (loader && loader.txtLoading.text != last) Console.WriteLine("Loading " + (last = loader.txtLoading.text));
			Engine.Frame();
		}
	}

	// Runs one command; false when nothing ran (unknown command or object).
	public static bool Command(string line)
	{
		// Splits at the first space only, so "tap PopCloud/BtnOk" gives the command "tap" and the
		// argument "PopCloud/BtnOk".
		string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			// Nothing runs, but returning true makes Main settle and reprint the screen.
			case "show": return true;
			case "tap":
				// A plain name takes the first match in Engine.Objects order. Several popups hold
				// a BtnOk, so a full path such as "PopCloud/BtnOk" is needed to pick one.
				GameObject go = Tappables().FirstOrDefault(o => o.name == arg || Path(o) == arg);
				if (go == null) { Console.WriteLine("no such object: " + arg); return false; }
				Engine.Tap(go);
				return true;
			case "card":
				int n;
				// Among active cards whose Index is N, touchable ones sort first. The same index
				// can appear on more than one card object, and the tap should reach the one that
				// can be played.
				Card card = int.TryParse(arg, out n) ? Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Card>())
					.Where(c => c != null && c.Index == n).OrderBy(c => c.IsTouchable ? 0 : 1).FirstOrDefault() : null;
				if (card == null) { Console.WriteLine("no such card: " + arg); return false; }
				Engine.Tap(card.gameObject);
				return true;
			case "key":
				if (arg == "escape") Engine.PressKey(KeyCode.Escape);
				else if (arg == "home") Engine.PressKey(KeyCode.Home);
				else { Console.WriteLine("unknown key: " + arg); return false; }
				return true;
			case "wait":
				float s;
				// Parses with the invariant culture, so "0.5" reads the same whatever the
				// machine's locale.
				if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s)) { Console.WriteLine("wait SECONDS"); return false; }
				// Advances in 1/30-second frames, so "wait 1" runs about 30 frames.
				for (float t = 0; t < s; t += 1f / 30f) Engine.Frame();
				return true;
			case "ok":
				if (!AndroidJavaObject.PressPositive()) { Console.WriteLine("no dialog"); return false; }
				return true;
		}
		Console.WriteLine("unknown command: " + line + " (tap NAME, card N, key escape|home, wait SECONDS, ok, show, quit)");
		return false;
	}

	static string Path(GameObject go)
	{
		// Builds the path from the object up to the root. For example, BtnOk under PopCloud gives
		// "PopCloud/BtnOk".
		string p = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
		return p;
	}

	// A level icon shows its state by the overlay that is on (win, lose, expire, reborn, play, open).
	static string Shown(GameObject o)
	{
		Level lv = o.GetComponent<Level>();
		// childs[0] is skipped; in the Main scene it is "char". The first active child after it
		// names the state, and "close" stands for none active.
		string mark = lv == null ? null : lv.childs.Skip(1).Where(c => c.activeSelf).Select(c => c.name).FirstOrDefault();
		return lv == null ? o.name : o.name + "(" + (mark ?? "close") + ")";
	}

	static IEnumerable<GameObject> Tappables()
	{
		// An object is tappable when it is active and has a BoxCollider2D or a UI Button; the
		// Scenes builders give every button one or the other.
		return Engine.Objects.Where(o => o.activeInHierarchy && (o.GetComponent<BoxCollider2D>() != null || o.GetComponent<Button>() != null));
	}

	public static void PrintScreen() { Console.Write(Screen()); }

	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		string name = SceneManager.GetActiveScene().name;
		sb.Append("== ").Append(name).Append(" ==\n");
		foreach (GameObject o in Engine.Objects)
		{
			Text t = o.activeInHierarchy ? o.GetComponent<Text>() : null;
			// Only active Text with non-empty text is listed, with line breaks shown as " / " so
			// each label stays on one line.
			if (t != null && !string.IsNullOrEmpty(t.text)) sb.Append(Path(o)).Append(": ").Append(t.text.Replace("\n", " / ")).Append('\n');
		}
		// Distinct lists repeated names once, for example the several BtnOk objects in different
		// popups.
		sb.Append("[tap] ").Append(string.Join(", ", Tappables().Select(Shown).Distinct())).Append('\n');
		// Only the Game scene adds the card board below the tap list.
		if (name == "Game") Scenes.PrintBoard(sb);
		return sb.ToString();
	}
}
