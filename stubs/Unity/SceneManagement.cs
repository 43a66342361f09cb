// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): not Unity itself. Scenes load
// through UnityEngine.StandIn.Engine, which destroys the objects of the scenes left behind and calls
// the scene-building hook.
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}

	public struct Scene
	{
		internal SceneRecord record;

		public string name { get { return record?.name; } }

		/// <summary>The scene's place in Engine.BuildScenes, -1 when it is not there.</summary>
		public int buildIndex { get { return Engine.BuildScenes.IndexOf(record?.name); } }

		public GameObject[] GetRootGameObjects()
		{
			var r = record;
			return Engine.GameObjects.Where(g => g.scene == r && g.transform.parent == null).ToArray();
		}
	}

	public static class SceneManager
	{
		public static int sceneCount { get { return Engine.scenes.Count; } }

		public static Scene GetActiveScene() { return new Scene { record = Engine.activeScene }; }

		public static Scene GetSceneAt(int index) { return new Scene { record = Engine.scenes[index] }; }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { Engine.QueueLoad(sceneName, false, null); }

		/// <summary>Loads the scene at that place in Engine.BuildScenes.</summary>
		public static void LoadScene(int sceneBuildIndex) { LoadScene(Engine.BuildScenes[sceneBuildIndex]); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			Engine.QueueLoad(sceneName, mode == LoadSceneMode.Additive, op);
			return op;
		}

		public static bool UnloadScene(string sceneName)
		{
			var scene = Engine.scenes.FirstOrDefault(s => s.name == sceneName);
			if (scene == null) return false;
			Engine.UnloadScene(scene);
			return true;
		}
	}
}
