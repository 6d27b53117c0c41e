// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types: plain value holders with the
// implicit conversions the game uses; nothing is encrypted or decoded.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private int value;
        public static implicit operator ObscuredInt(int value) => new ObscuredInt { value = value };
        public static implicit operator int(ObscuredInt obscured) => obscured.value;
        public static ObscuredInt operator ++(ObscuredInt obscured) => obscured.value + 1;
        public static ObscuredInt operator --(ObscuredInt obscured) => obscured.value - 1;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredFloat
    {
        private float value;
        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat { value = value };
        public static implicit operator float(ObscuredFloat obscured) => obscured.value;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredBool
    {
        private bool value;
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool { value = value };
        public static implicit operator bool(ObscuredBool obscured) => obscured.value;
        public override string ToString() => value.ToString();
    }

    public sealed class ObscuredString
    {
        private readonly string value;
        private ObscuredString(string value) => this.value = value;
        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString obscured) => obscured?.value;
        public override string ToString() => value;
    }
}
