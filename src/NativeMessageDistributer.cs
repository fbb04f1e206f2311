/*
 * Queues messages from native callbacks and replays them in batches whenever Process is called,
 * which a MonoBehaviour does each frame. Each add puts a message into a waiting list; Process
 * swaps that list with the processing list, then runs, recycles and clears the batch. Message
 * objects are pooled per type and reused. The thread that first calls sharedInstance counts as the
 * main thread, and each add throws when called off it. Clear sets a flag that drops later adds and
 * halts processing until Start resets it.
 */
using UnityEngine;
using System.Runtime.CompilerServices;


public class NativeMessageDistributer {

	protected static System.Threading.Thread mainThread;
	protected static NativeMessageDistributer instance;
	/// <summary>
	/// Lazily created; mainThread is captured on this first call, so that call has to come from the
	/// main thread for isMainThread to give a useful answer.
	/// </summary>
	public static NativeMessageDistributer sharedInstance(){
		if (instance==null) {
			instance = new NativeMessageDistributer();
			mainThread = System.Threading.Thread.CurrentThread;
		}
		return instance;
	}
	public static bool isMainThread(){
		return System.Threading.Thread.CurrentThread == mainThread;
	}

	/// <summary>
	/// Resets the cancel flag and replaces both lists, so any messages still waiting are discarded;
	/// the pools are kept.
	/// </summary>
	public void Start(){
		cancel = false;
		processingList = new System.Collections.Generic.List<NativeMessage> ();
		waittingList = new System.Collections.Generic.List<NativeMessage> ();
	}
	protected System.Collections.Generic.List<NativeMessage> processingList = new System.Collections.Generic.List<NativeMessage> ();
	protected System.Collections.Generic.List<NativeMessage> waittingList = new System.Collections.Generic.List<NativeMessage> ();
	protected bool cancel;

	/// <summary>
	/// Reuses a pooled block message when one exists. The thread check comes after the add, so an
	/// off-thread call has already queued the message by the time the exception is thrown.
	/// </summary>
	public void AddBlockWithParam(NativeCommunicaterBlock block,string paramstr){
		if (cancel) {
			return;
		}
		NativeMessageBlock messageBlock = DequeueBlock ();
		messageBlock.block = block;
		messageBlock.paramStr = paramstr;
		waittingList.Add (messageBlock);
		if (!isMainThread ()) {
			throw new System.Exception ("非主线程异常 Block:"+paramstr);
		}
	}


	public void AddDownLoadProgressInfo(string url,int status,int cbyte,int tbytes,int ecode,string errmsg){
		if (cancel) {
			return;
		}
		NativeMessageDownloadProcess process = DequeueDownloadMessage ();
		process.url = url;
		process.status = status;
		process.cbyte = cbyte;
		process.tbytes = tbytes;
		process.ecode = ecode;
		process.errmsg = errmsg;
		waittingList.Add (process);
		if (!isMainThread ()) {
			throw new System.Exception ("非主线程异常 url:"+url+" state:"+status);
		}
	}

	public void AddNormalNotification(string messageName,string paramstr){
		if (cancel) {
			return;
		}
		NativeMessageNormalNotification messge = DequeueNotificationMessage ();
		messge.messageName = messageName;
		messge.messageParams = paramstr;
		waittingList.Add (messge);
		if (!isMainThread ()) {
			throw new System.Exception ("非主线程异常 messageName:"+messageName);
		}
	}
	public void Process(){
		if (cancel) {
			return;
		}
		// Swapping means messages added while a batch runs land in the other, empty list rather
		// than the list being enumerated. For example, if message A's handler adds B, A finishes
		// in this call and B runs in the next one.
		if (waittingList.Count > 0) {
			//交换
			System.Collections.Generic.List<NativeMessage> ex = processingList;
			processingList = waittingList;
			waittingList = ex;
			foreach (var item in processingList) {
				// A handler that throws is logged, and the batch goes on, so the list is always cleared.
				try {
					item.Process ();
				} catch (System.Exception e) {
					Debug.LogException (e);
				}
				RecyleMessage (item);

				// If a handler calls Clear, the rest of the batch is skipped without being
				// recycled, and the Clear below drops it.
				if (cancel) {
					break;
				}
			}
			processingList.Clear ();
		}

	}

