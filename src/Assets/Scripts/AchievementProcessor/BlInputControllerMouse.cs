/*
 * Turns the three mouse buttons into input units, unit i following button i, once per frame while
 * a standalone input module is active.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class BlInputControllerMouse : BlInputController {

	public BlInputControllerMouse(Type controller) : base(controller) {

	}

	protected override int MaxInputUnitCount () {
		return 3;
	}

	public override void OnUpdate () {
		if (EventSystem.current.currentInputModule is StandaloneInputModule == false) {return;}

		// Ticks count 100-nanosecond steps, so dividing by 10,000,000 gives seconds; 25,000,000
		// ticks become 2.5.
		double currentTime = DateTime.Now.Ticks / 10000000.0;

		// 이전 프레임에게 받은 Pressed(버튼이 눌러진 상태) 상황이 아니므로
		// 다시 HeldDown 상태로 변경해 주어야 한다.
		for (int iCountMax = inputUnitList.Count, i = 0; i < iCountMax; i++) {
			switch (inputUnitList[i].state) {
			case BlInputUnit.State.Pressed:
				inputUnitList[i].Add(BlInputUnit.State.HeldDown, UnityEngine.Input.mousePosition.ToVector2(), currentTime);
				break;
			case BlInputUnit.State.Released: // 상태가 사라질 때는 기록을 리셋 시킨다.
				inputUnitList[i].Reset();
				break;
			}
		}

		BlInputUnit inputUnit;

		// Trace for one click: frame 1 records Pressed, frame 2 the first loop appends HeldDown
		// and the held button overwrites it, the up frame appends Released, and the next frame
		// resets the unit.
		for (int i = 0; i < MaxInputUnitCount(); i++) {
			inputUnit = inputUnitList[i];

			if (UnityEngine.Input.GetMouseButtonDown(i) == true) {
				inputUnit.Reset();
				inputUnit.Add(BlInputUnit.State.Pressed, UnityEngine.Input.mousePosition.ToVector2(), currentTime);
			} else if (UnityEngine.Input.GetMouseButton(i) == true) {
				inputUnit.Add(BlInputUnit.State.HeldDown, UnityEngine.Input.mousePosition.ToVector2(), currentTime);
			} else if (UnityEngine.Input.GetMouseButtonUp(i) == true) {
				inputUnit.Add(BlInputUnit.State.Released, UnityEngine.Input.mousePosition.ToVector2(), currentTime);
			}
		}
	}
}
