/*
 * Shows an integer as a row of SpriteRenderer units cloned from numberPanelUnitPrefab under this
 * object. Setting number rebuilds the units through maxLength when Length() changes or there are
 * too few, then UpdateNumber sets one sprite per digit and UpdatePosition lays the units out along
 * x. Units are numbered from 1 at the lowest digit, so the most significant digit sits in the last
 * list slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlUINumberPanel : MonoBehaviour {
	public enum AlignmentHorizontal {
		Left,
		Center,
		Right,
	}

	public GameObject numberPanelUnitPrefab;
	public Sprite [] spriteArray;
	public AlignmentHorizontal alignmentHorizontal;

	private int _maxLength;
	public int maxLength {
		get { return _maxLength; }
		set
		{
			_maxLength = value;
			UpdateMaxDigitLength();
		}
	}

	private int _number = 1234;
	public int number {
		get { return _number; }
		set
		{
			if (_number.Length() != value.Length() || numberPanelUnitList.Count < value.Length())
				maxLength = value.Length();
			_number = value;
			UpdateNumber();
		}
	}

	private List<Transform> numberPanelUnitList = new List<Transform>();
	private void Awake () {
	}
	// Use this for initialization
	void Start () {
		// Overrides whatever alignment was set in the inspector.
		alignmentHorizontal = AlignmentHorizontal.Left;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void UpdateSpriteTypeMultiple(Sprite [] spriteArray)
	{
		this.spriteArray = spriteArray;
		UpdateNumber();
	}

	public void UpdateNumber()
	{
		// Needs a sprite for each of 0 to 9; otherwise the value is stored but nothing is redrawn.
		if (spriteArray == null || spriteArray.Length < 10)
			return;

		int digit, newNumber, length, digitValue;
		length = 0;
		newNumber = number;
		length = number.Length();
		// If Length() gives 4 for 1234, digitValue starts at 1000: unit 4 gets 1, leaving 234,
		// then unit 3 gets 2, and so on down to unit 1 with 4.
		digitValue = (int)System.Math.Pow(10, length-1);
		while(length > 0)
		{
			SpriteRenderer sprite = NumberPanelUnit(length);
			digit = newNumber / digitValue;
			sprite.sprite = spriteArray[digit];
			newNumber -= digit*digitValue;
			digitValue /= 10;
			--length;
		}

		UpdatePosition();
	}

	private void UpdatePosition()
	{
		switch(alignmentHorizontal)
		{
		case AlignmentHorizontal.Left:
			// Layout starts at the highest index, and each unit advances x by its sprite's
			// half-width; alignment changes only the start, which is +1, -2 or -4 times unit 1's
			// renderer half-width.
			float position = NumberPanelUnit(1).bounds.extents.x;
			for(int index = numberPanelUnitList.Count; index > 0; --index)
			{
				SpriteRenderer sprite = NumberPanelUnit(index);
				// GetComponentInParent checks the renderer's own GameObject first, so this moves
				// the renderer's Transform.
				sprite.GetComponentInParent<Transform>().localPosition = Vector3.zero.MoveX(position);
				position += sprite.sprite.bounds.extents.x;
			}
			break;
		case AlignmentHorizontal.Center:
			float center = -NumberPanelUnit(1).bounds.extents.x*2;
			for(int index = numberPanelUnitList.Count; index > 0; --index)
			{
				SpriteRenderer sprite = NumberPanelUnit(index);
				sprite.GetComponentInParent<Transform>().localPosition = Vector3.zero.MoveX(center);
				center += sprite.sprite.bounds.extents.x;
			}
			break;
		case AlignmentHorizontal.Right:
			float rightmost = -NumberPanelUnit(1).bounds.extents.x*4;
			for(int index = numberPanelUnitList.Count; index > 0; --index)
			{
				SpriteRenderer sprite = NumberPanelUnit(index);
				sprite.GetComponentInParent<Transform>().localPosition = Vector3.zero.MoveX(rightmost);
				rightmost += sprite.sprite.bounds.extents.x;
			}
			break;
		}
	}

	private void UpdateMaxDigitLength()
	{
		// Destroys every existing unit and recreates maxLength clones at this panel's position.
		int count = numberPanelUnitList.Count;
		for(int i = 0 ; i < count ; ++i)
			Destroy(numberPanelUnitList[i].gameObject);
		numberPanelUnitList.Clear();
		for(int i = 0 ; i < maxLength ; ++i)
		{
			GameObject copiedPrefab = (GameObject)Object.Instantiate(numberPanelUnitPrefab, transform.position, Quaternion.identity);
			numberPanelUnitList.Add(copiedPrefab.transform);
			copiedPrefab.transform.parent = transform;
		}
	}

	private SpriteRenderer NumberPanelUnit(int digit)
	{
		// Takes a 1-based digit position, so 0 or a value above the unit count is out of range for
		// the list.
		return numberPanelUnitList[digit-1].GetComponentInChildren<SpriteRenderer>();
	}
}
