/*
 * Passes int, float and string values straight through to PlayerPrefs under the same keys, so
 * direct PlayerPrefs reads see them too; each getter returns the given default when the key is
 * absent.
 */
using UnityEngine;

namespace ServiceManager
{
    /// <summary>
    /// The services' access to PlayerPrefs.
    /// </summary>
    public class ExtendedPlayerPrefs
    {
        /// <summary>
        /// Only this getter has an optional default, so GetInt(key) reads 0 for an absent key,
        /// which lets the counters in IAPUtil and IAdsUtil start at 1.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
