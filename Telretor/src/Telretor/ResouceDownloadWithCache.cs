/*
 * Fetches a resource by URL from a copy in Unity's temporary cache folder, or otherwise downloads
 * it with WWW and saves it there. The cache file name is a stable hash of the version put in front
 * of the URL, plus an extension chosen by caching type. Progress is reported each frame while a
 * request runs. The callback gets the finished WWW and the cache path, or null and an empty string
 * if the download fails.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using Evvezo.Utils;

namespace Telretor {
	public class ResouceDownloadWithCache : SingletonMono<ResouceDownloadWithCache> {

		// string.GetHashCode changes from run to run on .NET, so the cache name uses a hash of its own.
		private static int StableHash (string s) { int h = -2128831035; foreach (char c in s) h = (h ^ c) * 16777619; return h; }

		/// <summary>
		/// Only AUDIO, VIDEO and TEXTURE get an extension; any other type, such as TEXTASSET, uses
		/// the bare hash as the file name.
		/// </summary>
		private string GetHashString(CachingType cachingType, string s) {
			switch (cachingType) {
				case CachingType.AUDIO:
					return StableHash (s) + ".mp3";
				case CachingType.VIDEO:
					return StableHash (s) + ".mp4";
				case CachingType.TEXTURE:
					return StableHash (s) + ".jpg";
				default:
					return StableHash (s) + string.Empty;
			}
		}

		public IEnumerator CoroutineLoadFromCacheOrDownload (string url, int version, CachingType cachingType, 
			Action<float> progress, Action<WWW,string> callBack) {
			bool wwwReturned = false;
			// The version comes first in the hashed string, so version 2 with url "a" hashes "2a";
			// a new version gives a new file name and the old file is no longer read.
			string cachePath = Application.temporaryCachePath + "/" + GetHashString (cachingType, version+url);

			// Check if on disk
			if (version > 0) {
				using (var www = new WWW ("file://" + cachePath)) {
					while (!www.isDone) {
						if (progress != null) {
							progress (www.progress);
						}
						yield return 0;
					}
					yield return www;
					// A missing or unreadable cache file shows up as an error here, and control
					// falls through to the network download.
					if (www.error != null) {
						Debug.Log("Didn't find a file in the cache. Proceeding to download from url.\n" + www.error);
					}
					else {
						// File was on disk!
						if (progress != null) {
							progress(1f);
						}
						if(callBack != null) {
							callBack (www,cachePath);
						}
						wwwReturned = true;
					}
				}
			}

			// Didn't find it, download and save to disk
			if(!wwwReturned) {
				using (var www = new WWW (url)) {
					while (!www.isDone) {
						if (progress != null) {
							progress (www.progress);
						}
						yield return 0;
					}
					yield return www;
					if (www.error != null) {
						Debug.Log("Error downloading file :: " + www.error);
						if (callBack != null) {
							callBack (null, string.Empty);
						}
					}
					else {
						// Only cache if a version number is specified.
						if(version >= 0) {
							switch (cachingType) {
								case CachingType.TEXTURE:
									// Each binary case writes the raw bytes and overwrites any
									// earlier file at this path.
									var fileStream = File.Open(cachePath, FileMode.Create);
									var binaryWriterIm = new BinaryWriter(fileStream);
									binaryWriterIm.Write(www.bytes);
									fileStream.Close();
									break;
								case CachingType.TEXTASSET:
									var outFileStreamTA = File.Open(cachePath, FileMode.Create);
									var writerTextAsset = new StreamWriter(outFileStreamTA);
									// Text goes back through a StreamWriter, so it is stored in
									// that writer's encoding, not as the downloaded bytes.
									writerTextAsset.Write(www.text);
									writerTextAsset.Close();
									outFileStreamTA.Close();
									break;
								case CachingType.VIDEO:
									var outFileStreamV = File.Open(cachePath, FileMode.Create);
									var binaryWriterV = new BinaryWriter(outFileStreamV);
									binaryWriterV.Write(www.bytes);
									outFileStreamV.Close();
									break;
								case CachingType.AUDIO:
									var outFileStreamA = File.Open(cachePath, FileMode.Create);
									var binaryWriterA = new BinaryWriter(outFileStreamA);
									binaryWriterA.Write(www.bytes);
									outFileStreamA.Close();
									break;
								default:
									// Any other caching type throws after a successful download,
									// before progress or the callback run.
									throw new Exception("Trying to save unknown file type.");
							}
						}
						if (progress != null) {
							progress (1f);
						}
						if (callBack != null) {
							callBack (www, cachePath);
						}
					}
				}

			}
		}
	}
}
