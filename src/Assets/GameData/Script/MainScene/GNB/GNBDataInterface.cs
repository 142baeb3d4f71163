/*
 * Base for data that reports affordability; the helper passes when the current amount reaches at
 * least the requirement.
 */
using UnityEngine;

public abstract class GNBDataInterface
{
	public abstract bool CheckCurrency();

	protected bool CheckCurrency(double requireAmount, double currentAmount)
	{
		bool bCheck = true;
		if( currentAmount < requireAmount )
		{	bCheck = false;	}

		return bCheck;
	}
}
