// The host example's console: dotnet run --project host [-- [--scene 1] [--imgui] [--data DIR]]
using System;

/// <summary>
/// Flags are read only when a value follows them; a trailing --scene or --data is ignored, while
/// --imgui is found anywhere.
/// </summary>
static class Program {
	static int Main(string[] args) {
		int scene = 0;
		string data = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BlockPuzzle");
		for(int i = 0; i + 1 < args.Length; i++) {
			if(args[i] == "--scene") scene = int.Parse(args[++i]);
			else if(args[i] == "--data") data = args[++i];
		}
		var host = new GameHost(data, scene, Array.IndexOf(args, "--imgui") >= 0);
		// Lets the first scene settle for one command's wait before reading any input.
		host.Wait(GameHost.CommandSeconds);
		string line;
		while(!host.Quit && (line = Console.ReadLine()) != null) {
			string output = host.Execute(line);
			if(output.Length > 0) Console.Write(output.EndsWith("\n") ? output : output + "\n");
		}
		// If input ends without a quit command, the engine is still shut down through Exit.
		if(!host.Quit) host.Exit();
		return 0;
	}
}
