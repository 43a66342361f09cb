using System;
using System.IO;
using System.Net.Http;
using StandIn.Server;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test starts a fresh player whose save data lives in a folder of its own; the
	/// game's server is the stand-in, reached through the HTTP proxy setting.</summary>
	public abstract class GameTest : IDisposable
	{
		public static readonly GameServer Server = StartServer();

		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

		static GameServer StartServer()
		{
			var server = new GameServer();
			HttpClient.DefaultProxy = server.Proxy;
			return server;
		}

		protected GameTest()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
			Engine.SceneBuilder = null;
			Engine.Reset();
			Server.Failing = false;
			CameraFade.IsFadeLock = false;
		}

		public virtual void Dispose()
		{
			Engine.SceneBuilder = null;
			UnityEngine.PlayerPrefs.DeleteAll();
			Engine.Reset();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
