// The scenes of Zap Zombies, as the player stands in for the engine's scene files: for each scene name the scripts
// load, the root objects with the project's own components that the scripts expect there, and only those.
// Everything else (prefabs, named children, serialized references) comes from the engine stand-in's blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// Build order: the first scene is the one the player starts with.
	public static readonly string[] Names = { "SceneLogo", "SceneLoading", "SceneAwaken", "ScenePlay", "ReloadDataAsync" };

	public static void Build(string name)
	{
		Camera("Main Camera", "MainCamera");
		switch (name)
		{
			case "SceneLogo":
				Root("SceneLogo", typeof(Animator), typeof(SceneLogoManager));
				break;
			case "SceneLoading":
				Root("Canvas", typeof(RectTransform), typeof(Canvas));
				Root("SceneLoadingManager", typeof(SceneLoadingManager));
				break;
			case "SceneAwaken":
				Root("Canvas", typeof(RectTransform), typeof(Canvas));
				// The intro cut: its controller plays the intro clip, then rests in "Finish State".
				var intro = new RuntimeAnimatorController { defaultState = "Intro", animationClips = new[] { new AnimationClip { name = "Intro", length = 6f } } };
				intro.transitionsOnEnd["Intro"] = "Finish State";
				Root("UIAwakenScene", typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = intro;
				GameObject.Find("UIAwakenScene").AddComponent<UIAwakenScene>();
				break;
			case "ScenePlay":
				Camera("Hero Camera", "HeroCamera");
				Root("Canvas", typeof(RectTransform), typeof(Canvas));
				Root("ScenePlayManager", typeof(ScenePlayManager));
				break;
			case "ReloadDataAsync":
				Root("SceneDataAsync", typeof(SceneDataAsync));
				break;
			default:
				throw new ArgumentException("no scene " + name);
		}
	}

	static GameObject Root(string name, params Type[] components)
	{
		return new GameObject(name, components);
	}

	static void Camera(string name, string tag)
	{
		var go = new GameObject(name);
		go.tag = tag;
		var camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		go.transform.position = new Vector3(0, 0, -10);
	}

	// A type of the game or of the engine stand-in, by its name.
	public static Type FindType(string name)
	{
		return new[] { typeof(ScenePlayManager).Assembly, typeof(GameObject).Assembly }
			.Select(a => a.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name)).FirstOrDefault(t => t != null);
	}
}
