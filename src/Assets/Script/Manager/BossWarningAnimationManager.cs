/*
 * Builds one hidden warning-animation object from a prefab and hands it out through the singleton;
 * Animation returns null until Initialize has run.
 */
using UnityEngine;

/// <summary>
///  
///  ! warinng 애니메이션을 출력
///  
/// </summary>
public class BossWarningAnimationManager : BlSingleton<BossWarningAnimationManager>
{
	private bool bIntialize;
	
	private GameObject animatinPrefab;
	
	private GameObject warningAnimation;
	
	public void Initialize(GameObject animationPrefab)
	{
		// Later calls are ignored, so only the first prefab passed is ever used.
		if (bIntialize)
			return ;
		
		this.animatinPrefab = animationPrefab;
		
		this.warningAnimation = Object.Instantiate(animatinPrefab) as GameObject;
		
		this.warningAnimation.AddComponent<BlMonoBehaviourObject>();
		
		Object.DontDestroyOnLoad(this.warningAnimation);
		
		// Kept inactive, and kept across scene loads, until a caller shows it.
		this.warningAnimation.SetActive(false);
		
		bIntialize = true;
	}
	
	public GameObject Animation()
	{
		return this.warningAnimation;
	}
}
