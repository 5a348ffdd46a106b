using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// One data folder for the whole run (the game keeps some paths in statics), emptied before each
/// test, so every test starts as a first run.
public abstract class GameTest : IDisposable {
	public static readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	protected GameHost host;

	protected GameTest() {
		if(Directory.Exists(Data)) Directory.Delete(Data, true);
		Directory.CreateDirectory(Data);
	}

	/// A start of the app: the game's statics that outlive a scene begin afresh, as in a new process.
	protected GameHost Boot(int scene = 0, bool imgui = false) {
		SocialMap.Map.lastProgressLevel = -1;
		PopupFactory.cacheDictionary.Clear();
		KnobPortraits.ClearFriendsCache();
		host = new GameHost(Data, scene, imgui);
		host.Wait(2);
		return host;
	}

	/// The app quit and started again.
	protected void Restart(int scene = 0) {
		host.Exit();
		Boot(scene);
	}

	/// Console commands, each carried out (each prints nothing).
	protected void Run(params string[] commands) {
		foreach(string c in commands) Assert.Equal("", host.Execute(c));
	}

	/// Whether a popup (an instance of the prefab NAME) is open.
	protected bool Shown(string popup) {
		return host.Find(popup + "(Clone)") != null;
	}

	/// A press and release on one world position, as a knob is tapped.
	protected void Tap(Vector3 p) {
		host.Press(p.x, p.y);
		host.Release(p.x, p.y);
		host.Wait(1);
	}

	/// From the main menu: level N chosen on the developer screen, a booster picked in its info popup, the level loaded.
	protected void PlayLevel(int level, bool booster = false) {
		Run("click DebugButton", "type LevelInputField " + level, "click PlayButton", "wait 2");
		if(booster) Run("click BoosterButton(Clone)");
		Run("click playButton", "wait 8");
	}

	/// What the game prints while run runs.
	protected static string Log(Action run) {
		var log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try { run(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	public void Dispose() {
		if(host != null && !host.Quit) host.Exit();
		UnityEngine.Engine.Reset(Data);
	}
}
