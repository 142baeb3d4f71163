/*
 * Tracks how many zombies of a wave summary remain and drives two short timed flags from zombie
 * events. Start copies totalAmount into currentAmount. ZombieControllerEventHandler enters a
 * Damaged state on HealthChanged, and on ReleaseMe it decrements the count and raises bZombieDie.
 * Update returns each one to its resting value after 0.5 seconds.
 */
using UnityEngine;

public class ZombieWaveSummaryController : MonoBehaviour
{
	[HideInInspector]
	public ZombieWaveSummary summary;
	
	enum _State
	{
		Normal,
		Damaged,
	};
	_State state;
	float runningTime;
	
	bool bZombieDie;
	float zombieDieAnimationRunningTime;
	
	Vector3 panelNumberScaleBackup;
	
	// Use this for initialization
	void Awake ()
	{
		state = _State.Normal;
		
		runningTime = 0.0f;
		bZombieDie = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		summary.currentAmount = summary.totalAmount;
	}
	
	// Update is called once per frame
	void Update ()
	{
		runningTime += Time.deltaTime;
		switch (state)
		{
		case _State.Damaged:
			{
				if (runningTime >= 0.5f)
				{
					State(_State.Normal);
				}
			}
			break;
		}

		if (bZombieDie == true)
		{
			zombieDieAnimationRunningTime += Time.deltaTime;
			
			if (zombieDieAnimationRunningTime >= 0.5f)
			{
				bZombieDie = false;
			}
		}
	}
	
	public void ZombieControllerEventHandler(ZombieController sender, ZombieController.Event zombieControllerEvent, object data)
	{
		switch (zombieControllerEvent)
		{
		case ZombieController.Event.HealthChanged:
			switch (State())
			{
			case _State.Normal:
				// The timer resets only on entering Damaged from Normal, so hits during the
				// 0.5-second window don't extend it.
				runningTime = 0.0f;
				State(_State.Damaged);
				break;
			}
			break;

		case ZombieController.Event.ReleaseMe:
			// Update
			summary.currentAmount --;
			
			// Animation
			bZombieDie = true;
			
			zombieDieAnimationRunningTime = 0.0f;
			
			break;
		}
	}
	
	void State(_State newState)
	{
		state = newState;
	}
	_State State()
	{
		return (state);
	}
}
