// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): obscured values that keep their
// value XOR-ed with a random key in memory, ObscuredPrefs that store values encrypted under
// encrypted keys in PlayerPrefs, and the cheat detectors (which on this machine never see a cheat).
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        static readonly int cryptoKey = new System.Random().Next();
        int key, hidden;
        bool inited;
        ObscuredInt(int value) { key = cryptoKey; hidden = value ^ key; inited = true; }
        int Value => inited ? hidden ^ key : 0;
        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.Value;
        public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt(v.Value + 1);
        public static ObscuredInt operator --(ObscuredInt v) => new ObscuredInt(v.Value - 1);
        public bool Equals(ObscuredInt other) => Value == other.Value;
        public override bool Equals(object obj) => obj is ObscuredInt o && Equals(o);
        public override int GetHashCode() => Value.GetHashCode();
        public int CompareTo(ObscuredInt other) => Value.CompareTo(other.Value);
        public override string ToString() => Value.ToString();
        public string ToString(string format) => Value.ToString(format);
    }

    public struct ObscuredFloat
    {
        int hidden; bool inited;
        static readonly int cryptoKey = new System.Random().Next();
        ObscuredFloat(float v) { hidden = BitConverter.SingleToInt32Bits(v) ^ cryptoKey; inited = true; }
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat(v);
        public static implicit operator float(ObscuredFloat v) => v.inited ? BitConverter.Int32BitsToSingle(v.hidden ^ cryptoKey) : 0f;
        public override string ToString() => ((float)this).ToString();
    }

    public struct ObscuredBool
    {
        static readonly byte cryptoKey = (byte)new System.Random().Next(1, 255);
        int hidden; bool inited;
        ObscuredBool(bool v) { hidden = (v ? 213 : 181) ^ cryptoKey; inited = true; }
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.inited && (value.hidden ^ cryptoKey) == 213;
        public override string ToString() => ((bool)this).ToString();
    }

    public sealed class ObscuredString
    {
        static readonly string cryptoKey = Guid.NewGuid().ToString("N");
        readonly char[] hidden;
        ObscuredString(string value) { hidden = Xor(value ?? "", cryptoKey).ToCharArray(); }
        static string Xor(string value, string key)
        {
            var sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++) sb.Append((char)(value[i] ^ key[i % key.Length]));
            return sb.ToString();
        }
        public static implicit operator ObscuredString(string value) => value is null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value is null ? null : Xor(new string(value.hidden), cryptoKey);
        public override string ToString() => this;
        public override bool Equals(object obj) => obj is ObscuredString o && (string)o == (string)this;
        public override int GetHashCode() => ((string)this).GetHashCode();
        public static bool operator ==(ObscuredString a, ObscuredString b) => (string)a == (string)b;
        public static bool operator !=(ObscuredString a, ObscuredString b) => !(a == b);
    }

    /// <summary>Values kept in PlayerPrefs under an encrypted key, as an encrypted string with a type mark.</summary>
    public static class ObscuredPrefs
    {
        public static string CryptoKey = "e806f6";
        const char IntMark = 'i', BoolMark = 'b', StringMark = 's';

        static byte[] Xor(byte[] data, string key)
        {
            var k = Encoding.UTF8.GetBytes(key);
            var result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) result[i] = (byte)(data[i] ^ k[i % k.Length]);
            return result;
        }

        public static string EncryptKey(string key) => Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(key), CryptoKey));
        static string EncryptValue(string key, char mark, string plain) => Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(mark + plain), CryptoKey + key));
        static string DecryptValue(string key, char mark, string encrypted)
        {
            if (string.IsNullOrEmpty(encrypted)) return null;
            try
            {
                string plain = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(encrypted), CryptoKey + key));
                return plain.Length > 0 && plain[0] == mark ? plain.Substring(1) : null;
            }
            catch (FormatException) { return null; }
        }

        public static int DecryptIntValue(string key, string encryptedInput) => DecryptIntValue(key, encryptedInput, 0);
        public static int DecryptIntValue(string key, string encryptedInput, int defaultValue) =>
            int.TryParse(DecryptValue(key, IntMark, encryptedInput), out var v) ? v : defaultValue;

        public static bool HasKey(string key) => PlayerPrefs.HasKey(EncryptKey(key));
        public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(EncryptKey(key));
        public static void SetInt(string key, int value) => PlayerPrefs.SetString(EncryptKey(key), EncryptValue(key, IntMark, value.ToString()));
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => DecryptIntValue(key, PlayerPrefs.GetString(EncryptKey(key)), defaultValue);
        public static void SetBool(string key, bool value) => PlayerPrefs.SetString(EncryptKey(key), EncryptValue(key, BoolMark, value ? "1" : "0"));
        public static bool GetBool(string key, bool defaultValue)
        {
            var v = DecryptValue(key, BoolMark, PlayerPrefs.GetString(EncryptKey(key)));
            return v == null ? defaultValue : v == "1";
        }
        public static void SetString(string key, string value) => PlayerPrefs.SetString(EncryptKey(key), EncryptValue(key, StringMark, value));
        public static string GetString(string key, string defaultValue = "") => DecryptValue(key, StringMark, PlayerPrefs.GetString(EncryptKey(key))) ?? defaultValue;
        public static void Save() => PlayerPrefs.Save();
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    /// <summary>Detectors report a cheat through their callback; here nothing tampers with memory or the clock.</summary>
    public class ObscuredCheatingDetector : MonoBehaviour
    {
        public static Action Callback { get; private set; }
        /// <summary>
        /// The callback is only stored and never called in this stub, while the toolkit's detector
        /// calls it when it finds tampered obscured values.
        /// </summary>
        public static void StartDetection(Action callback) => Callback = callback;
    }
    public class SpeedHackDetector : MonoBehaviour
    {
        public static Action Callback { get; private set; }
        /// <summary>
        /// Likewise, this stub never calls the callback, while the toolkit's detector calls it when
        /// it detects a speed hack.
        /// </summary>
        public static void StartDetection(Action callback) => Callback = callback;
    }
}
