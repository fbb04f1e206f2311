/*
 * Loads a Texture2D from a URL into the main texture of the GameObject's MeshRenderer material, in
 * the same order as the sprite loader: memory cache, then disk cache, then network. Work requires
 * a MeshRenderer, then BeginDownLoad either applies a texture already held by
 * WebTextureCacheManager or runs LoadResource. A successful download is applied, reported and
 * registered with the object's WebTextureComponet. When it came from the network it is also saved
 * under persistentDataPath/png by the MD5 of its URL, and the loader then destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using XLua;

[CSharpCallLua]
[LuaCallCSharp(GenFlag.No)]
public class GameObjectTextureLoader : MonoBehaviour
{
	[XLua.CSharpCallLua]
	public delegate void GameObjectTextureLoaderDelegate(bool result, Texture2D obj,string url,string errorMessage);
	public GameObjectTextureLoaderDelegate callback = (result,obj,url,errorMessage) =>{};
	public string url = "";
	public string cachePath = "";
	protected bool isNative = true;
	protected MeshRenderer targetRender;
	protected bool requestSended = false;

	public void Report(bool result, Texture2D texture, string url, string errorMsg)
	{
		if (callback != null)
		{
			callback(result,texture,url,errorMsg);
		}
	}
	
	/// <summary>
	/// Runs during AddComponent while url is empty, so it only matters when the object is activated
	/// or the loader re-enabled later.
	/// </summary>
	public void OnEnable()
	{
		BeginDownLoad();
	}

	public void GetTargetComponet()
	{
		targetRender = this.gameObject.GetComponent<MeshRenderer>();
	}

	public void Work()
	{
		GetTargetComponet();
		// Without a MeshRenderer the load is abandoned, and the callback gets a failure with an
		// error message.
		if (targetRender == null)
		{
			Report(false,null,url,"物体没有MeshRenderer");
			UnityEngine.Object.Destroy(this);
			return;
		}

        if (gameObject.activeInHierarchy && this.enabled)
		{
			BeginDownLoad();
		}
	}
     private int SafeGetCode(JSONObject obj)
    {
      
        JSONObject code = obj["code"];
        if (code==null)
        {
            return -1;
        }
      
    
        return (int)code.i;
    }

     private string SafeGetString(JSONObject obj,string key)
    {
      
        JSONObject code = obj[key];
        if (code==null)
        {
            return "";
        }
      
    
        return code.str;
    }

    public static string Md5Encrypt(string strSource)
    {
        //获取源字符串的字节数组
        byte[] sor = Encoding.Default.GetBytes(strSource);

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        //计算字节数组的哈希值
        byte[] enc = md5.ComputeHash(sor);

        return BitConverter.ToString(enc).Replace("-", "");
    }

    protected string NativeURLCheck(string currentURL, out bool fromdisk, out string savePath)
    {
        fromdisk = false;
        savePath = "";
        if (String.IsNullOrEmpty(currentURL)) return currentURL;
        if(currentURL.Contains("file://")) 
        {
            fromdisk = true;
            return currentURL;
        }
        savePath = GetCacheFileName(currentURL);
        FileInfo fileInfo = new System.IO.FileInfo(savePath);
        if (fileInfo.Exists)
        {
            fromdisk = true;
            return "file://" + savePath;
        }
        return currentURL;
    }

    protected string GetCacheFileName(string currentURL)
    {
        string md5 = Md5Encrypt(currentURL);
        return Application.persistentDataPath + "/png/" + md5;

    }
    /// <summary>
    /// On a hit, registers the URL under this object's WebTextureComponet, which can release the
    /// object's earlier URL once maxCacheCount is exceeded.
    /// </summary>
    protected Texture2D IsCacheInMemory(string url)
    {
        WebTextureComponet comp = null;
        this.gameObject.TryGetComponent<WebTextureComponet>(out comp);
        if (comp == null)
        {
            comp = this.gameObject.AddComponent<WebTextureComponet>();
        }
        var tex = WebTextureCacheManager.SharedInstance().DequeueTexture(url);
        if (tex != null)
        {
            comp.CacheTexture(url, tex);
        }
        return tex;
    }
    protected void BeginDownLoad()
    {
        if (!String.IsNullOrEmpty(url))
        {
            var cacheTex = IsCacheInMemory(url);
            if(cacheTex == null)
            {
                var fromDisk = false;
                string savePath = "";
                string useURL = NativeURLCheck(url, out fromDisk, out savePath);
                StartCoroutine(LoadResource(useURL, fromDisk, savePath));
            }
            else
            {
                this.SetTexture(cacheTex);
                Report(true, cacheTex, url, "");
            }
        }
    }
	public void SetTexture(Texture2D sp)
	{
		if (targetRender != null)
		{
			// Reading Renderer.material gives this renderer its own material instance, so the
			// change does not touch the shared material.
			targetRender.material.mainTexture  = sp;
		}
	}

	

	public void LoadTextureWithURL(string url, Texture2D holder)
	{
		GetTargetComponet();
		this.url = url;
		// The placeholder is shown until BeginDownLoad or LoadResource replaces it.
		SetTexture(holder);
	}

	IEnumerator LoadResource(string url, bool fromDisk, string savePath)
    {
        if(requestSended)  yield return null; 
        requestSended = true;
        using (UnityWebRequest request = new UnityWebRequest(url))
        {
            DownloadHandlerTexture handle = new DownloadHandlerTexture(true);
            request.downloadHandler = handle;

            yield return request.SendWebRequest();

            if (request.isHttpError || request.isNetworkError)
            {
                Report(false,null,this.url,request.error);
				UnityEngine.Object.Destroy(this);
            }
            else
            {
                // Unlike the sprite loader, the downloaded texture is used directly, with no
                // Sprite wrapper.
                Texture2D tex = handle.texture;

                SetTexture(tex);
                Report(true,tex,this.url,"");
                WebTextureComponet comp = null;
                this.gameObject.TryGetComponent<WebTextureComponet>(out comp);
                if (comp == null)
                {
                    comp = this.gameObject.AddComponent<WebTextureComponet>();
                }
                comp.CacheTexture(this.url,tex);
                if(!fromDisk && !String.IsNullOrEmpty(savePath))
                {
                    // Raw response bytes are saved, so the cache file keeps the server's encoding.
                    byte[] bytes = request.downloadHandler.data;
                    FileInfo fileInfo = new System.IO.FileInfo(savePath);
                    if (fileInfo.Exists)
                    {
                        fileInfo.Delete();
                    }
                    fileInfo.Directory.Create();
                    FileStream file = fileInfo.Create();
                    file.Write(bytes, 0, bytes.Length);
                    file.Flush();
                    file.Close();
                    file.Dispose();
                }
				UnityEngine.Object.Destroy(this);
            }
        }
    }
}
