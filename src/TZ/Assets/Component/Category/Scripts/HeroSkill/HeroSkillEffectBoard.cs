/*
 * Singleton that keeps a list of timed or permanent skill effects keyed by an int type. It starts
 * disabled. Each update ticks the item shop's item in use, counts effect timers down and removes
 * expired effects. While a GenerateEnzymesWhenTapping effect exists, each update also spawns
 * enzymes at every press made above the barricade. Lookups return the first unit of a type, so
 * when a type is added twice, the earliest one supplies its value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// remainingTime counts down from playTime unless infinityPlayTime is set, in which case the unit
/// never expires on its own.
/// </summary>
public class HeroSkillEffectUnit {
	public int type;
	public bool infinityPlayTime;
	public float playTime;
	public float remainingTime;
	public double value;
	public int valueExponent;
    public bool awakenDuration = false;
}

public class HeroSkillEffectBoard : BlSingletonMonoBehaviourObject<HeroSkillEffectBoard> {
	private List<HeroSkillEffectUnit> effectUnitList = new List<HeroSkillEffectUnit>();

	protected override void OnAwake() {
		// The board starts disabled.
		enabled = false;
	}

	protected override void OnUpdate() {
		BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.OnUpdate();
		this.UpdateEffectUnit(Time.deltaTime);

		// 효과적인 타입들 처리
		HandleSkillTypeGenerateEnzymesWhenTapping();
	}

	/// <summary>
	/// A unit is removed only once its time is strictly below zero. An effect of 5 seconds after
	/// exactly 5.0 seconds still holds 0 and survives until the next tick.
	/// </summary>
	private void UpdateEffectUnit(double deltaTime) {
		for(int i = 0; i < effectUnitList.Count; i++) {
			HeroSkillEffectUnit effectUnit = effectUnitList[i];
			if(effectUnit.infinityPlayTime) {
				continue;
			}
			effectUnit.remainingTime -= (float)deltaTime;
			if(effectUnit.remainingTime < 0.0f) {
				effectUnitList.Remove(effectUnit);
				// Stepping back keeps the next unit from being skipped after a removal.
				i--;
			}
		}
	}

	private void HandleSkillTypeGenerateEnzymesWhenTapping() {
		HeroSkillEffectUnit effectUnit = Get(HeroSkill.Type.GenerateEnzymesWhenTapping);
		if(effectUnit != null && BlSingleton<BlInputManager>.Instance.Valid()) {
			float barricadePosition = TZSceneHelper.Scene().backgroundManager.currentBackgroundController.barricadeController.topPosition;
			List<BlInputUnit> tappedUnitList = BlSingleton<BlInputManager>.Instance.ValidUnitList(BlInputUnit.State.Pressed);
			int tappedUnitCount = tappedUnitList.Count;
			for(int i = 0; i < tappedUnitCount; i++) {
				// Only presses whose world y is above the barricade's top produce enzymes, one
				// spawn per press per frame.
				if(barricadePosition < tappedUnitList[i].RecordCurrent().PositionWorldCoordinate().y) {
					// The double value is narrowed to float, with the exponent passed alongside.
					TZSceneHelper.Scene().coinManager.Enzyme_Generate(tappedUnitList[i].RecordCurrent().PositionWorldCoordinate().ToVector3(), (float)effectUnit.value, effectUnit.valueExponent);
				}
			}
		}
	}

	public void Reset() {
		effectUnitList.Clear();
	}

	/// <summary>
	/// Linear scan that returns the first unit of the type, or null.
	/// </summary>
	private HeroSkillEffectUnit Get(int type) {
		int effectUnitCount = effectUnitList.Count;
		for(int i = 0; i < effectUnitCount; i++) {
			if(effectUnitList[i].type == type) {
				return effectUnitList[i];
			}
		}
		return null;
	}

	private HeroSkillEffectUnit Get(HeroSkill.Type type) {
		return Get((int)type);
	}

	public HeroSkillEffectUnit Add(HeroSkill.Type type, float playTime, double value) {
		return Add((int)type, playTime, value, 0);
	}

	public HeroSkillEffectUnit Add(int type, float playTime, double value) {
		return Add(type, playTime, value, 0);
	}

	public HeroSkillEffectUnit Add(HeroSkill.Type type, float playTime, double value, int valueExponent) {
		return Add((int)type, playTime, value, valueExponent);
	}
	
	/// <summary>
	/// Always appends a new unit, even when one of the same type already exists.
	/// </summary>
	public HeroSkillEffectUnit Add(int type, float playTime, double value, int valueExponent) {
		HeroSkillEffectUnit effectUnit = new HeroSkillEffectUnit();
		effectUnit.type = type;
		effectUnit.playTime = playTime;
		effectUnit.remainingTime = playTime;
		effectUnit.value = value;
		effectUnit.valueExponent = valueExponent;
		effectUnitList.Add(effectUnit);
		return effectUnit;
	}

	public void AddInfinityEffect(HeroSkill.Type type, double value) {
		// playTime is 0, but the flag set next makes UpdateEffectUnit skip the unit, so it lasts
		// until it is removed.
		HeroSkillEffectUnit effectUnit = Add(type, 0, value);
		effectUnit.infinityPlayTime = true;
	}

	public void AddInfinityEffect(HeroSkill.Type type, double value, int valueExponent) {
		HeroSkillEffectUnit effectUnit = Add(type, 0, value, valueExponent);
		effectUnit.infinityPlayTime = true;
	}
	
	public double GetValue(HeroSkill.Type type) {
		HeroSkillEffectUnit effectUnit = Get(type);
		if(effectUnit != null) {
			return effectUnit.value;
		}
		return 0;
	}
	
	/// <summary>
	/// Checks the types in argument order and returns the value of the first one that is present,
	/// or 0 if none are.
	/// </summary>
	public double GetValue(params HeroSkill.Type[] types) {
		int typeCount = types.Length;
		for(int i = 0; i < typeCount; i++) {
			HeroSkillEffectUnit effectUnit = Get(types[i]);
			if(effectUnit != null) {
				return effectUnit.value;
			}
		}
		return 0;
	}
	
	public bool Exists(HeroSkill.Type type) {
		HeroSkillEffectUnit effectUnit = Get(type);
		if(effectUnit != null) {
			return true;
		}
		return false;
	}

	public void Remove(int type) {
		HeroSkillEffectUnit effectUnit = Get(type);
		if(effectUnit != null) {
			// Removes only the first unit of the type; later duplicates stay.
			effectUnitList.Remove(effectUnit);			
		}
	}

	public void Remove(HeroSkill.Type type) {
		this.Remove((int)type);
	}
	
	public float RemainingTime(HeroSkill.Type type) {
		HeroSkillEffectUnit effectUnit = Get(type);
		if(effectUnit != null) {
			return effectUnit.remainingTime;
		}
		// An absent effect reports 0, the same as an expired one.
		return 0.0f;
	}

	public void ApplySuspendedTime(double timeDifference) {
		// Applies a whole stretch of elapsed time in one step. For example, 30 seconds removes a
		// unit with 20 seconds left, while permanent units stay.
		UpdateEffectUnit(timeDifference);
	}
}
