/*
 * Holds the shared helpers the synchronizers use: building the user payload and URL, persisting a
 * device UUID, throttling requests per type, copying server values into DataField arrays and
 * updating play and purchase counters. Three static locks guard the payload build, UUID creation
 * and throttle table separately. SettingsSynchronizer clears SettingsDataSync before a request and
 * sets it after a successful one.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace ServiceManager
{
    public class DataUtil{     

		public static readonly DataField UserDataSync = new DataField("user_data_sync", false);
		public static readonly DataField IAPDataSync = new DataField("iap_data_sync", false);
		public static readonly DataField SettingsDataSync = new DataField("settings_data_sync", false);

        static readonly System.Object lockGetUser = new System.Object();
        static readonly System.Object _lock = new System.Object();
        static readonly System.Object _CheckSync = new System.Object();

		/// <summary>
		/// Returns the collection URL when no object id is stored yet, and the collection URL
		/// followed by the trimmed id once one exists, so an id of " abc " gives USER_DATA_URL +
		/// "abc".
		/// </summary>
		public static string GetUserDataUrl(){                                  

            string strId = BaseUserData.UserId.Value.ToString().Trim();

            if(strId.Equals(string.Empty)){
                return  API.USER_DATA_URL;   
            }else{
                return API.USER_DATA_URL + strId;       
            }
        }

        /// <summary>
        /// Hashtable.Add throws on a duplicate key, so keys must be unique across both field arrays
        /// and the device entries added below.
        /// </summary>
        public static Hashtable GetUserData(){

            lock (lockGetUser){

                Hashtable dic = new Hashtable();

                string uuid = GetDeviceUUID();
                
                foreach(DataField field in BaseUserData.DataFields){
                    dic.Add(field.Key, field.Value);
                }

                foreach(DataField field in UserData.DataFields){
                    dic.Add(field.Key, field.Value);                
                }

                // Indexer assignment rather than Add, because the UUID key is already present from
                // BaseUserData.DataFields.
                dic[BaseUserData.UUID.Key] = uuid;
                
                dic.Add("device_model", SystemInfo.deviceModel);
                dic.Add("device_os", SystemInfo.operatingSystem);
                dic.Add("device_name", SystemInfo.deviceName);
                dic.Add("device_memory", SystemInfo.systemMemorySize);
                dic.Add("device_processor_count", SystemInfo.processorCount);
                dic.Add("device_processor_type", SystemInfo.processorType);

                return dic;
            }
        }
        
		/// <summary>
		/// Returns true before the first sync, when ForceAppUpdate is set, or once more than
		/// SyncSettingsInterval seconds have passed; with a last sync at 1000 and interval 5, time
		/// 1005 gives false and 1006 true.
		/// </summary>
		public static bool SettingsSyncAvailable()
        {            
            // The time SettingsSynchronizer stores after its last successful sync; 0 before the first.
            int lastSyncSettings = ExtendedPlayerPrefs.GetInt("key_last_sync_settings_time");

            if (lastSyncSettings == 0) 
            {
                return true;
            }

			if((bool)BaseSettings.ForceAppUpdate.Value){
				return true;	
			}
						
            int currentTime = Util.GetCurrentSecondTime();
            int minTime = (int)BaseSettings.SyncSettingsInterval.Value;
                                          
            return ((currentTime - lastSyncSettings) > minTime);
        }
       
        public static string GetDeviceUUID(){

            lock (_lock){                     
               string uuid = ExtendedPlayerPrefs.GetString(BaseUserData.UUID.Key, string.Empty);
                
                // A stored value shorter than 36 characters after trimming, including the empty
                // default, is replaced by a new lowercase GUID, whose standard form is 36
                // characters, and saved; the lock keeps two callers from creating different ones.
                if(uuid.Trim().Length < 36)
                {
                    System.Guid guid = System.Guid.NewGuid();
                    uuid = guid.ToString().ToLower();
                    ExtendedPlayerPrefs.SetString(BaseUserData.UUID.Key, uuid);
                }
                
                return uuid;
            }               
        }

        static Dictionary<string, int> objLastRequestTimes = new Dictionary<string, int>();

        /// <summary>
        /// Allows at most one request per type within six seconds and records the time only when
        /// allowing; a type seen for the first time compares against 0, so it passes. With a last
        /// allowed time of 100, a call at 106 is refused and one at 107 passes and becomes the new
        /// time. Names differing only in case share an entry.
        /// </summary>
        public static bool CanSync(string type){

            lock (_CheckSync){
                
                int currentTime = Util.GetCurrentSecondTime();

                string typeLower = type.ToLower();
                
                int lastRequestTime = 0;
                
                if(objLastRequestTimes.ContainsKey(typeLower))
                {
                    lastRequestTime = objLastRequestTimes[typeLower];
                }

				int secondLimit = 6; //6s

                int duration = currentTime - lastRequestTime;                
                if(duration > secondLimit){

                    if(objLastRequestTimes.ContainsKey(typeLower))
                    {
                        objLastRequestTimes[typeLower] = currentTime;
                    }
                    else
                    {
                        objLastRequestTimes.Add(typeLower, currentTime);
                    }                    
                    
                    return true;
                }
                
                return false;
            }
        }

        public static Dictionary<string, string> GetHeaders(){
            return API.ParseHeaders;
        }            

		/// <summary>
		/// Copies each field whose key is in data; fields without a matching key keep their value.
		/// An exception from any assignment is logged and ends the loop, so later fields stay
		/// unchanged.
		/// </summary>
		public static void StoreData(Hashtable data, DataField[] fields){
            
			if(data == null || data.Count == 0) return;                

            try{
                
                for(int i = 0; i < fields.Length; i ++){
                    DataField df = fields[i];
                    if(data.ContainsKey(df.Key))
                    {																								
                        df.Value = data[df.Key];    
                    }
                }
            }catch(Exception ex){
                Debug.Log("StoreData-err:" + ex.Message);
            }
		}  

        static int lastPlayTime = 0;
        public static void IncreasePlayCount(){
            int currentTime = Util.GetCurrentSecondTime();

            int duration = currentTime - lastPlayTime;
            lastPlayTime = currentTime;

            int secondLimit = 5;

            // lastPlayTime moves on every call, counted or not; after a call at 100, calls at 103
            // and 110 give gaps of 3 and 7, so only 110 counts. The first call compares against 0
            // and counts.
            if(duration > secondLimit){
                int count = (int)BaseUserData.PlayTimeCount.Value;
                count ++;
                BaseUserData.PlayTimeCount.Value = count;           
                Debug.Log("IncreasePlayCount-counts:" + count);
            }
        }

        public static int IncreasePlayFinishCount(){
            int count = (int)BaseUserData.PlayFinishCount.Value;
            count ++;
            BaseUserData.PlayFinishCount.Value = count;           

            Debug.Log("IncreasePlayFinishCount-counts:" + count);

            return count;
        }

        public static void IncreasePlayCountByPausedTime(){
            int count = (int)BaseUserData.PlayCountByPausedTime.Value;
            count ++;
            BaseUserData.PlayCountByPausedTime.Value = count;           
            Debug.Log("IncreasePlayCountByAppPausedTime-count:" + count);
        }

        public static void IncreasePlayTime(int spentTime){
            int total = (int)BaseUserData.PlayTimeSpend.Value;
            total += spentTime;

            BaseUserData.PlayTimeSpend.Value = total;           
        }

        public static void IncreaseIAPCount(){
            int count = (int)BaseUserData.CountIAP.Value;
            count ++;

            BaseUserData.CountIAP.Value = count;                   
        }      

        /// <summary>
        /// True only when DebugUUID is non-empty after trimming and equals the stored UUID field
        /// exactly; LoadService uses this to start TestAds.
        /// </summary>
        public static bool IsDebugStat(){
            string str = BaseSettings.DebugUUID.Value.ToString().Trim();
            return !str.Equals(string.Empty) && str.Equals(BaseUserData.UUID.Value.ToString());
        }
    }
}
