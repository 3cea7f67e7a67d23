// Stand-in for the Unity engine's scene manager: additive loads of the scenes that the host
// registered with EngineHost.RegisterScene, and unloading what such a load made.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			Action build;
			if (!EngineHost.scenes.TryGetValue(sceneName, out build))
			{
				Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			int first = EngineHost.objects.Count;
			build();
			EngineHost.loadedScenes[sceneName] = EngineHost.objects.GetRange(first, EngineHost.objects.Count - first).FindAll(go => go.transform.parent == null);
			return new AsyncOperation();
		}

		public static bool UnloadScene(string sceneName)
		{
			List<GameObject> roots;
			if (!EngineHost.loadedScenes.TryGetValue(sceneName, out roots)) return false;
			EngineHost.destroyQueue.AddRange(roots);
			EngineHost.loadedScenes.Remove(sceneName);
			return true;
		}
	}
}
