using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (Splash, then the main menu) in a fresh data folder, with
/// the console captured; commands go through the example.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly string Folder = Path.Combine(Path.GetTempPath(), "balance-tests-" + Environment.ProcessId);
	protected readonly StringWriter log = new StringWriter();
	private readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Engine.Reset();
		if(Directory.Exists(Folder))
			Directory.Delete(Folder, true);
		Console.SetOut(log);
	}

	protected void StartGame()
	{
		Program.Start(Folder);
		Engine.Run(1.5f);
	}

	/// <summary>Runs the commands and returns the last screen.</summary>
	protected static string Do(params string[] commands)
	{
		string screen = null;
		foreach(string command in commands)
			screen = Program.Execute(command);
		return screen;
	}

	/// <summary>Plays level 1 of episode 0 from the main menu: the free 2 onto the right arm.</summary>
	protected static string WinLevel1()
	{
		return Do("tap Play", "tap 0", "tap 1", "wait 1", "drag 480,64 608,352", "wait 1");
	}

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(console);
	}
}

/// <summary>Records its Initialize and the messages it receives.</summary>
public class Recorder : BaseBehaviour
{
	public static readonly System.Collections.Generic.List<string> calls = new System.Collections.Generic.List<string>();

	public override void Initialize() { calls.Add(name); }
	void Ring() { calls.Add(name + " rang"); }
	void OnLongPress() { calls.Add(name + " long press"); }
}
