/*
 * Builds the ability text for the gun research lab cell: a level line, the current bonus, and,
 * below max level, the next level's value as a percentage. For each number, IsContainPointValue
 * decides whether it gets two decimals or none.
 */
using UnityEngine;

public class UILaboratoryWeaponsCell : UILaboratoryCell
{
	#region protected member function

	protected override GNBDataTableLab.Type LaboratoryType ()
	{
		return GNBDataTableLab.Type.GunResearch;
	}

	protected override string LabCellName ()
	{
		return "lab004";
	}

	protected override string AbilityValue ()
	{
		// m_strBuilder is shared, so it is emptied before each build.
		m_strBuilder.Length = 0;

		double value = 0f;
		
		// At level 0 the table is not read, so the bonus shows as +0.
		if ( m_level > 0 )
			value = BlSingleton<GNBDataManager>.Instance.labData[ (int)LaboratoryType() ].data.value;
		
		m_strBuilder.AppendFormat ( "Lv. <color=#15D0FFff>{0:0}</color>\n" , m_level );

		if ( IsContainPointValue ( ref value ) )
			m_strBuilder.AppendFormat ( BlSingleton<StringDataTable>.Instance.Get ( "lab011" ) , string.Format ( "<color=#ffA000>+{0:0.00}</color>" , value ) );
		else
			m_strBuilder.AppendFormat ( BlSingleton<StringDataTable>.Instance.Get ( "lab011" ) , string.Format ( "<color=#ffA000>+{0:0}</color>" , value ) );

		m_strBuilder.AppendLine();
		
		
		// At max level the next-value line is left out.
		if ( BlSingleton<GNBDataManager>.Instance.labData[ (int)LaboratoryType() ].IsMaxLevel( m_level ) == false )
		{
			value = BlSingleton<GNBDataManager>.Instance.labData[ (int)LaboratoryType() ].nextData.value;

			if ( IsContainPointValue ( ref value ) )
				m_strBuilder.AppendFormat ( "{0} <color=#C6F50Dff>{1:0.00}%</color>" , BlSingleton<StringDataTable>.Instance.Get ( "lab014" ) , value );
			else
				m_strBuilder.AppendFormat ( "{0} <color=#C6F50Dff>{1:0}%</color>" , BlSingleton<StringDataTable>.Instance.Get ( "lab014" ) , value );
		}
		
		return m_strBuilder.ToString();
	}

	#endregion
}
