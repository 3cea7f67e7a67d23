using System.Collections.Generic;

namespace ServiceManager
{
    public class IAdsUtil
    {
        public static int lastShowTime = 0;

        /// <summary>
        /// The priority fields of the interstitial networks that are on, best first.
        /// </summary>
        public static List<DataField> ListAds
        {
            get
            {
                List<DataField> list = new List<DataField>();
                foreach (DataField prio in new DataField[] { IAdsSettings.PrioIAdmob })
                {
                    if ((int)prio.Value > 0)
                    {
                        list.Add(prio);
                    }
                }
                list.Sort((a, b) => ((int)a.Value).CompareTo((int)b.Value));
                return list;
            }
        }

        public static string GetIAdsCountKey(IAdsType type)
        {
            return "iads_count_" + type.ToString().ToLower();
        }

        /// <summary>
        /// A count per network, kept across runs.
        /// </summary>
        public static void IncreaseIAdsCount(IAdsType type)
        {
            string key = GetIAdsCountKey(type);
            ExtendedPlayerPrefs.SetInt(key, ExtendedPlayerPrefs.GetInt(key) + 1);
        }
    }
}
