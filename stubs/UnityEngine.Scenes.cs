// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and
// UnityEngine.AsyncOperation. No scene files exist: a scene holds what its host creates in the
// sceneLoaded handlers.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal int m_steps;

		public float progress { get; internal set; }
		internal bool isDone;
		/// <summary>While false, progress stops at 0.9 and the load waits (and so do the loads queued after it).</summary>
		public bool allowSceneActivation { get; set; } = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data) { this.data = data; }

		public string name { get { return data?.name; } }
	}

	/// <summary>
	/// Requests (LoadScene, LoadSceneAsync, UnloadSceneAsync) are queued in order and take effect at
	/// the end of a frame (EngineHost.RunFrame, after the Destroy queue), one after another; a request
	/// blocks the ones after it until it is done. A plain load is done at the end of the frame in which
	/// it comes first. An async load's progress rises by 0.1 at the end of each frame it is first,
	/// up to 0.9; from there it loads at the end of the first frame in which allowSceneActivation is
	/// true. Loading a scene: Single destroys (OnDisable/OnDestroy) every root object except those kept
	/// by DontDestroyOnLoad, unloads every scene and makes the new one active; Additive adds it. Then
	/// sceneLoaded(scene, mode) is raised: objects created during the handlers belong to that scene.
	/// Unloading destroys the scene's objects.
	/// </summary>
	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		sealed class Request
		{
			internal string name;
			internal LoadSceneMode mode;
			internal bool unload;
			internal AsyncOperation op;
		}

		static readonly List<Request> pending = new List<Request>();

		public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			pending.Add(new Request { name = sceneName, mode = mode });
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			pending.Add(new Request { name = sceneName, mode = LoadSceneMode.Single, op = op });
			return op;
		}

		/// <summary>Null (as Unity) when no scene of that name is loaded.</summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			if (Find(sceneName) == null)
			{
				Debug.LogError("Scene to unload is invalid");
				return null;
			}
			var op = new AsyncOperation();
			pending.Add(new Request { name = sceneName, unload = true, op = op });
			return op;
		}

		static SceneData Find(string sceneName)
		{
			foreach (SceneData s in Engine.scenes)
				if (s.name == sceneName) return s;
			return null;
		}

		internal static void ResetState()
		{
			pending.Clear();
			sceneLoaded = null;
		}

		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				Request r = pending[0];
				if (r.op != null && !r.unload)
				{
					if (r.op.m_steps < 9)
					{
						r.op.m_steps++;
						r.op.progress = r.op.m_steps / 10f;
					}
					if (r.op.m_steps < 9 || !r.op.allowSceneActivation) return;
				}
				pending.RemoveAt(0);
				if (r.unload)
				{
					SceneData s = Find(r.name);
					if (s != null) Unload(s);
				}
				else Load(r.name, r.mode);
				if (r.op != null)
				{
					r.op.progress = 1f;
					r.op.isDone = true;
				}
			}
		}

		static void Load(string sceneName, LoadSceneMode mode)
		{
			var scene = new SceneData(sceneName);
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData s in Engine.scenes.ToArray())
					Unload(s);
				Engine.activeScene = scene;
			}
			Engine.scenes.Add(scene);
			SceneData previous = Engine.loadingScene;
			Engine.loadingScene = scene;
			try
			{
				if (sceneLoaded != null)
				{
					foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
					{
						try { handler(new Scene(scene), mode); }
						catch (System.Exception e) { Engine.ReportException(e); }
					}
				}
			}
			finally { Engine.loadingScene = previous; }
		}

		static void Unload(SceneData s)
		{
			foreach (GameObject go in Engine.Roots(s)) Engine.DestroyNow(go);
			Engine.scenes.Remove(s);
			if (Engine.activeScene == s && Engine.scenes.Count > 0) Engine.activeScene = Engine.scenes[0];
		}
	}
}
