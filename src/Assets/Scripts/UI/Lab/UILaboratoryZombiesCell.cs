/*
 * Builds the ability text for the zombie research lab cell in the same layout as the gun research
 * cell. Here each number is a value plus an exponent, turned into text by
 * ExpMarkDataTable.ValueToStringWithExponent instead of fixed decimal formatting.
 */
using UnityEngine;

public class UILaboratoryZombiesCell : UILaboratoryCell
{
	#region protected member function

	protected override GNBDataTableLab.Type LaboratoryType ()
	{
		return GNBDataTableLab.Type.ZombieResearch;
	}

	protected override string LabCellName ()
	{
		return "lab002";
	}

	protected override string AbilityValue ()
	{
		m_strBuilder.Length = 0;
		
		double value = 0f;
		int exponent = 0;
		
		// Value and exponent stay 0 at level 0, so the bonus shows the converted form of 0.
		if ( m_level > 0 )
		{
			value		= BlSingleton<GNBDataManager>.Instance.labData[ (int)LaboratoryType() ].data.value;
			exponent	= ( int )BlSingleton<GNBDataManager>.Instance.labData[ (int)LaboratoryType() ].data.valueExponent;
		}

		m_strBuilder.AppendFormat ( "Lv. <color=#15D0FFff>{0:0}</color>\n" , m_level );

		m_strBuilder.AppendFormat ( BlSingleton<StringDataTable>.Instance.Get ( "lab009" ), string.Format ( "<color=#ffA000>+{0}</color>" , BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent ( value , exponent ) ) );
		
		m_strBuilder.AppendLine();

		// The next level's value is appended only below max level, again as a value and exponent
		// pair.
		if ( BlSingleton<GNBDataManager>.Instance.labData[ (int)LaboratoryType() ].IsMaxLevel( m_level ) == false )
		{
			value		= BlSingleton<GNBDataManager>.Instance.labData[ (int)LaboratoryType() ].nextData.value;
			exponent	= ( int )BlSingleton<GNBDataManager>.Instance.labData[ (int)LaboratoryType() ].nextData.valueExponent;

			m_strBuilder.AppendFormat ( "{0} <color=#C6F50Dff>{1}%</color>" , BlSingleton<StringDataTable>.Instance.Get ( "lab014" ) , BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent ( value , exponent ) );
		}
		
		return m_strBuilder.ToString();
	}

	#endregion
}
