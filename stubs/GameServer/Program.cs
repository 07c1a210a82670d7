// Stand-in runner: serves the game's server stand-in (GameServer) on loopback until stopped: dotnet run --project stubs/GameServer -- --port 5599
using System;
using System.Threading;

public static class Program
{
	public static void Main (string[] args)
	{
		int i = Array.IndexOf (args, "--port");
		var server = new GameServer (i >= 0 ? int.Parse (args [i + 1]) : 5599);
		server.Start ();
		Console.WriteLine ("Game server stand-in at " + server.Url);
		Thread.Sleep (Timeout.Infinite);
	}
}
