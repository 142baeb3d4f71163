#if UNITY_EDITOR || UNITY_ANDROID
using UnityEngine;
using UnityEngine.UI;

public class UICheatStage : MonoBehaviour 
{
	public Text stageText; 
	private int stage = 10;
	
	public void OnIncreaseTier()
	{
		stage += 10;
		
		if( stage > 300 )
			stage = 10;
		
		stageText.text = stage.ToString();
	}
	
	public void OnMoveTier()
	{		
		GameSaveDataStage stageInfo = GameSaveDataManager.Instance.stage;		
		stageInfo.currentTier += stage;
		GameSaveDataManager.Instance.stage.currentWave = 10;
		GameSaveDataManager.Instance.stage.bossState = GameSaveDataStage.BossState.Normal;
		TZSceneHelper.Scene().PrepareNextWave( true );		
	}
}
#endif // UNITY_EDITOR || UNITY_ANDROID
