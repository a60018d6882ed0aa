/*
 * Downloads images over HTTP and keeps them in per-category folders under the app's temporary
 * cache path, handing callers Unity textures. Each public Download method builds a URL, picks a
 * FileCache singleton that is created on first use, and returns the DownloadImage coroutine. That
 * coroutine serves a cached file directly unless its age under the chosen ModifiedCheckPolicy
 * calls for a server request. Fetched bytes go to the caller at once and are written to disk on a
 * separate thread, locked per cache, where CacheFile evicts the least-recently-accessed files to
 * stay under the folder's quota and refuses anything that does not look like a JPEG or PNG. Unsent
 * screenshots sit in a folder with no size limit and are moved into the avatar folder once sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

// ImageCacheManager
public class ImageCacheManager
{
	/// <summary>
	/// Clears every category folder except the unsent screenshots, which this method leaves in
	/// place.
	/// </summary>
	public static void DeleteAllCacheFiles()
	{
		ItemFileCache.instance ().DeleteAllCacheFiles();
		PartsFileCache.instance ().DeleteAllCacheFiles();
		BannerFileCache.instance ().DeleteAllCacheFiles();
		UiImageFileCache.instance ().DeleteAllCacheFiles ();
		UiSkillImageFileCache.instance ().DeleteAllCacheFiles ();
        UiSoulImageFileCache.instance().DeleteAllCacheFiles();
        UiSoulGrayedImageFileCache.instance().DeleteAllCacheFiles();
		AvatorFileCache.instance ().DeleteAllCacheFiles();
		ScreenshotFileCache.instance ().DeleteAllCacheFiles();
	}

	/// <summary>
	/// Picks the file with the oldest LastAccessTime, the one unused longest; on a tie the first
	/// file listed wins, since only a strictly earlier time replaces it. CacheFile calls it to
	/// choose what to evict.
	/// </summary>
	private static string GetMostLeavedFileName(string directory)
	{
		DirectoryInfo d = new DirectoryInfo (directory);
		FileInfo resultFile = null;

		FileInfo[] fileList = d.GetFiles ();
		foreach (FileInfo file in fileList) {
			if (resultFile == null || file.LastAccessTime < resultFile.LastAccessTime) {
				resultFile = file;
			}
		}

		return resultFile.Name;
	}

	/// <summary>
	/// Sums the byte lengths of the files directly in the folder; files in subfolders are not
	/// counted.
	/// </summary>
	private static long CaluclateDirectorySize(string directory)
	{
		long result = 0;
		DirectoryInfo d = new DirectoryInfo (directory);
		FileInfo[] fileList = d.GetFiles ();

		foreach (FileInfo file in fileList) {
			if (file == null) {
				continue;
			}
			long fileSize = file.Length;

			result += fileSize;
		}

		return result;
	}

	/// <summary>
	/// Example with the 10 MB quota of 10,485,760 bytes: 10,000,000 used plus 400,000 required is
	/// 10,400,000 and fits, while 600,000 required gives 10,600,000 and does not.
	/// </summary>
	private static bool HasDirectoryEnoughSpace(string directory, long quota, long requiredSpace)
	{
		long currentUsedSpace = CaluclateDirectorySize (directory);
		return currentUsedSpace + requiredSpace <= quota;
	}

	private static bool IsFileCached(string filePath)
	{
		FileInfo file = new FileInfo (filePath);
		return file.Exists;
	}

	/// <summary>
	/// Accepts JPEG, whose data starts with FF D8, and PNG, whose signature starts with 89 'P' 'N'
	/// 'G'. A PNG must also end with an IEND chunk, so a truncated download is refused. Anything
	/// under 12 bytes is refused before any byte is indexed.
	/// </summary>
	private static bool isCorrectImage(byte[] buffer)
	{
		//避免写下非图片文件
		if (buffer.Length < 12) {
			return false;
		}
		if (buffer [0] == 0xFF && buffer [1] == 0xD8) {
			return true;
		}
		if (buffer [0] == 0x89 && buffer [1] == 0x50 && buffer [2] == 0x4E && buffer [3] == 0x47) {
			//PNG文件的末尾一定是IEND CRC校验码
			int l = buffer.Length;
			// In a complete PNG the last 12 bytes are the IEND chunk's length, type and CRC, four
			// bytes each, so the type 'IEND' starts at l-8.
			if (buffer [l-8] == 0x49 && buffer [l-7] == 0x45 &&
				buffer [l-6] == 0x4E && buffer [l-5] == 0x44) {
				return true;
			}
			return false;
		}
		return false;
	}

	// DownloadImage, try find the specified file from local cache, and if hit, invoke the callback directly.
	// if not in cache, download it and cache it and invoke the given callback.
	private static IEnumerator DownloadImage(string url, FileCache fileCache, ModifiedCheckPolicy overridedModifiedCheckPolicy, DownloadStartedCallback start_callback, DownloadImageCallback_ callback)
	{
		Debug.Log ("start downloading " + url + "...");
		// The cache key is only the URL's last path segment, so within one cache two URLs ending
		// in the same name share a single file.
		string fileName = Path.GetFileName(url);
		string filePath = fileCache.CacheDirectory + fileName;
		// Stays MinValue when nothing is cached, and is handed to HttpDownload.Download in either
		// case.
		DateTime lastAccess = DateTime.MinValue;
		if (IsFileCached (filePath)) {
			// Write time, not access time, is read here, because CacheFile sets the write time to
			// the server's last-modified time.
			lastAccess = File.GetLastWriteTime(filePath);
			bool checkModified = false;
			ModifiedCheckPolicy modifiedCheckPolicy = fileCache.GetModifiedCheckPolicy();
			if (overridedModifiedCheckPolicy != ModifiedCheckPolicy.CheckolicyNone) {
				//有重寫check policy就使用重寫的，否則使用FileCache提供的預設值
				modifiedCheckPolicy = overridedModifiedCheckPolicy;
			}
			// The age tests use whole units. OneDay needs Days > 1, so 47 hours gives 1 and the
			// cache is used, while 48 hours gives 2 and the server is asked. OneHour truncates
			// TotalHours, so 1.9 hours stays cached and 2.0 checks. CheckPolicyNever and any other
			// value leave checkModified false.
			switch (modifiedCheckPolicy) {
			case ModifiedCheckPolicy.CheckPolicyOneDay:
				int days = (DateTime.Now - lastAccess).Days;
				checkModified = days > 1 ? true : false;
				break;
			case ModifiedCheckPolicy.CheckPolicyOneHour:
				int hours = (int)(DateTime.Now - lastAccess).TotalHours;
				checkModified = hours > 1 ? true : false;
				break;
			case ModifiedCheckPolicy.CheckPolicyForce:
				checkModified = true;
				break;
			}

			// On a cache hit the bytes are read and passed on with no network call. If the stored
			// file fails validation, GetCachedFileBytes deletes it but still returns its bytes,
			// which then give a null texture.
			if (checkModified == false) {
				byte[] cachedBytes = null;
				fileCache.GetCachedFileBytes (fileName, out cachedBytes);
				callback (cachedBytes);
				yield break;
			}
		}
		// Reached when nothing is cached or a check is due. The first callback gets fresh bytes
		// and a last-modified time, the second reads the local copy, and the third passes null.
		yield return HttpDownload.Download (url, lastAccess, 
			(byte[] result, DateTime lastModified) =>
			{
				// The caller gets the bytes before they are written, so disk work never delays the
				// image.
				callback (result);

				new System.Threading.Thread ((unused) =>
				                             {
					// Two downloads of one file name write the same path: one at a time. A failure here is
					// logged, as the engine logs an error on a worker thread, and the program goes on.
					try {
						lock (fileCache) fileCache.CacheFile (fileName, lastModified, result);
					} catch (Exception e) {
						Debug.LogException (e);
					}
				}
				).Start ();
			},
			()=>
			{
				// If the cached file has gone by this point, the callback is never invoked.
				if (IsFileCached(filePath))
				{
					byte[] imageBytes = null;
					fileCache.GetCachedFileBytes(fileName, out imageBytes);
					callback(imageBytes);
				}
			},
			()=>
			{
				callback(null);
			});
	}

	/// <summary>
	/// The texture starts at 0x0 and LoadImage resizes it to the image. The rect covers the whole
	/// texture, and pivot (0,0) puts the sprite's origin at its bottom-left corner.
	/// </summary>
	private static Sprite CreateSpriteFromImage(byte[] imageBytes)
	{
		if (imageBytes == null) {
			return null;
		}
		if (!isCorrectImage (imageBytes)) {
			return null;
		}
		TextureFormat texFormat = TextureFormat.ARGB32;
		Texture2D tex = new Texture2D (0, 0, texFormat, false);

		tex.LoadImage (imageBytes);
		return Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0, 0));
	}
	/// <summary>
	/// Same validation as the sprite path. Null or invalid bytes give null instead of a texture, so
	/// callers must check for it.
	/// </summary>
	private static Texture2D CreateTextureFromImage(byte[] imageBytes)
	{
		if (imageBytes == null) {
			return null;
		}
		if (!isCorrectImage (imageBytes)) {
			return null;
		}
		TextureFormat texFormat = TextureFormat.ARGB32;
		Texture2D tex = new Texture2D (0, 0, texFormat, false);

		tex.LoadImage (imageBytes);
		return tex;
	}

	/// <summary>
	/// The callback is always invoked, with null when the bytes were missing or invalid.
	/// </summary>
	private static void OnImageDownloaded(byte[] imageBytes, DownloadImageCallback callback)
	{
		Texture2D texture = CreateTextureFromImage (imageBytes);

		callback.Invoke (texture);
	}

	/// <summary>
	/// Passing CheckolicyNone keeps the cache's own one-day policy.
	/// </summary>
	public static IEnumerator DownloadItemImage(string itemUrl, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreateItemImageUrl (itemUrl);

		return DownloadImage (
			downloadUrl, 
			ItemFileCache.instance(),
			ModifiedCheckPolicy.CheckolicyNone,
			start_callback,
			(byte[] imageBytes)=>
			{
				OnImageDownloaded(imageBytes, callback);
			}
		);
	}

	/// <summary>
	/// Lets the caller replace the cache's one-day policy; passing CheckolicyNone makes it behave
	/// like the shorter overload.
	/// </summary>
	public static IEnumerator DownloadPartsImage(string relativeUrl, ModifiedCheckPolicy modifiedCheckPolicy, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreatePartsImageUrl (relativeUrl);

		return DownloadImage (
			downloadUrl, 
			PartsFileCache.instance(),
			modifiedCheckPolicy,
			start_callback,
			(byte[] imageBytes)=>
			{
				OnImageDownloaded(imageBytes, callback);
			}
		);
	}

	public static IEnumerator DownloadPartsImage(string relativeUrl, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreatePartsImageUrl (relativeUrl);

		return DownloadImage (
			downloadUrl, 
			PartsFileCache.instance(),
			ModifiedCheckPolicy.CheckolicyNone,
			start_callback,
			(byte[] imageBytes)=>
			{
				OnImageDownloaded(imageBytes, callback);
			}
		);
	}

	/// <summary>
	/// Returns relativeUrl along with the texture, so one handler can tell several pending requests
	/// apart.
	/// </summary>
	public static IEnumerator DownloadPartsImageEx(string relativeUrl, DownloadPartsImageCallbackEx callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreatePartsImageUrl (relativeUrl);

		return DownloadImage (
			downloadUrl, 
			PartsFileCache.instance(),
			ModifiedCheckPolicy.CheckolicyNone,
			start_callback,
			(byte[] imageBytes)=>
			{
				// Invalid or null bytes give a null texture, as in OnImageDownloaded.
				callback (relativeUrl, CreateTextureFromImage (imageBytes));
			}
		);
	}

	public static IEnumerator DownloadBannerImage(string relativeUrl, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreateBannerImageUrl (relativeUrl);

		return DownloadImage (
			downloadUrl, 
			BannerFileCache.instance(),
			ModifiedCheckPolicy.CheckolicyNone,
			start_callback,
			(byte[] imageBytes)=>
			{
				OnImageDownloaded(imageBytes, callback);
			}
		);
	}
	public static IEnumerator DownloadBannerImage(string relativeUrl, ModifiedCheckPolicy modifiedCheckPolicy, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreateBannerImageUrl (relativeUrl);

		return DownloadImage (
			downloadUrl, 
			BannerFileCache.instance(),
			modifiedCheckPolicy,
			start_callback,
			(byte[] imageBytes)=>
			{
				OnImageDownloaded(imageBytes, callback);
			}
		);
	}

	/// <summary>
	/// Uses the cache's default policy. The two-argument-policy overload below differs only in
	/// letting the caller override it.
	/// </summary>
	public static IEnumerator DownloadUiImage(string relativeUrl, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreateUiImageUrl(relativeUrl);
		return DownloadImage (
			downloadUrl,
			UiImageFileCache.instance(),
			ModifiedCheckPolicy.CheckolicyNone,
			start_callback,
			(byte[] imageBytes)=>
				{
					OnImageDownloaded(imageBytes, callback);
				}
		);
	}

	public static IEnumerator DownloadUiImage(string relativeUrl, ModifiedCheckPolicy modifiedCheckPolicy, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreateUiImageUrl(relativeUrl);
		return DownloadImage (
			downloadUrl,
			UiImageFileCache.instance(),
			modifiedCheckPolicy,
			start_callback,
			(byte[] imageBytes)=>
				{
					OnImageDownloaded(imageBytes, callback);
				}
		);
	}

	/// <summary>
	/// Builds the URL the same way as DownloadUiImage; only the cache folder differs, so the same
	/// relative URL can be stored once in each folder.
	/// </summary>
	public static IEnumerator DownloadUiSkillImage(string relativeUrl, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreateUiImageUrl(relativeUrl);
		return DownloadImage (
			downloadUrl,
			UiSkillImageFileCache.instance(),
			ModifiedCheckPolicy.CheckolicyNone,
			start_callback,
			(byte[] imageBytes)=>
				{
					OnImageDownloaded(imageBytes, callback);
				}
		);
	}

	public static IEnumerator DownloadUiSkillImage(string relativeUrl, ModifiedCheckPolicy modifiedCheckPolicy, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreateUiImageUrl(relativeUrl);
		return DownloadImage (
			downloadUrl,
			UiSkillImageFileCache.instance(),
			modifiedCheckPolicy,
			start_callback,
			(byte[] imageBytes)=>
				{
					OnImageDownloaded(imageBytes, callback);
				}
		);
	}

    public static IEnumerator DownloadUiSoulImage(string relativeUrl, DownloadImageCallback callback, DownloadStartedCallback start_callback)
    {
        string downloadUrl = ImageUrlBuilder.CreateUiImageUrl(relativeUrl);
        return DownloadImage(
            downloadUrl,
            UiSoulImageFileCache.instance(),
            ModifiedCheckPolicy.CheckolicyNone,
            start_callback,
            (byte[] imageBytes) =>
            {
                OnImageDownloaded(imageBytes, callback);
            }
        );
    }

	/// <summary>
	/// Shares the UI URL builder but has its own folder, so grayed and normal soul images never
	/// overwrite each other.
	/// </summary>
	public static IEnumerator DownloadUiSoulGrayedImage(string relativeUrl, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreateUiImageUrl(relativeUrl);
		return DownloadImage(
			downloadUrl,
			UiSoulGrayedImageFileCache.instance(),
			ModifiedCheckPolicy.CheckolicyNone,
			start_callback,
			(byte[] imageBytes) =>
			{
				OnImageDownloaded(imageBytes, callback);
			}
		);
	}

	/// <summary>
	/// Only offered with an explicit policy. This folder also receives sent screenshots through
	/// CacheSentScreenshotFile.
	/// </summary>
	public static IEnumerator DownloadAvatorImage(string relativeUrl, ModifiedCheckPolicy modifiedCheckPolicy, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		string downloadUrl = ImageUrlBuilder.CreateAvatorImageUrl (relativeUrl);

		return DownloadImage (
			downloadUrl, 
			AvatorFileCache.instance(),
			modifiedCheckPolicy,
			start_callback,
			(byte[] imageBytes)=>
			{
				OnImageDownloaded(imageBytes, callback);
			}
		);
	}

	/// <summary>
	/// The url is used as given, with no builder. CheckPolicyForce sends a request every time, even
	/// when a cached copy exists.
	/// </summary>
	public static IEnumerator DownloadScreenshotImage(string url, DownloadImageCallback callback, DownloadStartedCallback start_callback)
	{
		return DownloadImage (
			url, 
			ScreenshotFileCache.instance(),
			ModifiedCheckPolicy.CheckPolicyForce,
			start_callback,
			(byte[] imageBytes)=>
			{
				OnImageDownloaded(imageBytes, callback);
			}
		);
	}

	/// <summary>
	/// default(DateTime) leaves the write time at the moment of writing. With the -1 quota, no
	/// other screenshot is evicted to make room, but an invalid image is quietly not saved.
	/// </summary>
	public static void SaveUnsentScreenshot(string fileName, byte[] imageBytes)
	{
		UnsentScreenshotFileCache.instance ().CacheFile (fileName, default(DateTime), imageBytes);
	}

	/// <summary>
	/// fileBytes is null when no such file exists.
	/// </summary>
	public static void GetUnsentScreenshotFileBytes(string fileName, out byte[] fileBytes)
	{
		UnsentScreenshotFileCache.instance ().GetCachedFileBytes (fileName, out fileBytes);
	}

	/// <summary>
	/// Entries are full paths as returned by Directory.GetFiles, not bare file names; the array is
	/// empty when the folder does not exist.
	/// </summary>
	public static string[] GetUnsentScreenshotFileList()
	{
		return UnsentScreenshotFileCache.instance ().GetCachedFileList ();
	}

	/// <summary>
	/// fileName is taken relative to the unsent screenshot folder.
	/// </summary>
	public static void DeleteUnsentScreenshotFile(string fileName)
	{
		UnsentScreenshotFileCache.instance ().DeleteCachedFile (fileName);
	}
	
	/// <summary>
	/// Moves a sent screenshot into the avatar cache so it can be served from there without
	/// downloading it. The avatar cache folder is made if there is none yet, and the existing
	/// target is deleted first, because File.Move throws in either case.
	/// </summary>
	public static void CacheSentScreenshotFile(string fileName)
	{
		string unsentScreenshotFilePath = UnsentScreenshotFileCache.instance ().CacheDirectory + fileName;
		string avatorScreenshotFilePath = AvatorFileCache.instance ().CacheDirectory + fileName;
		Directory.CreateDirectory (AvatorFileCache.instance ().CacheDirectory);
		if (File.Exists (avatorScreenshotFilePath)) {
			File.Delete (avatorScreenshotFilePath);
		}
		File.Move (unsentScreenshotFilePath, avatorScreenshotFilePath);
	}

	/// <summary>
	/// CheckolicyNone is a marker meaning "keep the cache's own policy" and is never applied as a
	/// policy itself. CheckolicyDefault is an alias with the same value as CheckPolicyOneDay.
	/// </summary>
	[Serializable]
	public enum ModifiedCheckPolicy {
		CheckolicyNone,		//do not override default cache policy
		CheckPolicyOneDay,
		CheckPolicyOneHour,
		CheckPolicyForce,	//always check the server for a newer image
		CheckPolicyNever,   //always use cache
		CheckolicyDefault = CheckPolicyOneDay
	}

	/// <summary>
	/// Base for the category caches. Each instance holds a folder path and a byte quota, where -1
	/// turns off eviction.
	/// </summary>
	private abstract class FileCache
	{
		protected FileCache(long maxCacheSize, string cacheDirectoryName)
		{
			// The folder becomes temporaryCachePath/Images/name/, and the trailing slash lets
			// callers append a file name directly.
			string temporaryCachePath = Application.temporaryCachePath + "/Images/";
			this.maxCacheSize = maxCacheSize;
			this.cacheDirectory = temporaryCachePath + cacheDirectoryName + "/";
		}

		public long MAX_CACHE_SIZE
		{
			get {
				return this.maxCacheSize;
			}
		}

		public string CacheDirectory
		{
			get {
				return this.cacheDirectory;
			}
		}

		/// <summary>
		/// Removes the folder recursively; CacheFile creates it again on the next write.
		/// </summary>
		public void DeleteAllCacheFiles()
		{
			if (Directory.Exists(this.CacheDirectory)) {
				Directory.Delete (this.CacheDirectory, true);
			}
		}

		/// <summary>
		/// A missing folder is just created. Otherwise the oldest files are deleted one by one,
		/// with the folder size summed again on each pass, until the new buffer fits. Validation
		/// runs after eviction, so an invalid buffer can still cause deletions and then is not
		/// written.
		/// </summary>
		public void CacheFile(string fileName, DateTime lastModified, byte[] buffer)
		{
			if (!Directory.Exists(cacheDirectory)) {
				Directory.CreateDirectory(cacheDirectory);
			} else {
				if (MAX_CACHE_SIZE != -1) {
					while (!HasDirectoryEnoughSpace (cacheDirectory, MAX_CACHE_SIZE, buffer.Length)) {
						string fileToBeDelete = GetMostLeavedFileName (cacheDirectory);
						if (fileToBeDelete != null) {
							File.Delete (cacheDirectory + fileToBeDelete);
						}
					}
				}

			}
			if (!isCorrectImage (buffer)) {
				return;
			}
			string texturePath = cacheDirectory + fileName;
			FileInfo file = new FileInfo (texturePath);
			// The old file is deleted first because File.OpenWrite does not truncate, so a shorter
			// new image would otherwise keep the old trailing bytes.
			if (file.Exists) {
				file.Delete ();
			}
			Stream textureStream = File.OpenWrite (texturePath);
			textureStream.Write (buffer, 0, buffer.Length);
			textureStream.Close ();
			// The write time stores the server's last-modified time, which DownloadImage reads
			// back for its age test. default(DateTime) keeps the current time instead.
			if (lastModified != default(DateTime)) {
				Debug.Log (lastModified.ToString ());
				File.SetLastWriteTime (texturePath, lastModified);
			}
		}


		public void DeleteCachedFile(string fileName)
		{
			string fileToBeDelete = CacheDirectory + fileName;
			File.Delete (fileToBeDelete);
		}

		//if file exists, fileBytes containes file's content. otherwise, it's null
		public void GetCachedFileBytes(string fileName, out byte[] fileBytes)
		{
			// Reads the whole file with one Read call. If the bytes fail validation, the file is
			// deleted so the next request downloads it again, but the bytes stay in fileBytes.
			fileBytes = null;
			string path = CacheDirectory + fileName;
			if (IsFileCached (path)) {
				FileStream sw = new FileStream (path, FileMode.Open, FileAccess.Read);
				fileBytes = new byte[sw.Length];
				sw.Read (fileBytes, 0, fileBytes.Length);
				sw.Close ();
				if (!isCorrectImage (fileBytes)) {
					File.Delete (path);
				}
			}
		}

		public string[] GetCachedFileList()
		{
			if (Directory.Exists(CacheDirectory)) {
				return Directory.GetFiles (CacheDirectory);
			} else {
				return new string[0];
			}
		}

		/// <summary>
		/// Returns the same value for every cache; DownloadImage uses it unless the caller passes
		/// an override.
		/// </summary>
		public ModifiedCheckPolicy GetModifiedCheckPolicy()
		{
			return ModifiedCheckPolicy.CheckPolicyOneDay;
		}

		private long maxCacheSize;
		private string cacheDirectory;
	}

	private class ItemFileCache : FileCache
	{
		protected ItemFileCache(long maxCacheSize, string cacheDirectoryName)
			: base (maxCacheSize, cacheDirectoryName)
		{
		}
		/// <summary>
		/// Created on the first call and reused afterwards. The quota is 10 * 1024 * 1024 =
		/// 10,485,760 bytes, in the folder "Item".
		/// </summary>
		public static ItemFileCache instance()
		{
			if (instance_ == null) {
				instance_ = new ItemFileCache(10 * 1024 * 1024, "Item");
			}
			return instance_;
		}
		private static ItemFileCache instance_;
	}
	private class PartsFileCache : FileCache
	{
		protected PartsFileCache(long maxCacheSize, string cacheDirectoryName)
			: base (maxCacheSize, cacheDirectoryName)
		{
		}
		public static PartsFileCache instance()
		{
			if (instance_ == null) {
				instance_ = new PartsFileCache(10 * 1024 * 1024, "Parts");
			}
			return instance_;
		}
		private static PartsFileCache instance_;
	}

	private class BannerFileCache : FileCache
	{
		protected BannerFileCache(long maxCacheSize, string cacheDirectoryName)
			: base (maxCacheSize, cacheDirectoryName)
		{
		}
		public static BannerFileCache instance()
		{
			if (instance_ == null) {
				instance_ = new BannerFileCache(10 * 1024 * 1024, "Banner");
			}
			return instance_;
		}
		private static BannerFileCache instance_;
	}
	private class UiImageFileCache : FileCache
	{
		protected UiImageFileCache(long maxCacheSize, string cacheDirectoryName)
			: base (maxCacheSize, cacheDirectoryName)
		{
		}
		public static UiImageFileCache instance()
		{
			if (instance_ == null) {
				instance_ = new UiImageFileCache(10 * 1024 * 1024, "UiImage");
			}
			return instance_;
		}
		private static UiImageFileCache instance_;
	}
	private class UiSkillImageFileCache : FileCache
	{
		protected UiSkillImageFileCache(long maxCacheSize, string cacheDirectoryName)
			: base (maxCacheSize, cacheDirectoryName)
		{
		}
		public static UiSkillImageFileCache instance()
		{
			if (instance_ == null) {
				instance_ = new UiSkillImageFileCache(10 * 1024 * 1024, "UiSkill");
			}
			return instance_;
		}
		private static UiSkillImageFileCache instance_;
	}
    private class UiSoulImageFileCache : FileCache
    {
        protected UiSoulImageFileCache(long maxCacheSize, string cacheDirectoryName)
            : base(maxCacheSize, cacheDirectoryName)
        {
        }
        public static UiSoulImageFileCache instance()
        {
            if (instance_ == null)
            {
                instance_ = new UiSoulImageFileCache(10 * 1024 * 1024, "UiSoul");
            }
            return instance_;
        }
        private static UiSoulImageFileCache instance_;
    }

    private class UiSoulGrayedImageFileCache : FileCache
	{
		protected UiSoulGrayedImageFileCache(long maxCacheSize, string cacheDirectoryName)
			: base(maxCacheSize, cacheDirectoryName)
		{
		}
		public static UiSoulGrayedImageFileCache instance()
		{
			if (instance_ == null)
			{
				instance_ = new UiSoulGrayedImageFileCache(10 * 1024 * 1024, "UiSoulGrayed");
			}
			return instance_;
		}
		private static UiSoulGrayedImageFileCache instance_;
	}
	private class AvatorFileCache : FileCache
	{
		protected AvatorFileCache(long maxCacheSize, string cacheDirectoryName)
			: base (maxCacheSize, cacheDirectoryName)
		{
		}
		public static AvatorFileCache instance()
		{
			if (instance_ == null) {
				instance_ = new AvatorFileCache(10 * 1024 * 1024, "Avator");
			}
			return instance_;
		}
		private static AvatorFileCache instance_;
	}
	private class ScreenshotFileCache : FileCache
	{
		protected ScreenshotFileCache(long maxCacheSize, string cacheDirectoryName)
			: base (maxCacheSize, cacheDirectoryName)
		{
		}
		public static ScreenshotFileCache instance()
		{
			if (instance_ == null) {
				instance_ = new ScreenshotFileCache(10 * 1024 * 1024, "Screenshot");
			}
			return instance_;
		}
		private static ScreenshotFileCache instance_;
	}

	private class UnsentScreenshotFileCache : FileCache
	{
		protected UnsentScreenshotFileCache(long maxCacheSize, string cacheDirectoryName)
			: base (maxCacheSize, cacheDirectoryName)
		{
		}
		public static UnsentScreenshotFileCache instance()
		{
			if (instance_ == null) {
				// The -1 quota makes CacheFile skip eviction, so this folder grows until files are
				// moved or deleted.
				instance_ = new UnsentScreenshotFileCache(-1, "UnsentScreenshot");
			}
			return instance_;
		}
		private static UnsentScreenshotFileCache instance_;
	}

	/// <summary>
	/// The public result type: a texture, or null when loading failed.
	/// </summary>
	public delegate void DownloadImageCallback(Texture2D texture);
	/// <summary>
	/// The internal raw-bytes step between DownloadImage and texture creation.
	/// </summary>
	private delegate void DownloadImageCallback_(byte[] bytes);

	public delegate void DownloadPartsImageCallback(string url, Sprite sprite);
	public delegate void DownloadPartsImageCallbackEx(string url, Texture2D texture);

	private delegate void cache_file(string fileName, DateTime lastModified, byte[] buffer);

	public delegate void DownloadStartedCallback();
}
