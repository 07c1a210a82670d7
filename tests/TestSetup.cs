using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs on a fresh device (data folder, scene, Android side) against its own game server stand-in on loopback.
public class GameTest : IDisposable
{
	protected readonly GameServer server = new GameServer();

	public GameTest()
	{
		Environment.SetEnvironmentVariable("QUAVILIX_DATA", Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		AndroidDevice.Reset();
		server.Start();
		Environment.SetEnvironmentVariable("QUAVILIX_SERVER", server.Url);
	}

	public void Dispose()
	{
		server.Stop();
	}
}
