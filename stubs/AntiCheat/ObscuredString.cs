// Stand-in for Anti-Cheat Toolkit's ObscuredString (CodeStage.AntiCheat.ObscuredTypes): a plain string with the conversions the scripts use.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        private readonly string value;

        private ObscuredString(string value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return ReferenceEquals(value, null) ? null : value.value;
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return string.Equals((string)a, (string)b);
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return !(a == b);
        }

        public bool Equals(ObscuredString other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            if (obj is string)
            {
                return value == (string)obj;
            }
            return Equals(obj as ObscuredString);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value;
        }
    }
}
