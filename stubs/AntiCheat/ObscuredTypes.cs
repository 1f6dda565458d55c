// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types and ObscuredPrefs (the old namespace layout).
// No encryption: the types hold plain values, and ObscuredPrefs keeps them in the engine stand-in's saved-value store.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// Unity serializes this single field as the readable number, whereas the real ObscuredInt
        /// serializes an encrypted value together with its crypto key.
        /// </summary>
        [SerializeField] int value;
        ObscuredInt(int value) { this.value = value; }
        public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
        public static implicit operator int(ObscuredInt v) => v.value;
        public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt(v.value + 1);
        public static ObscuredInt operator --(ObscuredInt v) => new ObscuredInt(v.value - 1);
        public bool Equals(ObscuredInt o) => value == o.value;
        public override bool Equals(object o) => o is ObscuredInt v ? v.value == value : o is int i && i == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
    }

    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>
    {
        [SerializeField] long value;
        ObscuredLong(long value) { this.value = value; }
        public static implicit operator ObscuredLong(long v) => new ObscuredLong(v);
        public static implicit operator long(ObscuredLong v) => v.value;
        public bool Equals(ObscuredLong o) => value == o.value;
        public override bool Equals(object o) => o is ObscuredLong v ? v.value == value : o is long l && l == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        [SerializeField] bool value;
        ObscuredBool(bool value) { this.value = value; }
        public static implicit operator ObscuredBool(bool v) => new ObscuredBool(v);
        public static implicit operator bool(ObscuredBool v) => v.value;
        public bool Equals(ObscuredBool o) => value == o.value;
        public override bool Equals(object o) => o is ObscuredBool v ? v.value == value : o is bool b && b == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    public static class ObscuredPrefs
    {
        /// <summary>
        /// Keys and values reach PlayerPrefs unchanged, so any entry is readable there under the
        /// same name. The real ObscuredPrefs encrypts both key and value and can report altered
        /// entries.
        /// </summary>
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static int GetInt(string key) => PlayerPrefs.GetInt(key);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static long GetLong(string key) => PlayerPrefs.GetLong(key);
        public static void SetLong(string key, long value) => PlayerPrefs.SetLong(key, value);
        public static bool GetBool(string key) => PlayerPrefs.GetInt(key) != 0;
        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
        public static string GetString(string key) => PlayerPrefs.GetString(key);
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
    }
}
