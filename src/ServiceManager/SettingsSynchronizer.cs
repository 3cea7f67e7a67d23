/*
 * Fetches the settings object from the Parse Settings class and copies it into the settings fields
 * and ad settings. SyncSettings runs at Start and on resume; it starts a fetch when the interval
 * since the last success has passed or the previous fetch didn't finish, provided DataUtil.CanSync
 * also allows it. Only a completed fetch sets SettingsDataSync and the stored sync time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ServiceManager
{
    public class SettingsSynchronizer : Singleton<SettingsSynchronizer>
    {
		private bool isIESyncSettingsProcessing;

		static readonly object _syncLock = new object();

		/// <summary>
		/// Persisted under the same key DataUtil.SettingsSyncAvailable reads.
		/// </summary>
		private int lastSyncSettingsTime {
			get{return ExtendedPlayerPrefs.GetInt("key_last_sync_settings_time", 0);}
			set{ExtendedPlayerPrefs.SetInt("key_last_sync_settings_time", value);}
		}

		public void Init(){
			
		}

        void Start(){            
            DontDestroyOnLoad(gameObject);                               
            SyncSettings(true);            
        }
        
        void OnApplicationPause(bool pauseStatus){            
            if(!pauseStatus){
                SyncSettings();                
            }
        }

		public void SyncSettings(bool forceUpdate = false){

			lock(_syncLock){
				int syncSettingsInterval = (int)BaseSettings.SyncSettingsInterval.Value;
				int currentTime = Util.GetCurrentSecondTime();
				int duration = currentTime - lastSyncSettingsTime;
				bool canSync = duration > syncSettingsInterval || !(bool)DataUtil.SettingsDataSync.Value;

				if(canSync && DataUtil.CanSync("SyncSettings")){
					// Cleared before the request so that, if it never completes, the next
					// SyncSettings runs regardless of the interval.
					DataUtil.SettingsDataSync.Value = false;
					StartCoroutine("IESyncSettings");
				}
			}
		}

        IEnumerator IESyncSettings(){			
			
			// Stops a second fetch from starting while one is still waiting on its response.
			if(this.isIESyncSettingsProcessing)
				yield break;

			this.isIESyncSettingsProcessing = true;			

            Dictionary<string, string> headers = DataUtil.GetHeaders();

            string url = API.GET_SETTINGS_URL;

            WWW www = new WWW(url, null, headers);

			yield return www;						

			yield return new WaitForSeconds(3.0f);

            // Any response without a network error counts as success, even when the body isn't
            // decoded or has no results; only the first result object is stored.
            if (www.error == null){					
				bool success = false;
				Hashtable data = (Hashtable)JSON.JsonDecode(www.text, ref success);					
				if(success && data.ContainsKey("results")){
					ArrayList lstSettings = (ArrayList)data["results"];
					if(lstSettings != null && lstSettings.Count > 0){
						Hashtable settings = (Hashtable)lstSettings[0];
						DataUtil.StoreData(settings, BaseSettings.GameSettingFields);
						DataUtil.StoreData(settings, ServiceManager.Settings.GameSettingFields);						
						AdsUtil.StoreAdSettings(settings);
					}
				}
                OnAPISettingsUpdateComplete(true);
            }			

			isIESyncSettingsProcessing = false;
			yield return 0;
		}

        void OnAPISettingsUpdateComplete(bool success){

            if(success){
				
				DataUtil.SettingsDataSync.Value = true;
				
				lastSyncSettingsTime = Util.GetCurrentSecondTime();
            }
        }
    }
}
