// Stand-in for UnityEngine's Animator and animation assets: states and parameters are kept; each state plays a blank placeholder clip of a fixed length whose time advances per frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// A blank placeholder clip lasts this long.
		public const float PlaceholderLength = 1f;
		public float length { get; set; } = PlaceholderLength;
	}

	public class RuntimeAnimatorController : Object
	{
		AnimationClip[] m_Clips = new AnimationClip[0];
		public AnimationClip[] animationClips { get { return m_Clips; } set { m_Clips = value ?? new AnimationClip[0]; } }
		// What the controller asset would hold beyond its clips (set by the host that stands in for the scene): the state it
		// starts in, and the state each state goes on to when its clip ends.
		public string defaultState = "";
		public readonly Dictionary<string, string> transitionsOnEnd = new Dictionary<string, string>();
	}

	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime, m_Length;
		public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		RuntimeAnimatorController m_Controller;
		string m_State = "";
		float m_StateTime;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; m_Bools.Clear(); m_State = value == null ? "" : value.defaultState; m_StateTime = 0f; }
		}
		public float speed { get; set; } = 1f;

		// A state plays the controller's clip of that name, else a blank placeholder clip.
		float StateLength
		{
			get
			{
				if (m_Controller != null)
					foreach (AnimationClip c in m_Controller.animationClips)
						if (c != null && c.name == m_State && c.length > 0f) return c.length;
				return AnimationClip.PlaceholderLength;
			}
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			string s = stateName ?? "";
			if (s.StartsWith("Base Layer.")) s = s.Substring("Base Layer.".Length);
			m_State = s;
			m_StateTime = normalizedTime * StateLength;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float len = StateLength;
			return new AnimatorStateInfo { m_Name = m_State, m_Length = len, m_NormalizedTime = m_StateTime / len };
		}

		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		// No playback recording is ever started here, so there is nothing to stop.
		public void StopPlayback() { }

		internal override void EngineUpdate()
		{
			m_StateTime += Time.deltaTime * speed;
			string next;
			if (m_Controller != null && m_StateTime >= StateLength && m_Controller.transitionsOnEnd.TryGetValue(m_State, out next)) Play(next);
		}
	}
}
