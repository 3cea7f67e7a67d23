/*
 * Uploads in-app purchase receipts to the Parse IAP class. Each receipt is first stored through
 * IAPUtil with a sequence number and is removed only after its POST succeeds; SyncIAP, run at
 * Start and on each resume, re-posts the stored receipts one at a time, throttled by
 * DataUtil.CanSync.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

namespace ServiceManager
{   
    public class IAPDataSynchronizer : Singleton<IAPDataSynchronizer>
    {
        static readonly object _syncLock = new object();

        public void Init(){
			
		}

        void Start(){            
            DontDestroyOnLoad(gameObject);               
            SyncIAP(true);
        }
        
        void OnApplicationPause(bool pauseStatus){
            if(!pauseStatus){
                SyncIAP();                
            }
        }
        
        public void SyncIAP(bool forceUpdate = false){

            lock (_syncLock){
                
                bool canSync = DataUtil.CanSync("IAPDataSync");

                if(canSync){                                  
                    StartCoroutine(IESyncProcessingReceipt());                                
                }
            }
        }

        public void LogIAP(Hashtable data){
            StartCoroutine(IELogIAP(data));
        }

        IEnumerator IESyncProcessingReceipt(){
            
            ArrayList storedProcessingData = IAPUtil.IAPProcessingReceipt;
                
            //Sync update 1-by-1            
            for(int i = storedProcessingData.Count - 1; i >= 0; i --){                                
                Hashtable hsItem = (Hashtable)storedProcessingData[i];
                yield return StartCoroutine(IELogIAP(hsItem));
            }
        }

        public IEnumerator IELogIAP(Hashtable receiptData){

            int seqNo = -1;

            // A receipt without seq_no is new: it is stored before the request, and the number is
            // written back so a retry from IESyncProcessingReceipt finds seq_no and doesn't store
            // the receipt a second time.
            if(!receiptData.ContainsKey("seq_no")){
                seqNo = IAPUtil.AddProcessReceipt(receiptData);
                receiptData["seq_no"] = seqNo;
            }else{
                seqNo = (int)receiptData["seq_no"];
            }        

            string deviceOS = "android";
            string url = API.PURCHASED_DATA_URL;
                        
			// These entries are added to the caller's Hashtable itself, so the passed data is
			// changed.
			receiptData.Add("device_os", deviceOS);
            receiptData.Add(BaseUserData.UserId.Key, BaseUserData.UserId.Value);
            receiptData.Add(BaseUserData.UUID.Key, BaseUserData.UUID.Value);
            
            string json =  JSON.JsonEncode(receiptData);
			Debug.Log ("IELogIAP-data:" + json);

			byte[] bytes = Encoding.UTF8.GetBytes(json);						
            // Passing a body makes WWW send a POST, carrying the Parse headers.
            WWW www = new WWW(url, bytes, DataUtil.GetHeaders());

			yield return www;

            if (www.error == null){
                string data = www.text;
				Debug.Log ("IELogIAP-data:" + data);
                
                // Removal runs only here, so after an error the receipt is left for the next
                // SyncIAP.
                bool success = IAPUtil.RemoveProcessReceiptBySeqNo(seqNo);
                Debug.Log("Removed:-seqNo:" + seqNo + "-success:" + success);
            }else{
                Debug.Log("IELogIAP-Error:" + www.error );
            }
        }                
    }
}
