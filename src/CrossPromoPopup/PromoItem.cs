/*
 * Holds one cross-promotion entry and turns its image into a sprite. IEDownloadSprite must run as
 * a coroutine: it reuses a cached texture when CrossPromoUtil finds one by file name, otherwise
 * downloads it, records its size and writes the PNG to disk on a background thread, and finally
 * sets MyImageSprite and IsReady.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CrossPromoPopup{    
	public class PromoItem
	{	        
	    public string Name;	       
	    public string ImageUrl;	
	    public string AndroidPromoUrl;
		public string iOSPromoUrl;
	    public float Rate;	    

	    public string PromoUrl{
	    	get{
	    		return AndroidPromoUrl;
	    	}
	    	set{

	    	}
	    }

	    public Sprite MyImageSprite;
	    public Sprite MyIconSprite;	

	    /// <summary>
	    /// Set only after a sprite has been created, so it stays false when the download fails.
	    /// </summary>
	    public bool IsReady;
		public IEnumerator IEDownloadSprite(){
			string url = ImageUrl;
			string fileName = CrossPromoUtil.GetFileName(url);
			Texture2D texture = CrossPromoUtil.GetCachedImage(fileName);
			if(texture == null){
				WWW www = new WWW(url);
				yield return www;				
				if(!string.IsNullOrEmpty (www.error)){
					Debug.Log("<color='red'> IEDownloadIconSprite " + www.error + "</color>");
					yield break;
				}				
				Debug.Log(fileName + " downloaded from server");	
				texture = www.texture;
				byte[] data = texture.EncodeToPNG();
				int width = texture.width;
				int height = texture.height;
				CrossPromoUtil.StoreImageInfo(fileName, width, height);
				// The bytes and size are taken before the thread starts, so the thread uses only
				// those values and the sprite is built without waiting for the write to finish.
				System.Threading.ThreadStart starter = delegate {
					CrossPromoUtil.SaveFile(data, fileName, width, height, true); return;
				};
				new System.Threading.Thread(starter).Start();
			}else{
				Debug.Log(fileName + " loaded from local");	
			}

			if(texture != null){
				MyImageSprite = CrossPromoUtil.ConvertTextureToSprite(texture);
				IsReady = true;
			}				
		}
	}
}
