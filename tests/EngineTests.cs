using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EngineTests
{
	public EngineTests()
	{
		EngineHost.Reset();
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		EngineHost.SetPaths(dir, Path.Combine(dir, "shipped"));
	}

	[Fact]
	public void GameBehaviourRunsThroughTheLoopInSimulatedTime()
	{
		var rotator = new GameObject("Rotator").AddComponent<CodeStage.AntiCheat.Examples.ActRotatorExample>();
		EngineHost.Frames(1f);
		Assert.Equal(5f, rotator.transform.eulerAngles.y, 2);
	}

	public class Recorder : MonoBehaviour
	{
		public static List<string> log = new List<string>();
		void Awake() { log.Add("Awake"); }
		void OnEnable() { log.Add("OnEnable"); }
		void Start() { log.Add("Start"); }
		void Update() { log.Add("Update"); }
		void LateUpdate() { log.Add("LateUpdate"); }
		void OnDisable() { log.Add("OnDisable"); }
		void OnDestroy() { log.Add("OnDestroy"); }
	}

	[Fact]
	public void LifecycleRunsInUnityOrderAndDestroyWaitsForTheEndOfTheFrame()
	{
		Recorder.log.Clear();
		var go = new GameObject("r");
		go.SetActive(false);
		var r = go.AddComponent<Recorder>();
		Assert.Empty(Recorder.log);
		go.SetActive(true);
		EngineHost.Frame();
		Object.Destroy(go);
		Assert.True(go != null);
		EngineHost.Frame();
		Assert.True(go == null && r == null);
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" }, Recorder.log);
	}

	public class Holder : MonoBehaviour
	{
		public Transform target;
		public GameObject outside;
		public Holder[] peers;
	}

	[Fact]
	public void InstantiatePointsReferencesIntoTheClone()
	{
		var outside = new GameObject("outside");
		var prefab = new GameObject("prefab");
		var child = new GameObject("child");
		child.transform.SetParent(prefab.transform);
		child.transform.localPosition = new Vector3(1, 2, 0);
		var h = prefab.AddComponent<Holder>();
		h.target = child.transform;
		h.outside = outside;
		h.peers = new[] { h };

		var clone = (GameObject)Object.Instantiate(prefab, new Vector3(10, 0, 0), Quaternion.identity);
		var ch = clone.GetComponent<Holder>();
		Assert.Equal("prefab(Clone)", clone.name);
		Assert.Same(clone.transform.Find("child"), ch.target);
		Assert.Equal(11f, ch.target.position.x, 3);
		Assert.Same(outside, ch.outside);
		Assert.Same(ch, ch.peers[0]);
	}

	public class Waiter : MonoBehaviour
	{
		public List<string> log = new List<string>();
		public IEnumerator Run()
		{
			yield return new WaitForSeconds(1f);
			log.Add("waited " + Time.time.ToString("0.0"));
			yield return Inner();
			log.Add("after inner " + Time.frameCount);
		}
		IEnumerator Inner() { yield return null; yield return null; log.Add("inner " + Time.frameCount); }
	}

	[Fact]
	public void CoroutinesWaitInScaledTimeForNestedRoutinesAndStopWhenDeactivated()
	{
		Time.timeScale = 0.5f;
		var w = new GameObject("w").AddComponent<Waiter>();
		w.StartCoroutine(w.Run());
		EngineHost.Frames(1.9f);
		Assert.Empty(w.log);
		while (w.log.Count == 0) EngineHost.Frame();
		Assert.Equal("waited 1.0", w.log[0]);
		int frame = Time.frameCount;
		EngineHost.Frame(); EngineHost.Frame();
		Assert.Equal(new[] { "inner " + (frame + 2), "after inner " + (frame + 2) }, w.log.GetRange(1, 2));

		w.log.Clear();
		w.StartCoroutine(w.Run());
		w.gameObject.SetActive(false);
		w.gameObject.SetActive(true);
		EngineHost.Frames(3f);
		Assert.Empty(w.log);
	}

	public class SceneListener : MonoBehaviour
	{
		public int loaded = -1;
		void OnLevelWasLoaded(int level) { loaded = level; }
	}

	[Fact]
	public void LoadLevelReplacesTheSceneButKeepsDontDestroyOnLoadObjects()
	{
		EngineHost.Scenes.AddRange(new[] { "SceneLoading", "ScenePlay" });
		var loaded = new List<string>();
		EngineHost.SceneLoader = name => { loaded.Add(name); new GameObject("from " + name); };
		var kept = new GameObject("kept").AddComponent<SceneListener>();
		Object.DontDestroyOnLoad(kept.gameObject);
		var old = new GameObject("old");

		AsyncOperation op = Application.LoadLevelAsync("ScenePlay");
		Assert.False(op.isDone);
		EngineHost.Frame();
		Assert.True(op.isDone);
		Assert.Equal(new[] { "ScenePlay" }, loaded);
		Assert.Equal("ScenePlay", Application.loadedLevelName);
		Assert.True(old == null && kept != null);
		Assert.Equal(1, kept.loaded);
		Assert.NotNull(GameObject.Find("from ScenePlay"));
	}
}
