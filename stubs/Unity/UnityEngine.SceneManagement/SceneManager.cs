// Stand-in of the Unity engine: scenes. No scene files ship; the host registers what builds each scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal string m_name;
		internal int m_buildIndex;

		public string name { get { return m_name; } }
		public int buildIndex { get { return m_buildIndex; } }
		/// <summary>
		/// isLoaded is always true here, even for a default Scene, while Unity reports false for a
		/// scene that is not loaded.
		/// </summary>
		public bool isLoaded { get { return true; } }
		public bool IsValid() { return m_name != null; }

		public int rootCount { get { return GetRootGameObjects().Length; } }

		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			rootGameObjects.AddRange(GetRootGameObjects());
		}

		public static bool operator ==(Scene a, Scene b) { return a.m_name == b.m_name && a.m_buildIndex == b.m_buildIndex; }
		public static bool operator !=(Scene a, Scene b) { return !(a == b); }
		public override bool Equals(object other) { return other is Scene && this == (Scene)other; }
		public override int GetHashCode() { return (m_name ?? "").GetHashCode() ^ m_buildIndex; }

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			// Not filtered by scene: every parentless object is returned, unlike Unity, which
			// gives only this scene's roots.
			foreach (GameObject go in GameObject.AllSceneObjects())
			{
				if (go.transform.parent == null) roots.Add(go);
			}
			return roots.ToArray();
		}
	}

	public static class SceneManager
	{
		static Scene s_active = new Scene { m_name = "Main", m_buildIndex = 0 };
		static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		static readonly List<string> s_order = new List<string>();

		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>Host side: registers what builds a scene's objects (the scene files are not shipped).</summary>
		public static void RegisterScene(string name, Action build)
		{
			s_builders[name] = build;
			if (!s_order.Contains(name)) s_order.Add(name);
		}

		public static int sceneCountInBuildSettings { get { return s_order.Count; } }
		public static Scene GetActiveScene() { return s_active; }

		public static void LoadScene(int sceneBuildIndex) { LoadScene(s_order[sceneBuildIndex], LoadSceneMode.Single); }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Action build;
			if (!s_builders.TryGetValue(sceneName, out build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			// The scene loads within the call, and sceneLoaded is raised before it returns, unlike
			// Unity, whose LoadScene completes on the next frame.
			if (mode == LoadSceneMode.Single) EngineLoop.UnloadScene();
			// Even Additive makes this the active scene, whereas Unity leaves the active scene
			// unchanged.
			s_active = new Scene { m_name = sceneName, m_buildIndex = s_order.IndexOf(sceneName) };
			Time.MarkLevelLoad();
			build();
			if (sceneLoaded != null) sceneLoaded(s_active, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			LoadScene(sceneName, mode);
			op.Complete();
			return op;
		}
	}
}
