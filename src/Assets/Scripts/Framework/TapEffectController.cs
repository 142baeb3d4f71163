/*
 * Plays a one-second tap effect made of a "Fire" child sprite and a "Ring" child sprite, then
 * hands the object back to a memory pool. OnAwake finds the two children and their renderers, and
 * Reset restores them and gives the fire a small random tilt. Reset runs on start and again each
 * time the object is reused from the pool. SetType chooses whether the fire is shown. Each frame
 * OnUpdate advances playTime, moves the fire along its tilt, grows the ring and fades both until
 * the time runs out.
 */
using UnityEngine;

public class TapEffectController : BlMonoBehaviourObject, BlGameObjectMemoryPoolInterface
{
    private Transform _transform;

    public Transform tapTransform
    {
        get
        {
            if (_transform == null)
            {
                _transform = GetComponent<Transform>();
            }

            return _transform;
        }
    }

    public enum Type : int
    {
        FireAndRing,
        Ring,
    }

    private Type type;

	private GameObject objectSpriteFire;
	private GameObject objectSpriteRing;
	private float playTime;
	private bool targetIsSet;
	private Vector3 fireMoveTargetPosition;
	private SpriteRenderer spriteFireRenderer;
	private SpriteRenderer spriteRingRenderer;
	
	public static string Name() {
		return "TapEffectController";
	}
	
	protected override void OnAwake() {
		objectSpriteFire = transform.FindChild("Fire").gameObject;
		objectSpriteRing = transform.FindChild("Ring").gameObject;
		
		spriteFireRenderer = objectSpriteFire.GetComponent<SpriteRenderer>();
		spriteRingRenderer = objectSpriteRing.GetComponent<SpriteRenderer>();
	}
	
	public void Reset() {
		// Reset can run before OnAwake has found the children, and in that case it does nothing.
		if(objectSpriteFire != null) {
			objectSpriteFire.transform.Initialize();
			objectSpriteFire.transform.localRotation =
				Quaternion.Euler(0, 0, Random.Range(-10, 10));
			spriteFireRenderer.color = BlColorHelper.Create(1, 1, 1, 1);
			
			objectSpriteRing.transform.Initialize();
			spriteRingRenderer.color = BlColorHelper.Create(1, 1, 1, 1);
			
			playTime = 0.0f;
			targetIsSet = false;
		}
	}
	
	protected override void OnStart() {
		Reset();
	}

    public void AwakeFromGameObjectMemoryPool() {
        Reset();
    }
	
	private float TotalPlayTime() {
		return 1.0f;
	}

    public void ReturnMemory() {
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(gameObject);
    }

    public void SetType(Type type)
    {
        this.type = type;

        switch (type)
        {
            case Type.FireAndRing:
                // A pooled object last used as Ring still has its fire disabled, so the fire is
                // switched back on here.
                if (objectSpriteFire.activeInHierarchy == false) {
                    objectSpriteFire.SetActive(true);
                }
                break;
            case Type.Ring:
                objectSpriteFire.SetActive(false);
                break;
        }
    }

	protected override void OnUpdate() {
		if(!targetIsSet) {
			// Set target
			targetIsSet = true;
			// The direction is taken on the first frame after Reset clears targetIsSet, so it
			// follows the tilt Reset has just chosen.
			fireMoveTargetPosition = (Vector3)BlMath.DirectionVector2D(objectSpriteFire.transform.localRotation);
		}
		
		playTime += Time.deltaTime;

		// Once one second has passed the object goes back to the pool, and the early return stops
		// this frame from drawing anything more.
		if(playTime >= TotalPlayTime()) {
            ReturnMemory();
			return;
		}
		
		float factorSinX90 = BlMath.ProgressWithSin(90.0f, playTime / TotalPlayTime());
		if(type == Type.FireAndRing) {
			objectSpriteFire.transform.localPosition = fireMoveTargetPosition * factorSinX90;
			spriteFireRenderer.color = BlColorHelper.Create(1, 1, 1, 1.0f - factorSinX90);
		}

		// Ring scale and both alphas move together with one factor, so a factor of 0.5 gives a
		// scale of 1.5 and an alpha of 0.5.
		float ringScale = 1.0f + factorSinX90;
		objectSpriteRing.transform.localScale = BlVector3Helper.Create(ringScale, ringScale, ringScale);
		spriteRingRenderer.color = BlColorHelper.Create(1, 1, 1, 1.0f - factorSinX90);
	}
}
