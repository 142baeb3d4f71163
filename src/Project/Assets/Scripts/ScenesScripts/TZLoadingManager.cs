/*
 * Runs the loading components through four phases. Initialize registers the components and
 * initializes them. For each phase, the caller calls ProcessStepN and then runs the
 * WaitProcessStepN coroutine. That coroutine checks every frame until all components report the
 * phase finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TZLoadingManager
{
	/// <summary>
	/// List order sets the order in which every step is called on the components.
	/// </summary>
	List<ILoadingComponent> m_componentList = new List<ILoadingComponent> ();

	public void Initialize()
	{
		// 로딩이 필요한 엔티티들을 다 때려넣자.
		m_componentList.Add (BlSingleton<TZSynchronizeManager>.Instance);

		TZCSDataLoader csDataLoader = new TZCSDataLoader ();
		m_componentList.Add (csDataLoader);

		TZRemoteDataLoader remoteDataLoader = new TZRemoteDataLoader ();
		m_componentList.Add (remoteDataLoader);

		TZNoticeLoader noticeLoader = new TZNoticeLoader ();
		m_componentList.Add (noticeLoader);


		// 초기화를 다 하자.
		int count = m_componentList.Count;
		// Initialization runs only after all components are registered.
		for (int i = 0; i < count; ++i)
		{
			m_componentList [i].Initialize ();
		}
	}

	public void ProcessStep1()
	{
		int count = m_componentList.Count;
		for (int i = 0; i < count; ++i)
		{
			m_componentList [i].ProcessStep1 ();
		}
	}

	public IEnumerator WaitProcessStep1()
	{
		// Every component is polled on each pass. If all are finished, or the list is empty, the
		// coroutine ends in the same frame. It has no timeout.
		bool res = false;
		while (!res) {
			res = true;
			int count = m_componentList.Count;
			for(int i = 0; i < count; ++i){
				if(m_componentList[i].IsFinishedStep1() == false){
					res = false;
				}
			}
			if(res == true){
				break;
			}
			yield return null;
		}
	}


	public void ProcessStep2()
	{
		int count = m_componentList.Count;
		for (int i = 0; i < count; ++i)
		{
			m_componentList [i].ProcessStep2 ();
		}
	}

	public IEnumerator WaitProcessStep2()
	{
		// Works like WaitProcessStep1, but polls IsFinishedStep2.
		bool res = false;
		while (!res) {
			res = true;
			int count = m_componentList.Count;
			for(int i = 0; i < count; ++i){
				if(m_componentList[i].IsFinishedStep2() == false){
					res = false;
				}
			}
			if(res == true){
				break;
			}
			yield return null;
		}
	}

	public void ProcessStep3()
	{
		int count = m_componentList.Count;
		for (int i = 0; i < count; ++i)
		{
			m_componentList [i].ProcessStep3 ();
		}
	}

	public IEnumerator WaitProcessStep3()
	{
		// Works like WaitProcessStep1, but polls IsFinishedStep3.
		bool res = false;
		while (!res) {
			res = true;
			int count = m_componentList.Count;
			for(int i = 0; i < count; ++i){
				if(m_componentList[i].IsFinishedStep3() == false){
					res = false;
				}
			}
			if(res == true){
				break;
			}
			yield return null;
		}
	}

	public void ProcessStep4()
	{
		int count = m_componentList.Count;
		for (int i = 0; i < count; ++i)
		{
			m_componentList [i].ProcessStep4 ();
		}
	}

	public IEnumerator WaitProcessStep4()
	{
		// Works like WaitProcessStep1, but polls IsFinishedStep4.
		bool res = false;
		while (!res) {
			res = true;
			int count = m_componentList.Count;
			for(int i = 0; i < count; ++i){
				if(m_componentList[i].IsFinishedStep4() == false){
					res = false;
				}
			}
			if(res == true){
				break;
			}
			yield return null;
		}
	}
}
