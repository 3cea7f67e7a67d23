/*
 * Static bridge between the game and the ad services: shows an interstitial by play count, stores
 * remote ad settings through their DataFields, reports per-network shown counts, and reads the
 * backup-mode and ads-enabled switches.
 */
using System;
using System.Collections;

namespace ServiceManager
{
    public class AdsUtil
    {
        public static int anyAdsLastShowTime = 0;

        /// <summary>
        /// Called at every level start: an interstitial by play count.
        /// </summary>
        public static void ShowAds()
        {
            IAdsManager.Instance.ShowWithPlayCount();
        }

        public static void StoreAdSettings(Hashtable settings)
        {
            DataUtil.StoreData(settings, IAdsSettings.DataFields);
        }

        /// <summary>
        /// The shown-ad counts, sent with the user data.
        /// </summary>
        public static Hashtable GetAdsData()
        {
            Hashtable data = new Hashtable();
            foreach (IAdsType type in Enum.GetValues(typeof(IAdsType)))
            {
                // The key matches IAdsUtil's count key; for example, IAdMob gives
                // iads_count_iadmob.
                string key = IAdsUtil.GetIAdsCountKey(type);
                data.Add(key, ExtendedPlayerPrefs.GetInt(key));
            }
            return data;
        }

        public static bool IsAdModBackupMode()
        {
            // The cast is needed because DataField.Value is typed object; the field's bool default
            // makes it return a bool.
            return (bool)IAdsSettings.IsAdMobBackupMode.Value;
        }

        public static bool IsShowIAds()
        {
            return (bool)BaseSettings.EnableAds.Value;
        }
    }
}
