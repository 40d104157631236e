// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes), written from the game's calls; not the toolkit's code.
// Each value is kept XOR-masked with a key of its own; the default (all zero) value means 0 / false.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	static class ObscuredKey
	{
		static uint state = 0x2545F491u;

		// Plain xorshift: keys vary per value but a run stays repeatable.
		internal static long Next()
		{
			state ^= state << 13;
			state ^= state >> 17;
			state ^= state << 5;
			return ((long)state << 32) | (state * 2654435761u);
		}
	}

	/// <summary>
	/// This type holds only the masked value and its key. The toolkit's obscured types also keep
	/// data that its ObscuredCheatingDetector checks in order to report tampering; nothing like
	/// that happens here.
	/// </summary>
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		readonly int key, hidden;

		ObscuredInt(int value)
		{
			key = (int)ObscuredKey.Next();
			hidden = value ^ key;
		}

		int Value { get { return hidden ^ key; } }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.Value; }

		public bool Equals(ObscuredInt other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
	}

	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		readonly int key, hidden;

		ObscuredBool(bool value)
		{
			key = (int)ObscuredKey.Next();
			hidden = (value ? 1 : 0) ^ key;
		}

		bool Value { get { return (hidden ^ key) != 0; } }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.Value; }

		public bool Equals(ObscuredBool other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredBool && Equals((ObscuredBool)obj); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	public struct ObscuredDouble : IEquatable<ObscuredDouble>
	{
		readonly long key, hidden;

		ObscuredDouble(double value)
		{
			key = ObscuredKey.Next();
			hidden = BitConverter.DoubleToInt64Bits(value) ^ key;
		}

		double Value { get { return BitConverter.Int64BitsToDouble(hidden ^ key); } }

		public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }
		public static implicit operator double(ObscuredDouble value) { return value.Value; }

		public bool Equals(ObscuredDouble other) { return Value.Equals(other.Value); }
		public override bool Equals(object obj) { return obj is ObscuredDouble && Equals((ObscuredDouble)obj); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>A class, so an unset field is null; null converts to and from a null string.</summary>
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		readonly char key;
		readonly char[] hidden;

		ObscuredString(string value)
		{
			key = (char)(ObscuredKey.Next() & 0xFFFF | 1);
			hidden = value.ToCharArray();
			for (int i = 0; i < hidden.Length; i++) hidden[i] ^= key;
		}

		string Value
		{
			get
			{
				char[] chars = new char[hidden.Length];
				for (int i = 0; i < chars.Length; i++) chars[i] = (char)(hidden[i] ^ key);
				return new string(chars);
			}
		}

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return ReferenceEquals(value, null) ? null : value.Value; }

		public bool Equals(ObscuredString other) { return !ReferenceEquals(other, null) && Value == other.Value; }
		public override bool Equals(object obj) { return Equals(obj as ObscuredString); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value; }
	}
}
