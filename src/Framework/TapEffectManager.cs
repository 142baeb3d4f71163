/*
 * Keeps a memory pool of tap-effect objects keyed by TapEffectController.Name(), built from the
 * prefab given to Initialize. IncreaseMemory creates an inactive pool original on first use and
 * grows the pool by requesting and immediately returning clones; Request hands out a clone with
 * its effect type set. Initialize must come before the first IncreaseMemory, since the original is
 * copied from tapEffectPrefab.
 */
using UnityEngine;

public class TapEffectManager : BlSingleton<TapEffectManager> {
	private GameObject tapEffectPrefab;
	
	public void Initialize(GameObject tapEffectPrefab) {
		this.tapEffectPrefab = tapEffectPrefab;
	}
	
	public void IncreaseMemory(int count) {
		GameObject poolOriginalObject = null;
		if(!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TapEffectController.Name()))
		{
			poolOriginalObject = GameObject.Instantiate(tapEffectPrefab) as GameObject;
			poolOriginalObject.name = TapEffectController.Name();
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(
				poolOriginalObject,
				TapEffectController.Name(),
				true
               );
			// The original is kept inactive so only clones appear in the scene.
			poolOriginalObject.SetActive(false);
		}
		else {
			poolOriginalObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.GetOriginalObject(TapEffectController.Name());
		}
		
		// Each request followed by a return leaves one more idle clone in the pool; a count of
		// zero or less adds none.
		for(; count > 0; --count) {
			GameObject clone = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TapEffectController.Name(), true);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(clone);
		}
	}
	
	public int CloneCount() {
		return BlSingleton<BlGameObjectMemoryPoolManager>.Instance.GetCloneCount(TapEffectController.Name());
	}
	
	public TapEffectController Request(TapEffectController.Type type) {
		TapEffectController controller = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TapEffectController.Name()).GetComponent<TapEffectController>();
		controller.SetType(type);
		return controller;
	}
	
	public void Return(TapEffectController tapEffectController) {
		tapEffectController.ReturnMemory();
	}
	
	public void Return() {
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithName(TapEffectController.Name());
	}
}
