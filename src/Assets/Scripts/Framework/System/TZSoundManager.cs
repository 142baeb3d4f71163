using UnityEngine;
using System.Collections.Generic;

public class TZSoundManager : BlSingleton<TZSoundManager>
{
	private struct AudioPlayChance
	{
		public int soundType;
		public int chance;
	}

	private struct AudioPlayMaxCount
	{
		public int soundType;
		public int MaxCount;
	}

	private List<AudioPlayChance> m_playChance = new List<AudioPlayChance>();
	private List<AudioPlayMaxCount> m_playMaxCount = new List<AudioPlayMaxCount>();

	private struct AudioSlot
	{
		public int soundType;
	}

	private const int MaxAudioSourceCount = 20;
	private AudioSlot[] m_audioSlots;
	
	public BlSoundManager Manager {
		get {
			return BlSoundManager.Instance;
		}
	}
	
	/// <summary>
	/// とりあえずコードを飛ばすためだけの関数
	/// </summary>
	public void EmptyFunc() {
	}
	
	//*** Awake ***
	private void Awake() {
		BlSoundManager.MaxAudioSourcesCount = MaxAudioSourceCount;
		m_audioSlots = new AudioSlot [MaxAudioSourceCount];

		AddPlayChanceOption(
			1,
			(int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SoundPlayChanceBeHit).value
		);

		AddPlayChanceOption(
			3,
			(int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SoundPlayChanceGrunt).value
		);
	}

	/// <summary>
	/// 最大数などを初期化
	/// </summary>
	public void InitAudiouCondition()
	{
		m_playChance.RemoveRange(0, m_playChance.Count);
		m_playMaxCount.RemoveRange(0, m_playMaxCount.Count);
	}

