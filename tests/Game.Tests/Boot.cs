using System;
using System.IO;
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

	public virtual void Dispose() {
		if(host != null && !host.Quit) host.Exit();
		UnityEngine.Engine.Reset(Data);
	}
}
