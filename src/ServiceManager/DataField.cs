using System;
using System.Globalization;

namespace ServiceManager
{
    /// <summary>
    /// A value kept in ExtendedPlayerPrefs under Key, typed by its default (int, float, bool or
    /// string). A value that is set, as from decoded JSON, is turned into that type first. A field
    /// made with isBuildValue holds the running build's own value and always reads its default.
    /// </summary>
    public class DataField
    {
        public readonly string Key;
        private readonly object defaultValue;
        private readonly bool isBuildValue;

        public DataField(string key, object defaultValue) : this(key, defaultValue, false)
        {
        }

        public DataField(string key, object defaultValue, bool isBuildValue)
        {
            Key = key;
            this.defaultValue = defaultValue;
            this.isBuildValue = isBuildValue;
        }

        public object Value
        {
            get
            {
                if (isBuildValue) return defaultValue;
                if (defaultValue is int) return ExtendedPlayerPrefs.GetInt(Key, (int)defaultValue);
                if (defaultValue is float) return ExtendedPlayerPrefs.GetFloat(Key, (float)defaultValue);
                if (defaultValue is bool) return ExtendedPlayerPrefs.GetInt(Key, (bool)defaultValue ? 1 : 0) == 1;
                return ExtendedPlayerPrefs.GetString(Key, (string)defaultValue);
            }
            set
            {
                if (defaultValue is int) ExtendedPlayerPrefs.SetInt(Key, Convert.ToInt32(value, CultureInfo.InvariantCulture));
                else if (defaultValue is float) ExtendedPlayerPrefs.SetFloat(Key, Convert.ToSingle(value, CultureInfo.InvariantCulture));
                else if (defaultValue is bool) ExtendedPlayerPrefs.SetInt(Key, Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? 1 : 0);
                else ExtendedPlayerPrefs.SetString(Key, value == null ? string.Empty : value.ToString());
            }
        }
    }
}
