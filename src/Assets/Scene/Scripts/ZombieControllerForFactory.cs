/*
 * Previews zombie animations in the scene and captures this object's setup as a
 * ZombieControllerFactoryInfo. Each frame Update compares the selected test with the one last
 * started: on a change it restarts the matching Animator state and position, otherwise it keeps
 * that test running.
 */
using UnityEngine;

public class ZombieControllerForFactory : MonoBehaviour {
	public AnimationTest animationTestType = AnimationTest.Move;
	public float moveAnimationSpeed = 0.2f;
	public float hitAnimationSpeed = 0.5f;
	public float absoluteMoveSpeedForTest = 0.5f;
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Starts at the Max sentinel so the first Update sees a change and starts the selected test.
	/// </summary>
	[HideInInspector]
	private AnimationTest lastPlayedAnimation = AnimationTest.Max;

	// Update is called once per frame
	void Update () {
		// Returns after starting a test, so the per-frame branch below first runs on the next
		// frame.
		if(lastPlayedAnimation != this.animationTestType) {
			GetComponent<Animator>().StopPlayback();
			switch(this.animationTestType) {
			case AnimationTest.Move :
				{
					// With the defaults, 0.5 × 0.2 gives an Animator speed of 0.1.
					float animationSpeed = this.absoluteMoveSpeedForTest * this.moveAnimationSpeed;
					GetComponent<Animator>().Play("ZombieAnimation_MoveToHero");
					GetComponent<Animator>().speed = animationSpeed;
					this.transform.position = BlVector2Helper.Create(0, 3);
				}break;

				
			case AnimationTest.Hit :
				{
					float animationSpeed = this.hitAnimationSpeed;
					GetComponent<Animator>().Play("ZombieAnimation_Attacked");
					GetComponent<Animator>().speed = animationSpeed;
					
					this.transform.position = BlVector2Helper.Create(0, 0);
				}break;

				
			default:break;
			}

			lastPlayedAnimation = this.animationTestType;
			return;
		}


		switch(this.animationTestType) {
		case AnimationTest.Move :
			{
				float animationSpeed = this.moveAnimationSpeed * this.absoluteMoveSpeedForTest;
				GetComponent<Animator>().speed = animationSpeed;

				// Passes MoveY a downward offset of absoluteMoveSpeedForTest per second; below y =
				// -3 the object jumps back to y = 3 so the walk loops.
				this.transform.position = this.transform.position.MoveY(-1 * Time.deltaTime * this.absoluteMoveSpeedForTest);
				if(this.transform.position.y < -3) {
					this.transform.position = BlVector2Helper.Create(0, 3);
				}
			}break;

			
		case AnimationTest.Hit :
			// Restarts the hit state at normalized time 0 once CurrentPlaybackTime passes 1;
			// otherwise it reapplies the speed field each frame.
			if(GetComponent<Animator>().CurrentPlaybackTime() > 1) {
				GetComponent<Animator>().Play("ZombieAnimation_Attacked", /*layerIndex*/0, /*normalizedTime*/0);
			} else {
				float animationSpeed = this.hitAnimationSpeed;
				GetComponent<Animator>().speed = animationSpeed;
			}
			break;

			
		default:break;
		}

	}


	public ZombieControllerFactoryInfo CreateFactoryInfo() {
		// Needs children named Shadow, HpBar and HpBar_Boss, plus an Animator and a
		// CircleCollider2D; if any is missing, reading its values throws.
		Transform shadowTransform = this.transform.FindChild("Shadow");
		Transform hpBarTransform = this.transform.FindChild("HpBar");
		Transform hpBarTransformBoss = this.transform.FindChild("HpBar_Boss");
		CircleCollider2D circleCollider = this.GetComponent<CircleCollider2D>();
		return new ZombieControllerFactoryInfo(
			gameObject.GetComponent<Animator>().runtimeAnimatorController, this.moveAnimationSpeed, this.hitAnimationSpeed, shadowTransform.localPosition, shadowTransform.localScale
			, hpBarTransform.localPosition, hpBarTransform.localScale, hpBarTransformBoss.localPosition, hpBarTransformBoss.localScale
			, circleCollider.radius, circleCollider.offset
		);
	}

	public enum AnimationTest{
		Move, 
		Hit, 

		Max, 
	}
}