	/// <summary>
	/// Only sets the flag; queued messages stay where they are until Start replaces the lists.
	/// </summary>
	public void Clear(){
		cancel = true;
	}

	#region message cache
	protected System.Collections.Generic.List<NativeMessageBlock> blockMessageCache = new System.Collections.Generic.List<NativeMessageBlock>();
	protected System.Collections.Generic.List<NativeMessageDownloadProcess> downloadMessageCache = new System.Collections.Generic.List<NativeMessageDownloadProcess>();
	protected System.Collections.Generic.List<NativeMessageNormalNotification> notificationMessageCache = new System.Collections.Generic.List<NativeMessageNormalNotification>();

	/// <summary>
	/// Takes from the end of the pool, so reuse is last-in first-out and RemoveAt shifts nothing;
	/// an empty pool creates a new message.
	/// </summary>
	protected NativeMessageBlock DequeueBlock(){
		NativeMessageBlock retBlock = null;
		int cacheCount = blockMessageCache.Count;
		if (cacheCount > 0) {
			retBlock = blockMessageCache [cacheCount - 1];
			blockMessageCache.RemoveAt (cacheCount-1);
		} else {
			retBlock = new NativeMessageBlock();
		}
		return retBlock;
	}

	protected NativeMessageDownloadProcess DequeueDownloadMessage(){
		NativeMessageDownloadProcess message = null;
		int cacheCount = downloadMessageCache.Count;
		if (cacheCount > 0) {
			message = downloadMessageCache [cacheCount - 1];
			downloadMessageCache.RemoveAt (cacheCount-1);
		} else {
			message = new NativeMessageDownloadProcess();
		}
		return message;
	}
	protected NativeMessageNormalNotification DequeueNotificationMessage(){
		NativeMessageNormalNotification message = null;
		int cacheCount = notificationMessageCache.Count;
		if (cacheCount > 0) {
			message = notificationMessageCache [cacheCount - 1];
			notificationMessageCache.RemoveAt (cacheCount-1);
		} else {
			message = new NativeMessageNormalNotification();
		}
		return message;
	}
	/// <summary>
	/// Empties the message before pooling it; the type tag picks the pool, and a MessageTypeNone
	/// message is not pooled at all.
	/// </summary>
	protected void RecyleMessage(NativeMessage msg){
		msg.Recycle ();
		switch (msg.messageType) {
		case NativeMessage.MessageType.MessageTypeBlock:
			blockMessageCache.Add ((NativeMessageBlock)msg);
			break;
		case NativeMessage.MessageType.MessageTypeDownload:
			downloadMessageCache.Add ((NativeMessageDownloadProcess)msg);
			break;
		case NativeMessage.MessageType.MessageTypeNotification:
			notificationMessageCache.Add ((NativeMessageNormalNotification)msg);
			break;
		default:
			break;
		}
	}

	#endregion
}
public class NativeMessageDownloadProcess:NativeMessage{
	public string url;
	public int status;
	public int cbyte;
	public int tbytes;
	public int ecode;
	public string errmsg;
	public NativeMessageDownloadProcess(){
		messageType = MessageType.MessageTypeDownload;
	}
	/// <summary>
	/// Does nothing when no download callback is set; the message is still recycled afterwards.
	/// </summary>
	public override void Process(){
		if (NativeCommunicater.report_download_task_delegate_call_back!=null) {
			NativeCommunicater.report_download_task_delegate_call_back (url,status,cbyte,tbytes,ecode,errmsg);
		}
	}
	/// <summary>
	/// Resets every field so a reused instance carries nothing over from the previous report.
	/// </summary>
	public override void Recycle(){
		url = null;
		status = 0;
		cbyte = 0;
		tbytes = 0;
		ecode = 0;
		errmsg = null;
	}

}
public class NativeMessageNormalNotification:NativeMessage{
	public string messageName;
	public string messageParams;
	public NativeMessageNormalNotification(){
		messageType = MessageType.MessageTypeNotification;
	}
	/// <summary>
	/// Logs first, then forwards to the notification callback only if one has been set.
	/// </summary>
	public override void Process(){
		Debug.Log("Process:"+messageName+" parms:"+messageParams);
		if (NativeCommunicater.native_call_application_call_back!=null) {
			NativeCommunicater.native_call_application_call_back (messageName, messageParams);
		}
	}
	public override void Recycle(){
		messageName = null;
		messageParams = null;
	}

}
