/*
 * Shows a three-column debug table of play statistics: a fixed label column, a column of current
 * values and a column of accumulated totals. OnStart fills all three texts. The first Update then
 * sets this cell's height to the tallest of the three texts, tells the parent scroll layer to
 * recompute its size and marks the cell initialized; after that, each OnEnable refills the texts.
 * All three fill methods share one StringBuilder, each clearing it first and assigning its string
 * before returning. Each column has a header line and 28 value lines, so line n of every text
 * belongs to the same entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

public class UICheatStatistics : UICheatCell
{
	public Text m_entryText;
	public Text m_currentText;
	public Text m_accumulateText;
	
	/// <summary>
	/// Set only by the first Update's sizing pass, not by OnStart; until then OnEnable skips
	/// refilling.
	/// </summary>
	private bool m_bInitialize = false;
	/// <summary>
	/// Reused by all three fill methods so no new builder is made per refresh. Each method resets
	/// Length to 0 before building.
	/// </summary>
	private StringBuilder m_strBuilder = new StringBuilder();
		
	/// <summary>
	/// Fills all three columns once; the cell height is set afterwards, in the first Update.
	/// </summary>
	protected override void OnStart()
	{
		RefreshEntryText();
		
		RefreshCurrencyValueText();
		RefreshAccumulateText();
    }
	
	/// <summary>
	/// Refills the values each time the cell is re-enabled but does not resize it; the height set
	/// in Update stays as first measured.
	/// </summary>
	void OnEnable ()
	{
		if( m_bInitialize == true )
		{
			RefreshEntryText();
			RefreshCurrencyValueText();
			RefreshAccumulateText();
		}
	}
	
	void Update()
	{
		// Runs on the first Update only. The cell height becomes the largest sizeDelta.y among the
		// three texts as they stand on that frame; for example, heights 600, 580 and 610 give 610.
		if( m_bInitialize == false )
		{
			float height = m_entryText.rectTransform.sizeDelta.y;			
			height = Mathf.Max( height, m_currentText.rectTransform.sizeDelta.y );
			height = Mathf.Max( height, m_accumulateText.rectTransform.sizeDelta.y );
		
			Vector2 sizeDelta = rectTransform.sizeDelta;
			sizeDelta.y = height;
			rectTransform.sizeDelta = sizeDelta;
			
			// Once this cell's new height is set, the scroll layer found among the parents is told
			// to recompute its size.
			UIScrollLayer scrollLayer = GetComponentInParent<UIScrollLayer>();
			scrollLayer.RefreshLayerSize();		
			m_bInitialize = true;
		}
	}
	
	private void RefreshEntryText()
	{
		// Label column: a header plus 28 lines, in the same order the two value methods write
		// their lines. Adding or moving a label needs the same change in both of them.
		m_strBuilder.Length = 0;
		m_strBuilder.Append( "<color=#0080FFff>Entry</color>\n" );
		m_strBuilder.Append( "Play Time (Inlcude Offline)\n" );
		m_strBuilder.Append( "Tapping State Play Time\n" );
		m_strBuilder.Append( "Idle State Play Time\n" );
		m_strBuilder.Append( "Offline Time\n" );
		m_strBuilder.Append( "Total Acquired Enzyme\n" );
		m_strBuilder.Append( "Total Acquired Gold\n" );
		m_strBuilder.Append( "Acquired Auto Generated Gold\n" );
		m_strBuilder.Append( "Acquired Tapping Gold\n" );
		m_strBuilder.Append( "Enzyme Used in Jason Weapon Up\n" );
		m_strBuilder.Append( "Enzyme Used in Jason Skill Up\n" );
		m_strBuilder.Append( "Enzyme Used in Amy Weapon Up\n" );
		m_strBuilder.Append( "Enzyme Used in Amy Skill Up\n" );
		m_strBuilder.Append( "Enzyme Used in Kurt Weapon Up\n" );
		m_strBuilder.Append( "Enzyme Used in Kurt Skill Up\n" );
		m_strBuilder.Append( "Enzyme Used in Ed Weapon Up\n" );
		m_strBuilder.Append( "Enzyme Used in Ed Skill Up\n" );
		m_strBuilder.Append( "Enzyme Used in Larry Weapon Up\n" );
		m_strBuilder.Append( "Enzyme Used in Larry Skill Up\n" );
		m_strBuilder.Append( "Gold Used in Zombology\n" );
		m_strBuilder.Append( "Gold Used in Markmanship\n" );
		m_strBuilder.Append( "Gold Used in Weapon Lab\n" );
		m_strBuilder.Append( "Gold Used in Enzyme Lab\n" );
		m_strBuilder.Append( "Enzyme Used in Mine Level Up\n" );
		m_strBuilder.Append( "Mine Level\n" );
		m_strBuilder.Append( "Acquired Enzyme By Drone\n" );
		m_strBuilder.Append( "Acquired Gold By Drone\n" );
		m_strBuilder.Append( "Acquired Enzyme By Item Shop\n" );
		m_strBuilder.Append( "Acquired Gold By Item Shop\n" );
		m_entryText.text = m_strBuilder.ToString();
	}
	
	private void RefreshCurrencyValueText()
	{
		// Rows with nothing to show in this column are written as empty lines, so the values after
		// them stay aligned with their labels.
		m_strBuilder.Length = 0;
		m_strBuilder.Append( "<color=#0080FFff>Current</color>\n" );
		
		StatisticsDataManager dataManager = StatisticsDataManager.Instance;
		// The four time rows have no current value, so four empty lines follow the header.
		m_strBuilder.AppendLine();
		
		m_strBuilder.AppendLine();
		
		m_strBuilder.AppendLine();
		
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.battleSceneStatistics.currentAcquiredEnzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.factoryStatistics.currentGainedGold ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.AppendLine();
		
		m_strBuilder.AppendLine();
		
		// Hero slots 0 to 4 each give a weapon line then a skill line, in the order of the ten
		// hero labels; each line reads that slot's enzyme field.
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedWeaponCurrency[ 0 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedSkillCurrency[ 0 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedWeaponCurrency[ 1 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedSkillCurrency[ 1 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedWeaponCurrency[ 2 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedSkillCurrency[ 2 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedWeaponCurrency[ 3 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedSkillCurrency[ 3 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedWeaponCurrency[ 4 ].enzyme ) );
		m_strBuilder.AppendLine();		
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedSkillCurrency[ 4 ].enzyme ) );
		m_strBuilder.AppendLine();		
	
		// Lab slots 0 to 3 fill the four lab gold rows in label order, reading the gold field.
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedLabCurrency[ 0 ].gold ) );
		m_strBuilder.AppendLine();		
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedLabCurrency[ 1 ].gold ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedLabCurrency[ 2 ].gold ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedLabCurrency[ 3 ].gold ) );
		m_strBuilder.AppendLine();
		
	
		// Mine upgrade enzyme and mine level come next, then drone drops and item shop gains, each
		// pair an enzyme line followed by a gold line.
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentUsedMineLevelupCurrency ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentMineLevel ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.npcInfoStatistics.currentDroppedNPCEnzyme ) );
		m_strBuilder.AppendLine();		
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.npcInfoStatistics.currentDroppedNPCGold ) );
		m_strBuilder.AppendLine();	
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentAcquiredItemEnzyme ) );
		m_strBuilder.AppendLine();		
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.currentAcquiredItemGold ) );
		m_strBuilder.AppendLine();
		
		m_currentText.text = m_strBuilder.ToString();
	}
	
	private void RefreshAccumulateText()
	{
		// Uses the same 28-line layout as the current column, but here every row is filled except
		// the two gold-source rows.
		m_strBuilder.Length = 0;
		m_strBuilder.Append( "<color=#0080FFff>Accumulate</color>\n" );
		
		StatisticsDataManager dataManager = StatisticsDataManager.Instance;
		// The first time row is play time plus offline time, so it already includes the offline
		// row written below it.
		double playTime = dataManager.userInfoStatistics.totalPlayTime + dataManager.userInfoStatistics.totalOfflineTime;
		PrintTimeString( m_strBuilder, playTime );				
		m_strBuilder.AppendLine();		
		
		PrintTimeString( m_strBuilder, dataManager.userInfoStatistics.totalTapPlayTime );						
		m_strBuilder.AppendLine();		
		
		PrintTimeString( m_strBuilder, dataManager.userInfoStatistics.totalIdlePlayTime );						
		m_strBuilder.AppendLine();		
		
		PrintTimeString( m_strBuilder, dataManager.userInfoStatistics.totalOfflineTime );						
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.battleSceneStatistics.totalAcquiredEnzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.factoryStatistics.totalGainedGold ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.AppendLine();
		
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedWeaponCurrency[ 0 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedSkillCurrency[ 0 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedWeaponCurrency[ 1 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedSkillCurrency[ 1 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedWeaponCurrency[ 2 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedSkillCurrency[ 2 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedWeaponCurrency[ 3 ].enzyme ) );
		m_strBuilder.AppendLine();           
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedSkillCurrency[ 3 ].enzyme ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedWeaponCurrency[ 4 ].enzyme ) );
		m_strBuilder.AppendLine();	
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedSkillCurrency[ 4 ].enzyme ) );
		m_strBuilder.AppendLine();
	
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedLabCurrency[ 0 ].gold ) );
		m_strBuilder.AppendLine();		
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedLabCurrency[ 1 ].gold ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedLabCurrency[ 2 ].gold ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedLabCurrency[ 3 ].gold ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalUsedMineLevelupCurrency ) );
		m_strBuilder.AppendLine();
		
		// Mine level is appended with StringBuilder's default number formatting rather than
		// through ValueToStringWithExponent.
		m_strBuilder.Append( dataManager.analyticsData.totalMineLevel );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.npcInfoStatistics.totalDroppedNPCEnzyme ) );
		m_strBuilder.AppendLine();		
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.npcInfoStatistics.totalDroppedNPCGold ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalAcquiredItemEnzyme ) );
		m_strBuilder.AppendLine();		
		
		m_strBuilder.Append( ExpMarkDataTable.Instance.ValueToStringWithExponent( dataManager.analyticsData.totalAcquiredItemGold ) );
		m_strBuilder.AppendLine();
		
		m_accumulateText.text = m_strBuilder.ToString();
	}
	
	/// <summary>
	/// Writes a duration in seconds as hours:minutes:seconds, with each whole day counted as 24
	/// hours so times over a day don't wrap. For example, 90061 seconds is 1 day, 1 h, 1 min and 1
	/// s, and prints as 25:01:01.
	/// </summary>
	private void PrintTimeString( StringBuilder strBuilder, double time )
	{
		TimeSpan ts = TimeSpan.FromSeconds( time );
		double totalHour = ( double )ts.Hours + ts.Days * 24;
		
		// The "00" format pads to at least two digits but doesn't cut longer values, so 100 hours
		// prints as 100. Fractional seconds are dropped because only the integer Seconds part is
		// written.
		strBuilder.AppendFormat( "{0:00}", totalHour );
		strBuilder.Append( ":" );
		strBuilder.AppendFormat( "{0:00}", ts.Minutes );
		strBuilder.Append( ":" );
		strBuilder.AppendFormat( "{0:00}", ts.Seconds );
	}
}
