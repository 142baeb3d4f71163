// Stands in for Code Stage Anti-Cheat Toolkit's ObscuredTypes: values kept XOR-encoded in memory with a per-instance random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	static class ObscuredKey
	{
		[ThreadStatic] static Random random;
		internal static long Next()
		{
			if (random == null) random = new Random();
			long key = random.NextInt64();
			return key == 0 ? 0x5A5A5A5A : key;
		}
	}

	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
	{
		int currentCryptoKey;
		int hiddenValue;

		ObscuredInt(int value)
		{
			currentCryptoKey = (int)ObscuredKey.Next();
			hiddenValue = value ^ currentCryptoKey;
		}

		/// <summary>
		/// Unlike the toolkit, whose obscured types also keep a fake plain copy and report a
		/// mismatch to ObscuredCheatingDetector while it runs, this stub only undoes the XOR, so no
		/// change to the stored value ever triggers that detector.
		/// </summary>
		public int GetDecrypted() { return hiddenValue ^ currentCryptoKey; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.GetDecrypted(); }
		public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.GetDecrypted() + 1); }
		public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.GetDecrypted() - 1); }

		public bool Equals(ObscuredInt other) { return GetDecrypted() == other.GetDecrypted(); }
		public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
		public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
		public override string ToString() { return GetDecrypted().ToString(); }
		public string ToString(string format) { return GetDecrypted().ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return GetDecrypted().ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredDouble : IEquatable<ObscuredDouble>, IFormattable
	{
		long currentCryptoKey;
		long hiddenValue;

		ObscuredDouble(double value)
		{
			currentCryptoKey = ObscuredKey.Next();
			hiddenValue = BitConverter.DoubleToInt64Bits(value) ^ currentCryptoKey;
		}

		/// <summary>
		/// No fake-value check here either, unlike the toolkit.
		/// </summary>
		public double GetDecrypted() { return BitConverter.Int64BitsToDouble(hiddenValue ^ currentCryptoKey); }

		public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }
		public static implicit operator double(ObscuredDouble value) { return value.GetDecrypted(); }
		public static ObscuredDouble operator ++(ObscuredDouble input) { return new ObscuredDouble(input.GetDecrypted() + 1); }
		public static ObscuredDouble operator --(ObscuredDouble input) { return new ObscuredDouble(input.GetDecrypted() - 1); }

		public bool Equals(ObscuredDouble other) { return GetDecrypted().Equals(other.GetDecrypted()); }
		public override bool Equals(object obj) { return obj is ObscuredDouble && Equals((ObscuredDouble)obj); }
		public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
		public override string ToString() { return GetDecrypted().ToString(); }
		public string ToString(string format) { return GetDecrypted().ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return GetDecrypted().ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		byte currentCryptoKey;
		int hiddenValue;

		ObscuredBool(bool value)
		{
			currentCryptoKey = (byte)(ObscuredKey.Next() | 1);
			hiddenValue = (value ? 213 : 181) ^ currentCryptoKey;
		}

		/// <summary>
		/// No fake-value check here either, unlike the toolkit.
		/// </summary>
		public bool GetDecrypted() { return (hiddenValue ^ currentCryptoKey) == 213; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.GetDecrypted(); }

		public bool Equals(ObscuredBool other) { return GetDecrypted() == other.GetDecrypted(); }
		public override bool Equals(object obj) { return obj is ObscuredBool && Equals((ObscuredBool)obj); }
		public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
		public override string ToString() { return GetDecrypted().ToString(); }
	}
}