	/// <summary>
	/// 再生可能かどうか
	/// </summary>
	/// <returns></returns>
	private bool CheckPlayable(int type)
	{
		// 最大数チェック
		int max = m_playMaxCount.Count;
		for(int i = 0; i < max; i++)
		{
			if(type == m_playMaxCount[i].soundType)
			{
				if(GetPlayingAudioCount(type) >= m_playMaxCount[i].MaxCount)
				{
					return false;
				}
			}
		}

		// 再生確率に失敗したら再生を控える
		max = m_playChance.Count;
		for(int i = 0; i < max; i++)
		{
			if(type == m_playChance[i].soundType)
			{
				if(UnityEngine.Random.Range(0, 100) > m_playChance[i].chance)
				{
					return false;
				}
			}
		}

		// 上の条件で弾かれない場合はとりあえず再生OKかどうか判定
		if(GetPlayingAudioCount() >= MaxAudioSourceCount)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// サウンドの再生チャンスを追加
	/// </summary>
	public void AddPlayChanceOption(int soundType, int chance)
	{
		AudioPlayChance addOption;
		addOption.soundType = soundType;
		addOption.chance = chance;
		m_playChance.Add(addOption);
	}

	/// <summary>
	/// サウンドの同時再生数制限を追加
	/// </summary>
	public void AddPlayMaxCountOption(int soundType, int maxCount)
	{
		AudioPlayMaxCount addOption;
		addOption.soundType = soundType;
		addOption.MaxCount = maxCount;
		m_playMaxCount.Add(addOption);
	}

	/// <summary>
	/// 指定タイプの再生中のオーディオ数を取得
	/// </summary>
	private int GetPlayingAudioCount(int type)
	{
		int count = 0;
		for(int i = 0; i < MaxAudioSourceCount; i++)
		{
			if(m_audioSlots[i].soundType == type && BlSoundManager.Instance.IsPlaying(i))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// 再生中のオーディオ数を取得
	/// </summary>
	/// <returns></returns>
	private int GetPlayingAudioCount()
	{
		int count = 0;
		for(int i = 0; i < MaxAudioSourceCount; i++)
		{
			if(BlSoundManager.Instance.IsPlaying(i))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// 非再生中のオーディオスロットを取得（無かったら-1を返す）
	/// </summary>
	private int GetNotPlayingAudioSlot()
	{
		for(int i = 0; i < MaxAudioSourceCount; i++)
		{
			if(!BlSoundManager.Instance.IsPlaying(i))
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// 音声ファイルを再生
	/// </summary>
	/// <param name="soundSpecify">SE/BGM</param>
	/// <param name="soundType">音のタイプ</param>
	/// <param name="clipFileName">音声ファイル名</param>
	/// <param name="bLoop">true:法音, false;１回再生</param>
	/// <returns>下限値:0 失敗時:-1</returns>
	public int Play(BlAudioSource.Type soundSpecify, int soundType, string clipFileName, bool bLoop)
	{
		BattleSoundFileNameList_Add(clipFileName);

		if(!CheckPlayable(soundType)) {
			return -1;	// 再生不可能
		}
		int secondIndex = GetNotPlayingAudioSlot();
		if(secondIndex == -1) {
			return -1;	// 再生不可能
		}

		BlSoundManager.Instance.Play(secondIndex, soundSpecify, clipFileName, bLoop);
		BlSoundManager.Instance.SetVolume(clipFileName, battleSoundVolume);
		m_audioSlots[secondIndex].soundType = soundType;
		return secondIndex;
	}
	
	/// <summary>
	/// 指定時間の音声ファイルを再生
	/// </summary>
	/// <param name="soundSpecify">SE/BGM</param>
	/// <param name="soundType">音のタイプ</param>
	/// <param name="clipFileName">音声ファイル名</param>
	/// <param name="bLoop">true:法音, false;１回再生</param>
	/// <returns>下限値:0 失敗時:-1</returns>
	public int PlayAtTime(BlAudioSource.Type soundSpecify, int soundType, string clipFileName, float timePoint, bool bLoop)
	{
		BattleSoundFileNameList_Add(clipFileName);

		if(!CheckPlayable(soundType)) {
			return -1;	// 再生不可能
		}
		int secondIndex = GetNotPlayingAudioSlot();
		if(secondIndex == -1) {
			return -1;	// 再生不可能
		}
		
		BlSoundManager.Instance.PlayAtTime(secondIndex, soundSpecify, clipFileName, timePoint, bLoop);
		BlSoundManager.Instance.SetVolume(clipFileName, battleSoundVolume);
		m_audioSlots[secondIndex].soundType = soundType;
		return secondIndex;
	}
	
	/// <summary>
	/// 指定時間後再生する音声ファイルを登録
	/// </summary>
	/// <param name="soundSpecify">SE/BGM</param>
	/// <param name="soundType">音のタイプ</param>
	/// <param name="clipFileName">音声ファイル名</param>
	/// <param name="bLoop">true:法音, false;１回再生</param>
	/// <returns>下限値:0 失敗時:-1</returns>
	public int PlayDelay(BlAudioSource.Type soundSpecify, int soundType, string clipFileName, float delay, bool bLoop)
	{
		BattleSoundFileNameList_Add(clipFileName);

		if(!CheckPlayable(soundType)) {
			return -1;	// 再生不可能
		}
		int secondIndex = GetNotPlayingAudioSlot();
		if(secondIndex == -1) {
			return -1;	// 再生不可能
		}

		BlSoundManager.Instance.PlayDelay(secondIndex, soundSpecify, clipFileName, delay, bLoop);
		BlSoundManager.Instance.SetVolume(clipFileName, battleSoundVolume);
		m_audioSlots[secondIndex].soundType = soundType;
		return secondIndex;
	}




	void BattleSound_SetVolume(float volume){
		battleSoundVolume = volume;

		BattleSound_CurrentVolumeApply();
	}
	List <string> battleSoundFileNameList = new List <string>();
	float battleSoundVolume = 1.0f;

	public void BattleSound_CurrentVolumeApply(){
		int count = battleSoundFileNameList.Count;
		
		for (int i = 0; i < count; ++i) {
			BlSoundManager.Instance.SetVolume(battleSoundFileNameList[i], battleSoundVolume);
		}
	}

	void BattleSoundFileNameList_Add(string soundFileName){
		if (!battleSoundFileNameList.Contains (soundFileName)) {
			battleSoundFileNameList.Add(soundFileName);
		}
	}

	void Update() {
		if (!BlSingleton<UILayerController>.Instance.IsLayerOpened) {
			if (battleSoundVolume < 1.0f) {
				battleSoundVolume += 1.4f * Time.deltaTime;

				if (battleSoundVolume > 1.0f) {
					battleSoundVolume = 1.0f;
				}

				BattleSound_SetVolume(battleSoundVolume);
			}
		}
		else {
			if (battleSoundVolume > 0.3f) {
				battleSoundVolume -= 1.4f * Time.deltaTime;

				if (battleSoundVolume < 0.3f) {
					battleSoundVolume = 0.3f;
				}

				BattleSound_SetVolume(battleSoundVolume);
			}
		}
	}
}
