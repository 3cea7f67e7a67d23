/*
 * Keeps the player's locally stored data mirrored to a remote user-data service, creating the
 * record with POST or updating it with PUT. Syncs are requested from Start, from regaining app
 * focus, or by callers of SyncDB. SyncDB gates each request on elapsed time, a pending-sync flag
 * and DataUtil.CanSync before it starts the IESyncDB coroutine. The coroutine picks the HTTP
 * method, merges user and ads data into the body and sends it. OnUserDataSyncComplete then records
 * success and the timestamp that the next interval check reads.
 */
using UnityEngine;
using System;
using System.Collections;
using HTTP;
using System.Collections.Generic;
namespace ServiceManager
{
	public class UserDataSynchronizer : Singleton<UserDataSynchronizer> 
	{
		/// <summary>
		/// Stops overlapping coroutines; it is cleared only on a lookup error or in the send
		/// callback.
		/// </summary>
		private bool dataSyncing = false;
		/// <summary>
		/// Focus events that arrive before Start has run its own sync are ignored.
		/// </summary>
		private bool onStart = true;

		private static System.Object _syncLock = new System.Object();

		/// <summary>
		/// Seconds, kept in persistent prefs; the default of 0 makes the first check see a very
		/// large elapsed time.
		/// </summary>
		private int lastSyncUserDataTime
		{
			get
			{
				return ExtendedPlayerPrefs.GetInt("key_last_sync_user_data_time", 0);
			}
			set
			{
				ExtendedPlayerPrefs.SetInt("key_last_sync_user_data_time", value);
			}
		}

		public void Init()
		{

		}

		private void Awake()
		{
			// A second instance, such as one from a reloaded scene, removes itself so that only
			// one synchronizer survives.
			if(FindObjectsOfType(GetType()).Length > 1)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}

		void Start () 
		{
			onStart = false;  
	        SyncDB();
		}

		void OnApplicationFocus(bool status)
		{
			if(status && !onStart)
	        {
	        	SyncDB();
	        }
		}

		public void SyncDB(bool forceUpdate = false)
		{
			Debug.Log("IESyncDB-Check SyncDB");
			lock(_syncLock)
			{
				int lastSyncTime = lastSyncUserDataTime;
				int syncInterval = (int)BaseSettings.SyncDataInterval.Value;
				int currentTime = Util.GetCurrentSecondTime();
				int result = currentTime - lastSyncTime;

				// With lastSync 1000, an interval of 300 and now 1200, the result is 200, so this
				// syncs only if forced or if the last sync did not succeed.
				bool isSync = (forceUpdate || result > syncInterval || !(bool)DataUtil.UserDataSync.Value);

				if(isSync && DataUtil.CanSync("SyncDB"))
				{
					// The flag is cleared up front, so a failed sync leaves it false and the next
					// SyncDB call retries regardless of the interval.
					DataUtil.UserDataSync.Value = false;
					StartCoroutine("IESyncDB");
				}
			}	
		}

		private IEnumerator IESyncDB()
		{
			Debug.Log("IESyncDB-dataSyncing:" + dataSyncing);
			if(dataSyncing) yield break;
			dataSyncing = true;

			string method = "POST";
			
			string deviceUUID = BaseUserData.UUID.Value.ToString();
			// A stored UserId means the record exists; otherwise a non-empty device UUID is used
			// to look up an existing record.
			if(!BaseUserData.UserId.Value.ToString().Trim().Equals(string.Empty))
			{
				method = "PUT";
			}
			else if(deviceUUID.Equals(string.Empty))
			{
				method = "POST";
			}
			else
			{
				string parammeter = "{\"device_uuid\":\"" + deviceUUID+ "\"}";
				string dataURL = API.USER_DATA_URL + "?where=" + WWW.EscapeURL(parammeter);
				WWW www = new WWW(dataURL, null, DataUtil.GetHeaders());
				yield return www;

				if (www.error == null)
				{
					bool success = false;
					Hashtable data = (Hashtable)JSON.JsonDecode(www.text, ref success);
					// If decoding fails or there is no "results" key, the method stays POST.
					if(success)
					{
						if(data.ContainsKey("results"))
						{
							ArrayList arrData = (ArrayList)data["results"];
							if(arrData.Count > 0)
							{
								Hashtable obj = (Hashtable)arrData[0];
								string objectID = obj["objectId"].ToString();
								BaseUserData.UserId.Value = objectID;
								method = "PUT"; 
								Debug.Log("IESyncDB-objectID:" + objectID);
							}
							else
							{
								Debug.Log("IESyncDB-objectID: null");
								method = "POST";
							}
						}
					}
				}
				else
				{
					Debug.Log(www.error);
					// A lookup error abandons this sync, and UserDataSync stays false.
					dataSyncing = false;
					yield break;
				}
			}
			string url = DataUtil.GetUserDataUrl();
            Hashtable userData = DataUtil.GetUserData();
            Hashtable adsData = AdsUtil.GetAdsData();
            foreach(DictionaryEntry entry in adsData)
            {
            	// Hashtable.Add throws on a key already present, so ads keys must not overlap
            	// user-data keys.
            	userData.Add(entry.Key, entry.Value);
            }
			HTTP.Request someRequest = new HTTP.Request (method, url, userData);
			Dictionary<string, string> headers = DataUtil.GetHeaders();
			foreach (KeyValuePair<string, string> entry in headers)
	        {
	        	someRequest.AddHeader(entry.Key, entry.Value);
	        }

	        someRequest.Send((request) => {
		    	if(request.response != null)
				{
					int status = request.response.status;
					Debug.Log("data:" + request.response.Text + "-status:" + status);
					// 201 means created; the returned objectId is stored so that later syncs use
					// PUT.
					if(status == 201)
		            {
		            	bool success = false;   
		                Hashtable data = (Hashtable)JSON.JsonDecode(request.response.Text, ref success);
		                if(success && data.ContainsKey("objectId"))
		                {
		                	string objectID = data["objectId"].ToString();
		                	BaseUserData.UserId.Value = objectID;
		                }
		                OnUserDataSyncComplete(true);
		            }
					else if(status == 201 || status == 200)
					{
						OnUserDataSyncComplete(true);
					}
					else if(status == 404)
					{
						// 404 clears UserId, so the next sync falls back to the UUID lookup or
						// POST.
						BaseUserData.UserId.Value = string.Empty;
						OnUserDataSyncComplete(false);
					}
					else
						OnUserDataSyncComplete(false);
				}
		        // Runs even when there is no response, so a failed send never blocks later syncs.
		        dataSyncing = false;
			});   
			yield return 0;
		}

		private void OnUserDataSyncComplete(bool success)
		{
			Debug.Log("OnUserDataSyncComplete-success:" + success);
			if(success)
			{
				DataUtil.UserDataSync.Value = true;
				// The timestamp advances only on success, so failures do not postpone the next
				// attempt.
				lastSyncUserDataTime = Util.GetCurrentSecondTime();
			}
		}
	}
}
