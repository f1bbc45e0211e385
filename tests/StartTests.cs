// The Loading scene counts up and opens the Title.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoadingCountsToFullThenOpensTitle()
	{
		Harness.Start("Loading", settle: false);
		SceneLoader loader = Harness.Get<SceneLoader>();
		List<int> seen = new List<int>();
		// Runs at most 300 frames and stops as soon as the active scene is no longer Loading.
		for (int i = 0; i < 300 && SceneManager.GetActiveScene().name == "Loading"; i++)
		{
			int p = int.Parse(loader.txtLoading.text.TrimEnd('%'));
			// Records a value only when it changes, so frames that repeat a percentage don't fail
			// the strictly rising check below.
			if (seen.Count == 0 || seen[seen.Count - 1] != p) seen.Add(p);
			Engine.Frame();
		}
		Assert.Equal(0, seen[0]);
		Assert.Equal(100, seen[seen.Count - 1]);
		// More than two values means at least one step between 0 and 100; on failure the message
		// lists the sequence seen.
		Assert.True(seen.Count > 2 && seen.Zip(seen.Skip(1), (a, b) => a < b).All(x => x), string.Join(",", seen));
		Program.Settle();
		string screen = Program.Screen();
		Assert.StartsWith("== Title ==", screen);
		Assert.Contains("BtnStart", screen);
		Assert.Contains("BtnGoogle", screen);
		Assert.Empty(Engine.Errors);
	}
}
