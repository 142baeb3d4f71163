/*
 * Crystal variant of UIDynamicCurrency whose AddCurrencyData override adds nothing.
 */
using UnityEngine;

public class UIDynamicCrystal : UIDynamicCurrency
{
	protected override void AddCurrencyData()
	{

	}
}
