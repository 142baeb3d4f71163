#if UNITY_EDITOR || UNITY_ANDROID
using UnityEngine;
using UnityEngine.UI;

public class UICheatWave : MonoBehaviour 
{
	public Text waveText; 
	private int wave = 1;
	
	public void OnIncreaseWave()
	{
		wave ++;
		
		if( wave > 10 )
			wave = 1;
		
		waveText.text = wave.ToString();
	}
	
	public void OnMoveWave()
	{
		int tier = ( int )GameSaveDataManager.Instance.stage.currentTier;
		int wave = ( int )GameSaveDataManager.Instance.stage.currentWave;
		
		wave += this. wave - 1;
		
		if( wave > 10 )
		{
			tier += wave / 10;
			wave = wave % 10;
		}
		
		GameSaveDataManager.Instance.stage.currentTier = tier;
		GameSaveDataManager.Instance.stage.currentWave = wave;
		GameSaveDataManager.Instance.stage.bossState = GameSaveDataStage.BossState.Normal;
		TZSceneHelper.Scene().PrepareNextWave( true );		
	}
}
#endif // UNITY_EDITOR || UNITY_ANDROID
