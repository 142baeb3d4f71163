using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//
// 화면 상단의 웨이브 정보 ("ZombieWaveInfo")
// - 스테이지 정보: 티어와 웨이브
// - 체력바: 보스 웨이브에서 보스의 남은 체력 (ZombieManager 가 좀비마다 이벤트 핸들러를 붙여준다)
// - 자식: BossRetryButton, BossFleeButton
//
public class ZombieHealthBarController : MonoBehaviour
{
	public ImageSlider	healthBar;			// 보스 체력바
	public Text			textStageInfo;		// 티어
	public Text			textWaveInfo;		// 웨이브 (현재 / 최대)
	public Transform	stageInfoObject;	// 스테이지 변경 연출 대상

	private RectTransform		m_rectTransform;
	private ZombieController	m_bossZombie;
	private bool				m_stageInfoAnimation = false;

	const float stageInfoAnimationTime = 0.25f;

	public float	bossTimeLimit = ZombieBossController.totalTime;	// 보스 제한 시간: 넘기면 보스가 도망간다
	private float	m_bossPlayTime = 0.0f;

	public RectTransform rectTransform
	{
		get
		{
			if (m_rectTransform == null)
			{	m_rectTransform = GetComponent<RectTransform>();	}
			return m_rectTransform;
		}
	}

	// 스테이지 변경 연출 중
	public bool stageInfoAnimation
	{ get { return m_stageInfoAnimation; } }

	// 웨이브가 준비될 때마다 (ZombieWaveManagerController.Prepare)
	public void Initialize()
	{
		m_bossZombie = null;
		m_bossPlayTime = 0.0f;
		rectTransform.FindChild("BossRetryButton").gameObject.SetActive(BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.Flee);

		healthBar.Value = 1.0f;
		healthBar.gameObject.SetActive(TZSceneHelper.Scene().ZombieManager_Get().waveManager.bossWave);

		UpdateStageInfo((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
	}

	// 보스 웨이브: 제한 시간 안에 잡지 못하면 보스가 도망가고, 일반 웨이브를 돌며 재도전 버튼을 기다린다
	void Update()
	{
		GameSaveDataStage stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		ScenePlayManager scene = TZSceneHelper.Scene();
		if (scene == null || stage.bossState != GameSaveDataStage.BossState.Normal || ZombieDataTableStageRecordWaveInfo.GetWaveType((int)stage.currentWave) != ZombieDataTableStageRecordWaveInfo.WaveType.Boss)
		{	return;	}
		if (BlSingleton<TutorialExtensionGuideBattle>.Instance.Valid() || scene.ZombieManager_Get().Cleared())
		{	return;	}

		m_bossPlayTime += Time.deltaTime;
		if (m_bossPlayTime >= bossTimeLimit)
		{
			stage.bossState = GameSaveDataStage.BossState.Flee;
			stage.bossFleeWave = (int)stage.currentWave;
			scene.PrepareNextWave(true);
		}
	}

	// BossRetryButton: 도망간 보스에게 다시 도전
	public void OnBossRetryButtonClick()
	{
		if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState != GameSaveDataStage.BossState.Flee)
		{	return;	}
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Battle_Select_RetryButton) == false)
		{	return;	}

		BlSingleton<GameSaveDataManager>.Instance.stage.bossState = GameSaveDataStage.BossState.RetryBossStage;
		TZSceneHelper.Scene().PrepareNextWave(true);
	}

	public void ZombieControllerEventHandler(ZombieController sender, ZombieController.Event zombieControllerEvent, object data)
	{
		if (sender.attribute.zombieType == ZombieAttribute.ZombieType.Normal)
		{	return;	}

		switch (zombieControllerEvent)
		{
			case ZombieController.Event.HealthChanged:
			{
				m_bossZombie = sender;

				// 이벤트는 체력이 깎이기 전에 온다: data = -데미지
				double health = sender.health + (double)data;
				if (health < 0)
				{	health = 0;	}

				healthBar.Value = (float)(health / sender.attribute.TotalHealth());
				break;
			}
			case ZombieController.Event.ReleaseMe:
			{
				if (m_bossZombie == sender)
				{
					m_bossZombie = null;
					healthBar.Value = 0.0f;
					healthBar.gameObject.SetActive(false);
				}
				break;
			}
		}
	}

	// 티어 정보 갱신 (현재 티어면 현재 웨이브, 지난 티어면 마지막 웨이브)
	public void UpdateStageInfo(int tierIdentifier)
	{
		GameSaveDataStage stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		int maxWave = BlSingleton<ZombieDataTableStage>.Instance.GetTierInfo(tierIdentifier).maxWaveIdentifier;
		int wave = (tierIdentifier == (int)stage.currentTier) ? (int)stage.currentWave : maxWave;

		textStageInfo.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, tierIdentifier.ToString());
		textWaveInfo.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, wave + " / " + maxWave);
	}

	// 스테이지 변경 연출: 정보가 접혔다가 새 티어로 다시 펼쳐진다
	public void StageInfoAnimation_Show()
	{
		if (m_stageInfoAnimation)
		{	return;	}

		StartCoroutine(StageInfoAnimation());
	}

	private IEnumerator StageInfoAnimation()
	{
		m_stageInfoAnimation = true;

		Transform target = stageInfoObject;
		Vector3 originScale = target.localScale;

		float time = 0.0f;
		while (time < stageInfoAnimationTime)
		{
			time += Time.deltaTime;
			target.localScale = new Vector3(originScale.x, originScale.y * Mathf.Max(0.0f, 1.0f - time / stageInfoAnimationTime), originScale.z);
			yield return null;
		}

		UpdateStageInfo((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);

		time = 0.0f;
		while (time < stageInfoAnimationTime)
		{
			time += Time.deltaTime;
			target.localScale = new Vector3(originScale.x, originScale.y * Mathf.Min(1.0f, time / stageInfoAnimationTime), originScale.z);
			yield return null;
		}

		target.localScale = originScale;
		m_stageInfoAnimation = false;
	}
}
