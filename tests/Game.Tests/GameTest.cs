using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test starts a fresh player whose save data lives in a folder of its own.</summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
			Engine.SceneBuilder = null;
			Engine.Reset();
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
