using System.Collections;

namespace ServiceManager
{
    /// <summary>
    /// Purchase receipts not yet taken by the server, kept as JSON in ExtendedPlayerPrefs, each with
    /// its own seq_no.
    /// </summary>
    public class IAPUtil
    {
        private const string ReceiptsKey = "key_iap_processing_receipt";
        private const string SeqNoKey = "key_iap_last_seq_no";

        /// <summary>
        /// Read afresh on each call, so each receipt comes as it was stored.
        /// </summary>
        public static ArrayList IAPProcessingReceipt
        {
            get
            {
                bool success = false;
                ArrayList receipts = JSON.JsonDecode(ExtendedPlayerPrefs.GetString(ReceiptsKey, "[]"), ref success) as ArrayList;
                return receipts ?? new ArrayList();
            }
        }

        public static int AddProcessReceipt(Hashtable receipt)
        {
            int seqNo = ExtendedPlayerPrefs.GetInt(SeqNoKey) + 1;
            ExtendedPlayerPrefs.SetInt(SeqNoKey, seqNo);

            Hashtable stored = new Hashtable(receipt);
            stored["seq_no"] = seqNo;
            ArrayList receipts = IAPProcessingReceipt;
            receipts.Add(stored);
            ExtendedPlayerPrefs.SetString(ReceiptsKey, JSON.JsonEncode(receipts));
            return seqNo;
        }

        public static bool RemoveProcessReceiptBySeqNo(int seqNo)
        {
            ArrayList receipts = IAPProcessingReceipt;
            for (int i = 0; i < receipts.Count; i++)
            {
                if ((int)((Hashtable)receipts[i])["seq_no"] == seqNo)
                {
                    receipts.RemoveAt(i);
                    ExtendedPlayerPrefs.SetString(ReceiptsKey, JSON.JsonEncode(receipts));
                    return true;
                }
            }
            return false;
        }
    }
}
