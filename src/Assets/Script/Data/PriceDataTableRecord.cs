/*
 * Defines the immutable rows for the item and crystal price tables. Each value is set only through
 * the constructor. The event flag column arrives as an int and is stored as a bool.
 */
using UnityEngine;

public class ItemDataTableRecord 
{
	public ItemDataTableRecord( int _identifier, int _crystalPrice, int _eventValid, float _eventRate, int _eventCrystalPrice, int _order, int _tagIdentifier )
	{
		identifier				= _identifier;
		crystalPrice			= _crystalPrice;

		// Any nonzero value, such as 1, 2 or -1, counts as an active event. Only 0 means no event.
		if( _eventValid == 0 )
			eventValid = false;
		else
			eventValid = true;
		// The parameter order differs from the assignment order here, so callers must pass
		// eventRate before eventCrystalPrice.
		eventCrystalPrice		= _eventCrystalPrice;
		eventRate				= _eventRate;
		order = _order;
		tagIdentifier = _tagIdentifier;
	}
	
	public void Log() 
	{
		strb.Set("class ItemDataTableRecord log : identifier:").Append(identifier)
		    .Append(",crystalPrice:").Append(crystalPrice)
		    .Append(",eventValid:")	.Append(eventValid)
		    .Append(",eventCrystalPrice:")	.Append(eventCrystalPrice)
		    .Append(",eventRate:")	.Append(eventRate)
		    .Append(",order:")		.Append(order)
		    .Append(",tagIdentifier:")	.Append(tagIdentifier)
		    .Debug();
	}

	public int identifier { get; private set; }
	public int crystalPrice { get; private set; }
	public bool eventValid { get; private set; }
	public float eventRate { get; private set; }
	public int eventCrystalPrice { get; private set; }
	public int order { get; private set; }
	public int tagIdentifier { get; private set; }	
}

public class PriceDataTableRecord 
{
	/// <summary>
	/// The final crystal amount is stored exactly as read and is never computed from the base
	/// amount and bonus rate.
	/// </summary>
	public PriceDataTableRecord( int _identifier, int _crystalAmountBase, float _crystalBonusRate, int _crystalAmountFinal, float _price, int _eventValid, int _eventCrystalBonusAmount, float _eventRate, int _order, int _tagIdentifier )
	{
		identifier				= _identifier;
		crystalAmountBase		= _crystalAmountBase;
		crystalBonusRate		= _crystalBonusRate;
		crystalAmountFinal		= _crystalAmountFinal;
		price					= _price;

		// Any nonzero flag value makes the event active.
		if( _eventValid == 0 )
			eventValid = false;
		else
			eventValid = true;
		eventCrystalBonusAmount	= _eventCrystalBonusAmount;
		eventRate				= _eventRate;
		order = _order;
		tagIdentifier = _tagIdentifier;
	}

	public void Log() 
	{
	}

	public int identifier { get; private set; }
	public int crystalAmountBase { get; private set; }
	public float crystalBonusRate { get; private set; }
	public int crystalAmountFinal { get; private set; }
	public float price { get; private set; }
	public bool eventValid { get; private set; }
	public int eventCrystalBonusAmount { get; private set; }
	public float eventRate { get; private set; }
	public int order { get; private set; }
	public int tagIdentifier { get; private set; }
}
