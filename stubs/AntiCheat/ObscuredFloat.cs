// Stand-in for Anti-Cheat Toolkit's ObscuredFloat (CodeStage.AntiCheat.ObscuredTypes): a plain float with the conversions and operators the scripts use.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
    {
        private float value;

        private ObscuredFloat(float value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.value;
        }

        public static ObscuredFloat operator ++(ObscuredFloat input)
        {
            return new ObscuredFloat(input.value + 1f);
        }

        public static ObscuredFloat operator --(ObscuredFloat input)
        {
            return new ObscuredFloat(input.value - 1f);
        }

        public bool Equals(ObscuredFloat other)
        {
            return value.Equals(other.value);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredFloat)
            {
                return Equals((ObscuredFloat)obj);
            }
            if (obj is float)
            {
                return value.Equals((float)obj);
            }
            return false;
        }

        public int CompareTo(ObscuredFloat other)
        {
            return value.CompareTo(other.value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public string ToString(string format)
        {
            return value.ToString(format);
        }
    }
}
