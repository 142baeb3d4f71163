// Stand-in for UnityEngine.Object, GameObject, Component, Transform, Behaviour and MonoBehaviour (the Unity engine is not on these machines).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
		public static void Destroy(Object o) { }
		public static void DontDestroyOnLoad(Object o) { }
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { this.name = name; AddComponent<Transform>(); }
		public Transform transform { get { return GetComponent<Transform>(); } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; } = true;
		public void SetActive(bool value) { activeSelf = value; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public T AddComponent<T>() where T : Component, new() { var c = new T(); c.gameObject = this; components.Add(c); return c; }
		public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
		public T[] GetComponentsInChildren<T>() { var r = new List<T>(); foreach (var c in components) if (c is T t) r.Add(t); return r.ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject == null ? null : gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal virtual void EngineUpdate() { }
		internal virtual void EngineOnAdded() { }
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Transform parent { get; set; }
	}

	public class RectTransform : Transform
	{
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}
}
