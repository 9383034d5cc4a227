/*
 * Typed get and set pairs turn values into strings and back, and every pair goes through Read and
 * Write. As a result, each key is cached after its first read, and each write updates the cache
 * before the stored prefs. A get returns the caller's default when the key is absent or its string
 * does not parse as the requested type. The nested store classes only build keys and pass them to
 * these same get and set methods, so an indexed write behaves exactly like a direct one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 저장 데이터 관리. Every value is kept in SecurityPlayerPrefs as an invariant-culture string under
/// its key; reads go through an in-memory cache. Int and Double writes call the handlers registered
/// on that key after the value is stored, also when written through the indexed stores.
/// </summary>
public static class UserDataManager
{
    public delegate void OnDoubleValueChanged(double value);

    const string KEY_UNIQUE_ID = "key_unique_id";
    const string KEY_BONUS_TIME = "key_bonus_time";
    const string KEY_SURVEY_TIME = "key_survey_time";
    const string KEY_PLAY_TIME = "key_play_time";

    /// <summary>
    /// A fixed culture keeps numbers in one form on every device, so 1.5 is always written as "1.5"
    /// and never as "1,5", which a parser under another culture could reject.
    /// </summary>
    static readonly CultureInfo IC = CultureInfo.InvariantCulture;

    /// <summary> key -> stored string (null when the key is absent) </summary>
    static readonly Dictionary<string, string> cache = new Dictionary<string, string>();
    static readonly Dictionary<string, UserData.OnIntValueChanged> intHandlers = new Dictionary<string, UserData.OnIntValueChanged>();
    static readonly Dictionary<string, OnDoubleValueChanged> doubleHandlers = new Dictionary<string, OnDoubleValueChanged>();

    #region Store

    static string Read(string key)
    {
        string s;
        // A miss reads the prefs once and caches the result, even null for an absent key, so later
        // reads skip SecurityPlayerPrefs until the cache is cleared.
        if (!cache.TryGetValue(key, out s))
            cache[key] = s = SecurityPlayerPrefs.HasKey(key) ? SecurityPlayerPrefs.GetString(key, "") : null;
        return s;
    }

    static void Write(string key, string s)
    {
        cache[key] = s;
        SecurityPlayerPrefs.SetString(key, s);
    }

    public static int GetInt(string key, int def)
    {
        int v;
        // TryParse fails on the null from an absent key, so absent and unparseable strings both
        // give def; NumberStyles.Integer also accepts a sign and surrounding white space.
        return int.TryParse(Read(key), NumberStyles.Integer, IC, out v) ? v : def;
    }

    public static void SetInt(string key, int value)
    {
        Write(key, value.ToString(IC));
        UserData.OnIntValueChanged h;
        // The handler runs after the write, so a handler that calls GetInt on the same key already
        // sees the new value. A key whose handlers were all removed holds null, hence the check.
        if (intHandlers.TryGetValue(key, out h) && h != null) h(value);
    }

    public static float GetFloat(string key, float def)
    {
        float v;
        return float.TryParse(Read(key), NumberStyles.Float, IC, out v) ? v : def;
    }

    public static void SetFloat(string key, float value)
    {
        Write(key, value.ToString("R", IC));
    }

    public static double GetDouble(string key, double def)
    {
        double v;
        return double.TryParse(Read(key), NumberStyles.Float, IC, out v) ? v : def;
    }

    public static void SetDouble(string key, double value)
    {
        Write(key, value.ToString("R", IC));
        OnDoubleValueChanged h;
        if (doubleHandlers.TryGetValue(key, out h) && h != null) h(value);
    }

    public static long GetLong(string key, long def)
    {
        long v;
        return long.TryParse(Read(key), NumberStyles.Integer, IC, out v) ? v : def;
    }

    public static void SetLong(string key, long value)
    {
        Write(key, value.ToString(IC));
    }

    public static bool GetBool(string key, bool def)
    {
        bool v;
        return bool.TryParse(Read(key), out v) ? v : def;
    }

    public static void SetBool(string key, bool value)
    {
        // bool writes "True" or "False", which bool.TryParse in GetBool reads back.
        Write(key, value.ToString(IC));
    }

    public static string GetString(string key, string def = "")
    {
        return Read(key) ?? def;
    }

    public static void SetString(string key, string value)
    {
        // Null is stored as an empty string, so GetString afterwards returns "" and not the
        // caller's default, which it gives only for an absent key.
        Write(key, value ?? string.Empty);
    }

    /// <summary> 저장된 모든 키를 지운다. Handlers stay registered. </summary>
    public static void Reset()
    {
        // The cache is cleared after the prefs are deleted; without that, Read would keep
        // returning the deleted values.
        SecurityPlayerPrefs.DeleteAll();
        cache.Clear();
    }

    public static void ClearCache()
    {
        // This also drops cached absences, so the next read of each key goes back to
        // SecurityPlayerPrefs.
        cache.Clear();
    }

    public static void ClearCallback()
    {
        intHandlers.Clear();
        doubleHandlers.Clear();
    }

    /// <summary> 설치마다 한 번 만들어 저장하는 ID (Reset 후에는 새로 만든다). </summary>
    public static string GetUniqueID()
    {
        var id = GetString(KEY_UNIQUE_ID);
        // An empty stored string also counts as no ID, so it is replaced by a new GUID of 32 hex
        // digits.
        if (id.Length == 0)
            SetString(KEY_UNIQUE_ID, id = Guid.NewGuid().ToString("N"));
        return id;
    }

    #endregion

    #region Handlers

    public static void AddIntValueChangedHandler(string key, UserData.OnIntValueChanged handler)
    {
        UserData.OnIntValueChanged h;
        // A missing key leaves h null, and null plus a delegate is that delegate, so the first
        // handler for a key needs no special case.
        intHandlers.TryGetValue(key, out h);
        intHandlers[key] = h + handler;
    }

    public static void RemoveIntValueChangedHandler(string key, UserData.OnIntValueChanged handler)
    {
        UserData.OnIntValueChanged h;
        // Subtraction removes the last matching registration; removing the only one stores null
        // instead of deleting the key, and SetInt skips that null.
        if (intHandlers.TryGetValue(key, out h))
            intHandlers[key] = h - handler;
    }

    public static void AddDoubleValueChangedHandler(string key, OnDoubleValueChanged handler)
    {
        OnDoubleValueChanged h;
        doubleHandlers.TryGetValue(key, out h);
        doubleHandlers[key] = h + handler;
    }

    public static void RemoveDoubleValueChangedHandler(string key, OnDoubleValueChanged handler)
    {
        OnDoubleValueChanged h;
        if (doubleHandlers.TryGetValue(key, out h))
            doubleHandlers[key] = h - handler;
    }

    #endregion

    #region Saved times

    /// <summary> 마지막 보너스 지급 시각 (epoch seconds, 0 = none) </summary>
    public static long BonusTime
    {
        get { return GetLong(KEY_BONUS_TIME, 0); }
        set { SetLong(KEY_BONUS_TIME, value); }
    }

    /// <summary> 마지막 설문조사 보상 시각 (epoch seconds, 0 = none) </summary>
    public static long EventTime
    {
        get { return GetLong(KEY_SURVEY_TIME, 0); }
        set { SetLong(KEY_SURVEY_TIME, value); }
    }

    /// <summary> 마지막 플레이 시각 (epoch seconds, 0 = none) </summary>
    public static long LastPlayedTime
    {
        get { return GetLong(AppData.KEY_LAST_PLAYED, 0); }
        set { SetLong(AppData.KEY_LAST_PLAYED, value); }
    }

    /// <summary> 총 플레이 시간 (seconds) </summary>
    public static long PlayTime
    {
        get { return GetLong(KEY_PLAY_TIME, 0); }
        set { SetLong(KEY_PLAY_TIME, value); }
    }

    #endregion

    #region Indexed stores

    /// <summary> One value per index, under string.Format(format, index). </summary>
    public class _Store<T>
    {
        readonly string format;
        readonly T def;
        readonly Func<string, T, T> read;
        readonly Action<string, T> write;

        /// <summary>
        /// The constructor is protected, so only the typed subclasses create stores, each passing
        /// its matching get and set method as read and write.
        /// </summary>
        protected _Store(string format, T def, Func<string, T, T> read, Action<string, T> write)
        {
            this.format = format;
            this.def = def;
            this.read = read;
            this.write = write;
        }

        public string GetKey(int index)
        {
            // Invariant formatting keeps keys identical on every device: format "key_a_{0:00}"
            // with index 3 gives "key_a_03".
            return string.Format(IC, format, index);
        }

        public T this[int index]
        {
            get { return read(GetKey(index), def); }
            set { write(GetKey(index), value); }
        }
    }

    public class _Int : _Store<int> { public _Int(string format, int def) : base(format, def, GetInt, SetInt) { } }
    public class _Float : _Store<float> { public _Float(string format, float def) : base(format, def, GetFloat, SetFloat) { } }
    public class _Double : _Store<double> { public _Double(string format, double def) : base(format, def, GetDouble, SetDouble) { } }
    public class _Long : _Store<long> { public _Long(string format, long def) : base(format, def, GetLong, SetLong) { } }
    public class _Bool : _Store<bool> { public _Bool(string format, bool def) : base(format, def, GetBool, SetBool) { } }

    /// <summary> [group][item] flags (default false); group 3 item 5 of "key_a_{0:00}" is "key_a_03_05". </summary>
    public class _Bool2D
    {
        readonly string format;

        public _Bool2D(string format)
        {
            this.format = format;
        }

        public _Bool this[int group]
        {
            // A new store is built on each access. The group is formatted into the key here, and
            // that store's GetKey later fills the appended item placeholder.
            get { return new _Bool(string.Format(IC, format, group) + "_{0:00}", false); }
        }
    }

    /// <summary> A single value; its key is used as it stands (never formatted). </summary>
    public class Int
    {
        readonly string key;
        readonly int def;

        public Int(string key, int def)
        {
            this.key = key;
            this.def = def;
        }

        public int Value
        {
            // Reads and writes go through GetInt and SetInt, so int handlers registered on this
            // key fire on every Value write.
            get { return GetInt(key, def); }
            set { SetInt(key, value); }
        }
    }

    #endregion
}
