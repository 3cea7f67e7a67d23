/*
 * Declares the per-device user fields as DataField entries with their defaults; CurrentVersion,
 * UnityVersion and PackageName take theirs from the running app when the type is initialized.
 * DataUtil.GetUserData sends every field in DataFields, and DataUtil's counter methods update the
 * play and purchase counts by unboxing Value as int.
 */
using UnityEngine;

namespace ServiceManager
{
	public class BaseUserData{        
        public static readonly DataField UUID = new DataField("device_uuid", string.Empty, false);
		public static readonly DataField iOSDeviceToken = new DataField("ios_device_token", string.Empty);
		public static readonly DataField AndroidDeviceToken = new DataField("android_device_token", string.Empty);
		public static readonly DataField AmazoneDeviceToken = new DataField("amazon_device_token", string.Empty);
		public static readonly DataField CurrentVersion = new DataField("current_version", Util.GetAppVersion(), true);
        public static readonly DataField UnityVersion = new DataField("unity_version", Application.unityVersion, true);
        
        public static readonly DataField PlayTimeCount = new DataField("play_count", 0);
        public static readonly DataField PlayFinishCount = new DataField("play_finish_count", 0);
        public static readonly DataField PlayCountByPausedTime  = new DataField("play_count_by_paused_time", 0);
        public static readonly DataField PlayTimeSpend = new DataField("play_time", 0);

        public static readonly DataField CountIAP  = new DataField("count_iap", 0);
        /// <summary>
        /// Kept as a float, unlike the other counters, which are ints.
        /// </summary>
        public static readonly DataField SpentIAP= new DataField("spent_iap", 0.0f);

        public static readonly DataField LocalIP = new DataField("ip", string.Empty, false);
        public static readonly DataField Country = new DataField("country", string.Empty, false);
        public static readonly DataField Location = new DataField("location", string.Empty, false);
    
        public static readonly DataField PackageName = new DataField("package_name", Util.GetPackageName(), false);            
        
        /// <summary>
        /// Not part of DataFields; it is used for the user record URL in DataUtil.GetUserDataUrl
        /// and added to each posted IAP receipt.
        /// </summary>
        public static readonly DataField UserId  = new DataField("object_id", string.Empty, false);

		/// <summary>
		/// GetUserData replaces the UUID entry with the value from DataUtil.GetDeviceUUID, so the
		/// field's own value isn't sent.
		/// </summary>
		public static readonly DataField[] DataFields = { UUID, iOSDeviceToken, AndroidDeviceToken
            , AmazoneDeviceToken, CurrentVersion, UnityVersion, PlayTimeCount, PlayFinishCount, PlayTimeSpend, CountIAP, SpentIAP, PlayCountByPausedTime
            , LocalIP, Country, Location, PackageName
		};
	}
}
