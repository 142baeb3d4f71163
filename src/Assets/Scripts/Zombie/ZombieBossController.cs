/*
 * Runs a timed boss fight and its health and time bars. Awake locates the bars under the zombie
 * health bar controller's object and starts in Waiting. Active(true) refills both bars, resets
 * remainingTime to 30 seconds and enters Playing. While active and Playing, Update shows boss
 * health as a fraction of the value captured when zombieBoss was assigned. The fight ends in
 * Cleared at zero health or TimeOver when time runs out, and the UI is hidden in both cases.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ZombieBossController : MonoBehaviour
{
	public const float totalTime = 30.0f;

	GameObject uiBossInfoObject;
	GameObject uiBarHealthObject;
	GameObject uiBarTimeObject;
	ImageSlider uiBarHealth;		// 체력
	ImageSlider uiBarTime;		// 시간 Time
	Text uiTextRemainingTime;		// Time Text 표시
	
	double bossInitialHealth;
	
	public float remainingTime { get; private set; }
	public _State state { get; private set; }
	
	public enum _State
	{
		Waiting, 	// 대기
		Playing,	// 진행
		TimeOver, 	// 시간 실패
		Cleared, 	// 클리어
	};

	ZombieController _zombieBoss;
	public ZombieController zombieBoss
	{
		set 
		{
			_zombieBoss = value;
			// The bar shows health relative to this value, so whatever health the boss has when
			// assigned counts as full.
			bossInitialHealth = _zombieBoss.health;
		}
		get
		{
			return (_zombieBoss);
		}
	}

	bool bActive;
	public void Active(bool bActive)
	{
		if (bActive == true)
		{
			if (this.bActive == true)	return;

			uiBossInfoObject.SetActive(true);
			remainingTime = totalTime;
			state = _State.Playing;
			uiBarHealth.Value = 1.0f;
			uiBarTime.Value = 1.0f;
		}
		else
		{
			// Deactivation only stops Update; it leaves state and UI visibility as they are.
			if (this.bActive == false)	return;
		}
		this.bActive = bActive;
	}
	
	void Awake()
	{
		uiBossInfoObject = TZSceneHelper.Scene().GetZombieHealthBarController().gameObject;
		uiBossInfoObject.SetActive(true);
		uiBarHealthObject = uiBossInfoObject.transform.FindChild("BossBarHealth").gameObject;
		uiBarHealth = uiBarHealthObject.GetComponent<ImageSlider>();
		uiBarTimeObject = uiBossInfoObject.transform.FindChild("BossBarTime").gameObject;
		uiBarTime = uiBarTimeObject.GetComponent<ImageSlider>();
		uiTextRemainingTime = uiBarTime.transform.FindChild("TextRemainingTime").GetComponent<Text>();
		state = _State.Waiting;
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		if (bActive == false)	return;
		
		switch (state)
		{
		case _State.Playing:
			// 체력
			uiBarHealth.Value = (float)(zombieBoss.health / bossInitialHealth);
			if (uiBarHealth.Value <= 0.0f)
			{
				uiBarHealth.Value = 0.0f;
				state = _State.Cleared;
				uiBossInfoObject.SetActive(false);
			}
			else
			{
				// 시간
				remainingTime -= Time.deltaTime;
				if (remainingTime <= 0.0f)
				{
					remainingTime = 0.0f;
					state = _State.TimeOver;
					uiBossInfoObject.SetActive(false);
				}
				
				uiBarTime.Value = remainingTime / totalTime;
				
				uiTextRemainingTime.text = Math.Round(remainingTime, 1).ToString();
			}
			break;
		}
	}
}
