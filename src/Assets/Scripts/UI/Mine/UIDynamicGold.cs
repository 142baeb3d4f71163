/*
 * Gold variant of the dynamic currency display; it adds no currency data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicGold : UIDynamicCurrency
{
	#region protected member function

	protected override void AddCurrencyData ()
	{
	}

	#endregion
}
