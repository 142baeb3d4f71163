/*
 * Base for an input source that owns a fixed pool of BlInputUnit slots and answers which of them
 * currently hold records. Subclasses set the pool size and fill the units each frame in OnUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class BlInputController {
	public enum Type {
		Mouse,
		Touch,
	}

	protected List<BlInputUnit> inputUnitList { get; private set; }

	protected abstract int MaxInputUnitCount ();

	public BlInputController (Type controller) {
		inputUnitList = new List<BlInputUnit>();

		// MaxInputUnitCount is the subclass override called from this base constructor, before the
		// subclass constructor body runs, so it must not rely on subclass fields.
		for (int i = 0; i < MaxInputUnitCount(); i++) {
			inputUnitList.Add(new BlInputUnit(controller));
			inputUnitList[i].identifier = i;
		}
	}

	public bool Valid () {
		for (int i = 0; i < inputUnitList.Count; i++) {
			if (inputUnitList[i].Valid() == true) {
				return true;
			}
		}

		return false;
	}

	public List<BlInputUnit> ValidUnitList () {
		List<BlInputUnit> validInputUnitList = new List<BlInputUnit>();

		for (int i = 0, iCountMax = inputUnitList.Count; i < iCountMax; i++) {
			if (inputUnitList[i].Valid() == true) {
				validInputUnitList.Add(inputUnitList[i]);;
			}
		}

		return validInputUnitList;
	}

	public List<BlInputUnit> ValidUnitList (BlInputUnit.State currentState) {
		List<BlInputUnit> validInputUnitList = ValidUnitList();

		for (int i = 0; i < validInputUnitList.Count; i++) {
			if (validInputUnitList[i].state != currentState) {
				// Stepping i back after a removal keeps the element that shifted into slot i from
				// being skipped.
				validInputUnitList.RemoveAt(i);
				i--;;
			}
		}

		return validInputUnitList;
	}

	public abstract void OnUpdate ();
}
