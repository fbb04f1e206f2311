/*
 * Keeps one shared manager that starts at most one download per URL. The first SharedInstance call
 * finds the AppController object, which runs the task coroutines. Tasks stay in allTasks after
 * they finish, so a repeated URL is never fetched again.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetWorkManagerForUnity{

	protected static NetWorkManagerForUnity instance;
	protected AppController downLoadHandler;
	public static NetWorkManagerForUnity SharedInstance(){
		if (instance == null) {
			instance = new NetWorkManagerForUnity();
			instance.downLoadHandler = GameObject.Find ("AppController").GetComponent<AppController>();
		}
		return instance;
	}
	/// 用于缓存文件
	protected Dictionary<string,DownLoadTaskForUnity> allTasks = new Dictionary<string, DownLoadTaskForUnity>();
	public bool IsHaveTaskWithURL(string url){
		return allTasks.ContainsKey (url);
	}
	public DownLoadTaskForUnity TaskWithURL(string url){
		if (allTasks.ContainsKey (url)) {
			return allTasks [url];
		}
		return null;
	}
	public void AddDownLoadTaskForURL(string url, bool inbg,bool priority){
		if (IsHaveTaskWithURL (url)) {
			return;
		}
		DownLoadTaskForUnity task = new DownLoadTaskForUnity ();
		task.SetDownLoadInfo (url, inbg, priority);
		// The task is registered before its coroutine starts, so a later call with the same URL is
		// ignored while the download is still running.
		allTasks [url] = task;
		downLoadHandler.StartCoroutine (task.BeginDownLoad ());
	}
}
