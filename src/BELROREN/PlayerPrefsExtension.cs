/*
 * Adds long and bool storage on top of PlayerPrefs. Longs are kept as decimal strings and bools as
 * the ints 1 or 0, each under the caller's key.
 */
using UnityEngine;

namespace BELROREN{
    public static class PlayerPrefsExtension
    {
        public static long GetLong(string key, long defaultValue = 0)
        {
            // A missing key yields null here, so the caller's default is returned untouched.
            string valueStr = PlayerPrefs.GetString(key, null);
            long value = defaultValue;
            if (!string.IsNullOrEmpty(valueStr))
            {
                long.TryParse(valueStr, out value);
            }

            return value;
        }

        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString());
        }

        public static void SetBool(string key, bool value)
        {
            int intValue = value ? 1 : 0;
            PlayerPrefs.SetInt(key, intValue);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            int defaultValInt = defaultValue ? 1 : 0;
            // Only a stored 1 reads as true. Any other stored int, such as 2 or -1, reads as
            // false.
            return PlayerPrefs.GetInt(key, defaultValInt) == 1;
        }

    }
}
