// Test harness: starts the host's scenes on a fresh engine and data folder, and runs the host's own commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	// The data folder of the last start, and the [toast]/[android]/[ad]/[open] lines printed since then.
	public static string Data;
	public static readonly System.Collections.Generic.List<string> Printed = new System.Collections.Generic.List<string>();

	// Every game type's mutable statics as at process start (read once: a type initializer can't be run again).
	static readonly System.Collections.Generic.List<(FieldInfo, object)> initial = typeof(DataManager).Assembly.GetTypes()
		.Where(t => t.Namespace == null && !t.Name.Contains('<') && !t.IsGenericTypeDefinition && t != typeof(LeanTween))
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

	// A clean start at the scene: engine reset, new data folder (or the given one, as a restart), the game's
	// statics as at process start. Without settle the scene is built but no frame has run.
	public static void Start(string scene, int seed = 1, string data = null, bool settle = true)
	{
		Engine.Reset();
		Printed.Clear();
		Engine.Print = Printed.Add;
		string dir = Data = data ?? Path.Combine(Path.GetTempPath(), "matgo-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		foreach (var (f, v) in initial) f.SetValue(null, v);
		UnityEngine.Random.InitState(seed);
		Scenes.Register(scene != "Loading");
		Engine.LoadFirstScene(scene);
		if (settle) Program.Settle();
	}

	// Runs a host command (tap NAME, card N, key escape, wait S, ok) and returns the screen print after it.
	public static string Do(string command)
	{
		Assert(Program.Command(command), "command failed: " + command);
		Program.Settle();
		return Program.Screen();
	}

	public static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
	}

	public static T Get<T>() where T : Component
	{
		return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	static void Assert(bool ok, string what) { if (!ok) throw new Exception(what); }
}
