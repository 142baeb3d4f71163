/*
 * Maps up to twenty touches onto input units each frame while a touch input module is active, unit
 * i following Input.GetTouch(i). Units whose previous frame ended in Pressed are moved on to
 * HeldDown, and units that ended in Released are cleared, before the new touch phases are applied.
 * Touch phases become Pressed, Moved, HeldDown, Canceled or Released records, and units with no
 * matching touch are reset.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class BlInputControllerTouch : BlInputController {

	public BlInputControllerTouch (Type controller) : base(controller) {}

	protected override int MaxInputUnitCount () {
		return 20;
	}

	public override void OnUpdate () {
		if (EventSystem.current.currentInputModule is TouchInputModule == false) {return;}

		double currentTime = DateTime.Now.Ticks / 10000000.0;

		// 이전 프레임에게 받은 Pressed(터치 시작 상태) 상황이 아니므로
		// 다시 HeldDown 상태로 변경해 주어야 한다.
		for (int iCountMax = inputUnitList.Count, i = 0; i < iCountMax; i++) {
			switch (inputUnitList[i].state) {
			case BlInputUnit.State.Pressed:
				// Because the unit's state is Pressed, this HeldDown is appended as a new record
				// rather than overwriting one.
				inputUnitList[i].Add(BlInputUnit.State.HeldDown, UnityEngine.Input.mousePosition.ToVector2(), currentTime);
				break;
			case BlInputUnit.State.Released: // 상태가 사라질 때는 기록을 리셋 시킨다.
				inputUnitList[i].Reset();
				break;
			}
		}

		BlInputUnit inputUnit;
		Touch touch;

		for (int i = 0; i < inputUnitList.Count; i++) {
			inputUnit = inputUnitList[i];

			// Pairing is by index in this frame's touch array, so unit i takes whatever touch
			// Unity lists at position i.
			if (i < UnityEngine.Input.touchCount) {
				touch = UnityEngine.Input.GetTouch(i);

				switch (touch.phase) {
				case TouchPhase.Began:
					inputUnit.Reset();
					inputUnit.Add(BlInputUnit.State.Pressed, touch.position, currentTime);
					break;
				case TouchPhase.Moved:
					// If the unit is empty or its last record is Canceled or Released, the Add
					// then Reset pair leaves it empty with state None, so the Moved record below
					// becomes its first record.
					if (inputUnit.Valid() == false || 
					    inputUnit.RecordCurrent().state == BlInputUnit.State.Canceled ||
					    inputUnit.RecordCurrent().state == BlInputUnit.State.Released) {
						inputUnit.Add(BlInputUnit.State.Pressed, touch.position, currentTime);
						inputUnit.Reset();
					}
					inputUnit.Add(BlInputUnit.State.Moved, touch.position, currentTime);
					break;
				case TouchPhase.Stationary:
					if (inputUnit.Valid() == false || 
					    inputUnit.RecordCurrent().state == BlInputUnit.State.Canceled ||
					    inputUnit.RecordCurrent().state == BlInputUnit.State.Released) {
						inputUnit.Add(BlInputUnit.State.Pressed, touch.position, currentTime);
						inputUnit.Reset();
					}
					inputUnit.Add(BlInputUnit.State.HeldDown, touch.position, currentTime);
					break;
				case TouchPhase.Canceled:
					if (inputUnit.Valid() == false || 
					    inputUnit.RecordCurrent().state == BlInputUnit.State.Canceled ||
					    inputUnit.RecordCurrent().state == BlInputUnit.State.Released) {
						inputUnit.Add(BlInputUnit.State.Pressed, touch.position, currentTime);
						inputUnit.Reset();
					}
					inputUnit.Add(BlInputUnit.State.Canceled, touch.position, currentTime);
					break;
				case TouchPhase.Ended:
					if (inputUnit.Valid() == false || 
					    inputUnit.RecordCurrent().state == BlInputUnit.State.Canceled ||
					    inputUnit.RecordCurrent().state == BlInputUnit.State.Released) {
						inputUnit.Add(BlInputUnit.State.Pressed, touch.position, currentTime);
						inputUnit.Reset();
					}
					inputUnit.Add(BlInputUnit.State.Released, touch.position, currentTime);
					break;
				}
			}
			// 터치 한계치를 벗어 나게 되면 Unit Count 카운트가 줄어들게 되는데
			// 이로 인해 Unit 이 초기화 되는 현상을 막아 준다.
			else {
				inputUnit.Reset();
			}
		}
	}
}
