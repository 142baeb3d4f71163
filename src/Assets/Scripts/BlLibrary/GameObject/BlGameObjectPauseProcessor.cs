//------------------------------------------------------------
// 
//	해당 게임 오브젝트 라면 정지시키는 기능
//------------------------------------------------------------
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pauses the Animators, Rigidbody2Ds and ParticleSystems on one GameObject and its children. It
/// remembers which ones it paused so that OnUpdateResume restores those and not ones that were
/// already off.
/// </summary>
public class BlGameObjectPauseProcessor
{
	//------------------------------------------------------------
	//	해당 게임 오브젝트
	//------------------------------------------------------------
	private GameObject					gameObject;

	//------------------------------------------------------------
	// 게임 오브젝트가 가지는 에니메이터 리스트화
	//------------------------------------------------------------
	private List<Animator>				stoppedAnimatorList		= new List<Animator>();

	//------------------------------------------------------------
	// 게임 오브젝트가 가지는 리지드 2d 리스트화
	//------------------------------------------------------------
	private List<Rigidbody2D>			stoppedRigidbody2DList	= new List<Rigidbody2D>();

	//------------------------------------------------------------
	// 게임 오브젝트가 가지는 파티클 시스템
	//------------------------------------------------------------
	private List<ParticleSystem>		particleSystemList		= new List<ParticleSystem>();
	
	//------------------------------------------------------------
	// 정지시킬 게임오브젝트를 지정함.
	//------------------------------------------------------------
	public BlGameObjectPauseProcessor( GameObject gameObject )
	{
		this.gameObject = gameObject;
	}
	
	//------------------------------------------------------------
	// 업데이트 될때마다 체크 역할 수행
	//------------------------------------------------------------
	public void OnUpdatePause()
	{
		// an. , rig ,particle 전부 체크 수행
		List<Animator> pausedAnimatorList = stoppedAnimatorList;
		// The list is rebuilt on each call, so components added since the last call are paused
		// too. An enabled animator is disabled and kept, while an already disabled one is kept
		// only if the previous list had it. On a first call, enabled A is disabled and kept and B,
		// already off, is dropped; the next call keeps A, so resume re-enables A only.
		stoppedAnimatorList = gameObject.GetAllComponentsInHierarchy<Animator>();
		// ToArray iterates a copy, because Remove on the list during a foreach over it would
		// throw.
		foreach (Animator animator in stoppedAnimatorList.ToArray())
		{
			// animator 에 애니메이터 인터페이스 멈춤
			if (animator.enabled)
			{
				animator.enabled = false;
			}
			else if (!pausedAnimatorList.Contains(animator))
			{
				// 이미 멈췄다면 리스트에의해서 제거
				stoppedAnimatorList.Remove(animator);
			}
		}
		
		List<Rigidbody2D> pausedRigidbody2DList = stoppedRigidbody2DList;
		// Same rule as for animators, with isKinematic = true standing for paused.
		stoppedRigidbody2DList = gameObject.GetAllComponentsInHierarchy<Rigidbody2D>();
		foreach (Rigidbody2D rigidbody2d in stoppedRigidbody2DList.ToArray())
		{
			if (!rigidbody2d.isKinematic)
			{
				rigidbody2d.isKinematic = true;
			}
			else if (!pausedRigidbody2DList.Contains(rigidbody2d))
			{
				stoppedRigidbody2DList.Remove(rigidbody2d);
			}
		}
		/////////////////////////////////////////////////
		List<ParticleSystem> pausedParticleSystemList = particleSystemList;
		particleSystemList = gameObject.GetAllComponentsInHierarchy<ParticleSystem>();
		foreach (ParticleSystem particleSystem in particleSystemList.ToArray())
		{
			// A playing system is paused and kept. One not playing stays only if the previous list
			// had it, so systems that were stopped before the pause are not started by Play on
			// resume.
			if (particleSystem.isPlaying)
			{
                particleSystem.Pause();
			}
			else if (!pausedParticleSystemList.Contains(particleSystem))
			{
				particleSystemList.Remove(particleSystem);
			}
		}
		/////////////////////////////////////////////////
	}
	
	//------------------------------------------------------------
	// 멈춘 상태의 객체들을 원래 상태로 복귀
	//------------------------------------------------------------
	public void OnUpdateResume()
	{
		int count = 0;
		count = stoppedAnimatorList.Count; 
		for (int i = 0 ; i < count; ++i)
		{
			stoppedAnimatorList[i].enabled = true;
		}
		// Clearing after restoring means a second OnUpdateResume does nothing, and the next
		// OnUpdatePause starts with no memory of earlier pauses.
		stoppedAnimatorList.Clear();

		count = stoppedRigidbody2DList.Count; 
		for (int i = 0 ; i < count; ++i)
		{
			stoppedRigidbody2DList[i].isKinematic = false;
		}
		stoppedRigidbody2DList.Clear();

		/////////////////////////////////////////////////
		count = particleSystemList.Count; 
		for (int i = 0 ; i < count; ++i)
		{
			particleSystemList[i].Play();
		}
		particleSystemList.Clear();
		/////////////////////////////////////////////////
	}
}
