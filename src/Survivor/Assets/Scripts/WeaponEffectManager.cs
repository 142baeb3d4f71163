/*
 * Builds trail renderers for weapon effects and can reuse pooled GameObjects. With pooling on,
 * CreateTrailEffect takes an inactive pooled object, or creates one, then attaches and configures
 * a new TrailRenderer. ReserveAutoDestruct queues that trail with a lifetime. OnUpdate, called
 * each frame through WeaponEffectManager, adds elapsed time and returns expired trails by
 * destroying the component and deactivating the object. Without pooling, each trail gets its own
 * GameObject with autodestruct set.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailEffectManager
{
	Dictionary<string, Material> m_materialPool = new Dictionary<string, Material>();

	public bool useObjectPool = false;
	List<GameObject> m_objectPool = null;
	int m_countCreatedObject = 0;
	/// <summary>
	/// Queue of trails waiting for timed return; OnUpdate only advances it when pooling is on.
	/// </summary>
	List<TrailCallbackInfo> m_activateObjectList = new List<TrailCallbackInfo>();

	private class TrailCallbackInfo
	{
		public float currentTime = 0f;
		public float targetTime = 0f;
		public TrailRenderer trailRenderer = null;
		
		public TrailCallbackInfo(float purposeTime, TrailRenderer trail)
		{
			currentTime = 0.0f;
			targetTime = purposeTime;
			trailRenderer = trail;
		}
	}
	
	public TrailEffectManager()
	{
	}
	
	/// <summary>
	/// When useObjectPool is false the pool list stays null and the capacity and preload arguments
	/// are ignored.
	/// </summary>
	public TrailEffectManager(bool useObjectPool, int objectPoolCapacity, int preloadObjectCount)
	{
		if(useObjectPool == true)
		{
			this.useObjectPool = useObjectPool;
			m_objectPool = new List<GameObject>(objectPoolCapacity);
			for(int loopIndex = 0; loopIndex < preloadObjectCount; ++loopIndex)
			{
				CreateObject();
			}
		}
	}
	
	string TrailObjectName()
	{
		return "TrailEffectObject";
	}

	public void OnUpdate()
	{
		if(useObjectPool)
		{
			for(int index = 0; index < m_activateObjectList.Count; ++index)
			{
				TrailCallbackInfo item = m_activateObjectList[index];
				item.currentTime += Time.deltaTime;
				if(item.currentTime > item.targetTime)
				{
					ReturnTrailObject(item.trailRenderer);
					// Removing an item shifts the later ones down, so the index is stepped back to
					// avoid skipping the next trail.
					m_activateObjectList.RemoveAt(index);
					index--;
				}
			}
		}
	}
	
	public TrailRenderer CreateTrailEffect(string materialName, float time, float startWidth, float endWidth, string sortingLayer, int sortingOrder)
	{
		GameObject instance = null;
		TrailRenderer trail = null;

		if(useObjectPool == true)
		{
			instance = GetDisableObject();
			instance.SetActive(true);
			trail = instance.AddComponent<TrailRenderer>();
		}
		else
		{
			instance = new GameObject(TrailObjectName());
			trail = instance.AddComponent<TrailRenderer>();
		}
		if(trail == null)
			trail = instance.AddComponent<TrailRenderer>();
		
		trail.material = GetMaterial(materialName);
		trail.startWidth = startWidth;
		trail.endWidth = endWidth;
		trail.time = time;
		trail.sortingLayerName = sortingLayer;
		trail.sortingOrder = sortingOrder;
		trail.receiveShadows = false;
		trail.useLightProbes = false;
		trail.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		if(useObjectPool == false)
		{
			// Unity then destroys the non-pooled GameObject itself once the trail is idle.
			trail.autodestruct = true;
		}
		return trail;
	}
	
	public void ReserveAutoDestruct(float time, TrailRenderer trailRenderer)
	{
		m_activateObjectList.Add(new TrailCallbackInfo(time, trailRenderer));
	}
	
	public void ReturnTrailObject(TrailRenderer trailRenderer)
	{
		GameObject gameObject = trailRenderer.gameObject;
		Object.Destroy(trailRenderer);
		gameObject.SetActive(false);
	}
	
	GameObject GetDisableObject()
	{
		GameObject result = null;
		
		int count = m_objectPool.Count;
		for(int loopIndex = 0; loopIndex < count; ++loopIndex)
		{
			GameObject item = m_objectPool[loopIndex];
			// Object.Destroy in ReturnTrailObject takes effect at end of frame, so a just-returned
			// object still has its TrailRenderer; this check keeps it from being handed out again
			// before then.
			if(item.activeSelf == false && item.GetComponent<TrailRenderer>() == null)
			{
				result = item;
				break;
			}
		}
		
		if(result == null)
		{
			result = CreateObject();
		}
		
		return result;
	}
	
	GameObject CreateObject()
	{
		// A counter suffix keeps names unique, e.g. TrailEffectObject0, TrailEffectObject1.
		GameObject instance = new GameObject(TrailObjectName() + m_countCreatedObject++);
		instance.SetActive(false);
		
		m_objectPool.Add(instance);
		
		return instance;
	}
	
	Material GetMaterial(string resourceName)
	{
		Material material = null;
		
		// Uses a material already stored under this name in m_materialPool. Otherwise it loads the
		// material through BlResourcesLoader and returns it without storing it.
		if(m_materialPool.ContainsKey(resourceName) == true)
		{
			material = m_materialPool[resourceName];
		}
		
		if(material == null)
		{
			material = BlResourcesLoader.Instance.Load(resourceName) as Material;
		}
		
		return material;
	}
}

public class WeaponEffectManager
{
	public TrailEffectManager trailEffectManager
	{
		get;
		private set;
	}
	
	public WeaponEffectManager()
	{
	}
	
	public void Initialize()
	{
		// Pool list capacity is 10 with 5 objects preloaded, and GetDisableObject creates more
		// when none are free.
		trailEffectManager = new TrailEffectManager(true, 10, 5);
	}
	
	public void OnUpdate()
	{
		trailEffectManager.OnUpdate();
	}
}
