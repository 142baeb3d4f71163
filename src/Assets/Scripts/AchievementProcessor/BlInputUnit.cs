/*
 * Keeps the record history of one pointer, mouse button or touch, as a reusable list whose first
 * validRecordCount entries are live. Reset only zeroes the count, so record objects are reused
 * rather than reallocated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlInputUnit {
	public enum State {
		None,
		Pressed,
		HeldDown,
		Moved,
		Canceled,
		Released,
	}

	public BlInputController.Type controller;
	public BlInputUnit.State state;

	private static int InitialRecordCount = 100;
	public int identifier;
	public List<BlInputRecord> recordList = new List<BlInputRecord>();
	public int validRecordCount;

	public BlInputUnit (BlInputController.Type controller) {
		for (int i = 0; i < InitialRecordCount; i++) {
			recordList.Add(new BlInputRecord());
		}

		this.controller = controller;
		Reset();
	}

	public void Add (State state, Vector2 position, double time) {
		// 현재 Unit 의 배열인 recordList[점차적으로 늘어나는 배열]에서
		// 현재 프레임에서 처음으로 사용하지 않는 배열 index 를 구해온다.
		BlInputRecord record = FirstInvalidRecord();

		// Consecutive HeldDown or Moved samples overwrite the last record instead of appending, so
		// Pressed, Moved, Moved, Moved leaves two records, the second holding the latest position.
		switch (state) {
		case BlInputUnit.State.HeldDown:
		case BlInputUnit.State.Moved:
			if (this.state == BlInputUnit.State.Moved || this.state == BlInputUnit.State.HeldDown) {
				BlInputRecord currentRecord = RecordCurrent();
				currentRecord.state = state;
				currentRecord.positionPixel = position;
				currentRecord.time = time;

				this.state = state;
				return;
			}
			break;
		}

		if (this.state == BlInputUnit.State.HeldDown && state == BlInputUnit.State.HeldDown) {
			BlInputRecord currentRecord = RecordCurrent();
			currentRecord.state = state;
			currentRecord.positionPixel = position;
			currentRecord.time = time;

			this.state = state;
		} else {
			record.state = state;
			record.positionPixel = position;
			record.time = time;

			this.state = state;
			validRecordCount++;
		}
	}

	public void Reset () {
		validRecordCount = 0;
		state = State.None;
	}
	
	private BlInputRecord FirstInvalidRecord () {
		if (validRecordCount >= recordList.Count) {
			for (int i = 0; i < 10; i++) {
				recordList.Add(new BlInputRecord());
			}
		}
		// A full list grows by ten, so at 100 live records it becomes 110; this happens even when
		// Add then overwrites.
		return recordList[validRecordCount];
	}

	public int RecordCount () {
		return validRecordCount;
	}

	public BlInputRecord RecordCurrent () {
		// Needs at least one live record; with a count of zero the index is -1 and the list
		// throws.
		return recordList[validRecordCount - 1];
	}

	public BlInputRecord Record (int recordIndex) {
		// The index is not checked against validRecordCount, so indexes past it return records
		// left from before a Reset.
		return recordList[recordIndex];
	}

	public bool Valid () {
		return (validRecordCount > 0);
	}
}
