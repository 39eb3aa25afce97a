using UnityEngine;

namespace BELROREN{
    public static class PlayerPrefsExtension
    {
        public static long GetLong(string key, long defaultValue = 0)
        {
            // PlayerPrefs has no long type, so the value is stored as text.
            string timestampStr = PlayerPrefs.GetString(key, null);
            long timestamp = defaultValue;
            if (!string.IsNullOrEmpty(timestampStr))
            {
                // On unparsable text TryParse writes 0, so defaultValue is returned only when the
                // key is missing or empty.
                long.TryParse(timestampStr, out timestamp);
            }

            return timestamp;
        }

        public static void SetLong(string key, long value)
        {
            string timestampStr = value.ToString();
            PlayerPrefs.SetString(key, timestampStr);
        }

        public static void SetBool(string key, bool value)
        {
            int intValue = value ? 1 : 0;
            PlayerPrefs.SetInt(key, intValue);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            int defaultValInt = defaultValue ? 1 : 0;
            // Any stored int other than 1 reads as false.
            return PlayerPrefs.GetInt(key, defaultValInt) == 1;
        }

    }
}
