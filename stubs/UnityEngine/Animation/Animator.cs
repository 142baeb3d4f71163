// Stand-in for UnityEngine's Animator and animation assets: states and parameters are kept; each state plays a blank placeholder clip of a fixed length whose time advances per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		// A blank placeholder clip lasts this long.
		public const float PlaceholderLength = 1f;
		public float length { get; set; } = PlaceholderLength;
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; } = WrapMode.Default;
		public bool isLooping { get { return wrapMode == WrapMode.Loop; } }
	}

	public class RuntimeAnimatorController : Object
	{
		AnimationClip[] m_Clips = new AnimationClip[0];
		public AnimationClip[] animationClips { get { return m_Clips; } set { m_Clips = value ?? new AnimationClip[0]; } }
	}

	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime, m_Length, m_Speed;
		internal bool m_Loop;
		public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name || Animator.StringToHash(name) == fullPathHash || Animator.StringToHash(name) == shortNameHash; }
		public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_Name); } }
		public int nameHash { get { return fullPathHash; } }
		public int tagHash { get { return 0; } }
		public bool IsTag(string tag) { return false; }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public bool loop { get { return m_Loop; } }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}

	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
		readonly Dictionary<int, string> m_StateNames = new Dictionary<int, string>();
		RuntimeAnimatorController m_Controller;
		string m_State = "";
		float m_StateTime;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; Rebind(); }
		}
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public bool isInitialized { get { return m_Controller != null; } }
		public int layerCount { get { return 1; } }

		// Unity hashes names with CRC-32.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return (int)(crc ^ 0xFFFFFFFFu);
		}

		AnimationClip StateClip(string state)
		{
			if (m_Controller != null)
				foreach (AnimationClip c in m_Controller.animationClips)
					if (c != null && c.name == state) return c;
			return null;
		}
		float StateLength { get { AnimationClip c = StateClip(m_State); return c != null && c.length > 0f ? c.length : AnimationClip.PlaceholderLength; } }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			string s = stateName ?? "";
			if (s.StartsWith("Base Layer.")) s = s.Substring("Base Layer.".Length);
			m_StateNames[StringToHash(s)] = s;
			m_State = s;
			m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength;
		}
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			string s;
			Play(m_StateNames.TryGetValue(stateNameHash, out s) ? s : stateNameHash.ToString(), layer, normalizedTime);
		}
		// No blending is drawn: a cross-fade enters the state at once.
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
		public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash, -1, 0f); }
		public bool IsInTransition(int layerIndex) { return false; }
		public bool HasState(int layerIndex, int stateID) { return m_StateNames.ContainsKey(stateID); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimationClip c = StateClip(m_State);
			float len = StateLength;
			return new AnimatorStateInfo { m_Name = m_State, m_Length = len, m_NormalizedTime = m_StateTime / len, m_Speed = speed, m_Loop = c != null && c.isLooping };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = "", m_Length = 0f }; }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			AnimationClip c = StateClip(m_State);
			if (c == null) c = new AnimationClip { name = m_State };
			return new[] { new AnimatorClipInfo { clip = c, weight = 1f } };
		}

		T GetParam<T>(int id) { object v; return m_Params.TryGetValue(id, out v) && v is T ? (T)v : default(T); }
		public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Params[id] = value; }
		public bool GetBool(string name) { return GetParam<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return GetParam<bool>(id); }
		public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Params[id] = value; }
		public int GetInteger(string name) { return GetParam<int>(StringToHash(name)); }
		public int GetInteger(int id) { return GetParam<int>(id); }
		public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Params[id] = value; }
		public float GetFloat(string name) { return GetParam<float>(StringToHash(name)); }
		public float GetFloat(int id) { return GetParam<float>(id); }
		// No transitions are authored, so a trigger stays set until reset.
		public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_Params[id] = true; }
		public void ResetTrigger(string name) { m_Params[StringToHash(name)] = false; }
		public void ResetTrigger(int id) { m_Params[id] = false; }

		// Playback (recorder) mode: the state's time stops advancing until StopPlayback.
		bool m_InPlayback;
		public void StartPlayback() { m_InPlayback = true; }
		public void StopPlayback() { m_InPlayback = false; }
		public void Rebind() { m_Params.Clear(); m_State = ""; m_StateTime = 0f; }
		// Advances the current state's time by deltaTime (scaled by speed).
		public void Update(float deltaTime) { m_StateTime += deltaTime * speed; }
		internal override void EngineUpdate() { if (enabled && !m_InPlayback) Update(Time.deltaTime); }
	}

	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : AnimationClip.PlaceholderLength; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	// Legacy Animation: named clips play for their length.
	public sealed class Animation : Behaviour, System.Collections.IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State(string name)
		{
			AnimationState s;
			if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } };
			return s;
		}
		public bool isPlaying { get { foreach (AnimationState s in m_States.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s; return m_States.TryGetValue(name, out s) && s.enabled; }
		public bool Play() { return clip != null ? Play(clip.name) : false; }
		public bool Play(string animation) { Stop(); AnimationState s = State(animation); s.time = 0f; s.enabled = true; return true; }
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { foreach (AnimationState s in m_States.Values) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s; if (m_States.TryGetValue(name, out s)) { s.enabled = false; s.time = 0f; } }
		public void AddClip(AnimationClip c, string newName) { m_States[newName] = new AnimationState { name = newName, clip = c }; }
		public System.Collections.IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
		internal override void EngineUpdate()
		{
			foreach (AnimationState s in m_States.Values)
				if (s.enabled)
				{
					s.time += Time.deltaTime * s.speed;
					if (s.time >= s.length && (s.wrapMode != WrapMode.Loop && wrapMode != WrapMode.Loop)) { s.enabled = false; s.time = 0f; }
				}
		}
	}
}
