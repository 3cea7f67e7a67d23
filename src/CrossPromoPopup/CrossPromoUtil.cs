using System;
using System.IO;
using UnityEngine;

namespace CrossPromoPopup{
	/// <summary>
	/// The promo image cache: PNG files in a folder under Application.persistentDataPath, with each
	/// image's size kept in PlayerPrefs.
	/// </summary>
	public static class CrossPromoUtil
	{
		static string CacheFolder{
			get{
				return Path.Combine(Application.persistentDataPath, "CrossPromo");
			}
		}

		public static string GetFileName(string url){
			return Path.GetFileName(new Uri(url).AbsolutePath);
		}

		/// <summary>
		/// Null when the image is not cached or its file is not a whole PNG yet.
		/// </summary>
		public static Texture2D GetCachedImage(string fileName){
			string path = Path.Combine(CacheFolder, fileName);
			if(!File.Exists(path)){
				return null;
			}
			Texture2D texture = new Texture2D(PlayerPrefs.GetInt(fileName + "_width"), PlayerPrefs.GetInt(fileName + "_height"));
			return texture.LoadImage(File.ReadAllBytes(path)) ? texture : null;
		}

		public static void StoreImageInfo(string fileName, int width, int height){
			PlayerPrefs.SetInt(fileName + "_width", width);
			PlayerPrefs.SetInt(fileName + "_height", height);
		}

		public static void SaveFile(byte[] data, string fileName, int width, int height, bool overwrite){
			string path = Path.Combine(CacheFolder, fileName);
			if(overwrite || !File.Exists(path)){
				Directory.CreateDirectory(CacheFolder);
				File.WriteAllBytes(path, data);
			}
		}

		public static Sprite ConvertTextureToSprite(Texture2D texture){
			return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
