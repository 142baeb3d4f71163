/*
 * Each test plays as a new guest into the battle scene, then drives the menus with "press
 * Class.Method" commands and reads save fields and screen text. The persistence tests quit and
 * boot again on the same data folder through the local Restart. AwayFor fakes time away by moving
 * the saved last play time back between a pause and a resume.
 */
using System;
using System.Linq;
using Parse;
using UnityEngine;
using UnityEngine.AndroidStandIns;
using Xunit;

// Trophies, settings, the cheat panel, the offline enzyme, notifications and the review prompt.
public class MenuExtrasJobTests
{
	/// <summary>
	/// Shorthand for the save singleton; the getter runs at each use, so it follows whichever boot
	/// is current.
	/// </summary>
	static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }

	[Fact]
	public void KillsAdvanceTheZombieTrophyAndClaimingItGivesItsCrystalsAndTheNextLevel()
	{
		Game.Play();
		// Thirty taps, 0.3 s apart, to kill some of the first wave.
		for (int i = 0; i < 30; i++) Game.Run("tap 320 480", "wait 0.3");
		var kills = BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics;
		Assert.True(kills.totalKillZombies > 0);
		Assert.Equal(kills.totalKillZombies, Save.gnb_trophy.itemValueArray[0].value);
		kills.SetKillZombies(100 - kills.totalKillZombies); // the rest of the goal's kills, as each kill records them
		int crystals = Save.resource.crystal.Get();
		// Claiming at the goal adds 5 crystals, records level 1 as rewarded and moves the trophy
		// to level 2, whose text asks for 300 kills.
		Game.Run("press GMBController.OnTrophyClicked", "wait 2", "press UITrophyCellData.OnRewardButtonClick");
		Assert.Equal(crystals + 5, Save.resource.crystal.Get());
		Assert.Equal(1, (int)Save.gnb_trophy.rewardedLevelArray[0]);
		Assert.Equal(2, (int)Save.gnb_trophy.levelArray[0]);
		Assert.Contains("Kill 300 zombies.", Program.Show());
	}

	[Fact]
	public void ATrophyBelowItsGoalGivesNothing()
	{
		Game.Play();
		Game.Run("press GMBController.OnTrophyClicked", "wait 2", "press UITrophyCellData.OnRewardButtonClick");
		// A new guest has no crystals, so 0 shows the claim gave none, and the trophy stays on
		// level 1.
		Assert.Equal(0, Save.resource.crystal.Get());
		Assert.Equal(1, (int)Save.gnb_trophy.levelArray[0]);
		Assert.Equal(0, (int)Save.gnb_trophy.rewardedLevelArray[0]);
	}

	[Fact]
	public void SettingsToggleAndKeepSoundMusicAndPushLogInToFacebookShowVersionAndTurnPages()
	{
		string data = Game.Play();
		Game.Run("press GMBController.OnSettingClicked", "wait 2", "press UISettingContext.OnSoundOnOffButtonClicked",
			"press UISettingContext.OnMusicOnOffButtonClicked", "press UISettingContext.OnPushOnOffButtonClicked");
		// With push turned off, the installation no longer holds the Push channel it has from the
		// start (see the pause test).
		Assert.DoesNotContain("Push", ParseInstallation.CurrentInstallation.Channels);
		Game.Run("press UISettingContext.OnFacebookLogInButtonClicked", "wait 1");
		Assert.True(BlSingleton<TZFacebookManager>.Instance.IsLoggedIn());
		string screen = Program.Show();
		Assert.Contains("Version: 1.0.5 (p1) / User ID: " + Save.systemInfo.cloudUserID, screen);
		Assert.Contains("Setting/Button0: Sound Off", screen);
		Game.Run("press UISettingLayer.OnGuideClicked", "wait 2");
		screen = Program.Show();
		Assert.Contains("m_titleText: Guide", screen);
		Assert.Contains("GuideObject/Text19: Share your statistics on Facebook.", screen);
		Game.Run("press UIGuideObject.OnSupportButtonClicked");
		Assert.StartsWith("mailto:support@tapgame.example", Application.openedURLs.Last());
		// Each page opens after the current context is closed; the later closes step back through
		// the opened pages, from Facebook to Statistics.
		foreach (string page in new[] { "Langauge", "Stastics", "Facebook" })
			Game.Run("press UISettingLayer.OnCloseButtonClickedAtContext", "wait 2", "press UISettingLayer.On" + page + "Clicked", "wait 2");
		screen = Program.Show();
		Assert.Contains("m_titleText: Facebook", screen);
		Assert.Contains("Figures/Figure0/Text0: Tier", screen);
		Game.Run("press UISettingLayer.OnCloseButtonClickedAtContext", "wait 2");
		Assert.Contains("m_titleText: Statistics", Program.Show());
		Game.Run("press UISettingLayer.OnCloseButtonClickedAtContext", "wait 2", "press UISettingContext.OnFacebookLogInButtonClicked");
		Assert.False(BlSingleton<TZFacebookManager>.Instance.IsLoggedIn());
		// Quitting and starting again on the same folder shows that all three switches were saved
		// as off.
		Game.Run("quit");
		Restart(data);
		Assert.False(Save.gnb_setting.soundPlay);
		Assert.False(Save.gnb_setting.musicPlay);
		Assert.False(Save.gnb_setting.pushState);
	}

	[Fact]
	public void TheCheatPanelMovesTheWaveAndTheTierAndShowsTheStatistics()
	{
		Game.Play();
		Game.Run("press GMBController.OnSettingClicked", "wait 2", "press UISettingLayer.OnCheatClicked", "wait 2",
			"press UICheatWave.OnIncreaseWave", "press UICheatWave.OnIncreaseWave", "press UICheatWave.OnMoveWave", "wait 1");
		// From wave 1, two increases and a move land on wave 4.
		Assert.Equal(4, (int)Save.stage.currentWave);
		Assert.Contains("Accumulate / ", Program.Show());
		// Each value stands on its label's line.
		var statistics = UnityEngine.Object.FindObjectOfType<UICheatStatistics>();
		// The label lines and both value columns must have the same line count, so each value
		// stands beside its label.
		int labels = statistics.m_entryText.text.Split('\n').Length;
		Assert.Equal(labels, statistics.m_currentText.text.Split('\n').Length);
		Assert.Equal(labels, statistics.m_accumulateText.text.Split('\n').Length);
	}

	// The stage tables run past tier 10: the cheat panel's +10 and +300 jumps from tier 1 land on the last wave of tier
	// 11 and 301, whose next waves are tiers 12 and 302, and play goes on there; killing tier 10's boss opens tier 11.
	[Fact]
	public void TheCheatTierJumpsAndTierTensBossLeadPastTheTenthTier()
	{
		Game.Play();
		// (the guides past tier 1 are done: each would close the panel and hold every other action)
		for (var guide = TutorialIdentifier.GuideBattle_AmySkill; guide <= TutorialIdentifier.Guide_Battle_Boss_Retry_Fail; guide++)
			BlSingleton<TutorialManager>.Instance.SetState(guide, TutorialItem.State.Finished);
		foreach (int presses in new[] { 0, 29 })
		{
			// Each round starts from tier 1, so both jumps are measured from the same place.
			Save.stage.currentTier = 1;
			Game.Run("press GMBController.OnSettingClicked", "wait 2", "press UISettingLayer.OnCheatClicked", "wait 2");
			for (int i = 0; i < presses; i++) Game.Run("press UICheatStage.OnIncreaseTier");
			Game.Run("press UICheatStage.OnMoveTier", "wait 1", "press GMBController.OnSettingClicked", "wait 1");
			// Worked: 0 presses give tier 12, and 29 presses give 12 + 290 = 302.
			int tier = 12 + presses * 10;
			Assert.Equal(tier, (int)Save.stage.currentTier);
			Assert.Equal(1, (int)Save.stage.currentWave);
			for (int i = 0; i < 20 && UnityEngine.Object.FindObjectsOfType<ZombieController>().Length == 0; i++) Game.Run("wait 0.5");
			var zombies = UnityEngine.Object.FindObjectsOfType<ZombieController>();
			Assert.NotEmpty(zombies);
			// Each zombie's graphic must be one listed in the reached tier's stage record.
			Assert.All(zombies, z => Assert.Contains(z.attribute.zombieGraphicIdentifier, BlSingleton<ZombieDataTableStage>.Instance.Get(tier).AllZombieGraphicIdentifiers()));
		}

		Save.stage.currentTier = 10;
		Save.stage.currentWave = 9;
		// Weapon level 60 in slot 1, reloaded into the data manager, is the same raise the battle
		// tests use so that the taps can kill the boss.
		Save.gnb_heroes.gnb_heroes_weaponLevel[1] = 60;
		BlSingleton<GNBDataManager>.Instance.ReLoadAllData();
		// From wave 9 the next wave is 10, the boss wave; taps on the nearest zombie go on, up to
		// 200 of them, until the tier changes.
		Game.Run("press ScenePlayManager.PrepareNextWave true");
		for (int i = 0; i < 200 && Save.stage.currentTier == 10; i++) Game.ShootNearest();
		Assert.Equal(11, (int)Save.stage.currentTier);
	}

	[Fact]
	public void ACheatWavePastTheTenthMovesOnToTheNextTier()
	{
		Game.Play();
		Save.stage.currentWave = 9;
		Game.Run("press GMBController.OnSettingClicked", "wait 2", "press UISettingLayer.OnCheatClicked", "wait 2",
			"press UICheatWave.OnIncreaseWave", "press UICheatWave.OnIncreaseWave", "press UICheatWave.OnMoveWave", "wait 1");
		// Two increases and a move advance three waves, as in the cheat panel test: 9 + 3 = 12
		// passes the tenth wave, giving tier 2, wave 2.
		Assert.Equal(2, (int)Save.stage.currentTier);
		Assert.Equal(2, (int)Save.stage.currentWave);
	}

	// Pauses, sets the saved last play time back by the given minutes, resumes; returns the offline widget, if any.
	static UIOfflineEnzyme AwayFor(double minutes)
	{
		Game.Run("pause");
		// While paused, the saved last play time is set the given minutes before the host's clock;
		// the 2 s after resume give the widget time to open.
		Save.systemInfo.lastPlayTime = EngineHost.UtcNow.AddMinutes(-minutes);
		Game.Run("resume", "wait 2");
		return UnityEngine.Object.FindObjectOfType<UIOfflineEnzyme>();
	}

	[Fact]
	public void ResumingAfterTimeAwayOffersTheOfflineEnzymeAndATapCollectsIt()
	{
		Game.Play();
		UIOfflineEnzyme widget = AwayFor(180);
		Assert.NotNull(widget);
		// The widget's amount matches the controller's result for 180 minutes, to 6 places.
		Assert.Equal(OfflineController.GetOfflineEznyme(180), widget.Enzyme, 6);
		double before = (double)Save.resource.enzyme;
		Game.Run("press UIOfflineEnzyme.GetEnzymeClick", "wait 6");
		// After the press and 6 s, the saved enzyme has grown by the widget's amount, to 3 places.
		Assert.Equal(before + widget.Enzyme, (double)Save.resource.enzyme, 3);
	}

	[Fact]
	public void TheOfflineRewardIsCappedAtItsMaximumAndNeedsTheMinimumTime()
	{
		Game.Play();
		// Five minutes is too short, so no widget opens; three days, 4320 minutes, pays the same
		// as 720 minutes, the cap.
		Assert.Null(AwayFor(5));
		Assert.Equal(OfflineController.GetOfflineEznyme(720), AwayFor(3 * 24 * 60).Enzyme, 6);
	}

	[Fact]
	public void PauseSchedulesTheTablesNotificationsResumeClearsThemAndPushIsSubscribed()
	{
		Game.Play();
		Assert.Contains("Push", ParseInstallation.CurrentInstallation.Channels);
		Game.Run("pause");
		// Pausing schedules ten notifications; the one with id 3 fires 24 h after the host's
		// clock, within a minute either way.
		Assert.Equal(10, NotificationActivity.Scheduled.Count);
		var daily = NotificationActivity.Scheduled.Single(n => n.id == 3);
		Assert.InRange(daily.fireTimeMillis - new DateTimeOffset(EngineHost.UtcNow.AddHours(24)).ToUnixTimeMilliseconds(), -60000, 60000);
		Assert.Equal("Zap Zombies", daily.title);
		Game.Run("resume");
		Assert.Empty(NotificationActivity.Scheduled);
	}

	[Fact]
	public void UnlockingLarryAsksForAReviewWhoseButtonOpensTheStore()
	{
		Game.Play();
		// Opening hero slot 5 unlocks Larry; a second later the review popup is up.
		Save.gnb_heroes.gnb_heroes_opened[5] = true;
		Game.Run("wait 1");
		Assert.True(Save.estimate.bShowLarryReview);
		// The right button opens the store page and marks the review as done.
		Game.Run("press Canvas/UITwoButtonPopup(Clone)/m_rightButton");
		Assert.Equal("http://reviews.example/storelink.html", Application.openedURLs.Last());
		Assert.True(Save.estimate.isReviewed);
		// The login popup's listener stayed with the login popup (a clone of the same prefab).
		Assert.False(Facebook.Unity.FB.IsLoggedIn);
	}

	[Fact]
	public void ADeclinedReviewStaysAwayForThirtyDays()
	{
		string data = Game.Play();
		Save.gnb_heroes.gnb_heroes_opened[5] = true;
		// The left button declines; quitting ends the run, so the next start reads the saved
		// decline.
		Game.Run("wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton", "quit");
		Restart(data);
		Assert.Equal("ScenePlay", Application.loadedLevelName);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<TZReviewLeadController>());
		// Moving the last seen time back 31 days, past the thirty-day wait, brings the review
		// prompt back on the next start.
		Save.estimate.lastSeenReview = DateTime.Now.AddDays(-31);
		Game.Run("quit");
		Restart(data);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<TZReviewLeadController>());
	}

	// A later start on the same data folder, into the battle scene.
	static void Restart(string data)
	{
		// Unlike Game.Restart, only Program.Boot runs here: the static callbacks, the random seed
		// and the object manager flag stay as the previous run left them.
		Program.Boot(data, Program.ShippedData());
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton");
		for (int i = 0; i < 30 && Application.loadedLevelName != "ScenePlay"; i++) Game.Run("wait 1");
	}
}
