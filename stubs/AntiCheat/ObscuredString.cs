// Stand-in for Anti-Cheat Toolkit's ObscuredString (CodeStage.AntiCheat.ObscuredTypes): a plain string with the conversions the scripts use.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredString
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

        public override string ToString()
        {
            return value;
        }
    }
}
