/*
 * Downloads one URL into a cache folder for the app and reports its progress to native code.
 * SetDownLoadInfo must run first: it stores the URL and names the file after the URL's MD5 hex
 * digest, so each URL maps to one cache file. BeginDownLoad is a coroutine that buffers the whole
 * body in memory, writes it to that file, and reports state changes through ChangeStateTo, which
 * forwards only some states.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Networking;
public class DownLoadTaskForUnity{

	protected string url = "";
	protected string cachePath = "";
	protected string filename = "";
	protected string fullpath = "";
	protected string blockID = "";
	protected bool isNative;
	protected bool inBackground;
	protected bool onpriority;
	void Awake(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			isNative = true;
		}
	}
	/// <summary>
	/// Builds a lowercase hex string from the UTF-8 bytes, two characters per byte. For example,
	/// byte 0x0A becomes "0a", so the 16-byte MD5 gives 32 characters.
	/// </summary>
	protected string md5FromStr(string str){
		byte[] data = Encoding.UTF8.GetBytes(str); 
		byte[] bytes = MD5.Create().ComputeHash(data);
		string result = "";
		for (int i = 0; i < bytes.Length; i++)
		{
			result += System.Convert.ToString(bytes[i], 16).PadLeft(2, '0');
		}
		return result.PadLeft(32, '0');
	}

	public void SetDownLoadInfo(string url, bool inbg,bool priority){
		this.url = url;
		filename = md5FromStr (url);
		onpriority = priority;
		inBackground = inbg;
	}
	/// <summary>
	/// Exact ordinal comparison with the URL stored by SetDownLoadInfo.
	/// </summary>
	public bool isURL(string url){
		return this.url.Equals (url);
	}
	protected enum DownLoadState{
		Init = -1,
		IHDownloadStatusWaiting = 0,     /**<  等待中  */
		IHDownloadStatusPauseManual =1,  /**<  暂停中 ,这种状态不会调用 */
		IHDownloadStatusPauseAutomatic =2, /**<  暂停中，由于网络或者其他原因暂停，这种状态不会调用 */
		IHDownloadStatusDownloading=3,   /**<  正在下载中  */
		IHDownloadStatusFinished=4,      /**<  下载完成  */
		IHDownloadStatusCleared=5,       /**<  下载已经取消全部操作 */
		IHDownloadStatusFailed=6         /**<  下载失败  */
	}
	/// <summary>
	/// Creates persistentDataPath/cache on the first call and caches the string, so later calls
	/// skip the directory check.
	/// </summary>
	protected string GetCachePath(){
		if (string.IsNullOrEmpty (cachePath)) {
			cachePath = Application.persistentDataPath + "/cache";
			System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(cachePath);
			if (!dir.Exists) {
				dir.Create ();
			}
		}

		return cachePath;
	}
	protected string GetFileFullPath(){
		return System.IO.Path.Combine (GetCachePath (), filename);
	}
	protected DownLoadState state = DownLoadState.Init;
	/// <summary>
	/// A repeat of the current state is ignored, so no state is reported twice in a row. The
	/// waiting and pause states only update the field, and Downloading is reported only when a URL
	/// is set.
	/// </summary>
	protected void ChangeStateTo(DownLoadState status,int cbyte,int tbytes,int ecode,string errmsg){
		if (status == state) {
			return;
		}
		state = status;
		switch (status) {
		case DownLoadState.IHDownloadStatusWaiting:
			break;
		case DownLoadState.IHDownloadStatusPauseManual:
			break;
		case DownLoadState.IHDownloadStatusPauseAutomatic:
			break;
		case DownLoadState.IHDownloadStatusDownloading:
			if (!string.IsNullOrEmpty (url)) {
				ReportState (cbyte, tbytes, ecode, errmsg);
			}
			break;
		case DownLoadState.IHDownloadStatusFinished:
			//传输最终结果
			ReportState (cbyte, tbytes, ecode,errmsg);
			break;
		case DownLoadState.IHDownloadStatusCleared:
			ReportState (cbyte, tbytes, ecode, errmsg);
			break;
		case DownLoadState.IHDownloadStatusFailed:
			ReportState (cbyte, tbytes, ecode, errmsg);
			break;
		default:
			break;
		}
	}
	protected void ReportState(int cbyte,int tbytes,int ecode,string errmsg){
		// Sends the enum's explicit integer, so renumbering DownLoadState changes what the
		// receiver gets.
		NativeCommunicater.recive_report_download_task_report (url, (int)state, cbyte, tbytes, ecode, errmsg);
	}
	public IEnumerator BeginDownLoad(){
		using var request = UnityWebRequest.Get (url);
		DownloadHandlerBuffer bufferHandler = new DownloadHandlerBuffer();
		request.downloadHandler = bufferHandler;
		ChangeStateTo (DownLoadState.IHDownloadStatusDownloading,0,0,0,"");
		yield return request.SendWebRequest ();
		// On failure, ecode carries the HTTP response code and errmsg carries the request error.
		// Total bytes are passed as 0.
		if (request.isNetworkError || request.isHttpError) {
			ChangeStateTo (DownLoadState.IHDownloadStatusFailed, (int)request.downloadedBytes, 0,(int)request.responseCode,request.error);
			yield break;
		}
		if (request.isDone) {
			byte[] data = bufferHandler.data;

			System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(GetCachePath());
			if (!dir.Exists) {
				dir.Create ();
			}
			// An earlier file for the same URL is deleted, so the new body replaces it.
			System.IO.FileInfo file = new System.IO.FileInfo (GetFileFullPath());
			if (file.Exists) {
				file.Delete ();
			}
			System.IO.FileStream fs = file.Create ();
			fs.Write (data, 0, data.Length);
			fs.Flush ();
			fs.Close ();
			fs.Dispose ();
			Debug.Log ("下载完成:" +GetFileFullPath());
			// On success, errmsg carries the saved file's full path instead of an error.
			ChangeStateTo (DownLoadState.IHDownloadStatusFinished, (int)request.downloadedBytes, 0,0,file.FullName);
			yield break;


		}

	}

	
}
