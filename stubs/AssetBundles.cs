// Stand-in for Unity's AssetBundleManager: downloads the manifest and a scene's bundle from the assets URL (the files
// are plain placeholders, bundles are not rebuilt), reports the progress, and loads the scene through SceneManager.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
	public static class Utility
	{
		public static string GetPlatformName()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android: return "Android";
				case RuntimePlatform.IPhonePlayer: return "iOS";
				default: return "Windows";
			}
		}
	}

	/// <summary>A loading step that a coroutine waits on: MoveNext is true until it is done.</summary>
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current { get { return null; } }

		public abstract bool MoveNext();

		public void Reset()
		{
		}
	}

	public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
	{
		internal AssetBundleManager.Download download;

		public override bool MoveNext()
		{
			return !download.done;
		}
	}

	class LoadLevelOperation : AssetBundleLoadOperation
	{
		internal AssetBundleManager.Download download;
		internal string levelName;

		public override bool MoveNext()
		{
			if (!download.done)
			{
				return true;
			}
			if (download.succeeded)
			{
				AssetBundleManager.RaiseAsyncOperation(1f);
				// This stub loads the scene synchronously by name and never loads it from the
				// downloaded bundle, unlike Unity's AssetBundleManager, which loads it
				// asynchronously through SceneManager.LoadSceneAsync once the bundle is loaded.
				SceneManager.LoadScene(levelName);
			}
			return false;
		}
	}

	public class AssetBundleManager : MonoBehaviour
	{
		internal class Download
		{
			public string name;
			public string url;
			public bool done;
			public bool succeeded;
			public bool reportFinish;
		}

		const int ChunkSize = 64;
		static string baseURL;

		public static AssetBundleManager goInstanse;

		public static event Action<float> onAnyAsyncOperation;
		public static event Action<string, bool> onDownloadingFinish;
		public static event Action<string, float> onDownloadingProgress;

		public static void SetSourceAssetBundleURL(string absolutePath)
		{
			baseURL = absolutePath;
		}

		/// <summary>Starts downloading the platform's manifest; a failed download is reported through onDownloadingFinish.</summary>
		public static AssetBundleLoadManifestOperation Initialize()
		{
			string platform = Utility.GetPlatformName();
			return new AssetBundleLoadManifestOperation { download = StartDownload(platform, false) };
		}

		public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
		{
			// isAdditive is ignored in this stub, so the scene always replaces the open ones,
			// unlike Unity's AssetBundleManager, which adds the scene to the open ones when
			// isAdditive is true.
			return new LoadLevelOperation { download = StartDownload(assetBundleName, true), levelName = levelName };
		}

		/// <summary>Drops the downloads in progress.</summary>
		public static void FlushAllDownloads()
		{
			if (goInstanse != null)
			{
				goInstanse.StopAllCoroutines();
			}
		}

		internal static void RaiseAsyncOperation(float progress)
		{
			if (onAnyAsyncOperation != null)
			{
				onAnyAsyncOperation(progress);
			}
		}

		static Download StartDownload(string name, bool reportFinish)
		{
			if (goInstanse == null)
			{
				GameObject holder = new GameObject("AssetBundleManager");
				DontDestroyOnLoad(holder);
				goInstanse = holder.AddComponent<AssetBundleManager>();
			}
			Download download = new Download { name = name, url = baseURL + Utility.GetPlatformName() + "/" + name, reportFinish = reportFinish };
			goInstanse.StartCoroutine(Run(download));
			return download;
		}

		/// <summary>Reads the file a chunk a frame, reporting the share read so far.</summary>
		static IEnumerator Run(Download download)
		{
			Stream body = null;
			long length = 0;
			try
			{
				HttpResponseMessage response = WWW.client.GetAsync(download.url, HttpCompletionOption.ResponseHeadersRead).Result;
				if (response.IsSuccessStatusCode)
				{
					length = response.Content.Headers.ContentLength ?? 0;
					body = response.Content.ReadAsStream();
				}
			}
			catch (Exception e)
			{
				Debug.Log("Download of " + download.url + " failed: " + e.Message);
			}
			if (body != null)
			{
				byte[] buffer = new byte[ChunkSize];
				long read = 0;
				int count;
				while ((count = body.Read(buffer, 0, buffer.Length)) > 0)
				{
					read += count;
					if (length > 0 && onDownloadingProgress != null)
					{
						onDownloadingProgress(download.name, Mathf.Clamp01((float)read / length));
					}
					yield return null;
				}
				body.Dispose();
				download.succeeded = true;
			}
			download.done = true;
			if ((download.reportFinish || !download.succeeded) && onDownloadingFinish != null)
			{
				onDownloadingFinish(download.name, download.succeeded);
			}
		}
	}
}
