/*
 * Keeps the list of live effect capsules, ticks each one every frame and drops those whose
 * commands have all finished. Capsules are made by Generate, with or without a system event
 * handler. WillBeDestroyed cancels every capsule tied to a MonoBehaviour that is going away,
 * notifying its handler first. Reset empties the list. Setting stopUpdate halts the update, pause
 * and resume forwarding all at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectCapsuleManager : BlMonoBehaviourObject {
	public static EffectCapsuleManager CurrentActiveEffectCapsuleManager;

	private List<EffectCapsule> capsuleList = new List<EffectCapsule>();
	private GameObject gameObjectForEffectCapsule;
	/// <summary>
	/// While true, OnUpdate, OnUpdatePause and OnUpdateResume all return at once, so capsules
	/// neither advance nor finish.
	/// </summary>
	public bool stopUpdate = false;

	//====================================================================================================
	// 생성/종료
	//====================================================================================================
	protected override void OnAwake() {
		gameObjectForEffectCapsule = new GameObject();
		gameObjectForEffectCapsule.name = "EffectCapsuleCarrier";
		gameObjectForEffectCapsule.transform.Initialize();
	}

	protected override void OnStart() {
	}

	protected override void OnUpdate() {
		if(stopUpdate) return;
		// Count is read again on each pass and i is stepped back after a removal, so the element
		// that slides into slot i is not skipped.
		for(int i = 0; i < capsuleList.Count; i++) {
			EffectCapsule capsule = capsuleList[i]; 
			capsule.OnUpdate();
			if(capsule.AllCommandFinished()) {
				Remove(capsule);
				i--;
			}
		}
	}

	protected override void OnUpdatePause() {
		if(stopUpdate) return;
		// The count can be cached here because pausing never removes capsules.
		int capsuleListCount = capsuleList.Count;
		for(int i = 0; i < capsuleListCount; i++) {
			EffectCapsule capsule = capsuleList[i];
			capsule.OnUpdatePause();
		}
	}

	protected override void OnUpdateResume() {
		if(stopUpdate) return;
		int capsuleListCount = capsuleList.Count;
		for(int i = 0; i < capsuleListCount; i++) {
			EffectCapsule capsule = capsuleList[i];
			capsule.OnUpdateResume();
		}
	}

	//====================================================================================================
	// EffectCapsule의 생성/삭제
	//====================================================================================================
	public EffectCapsule Generate(EffectCapsule.SystemEventHandler systemEventHandler) {
		var capsule = Generate();
		capsule.systemEventHandler = systemEventHandler;
		return capsule;
	}

	public EffectCapsule Generate() {
		EffectCapsule capsule = new EffectCapsule();
		capsule.Initialize();
		capsuleList.Add(capsule);
		return capsule;
	}

	/// <summary>
	/// Scans every capsule, because more than one may reference the same destroyed object.
	/// </summary>
	public void WillBeDestroyed(MonoBehaviour destroyedObject) {
		for(int i = 0; i < capsuleList.Count; i++) {
			EffectCapsule capsule = capsuleList[i];
			if(capsule.CommandRelatedMonobehaviourObjectExists(destroyedObject)) {
				// The handler is invoked without a null check, so capsules that can reach this
				// point need one set.
				capsule.systemEventHandler(capsule, EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed);
				Remove(capsule);
				i--;
			}
		}
	}

	/// <summary>
	/// Removes from the front until the list is empty; the loop ends even if Remove is overridden
	/// nowhere else.
	/// </summary>
	public void Reset() {
		while(capsuleList.Count > 0) {
			Remove(capsuleList.FirstItem());
		}
	}

	public void Remove(EffectCapsule capsule) {
		// List.Remove drops only the first matching entry and does nothing if the capsule is
		// absent.
		capsuleList.Remove(capsule);
	}
}
