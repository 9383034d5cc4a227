// Small working replacement of Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes), written from its callers: plain value wrappers, nothing hidden.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredFloat : IFormattable
    {
        readonly float value;
        ObscuredFloat(float value) { this.value = value; }
        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.value; }
        public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
    }

    public struct ObscuredLong
    {
        readonly long value;
        ObscuredLong(long value) { this.value = value; }
        public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
        public static implicit operator long(ObscuredLong value) { return value.value; }
    }

    /// <summary>
    /// This stub has no conversion back to bool, unlike the toolkit's ObscuredBool, which converts
    /// implicitly both ways.
    /// </summary>
    public struct ObscuredBool
    {
        readonly bool value;
        ObscuredBool(bool value) { this.value = value; }
        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
    }
}
