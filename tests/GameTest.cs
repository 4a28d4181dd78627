using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host's scene on fresh saved data and plays it with taps in simulated time.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		Application.persistentDataPath = dataPath;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		UnityPurchasing.OwnedProducts.Clear();
		Restart();
	}

	public void Dispose() => Console.SetOut(console);

	/// <summary>A new run of the game: saved data read again, the scene built anew, the intro played.</summary>
	protected void Restart()
	{
		Loop.Reset();
		UnityInAppsIntegration.InAppInitializationComplete = null;
		UnityInAppsIntegration.OnRestorePurchaseComplete = null;
		Application.persistentDataPath = dataPath;
		SceneBuilder.Build();
		Loop.Run(3);
	}

	protected static GamePlayController Game => GamePlayController.SharedController();

	protected static void Tap(params string[] names)
	{
		foreach (string name in names)
		{
			if (!Commands.Tap(name)) { Commands.Show(); Assert.Fail("nothing to tap: " + name); }
			Loop.Run(2);
		}
	}

	protected static bool Shown(string name) => Commands.Find(name) != null;
	protected static string Text(string name) => Commands.Find(name).GetComponent<Text>().text;
	protected static bool IsOn(string name) => Commands.Find(name).GetComponent<Toggle>().isOn;

	protected static void Unlock(int level)
	{
		while (Game.GetLastUnlockLevel() < level) LevelController.SharedController().IncreaseLevel();
	}

	/// <summary>Lines printed since the last call.</summary>
	protected string[] Printed()
	{
		string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
		output.GetStringBuilder().Clear();
		return lines;
	}
}
