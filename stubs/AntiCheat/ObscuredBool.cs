// Stand-in for Anti-Cheat Toolkit's ObscuredBool (CodeStage.AntiCheat.ObscuredTypes): a plain bool with the conversions the scripts use.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private bool value;

        private ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.value;
        }

        public bool Equals(ObscuredBool other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredBool)
            {
                return Equals((ObscuredBool)obj);
            }
            if (obj is bool)
            {
                return value == (bool)obj;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
