/*
 * Serializes values into a growable in-memory byte buffer and reads them back in the same layout.
 * Scalars are stored as raw BitConverter bytes in the platform byte order. Arrays, lists and
 * strings get a 4-byte length prefix followed by their elements. Each Read method consumes bytes
 * from the current Position, so values must be read back in exactly the order and types they were
 * written. Types deriving from BlMemoryStreamHandler serialize themselves through WriteTo and
 * ReadFrom on this same stream, so nested objects share one position, and whole buffers are saved
 * and loaded through BlFileManager.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class BlMemoryStream : MemoryStream
{
	/// <summary>
	/// The base constructor gives an empty stream whose capacity grows as Write appends.
	/// </summary>
	public BlMemoryStream () : base () {}

	/// <summary>
	/// These Seek helpers discard the new position that MemoryStream.Seek returns; Seek(int) sets
	/// an absolute offset from the start.
	/// </summary>
	public void Seek (int offset) {
		Seek(offset, SeekOrigin.Begin);
	}

	public void SeekToBegin () {
		Seek(0, SeekOrigin.Begin);
	}

	public void SeekToEnd () {
		Seek(0, SeekOrigin.End);
	}
	
	/// <summary>
	/// A negative distance moves backward, e.g. SeekMove(-4) after ReadInt makes the next ReadInt
	/// return the same int again.
	/// </summary>
	public void SeekMove (int moveDistanceFromCurrent) {
		Seek(moveDistanceFromCurrent, SeekOrigin.Current);
	}

	/// <summary>
	/// A char becomes 2 bytes (its UTF-16 code unit), a bool 1 byte, a short 2, and a uint or int
	/// 4; ReadChar, ReadBool, ReadInt16, ReadUInt32 and ReadInt expect these same widths.
	/// </summary>
	public void Write (char value) {
		byte[] byteData = BitConverter.GetBytes(value);
		Write(byteData, 0, byteData.Length);
	}

	public void Write (bool value) {
		byte[] byteData = BitConverter.GetBytes(value);
		Write(byteData, 0, byteData.Length);
	}

	public void Write (short value) {
		byte[] byteData = BitConverter.GetBytes(value);
		Write(byteData, 0, byteData.Length);
	}


	public void Write (uint value) {
		byte[] byteData = BitConverter.GetBytes(value);
		Write(byteData, 0, byteData.Length);
	}

	public void Write (int value) {
		byte[] byteData = BitConverter.GetBytes(value);
		Write(byteData, 0, byteData.Length);
	}

	// 배열을 직렬화
	public void Write (int[] valueArray) {
		// The count is written as 4 bytes through the Write(uint) overload, then 4 bytes per
		// element, so an array of 3 ints takes 4 + 3*4 = 16 bytes.
		uint byteLength = (uint)valueArray.Length;
		Write(byteLength);

		for (int i = 0, iCountMax = valueArray.Length; i < iCountMax; i++) {
			byte[] byteData = BitConverter.GetBytes(valueArray[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	/// <summary>
	/// Same layout as Write(IList&lt;int&gt;); for a List&lt;int&gt; argument the compiler picks
	/// this more specific overload.
	/// </summary>
	public void Write (List<int> valueList) {
		Write((uint)valueList.Count);

		for (int i = 0, iCountMax = valueList.Count; i < iCountMax; i++) {
			byte[] byteData = BitConverter.GetBytes(valueList[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	/// <summary>
	/// Each bool takes one byte after the count, matching ReadBoolArray and ReadObscuredBoolArray.
	/// </summary>
	public void Write (bool[] valueArray) {
		uint byteLength = (uint)valueArray.Length;
		Write(byteLength);

		for (int i = 0, iCountMax = valueArray.Length; i < iCountMax; i++) {
			byte[] byteData = BitConverter.GetBytes(valueArray[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	public void Write (float[] valueArray) {
		uint byteLength = (uint)valueArray.Length;
		Write(byteLength);

		for (int i = 0, iCountMax = valueArray.Length; i < iCountMax; i++) {
			byte[] byteData = BitConverter.GetBytes(valueArray[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	// 단일변수를 직렬화
	public void Write (float value) {
		// Floats take 4 bytes and doubles 8, read back by ReadFloat and ReadDouble.
		byte[] byteData = BitConverter.GetBytes(value);
		Write(byteData, 0, byteData.Length);
	}

	public void Write (double value) {
		byte[] byteData = BitConverter.GetBytes(value);
		Write(byteData, 0, byteData.Length);
	}

	/// <summary>
	/// The prefix is the UTF-8 byte count written as an int, not the character count: "é" gives
	/// prefix 2 and then two bytes, six bytes in all.
	/// </summary>
	public void Write (string value) {
		byte[] byteData = Encoding.UTF8.GetBytes(value);
		Write(byteData.Length);
		Write(byteData, 0, byteData.Length);
	}

	/// <summary>
	/// Each string carries its own byte-count prefix after the uint count of strings.
	/// </summary>
	public void Write (List<string> valueList) {
		Write((uint)valueList.Count);

		for (int i = 0, iCountMax = valueList.Count; i < iCountMax; i++) {
			Write(valueList[i]);
		}
	}

	/// <summary>
	/// Raw bytes are written with no length prefix, so the reader must know the length and use
	/// ReadBytes(int), or ReadBytes() to read to the end.
	/// </summary>
	public void Write (byte[] bytes) {
		Write(bytes, 0, bytes.Length);
	}

	public void Write (long value) {
		byte[] byteData = BitConverter.GetBytes(value);
		Write(byteData, 0, byteData.Length);
	}

	/// <summary>
	/// Only the count is written here; each element writes its own fields through WriteTo,
	/// continuing at the current position of this stream.
	/// </summary>
	public void Write <T> (List<T> handlerList) where T : BlMemoryStreamHandler {
		Write((uint)handlerList.Count);

		for (int i = 0, iCountMax = handlerList.Count; i < iCountMax; i++) {
			handlerList[i].WriteTo(this);
		}
	}

	public void Write (IList<int> handlerList) {
		Write((uint)handlerList.Count);

		for (int i = 0, iCountMax = handlerList.Count; i < iCountMax; i++) {
			byte[] byteData = BitConverter.GetBytes(handlerList[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	public void Write (IList<bool> handlerList) {
		Write((uint)handlerList.Count);

		for (int i = 0, iCountMax = handlerList.Count; i < iCountMax; i++) {
			byte[] byteData = BitConverter.GetBytes(handlerList[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	public void Write (IList<double> handlerList) {
		Write((uint)handlerList.Count);

		for (int i = 0, iCountMax = handlerList.Count; i < iCountMax; i++) {
			byte[] byteData = BitConverter.GetBytes(handlerList[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	/// <summary>
	/// Reads the uint count and then builds that many T with new T and ReadFrom. result turns false
	/// if any element's ReadFrom returns false, but reading continues and every element, including
	/// the failed ones, is still added.
	/// </summary>
	public List<T> ReadBlMemoryStreamHandlerList <T> (out bool result) where T : BlMemoryStreamHandler, new() {
		uint count = ReadUInt32();
		List<T> handerList = new List<T>();
		result = true;

		for (; count > 0; count--) {
			T memoryStreamParser = new T();
			bool reading = memoryStreamParser.ReadFrom(this);
			if (reading == false) {
				result = false;
			}
			handerList.Add(memoryStreamParser);
		}

		return handerList;
	}

	/// <summary>
	/// ReadFrom's return value is ignored here; the out overload above reports failed elements.
	/// </summary>
	public List<T> ReadBlMemoryStreamHandlerList <T> () where T : BlMemoryStreamHandler, new() {
		uint count = ReadUInt32();
		List<T> parserList = new List<T>();

		for (; count > 0; count--) {
			T memoryStreamParser = new T();
			memoryStreamParser.ReadFrom(this);
			parserList.Add(memoryStreamParser);
		}

		return parserList;
	}

	/// <summary>
	/// Read's returned count is not checked, so near the end of the stream the unfilled buffer
	/// bytes stay zero and the value is built from those zeros.
	/// </summary>
	public char ReadChar () {
		byte[] intToBytes = new byte[2];
		Read(intToBytes, 0, 2);
		return BitConverter.ToChar(intToBytes, 0);
	}

	public bool ReadBool () {
		byte[] intToBytes = new byte[1];
		Read(intToBytes, 0, 1);
		return BitConverter.ToBoolean(intToBytes, 0);
	}

	public short ReadInt16 () {
		byte[] intToBytes = new byte[2];
		Read(intToBytes, 0, 2);
		return BitConverter.ToInt16(intToBytes, 0);
	}

	public uint ReadUInt32 () {
		byte[] intToBytes = new byte[4];
		Read(intToBytes, 0, 4);
		return BitConverter.ToUInt32(intToBytes, 0);
	}

	public int ReadInt () {
		byte[] intToBytes = new byte[4];
		Read(intToBytes, 0, 4);
		return BitConverter.ToInt32(intToBytes, 0);
	}

	public long ReadInt64 () {
		byte[] intToBytes = new byte[8];
		Read(intToBytes, 0, 8);
		return BitConverter.ToInt64(intToBytes, 0);
	}

	public int[] ReadIntArray () {
		uint length = ReadUInt32();

		// The uint length is used directly as the array size; a count of 0 gives an empty array.
		int[] valueArray = new int[length];

		for (int i = 0; i < length; i++) {
			valueArray[i] = ReadInt();
		}

		return valueArray;
	}

	public List<int> ReadIntList () {
		uint length = ReadUInt32();

		List<int> valueList = new List<int>();

		for (int i = 0; i < length; i++) {
			valueList.Add(ReadInt());
		}
		return valueList;
	}

	public bool[] ReadBoolArray () {
		uint length = ReadUInt32();

		bool[] valueArray = new bool[length];

		for (int i = 0; i < length; i++) {
			valueArray[i] = ReadBool();
		}
		
		return valueArray;
	}

	public float ReadFloat () {
		byte[] intToBytes = new byte[4];
		Read(intToBytes, 0, 4);
		return BitConverter.ToSingle(intToBytes, 0);
	}

	public float[] ReadFloatArray () {
		uint length = ReadUInt32();

		float[] valueArray = new float[length];

		for (int i = 0; i < length; i++) {
			valueArray[i] = ReadFloat();
		}

		return valueArray;
	}

	public double ReadDouble () {
		byte[] intToBytes = new byte[8];
		Read(intToBytes, 0, 8);
		return BitConverter.ToDouble(intToBytes, 0);
	}

	/// <summary>
	/// Reads the same 8 bytes and gives the same result as ReadInt64.
	/// </summary>
	public long ReadLong () {
		byte[] intToBytes = new byte[8];
		Read(intToBytes, 0, 8);
		return BitConverter.ToInt64(intToBytes, 0);
	}

	public string ReadString () {
		byte[] stringLengthBytes = new byte[4];
		Read(stringLengthBytes, 0, 4);
		// The prefix is read as a signed int, matching the int that Write(string) writes.
		int byteCount = BitConverter.ToInt32(stringLengthBytes, 0); /* byte array to length */

		byte[] utf8Bytes = new byte[byteCount];
		Read(utf8Bytes, 0, byteCount);
		return Encoding.UTF8.GetString(utf8Bytes);
	}

	public List<string> ReadStringList () {
		uint length = ReadUInt32();

		List<string> valueList = new List<string>();
		
		for (int i = 0; i < length; i++) {
			valueList.Add(ReadString());
		}
		return valueList;
	}

	public byte[] ReadBytes () {
		// Reads everything from Position to Length; at the end of the stream this is an empty
		// array.
		return ReadBytes((int)(Length - Position));
	}

	public byte[] ReadBytes (int length) {
		byte[] headerAndType = new byte[length];
		Read(headerAndType, 0, length);

		return headerAndType;
	}

	public void WriteToFile (string fullPath) {
		// MemoryStream.ToArray copies the entire contents regardless of the current Position.
		BlFileManager.Write(fullPath, ToArray());
	}

	public void ReadFromFile (string fullPath) {
		byte[] fileBytes = BlFileManager.Load(fullPath);
		// The file bytes are written at the current position and Position ends after them, so call
		// SeekToBegin before reading the loaded data.
		Write(fileBytes, 0, fileBytes.Length);
	}

	public void Write (ObscuredInt[] handlerArray) {
		uint arrayLength = (uint)handlerArray.Length;
		Write(arrayLength);

		for (int i = 0; i < arrayLength; i++) {
			// Each obscured value is cast to its plain type first, so the bytes match Write(int[])
			// and can be read with ReadIntArray or ReadObscuredIntArray.
			byte[] byteData = BitConverter.GetBytes((int)handlerArray[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	public void Write (ObscuredDouble[] handlerArray) {
		uint arrayLength = (uint)handlerArray.Length;
		Write(arrayLength);

		for (int i = 0; i < arrayLength; i++) {
			// Doubles take 8 bytes each after the uint count, the same layout as
			// Write(IList<double>).
			byte[] byteData = BitConverter.GetBytes((double)handlerArray[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	public void Write (ObscuredBool[] handlerArray) {
		uint arrayLength = (uint)handlerArray.Length;
		Write(arrayLength);

		for (int i = 0; i < arrayLength; i++) {
			byte[] byteData = BitConverter.GetBytes((bool)handlerArray[i]);
			Write(byteData, 0, byteData.Length);
		}
	}

	public ObscuredBool[] ReadObscuredBoolArray () {
		uint length = ReadUInt32();

		ObscuredBool[] valueArray = new ObscuredBool[length];

		for (int i = 0; i < length; i++) {
			// The cast turns each plain bool back into an ObscuredBool.
			valueArray[i] = (ObscuredBool)ReadBool();
		}
		
		return valueArray;
	}

	public ObscuredInt[] ReadObscuredIntArray () {
		uint length = ReadUInt32();

		ObscuredInt[] valueArray = new ObscuredInt[length];

		for (int i = 0; i < length; i++) {
			valueArray[i] = (ObscuredInt)ReadInt();
		}

		return valueArray;
	}
}
