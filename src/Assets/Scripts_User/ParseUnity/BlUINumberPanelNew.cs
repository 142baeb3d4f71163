/*
 * Renders an integer as a row of instantiated prefab units, each with a child SpriteRenderer
 * showing one digit. Setting number grows the unit list to the digit count, and units are never
 * removed. It hides every unit, writes the digits so unit 1 holds the ones digit, then spaces the
 * units by the sprite size according to alignment.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlUINumberPanelNew : MonoBehaviour {
	public enum AlignmentHorizontal {
		Left,
		Center,
	}
	
	public GameObject numberPanelUnitPrefab;
	public Sprite [] spriteNumberArray;
	public AlignmentHorizontal alignmentHorizontal;
	public float relativeScaleBetweenSprites = 0.1f;

	private int _maxLength;
	public int maxLength {
		get { return _maxLength; }
		set
		{
			_maxLength = value;
		}
	}
	
	/// <summary>
	/// This initial value is not drawn until number is assigned.
	/// </summary>
	private int _number = 1234;
	public int number {
		get { return _number; }
		set
		{
			maxLength = value.Length();
			_number = value;
			UpdateNumber();
		}
	}

	private List<Transform> numberPanelUnitList = new List<Transform>();
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public Bounds SpriteBounds() { return spriteNumberArray[0].bounds; }

	private void UpdateNumber()
	{
		while(numberPanelUnitList.Count < maxLength)
		{
			GameObject copiedPrefab = (GameObject)Object.Instantiate(numberPanelUnitPrefab, transform.position, Quaternion.identity);
			numberPanelUnitList.Add(copiedPrefab.transform);
			copiedPrefab.transform.parent = transform;
		}

		for (int i = 0 ; i < numberPanelUnitList.Count ; ++i)
		{
			numberPanelUnitList[i].transform.localScale=BlVector3Helper.Create(1,1,1);
			SpriteRenderer sprite = NumberPanelUnit(i+1);
			sprite.enabled = false;
		}

		int digit, newNumber, length, digitValue;
		length = 0;
		newNumber = number;
		length = number.Length();
		// Example: 1234 gives length 4 and digitValue 1000. Unit 4 shows 1, unit 3 shows 2, down
		// to unit 1 showing 4.
		digitValue = (int)System.Math.Pow(10, length-1);
		while(length > 0)
		{
			SpriteRenderer sprite = NumberPanelUnit(length);
			sprite.enabled = true;
			digit = newNumber / digitValue;
			sprite.sprite = spriteNumberArray[digit];
			newNumber -= digit*digitValue;
			digitValue /= 10;
			--length;
		}

		UpdatePosition();
	}
	
	private void UpdatePosition()
	{
		// The step is the sprite's half-width plus the relative gap, measured on unit 1's current
		// sprite.
		float interval = (1+relativeScaleBetweenSprites)*NumberPanelUnit(1).sprite.bounds.extents.x;

		float firstPos = 0;
		switch (alignmentHorizontal)
		{
		case AlignmentHorizontal.Left:
			firstPos -= interval * (numberPanelUnitList.Count - number.Length());
			break;
		case AlignmentHorizontal.Center:
			// Center shifts left past any unused units and by half the span of the shown digits.
			firstPos = -interval * (numberPanelUnitList.Count - number.Length()) - (interval * (number.Length()-1)/2);
			break;
		}

		for(int index = numberPanelUnitList.Count; index > 0; --index)
		{
			SpriteRenderer sprite = NumberPanelUnit(index);
			sprite.GetComponentInParent<Transform>().localPosition = Vector3.zero.MoveX(firstPos);
			firstPos += interval;
		}
	}

	/// <summary>
	/// Unit positions are 1-based here.
	/// </summary>
	private SpriteRenderer NumberPanelUnit(int digit)
	{
		return numberPanelUnitList[digit-1].GetComponentInChildren<SpriteRenderer>();
	}
}
