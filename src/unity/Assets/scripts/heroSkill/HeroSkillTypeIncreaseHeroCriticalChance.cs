/*
 * Runs a timed hero skill of type IncreaseHeroCriticalChance. Starting it plays a sound and saves
 * a duration stretched by the SkillDuration_Kurt implant value in the hero's data. It then shows
 * an effect object at the hero model and registers the duration and EffectValue with
 * HeroSkillEffectBoard. Each frame subtracts elapsed time from the saved value, and once it goes
 * negative the skill waits for cooldown and the effect object is removed.
 */
using UnityEngine;

public class HeroSkillTypeIncreaseHeroCriticalChance : HeroSkill {

	protected override void OnPositionUpdated()
	{
		if ( skillActivePrefab != null )
		{
			Vector3 localPosition = heroController.modelTransform.position;
			skillActivePrefab.GetComponent< Transform >().position = localPosition;
		}
	}


	protected override bool ShowRemainingSkillTime()
	{
		// 따로 시간을 표시할 필요 없음 
		return false;
	}


	protected override float RemainingSkillTime()
	{
		return GameSaveDataManager.Instance.hero.Data( heroController.scriptData.identifier ).skillRemainingPlayTime;
	}


	protected override Type SkillType()
	{
		return Type.IncreaseHeroCriticalChance;
	}


	protected override void OnSkillInitialize()
	{
		BlSingleton< TZSoundManager >.Instance.Play( BlAudioSource.Type.Effect, 2, "skill_hero_other.wav" );

		// With a base play time of 8 seconds and an implant value of 0.5, the saved duration is 8
		// * 1.5 = 12 seconds.
		GameSaveDataManager.Instance.hero.Data( heroController.scriptData.identifier ).skillRemainingPlayTime = SkillPlayTime() * ( 1 + ( float ) GameSaveDataManager.Instance.gnb_implant.Value( GNBDataTableImplant.Category.SkillDuration_Kurt ) );
		// charactor position
		Vector3 localPosition = heroController.modelTransform.position;

		if ( skillActivePrefab == null )
		{
			skillActivePrefab = ( GameObject ) GameObject.Instantiate( BlResourcesLoader.Instance.Load( "Skill_on_kurt.prefab" ), localPosition, Quaternion.identity );
		}
		skillActivePrefab.SetActive( true );
	
		// The board receives the duration just written above, so this call has to stay after that
		// assignment.
		BlSingletonMonoBehaviourObject< HeroSkillEffectBoard >.Instance.Add( SkillType(), GameSaveDataManager.Instance.hero.Data( heroController.scriptData.identifier ).skillRemainingPlayTime, EffectValue() );
	}


	protected override void OnSkillUpdate()
    {
		GameSaveDataManager.Instance.hero.Data( heroController.scriptData.identifier ).skillRemainingPlayTime -= Time.deltaTime;
        if ( GameSaveDataManager.Instance.hero.Data( heroController.scriptData.identifier ).skillRemainingPlayTime < 0.0f )
        {
            State_Set( HeroSkill.State.WaitingCoolTime );
			GameObject.Destroy( skillActivePrefab );
			// Nulling the field lets OnPositionUpdated skip the effect and makes the next start
			// create a fresh object.
			skillActivePrefab = null;
        }
    }
}
