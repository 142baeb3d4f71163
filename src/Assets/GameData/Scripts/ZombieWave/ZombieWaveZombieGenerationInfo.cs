/*
 * Builds the list of zombies that one wave of a stage will spawn, along with their spawn timing
 * and combined health. The constructor loads the stage record, then sends wave 10 to the boss
 * builder with Boss, wave 5 with MiddleBoss, and every other wave to the normal builder. Both
 * builders split the wave's table totals for reward and health across the zombies. They turn each
 * share into a value/exponent pair through ExpMarkDataTable.ExtractComponent and pass it to
 * AddZombie. AddZombie appends normal zombies, puts bosses at the middle of the list, and adds
 * each zombie's reconstructed health to totalHealth.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 한 웨이브가 생성하는 좀비의 종류와 수량, 시간 정보를 담고 있다.
// 보스는 보스로서 나타나고 나머지는 미니언으로서 존재한다.
public class ZombieWaveZombieGenerationInfo
{
	// 생성자
	public ZombieWaveZombieGenerationInfo(int stageIdentifier, int waveIdentifier)
	{
		// stageRecord has to be set before the switch, because both wave builders read their wave
		// info from it.
		stageRecord = BlSingleton<ZombieDataTableStage>.Instance.Get(stageIdentifier);
		
		// The list and the health sum are set up before the switch, because every AddZombie call
		// appends to the list and adds to the sum.
		zombieAttributeList = new List<ZombieAttribute>();

		totalHealth = 0.0d;
		
		// Only 10 and 5 are special cases; any other identifier, including 0 or negative values,
		// builds a normal wave.
		switch (waveIdentifier)
		{
		case 10:
			AddZombieBossWave(ZombieDataTableStageRecordWaveInfo.WaveType.Boss);
			break;
		case 5:
			AddZombieBossWave(ZombieDataTableStageRecordWaveInfo.WaveType.MiddleBoss);
			break;
		default:
			AddZombieNormalWave();
			break;
		}
	}

	// 해당 스테이지 레코드
	public ZombieDataTableStageRecord stageRecord { get; private set; }
	
	/// <summary>
	/// The chosen wave builder sets this: Normal for normal waves, or the bossType passed in for
	/// boss waves.
	/// </summary>
	public ZombieDataTableStageRecordWaveInfo.WaveType waveType { get; private set; }
	
	// 보스 정보
	public ZombieDataTablePatternBoss patternBoss { get; private set; }
	
	// 일반 정보
	public ZombieDataTablePatternNormal patternNormal { get; private set; }
	
	// 생성될 전체 좀비수. 미니언 보스 합산
	public int totalZombieCount { get; private set; }
	
	// 생성될 개별 좀비의 특성 리스트
	public List<ZombieAttribute> zombieAttributeList { get; private set; }
	
	// 생성 시간 간격 최소값
	public float generationTimeIntervalMin { get; private set; }
	// 생성 시간 간격 최대값
	public float generationTimeIntervalMax { get; private set; }
	
	/// <summary>
	/// Sums TotalHealth() of each added zombie, so any rounding in the per-zombie shares also shows
	/// up here.
	/// </summary>
	public double totalHealth { get; private set; }

	// 보스 웨이브 추가
	void AddZombieBossWave(ZombieDataTableStageRecordWaveInfo.WaveType bossType)
	{
		// 패턴 얻기
		var patternBossRecord = BlSingleton<ZombieDataTablePatternBoss>.Instance.GetRandomRecord();
		
		var waveInfo = stageRecord.WaveInfo(bossType);
		// Boss waves lower the table health by the implant fraction, for example 1000 * (1 - 0.2)
		// = 800; normal waves use the table health without this reduction.
		double waveTotalHealth = waveInfo.TotalHealth() * (1.0d - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.ZombieHealth_Boss));

		// The count is the minions plus one boss.
		totalZombieCount = patternBossRecord.minionCount + 1;
		waveType = bossType;
		
		// 시간 설정
		generationTimeIntervalMin = patternBossRecord.generationTimeIntervalMin;
		generationTimeIntervalMax = patternBossRecord.generationTimeIntervalMax;

		// 미니언 추가
		if (patternBossRecord.minionCount > 0)
		{
			var count = patternBossRecord.minionCount;
			// Each minion's reward share is the wave total divided among the minions and then
			// scaled, for example 600 / 4 * 0.5 = 75.
			var value = waveInfo.TotalRewardEnzyme() / patternBossRecord.minionCount * patternBossRecord.minionHpRatio;
			// Fractional shares below 100 are rounded up, for example 37.2 becomes 38, while 150.4
			// is left unchanged.
			if ((value < 100.0f) && (value > (int)value))
			{
				value = (int)value + 1;
			}
			
			float rewardValue;
			int rewardExponent;
			// A single value/exponent pair is computed once and shared by every minion in the loop
			// below.
			BlSingleton<ExpMarkDataTable>.Instance.ExtractComponent(value, out rewardValue, out rewardExponent);
			
			value = waveTotalHealth / patternBossRecord.minionCount * patternBossRecord.minionHpRatio;
			if ((value < 100.0f) && (value > (int)value))
			{
				value = (int)value + 1;
			}
			
			float healthValue;
			int healthExponent;
			BlSingleton<ExpMarkDataTable>.Instance.ExtractComponent(value, out healthValue, out healthExponent);

			// Each minion takes a random graphic from the Normal wave's identifier list and the
			// pattern's minionScale.
			while (count > 0)
			{
				AddZombie(
					ZombieAttribute.ZombieType.Normal, 
					stageRecord.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal).zombieIdentifierList.GetRandomItem(), 
					rewardValue, rewardExponent,
					healthValue, healthExponent,
					patternBossRecord.minionScale
					);
				
				count--;
			}
		}
		
		// 보스 추가
		var value1 = waveInfo.TotalRewardEnzyme() * patternBossRecord.bossHpRatio;
		
		float rewardValue1;
		int rewardExponent1;
		BlSingleton<ExpMarkDataTable>.Instance.ExtractComponent(value1, out rewardValue1, out rewardExponent1);
		
		value1 = waveTotalHealth * patternBossRecord.bossHpRatio;

		float healthValue1;
		int healthExponent1;
		BlSingleton<ExpMarkDataTable>.Instance.ExtractComponent(value1, out healthValue1, out healthExponent1);

		// Maps the wave type to the zombie type: MiddleBoss stays MiddleBoss, and Boss becomes
		// Boss.
		var zombieType = (bossType == ZombieDataTableStageRecordWaveInfo.WaveType.MiddleBoss) ? ZombieAttribute.ZombieType.MiddleBoss : ZombieAttribute.ZombieType.Boss;
		
		// The boss always uses scale 1.5 and a random graphic from its own wave's identifier list.
		AddZombie(
			zombieType, 
			stageRecord.WaveInfo(bossType).zombieIdentifierList.GetRandomItem(), 
			rewardValue1, rewardExponent1,
			healthValue1, healthExponent1,
			1.5f
			);
	}
	
	void AddZombieNormalWave()
	{
		// 패턴 얻기
		var patternNormalRecord = BlSingleton<ZombieDataTablePatternNormal>.Instance.GetRandomRecord();
		
		var waveInfo = stageRecord.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal);
			
		// Random.Range with ints excludes its upper bound, so the + 1 makes the maximum reachable;
		// for example, min 5 and max 8 gives 5 to 8.
		totalZombieCount = UnityEngine.Random.Range(stageRecord.minimumZombieCount, stageRecord.maximumZombieCount + 1);
		waveType = ZombieDataTableStageRecordWaveInfo.WaveType.Normal;

		// 시간 설정
		generationTimeIntervalMin = patternNormalRecord.generationTimeIntervalMin;
		generationTimeIntervalMax = patternNormalRecord.generationTimeIntervalMax;
		
		var count = totalZombieCount;
		
		// Reward and health are split evenly over the rolled count, for example 250 / 8 = 31.25,
		// which rounds up to 32.
		var value1 = waveInfo.TotalRewardEnzyme() / totalZombieCount;
		if ((value1 < 100.0f) && (value1 > (int)value1))
		{
			value1 = (int)value1 + 1;
		}

		float rewardValue;
		int rewardExponent;
		BlSingleton<ExpMarkDataTable>.Instance.ExtractComponent(value1, out rewardValue, out rewardExponent);

		var value2 = waveInfo.TotalHealth() / totalZombieCount;
		if ((value2 < 100.0f) && (value2 > (int)value2))
		{
			value2 = (int)value2 + 1;
		}

		float healthValue;
		int healthExponent;
		BlSingleton<ExpMarkDataTable>.Instance.ExtractComponent(value2, out healthValue, out healthExponent);
		
		// Every normal zombie gets the same reward and health pair at scale 1.0; only the graphic
		// and the move speed vary.
		while (count > 0)
		{
			AddZombie(
				ZombieAttribute.ZombieType.Normal, 
				stageRecord.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal).zombieIdentifierList.GetRandomItem(), 
				rewardValue, rewardExponent, 
				healthValue, healthExponent, 
				1.0f
				);
			
			count --;
		}
	}

	// rewardValue와 healthValue는 100 부터 999 사이의 값이 되도록 한다. 나머지는 rewardExponent와 healthExponent를 통해 자리수를 조정한다.
	void AddZombie (
		ZombieAttribute.ZombieType zombieType,
		int graphicIdentifier, 
		float rewardValue, int rewardExponent, 
		float healthValue, int healthExponent,
		float relativeScale
		)
	{
		// 특성 추가
		ZombieAttribute zombieAttribute = new ZombieAttribute();
		
		// 그래픽 식별자
		zombieAttribute.zombieGraphicIdentifier = graphicIdentifier;
		
		// 종류
		zombieAttribute.zombieType = zombieType;
		
		// 좀비 그래픽 테이블 레코드
		zombieAttribute.grapihcRecord = BlSingleton<ZombieDataTableGraphic>.Instance.Get(zombieAttribute.zombieGraphicIdentifier);
		
		// 획득하는 총돈 정보
		zombieAttribute.rewardEnzymeValue = rewardValue;
		zombieAttribute.rewardEnzymeExponent = rewardExponent;
		
		// 좀비가 가지는 체력 정보
		zombieAttribute.healthValue = healthValue;
		zombieAttribute.healthExponent = healthExponent;
		
		// 이동 속도
		zombieAttribute.moveSpeed = UnityEngine.Random.Range(zombieAttribute.grapihcRecord.moveSpeedMin, zombieAttribute.grapihcRecord.moveSpeedMax);
		
		// 상대적 크기
		zombieAttribute.relativeScale = relativeScale;

		// health
		totalHealth += zombieAttribute.TotalHealth();

		// The health is added to the sum before the list insert, so the sum counts every zombie
		// built.
		AddZombie(zombieAttribute);
	}
	
	// zombieAttribute를 이용해 특성을 추가한다.
	void AddZombie(ZombieAttribute zombieAttribute)
	{
		// 일반 좀비는 리스트 끝에, 보스는 리스트 중간에 넣어준다.
		if (zombieAttribute.zombieType == ZombieAttribute.ZombieType.Normal)
		{
			// Normal zombies keep the order in which they were created.
			zombieAttributeList.Add(zombieAttribute);
		}
		else
		{
			// Middle bosses and bosses are inserted at the middle position, so they sit among the
			// minions rather than at either end of the list.
			zombieAttributeList.AddAtMiddlePosition(zombieAttribute);
		}
	}

	// 좀비 그래픽 식별 리스트
	public List<int> TotalZombieGraphicIdentifierList(ZombieAttribute.ZombieType zombieType)
	{
		// Normal reads the Normal wave list, MiddleBoss reads the MiddleBoss list, and any other
		// type, including Max, reads the Boss list.
		List<int> zombieGraphicIdentifierList = null;

		// 종류
		if (zombieType == ZombieAttribute.ZombieType.Normal)
		{
			zombieGraphicIdentifierList = stageRecord.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal).zombieIdentifierList.Clone();
		}
		else
		{
			var bossType = (zombieType == ZombieAttribute.ZombieType.MiddleBoss) ? ZombieDataTableStageRecordWaveInfo.WaveType.MiddleBoss : ZombieDataTableStageRecordWaveInfo.WaveType.Boss;
			zombieGraphicIdentifierList = stageRecord.WaveInfo(bossType).zombieIdentifierList.Clone();
		}
		
		return (zombieGraphicIdentifierList);
	}

	// 좀비 그래픽 식별값 설정
	public void SetZombieGraphicIdentifier(ZombieAttribute attribute, int graphicIdentifier)
	{
		attribute.zombieGraphicIdentifier = graphicIdentifier;
		// The graphic record is reloaded so it matches the new identifier; moveSpeed, which was
		// rolled from the old record, is left as it was.
		attribute.grapihcRecord = BlSingleton<ZombieDataTableGraphic>.Instance.Get(attribute.zombieGraphicIdentifier);
	}
}

// 좀비를 만들기 위한 정보 뭉치이다. 좀비마다 개별적인 특징을 가지는 수치이다.
public class ZombieAttribute
{
	// 생성시킬 좀비 그래픽 식별자
	public int zombieGraphicIdentifier;
	
	// 좀비 그래픽 테이블 레코드
	public ZombieDataTableGraphicRecord	grapihcRecord;
	
	// 돈 획득 정보
	public float rewardEnzymeValue;
	public int rewardEnzymeExponent;
	
	// 체력 정보
	public float healthValue;
	public int healthExponent;

	// 상대적 크기
	public float relativeScale;
	
	// 종류
	public ZombieType zombieType;
	/// <summary>
	/// None of the code here assigns Max to a zombie.
	/// </summary>
	public enum ZombieType
	{
		Normal,
		MiddleBoss,
		Boss,
		Max,
	};
	
	// 이동 속도
	public float moveSpeed;

	// 획득하는 총 돈 정보
	public double TotalRewardEnzyme()
	{
		// Rebuilds the full reward amount from the stored value/exponent pair.
		return (BlSingleton<ExpMarkDataTable>.Instance.GetValue (rewardEnzymeValue, rewardEnzymeExponent));
	}
	
	// 실제 체력
	public double TotalHealth()
	{
		return (BlSingleton<ExpMarkDataTable>.Instance.GetValue (healthValue, healthExponent));
	}
}

// 한 웨이브가 생성하는 단위
public class ZombieWaveZombieGenerationInfoUnit
{
	public ZombieWaveZombieGenerationInfoUnit()
	{
		
	}
}
