/*
 * Per-frame singleton component that owns one mouse and one touch controller, drives them from
 * Update and merges their units for queries. Each controller checks the active input module
 * itself, so usually only one of them records anything in a given frame. Setting IsEnable to false
 * stops all updates, so units keep whatever they last held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Bl/BlInputManager")]
public class BlInputManager : BlSingleton<BlInputManager> {
	private List<BlInputController> controllerList = new List<BlInputController>();
	public bool IsEnable = true;

	/// <summary>
	/// Controllers are created in Awake so they exist before the first Update drives them.
	/// </summary>
	private void Awake () {
		BlInputController controller = new BlInputControllerMouse(BlInputController.Type.Mouse);
		controllerList.Add(controller);

		controller = new BlInputControllerTouch(BlInputController.Type.Touch);
		controllerList.Add(controller);
	}

	public void WakeUp () {}

	private void Start() {

	}

	private void Update () {
		if (IsEnable == false) {return;}

		for (int iCountMax = controllerList.Count, i = 0; i < iCountMax; i++) {
			controllerList[i].OnUpdate();
		}
	}

	public bool Valid () {
		// While disabled, this reports no active input even if units still hold records.
		if (IsEnable == false) {return false;}

		for (int iCountMax = controllerList.Count, i = 0; i < iCountMax; i++) {
			if (controllerList[i].Valid() == true) {
				return true;
			}
		}
		return false;
	}

	public List<BlInputUnit> ValidUnitList () {
		List<BlInputUnit> validInputUnitList = new List<BlInputUnit>();

		for (int iCountMax = controllerList.Count, i = 0; i < iCountMax; i++) {
			validInputUnitList.AddRange(controllerList[i].ValidUnitList());;
		}

		return validInputUnitList;
	}

	public List<BlInputUnit> ValidUnitList (BlInputUnit.State currentState) {
		List<BlInputUnit> validInputUnitList = new List<BlInputUnit>();

		for (int iCountMax = controllerList.Count, i = 0; i < iCountMax; i++) {
			validInputUnitList.AddRange(controllerList[i].ValidUnitList(currentState));;
		}

		return validInputUnitList;
	}
}
