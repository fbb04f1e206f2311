/*
 * Loads a Sprite from a URL onto the GameObject's Image and/or SpriteRenderer, trying a memory
 * cache, then a disk cache, then the network. The load_sprite extensions replace any earlier
 * loader, attach a new one, show the placeholder and call Work, which checks for a target and
 * starts BeginDownLoad. A memory hit is applied at once; otherwise LoadResource fetches the file,
 * from a cached copy when one exists. A finished download is registered with the object's
 * WebTextureComponet, new network bytes are written to disk, and the loader destroys itself.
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

[LuaCallCSharp(GenFlag.No)]
public class GameObjectSpriteLoader : MonoBehaviour
{
	[XLua.CSharpCallLua]
	public delegate void GameObjectSpriteLoaderDelegate(bool result, Sprite obj,string url,string errorMessage);
	/// <summary>
	/// Starts as a no-op. load_sprite overwrites it with its luaCallback argument, which may be
	/// null, so Report checks before invoking.
	/// </summary>
	public GameObjectSpriteLoaderDelegate callback = (result,obj,url,errorMessage) =>{};
	public string url = "";
	public string cachePath = "";
	protected bool isNative = true;
	protected Image targetImage;
	protected SpriteRenderer targetRender;
	protected bool requestSended = false;
	public void Awake()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			isNative = false;
		}
	}

	public void Report(bool result, Sprite sprite, string url, string errorMsg)
	{
		if (callback != null)
		{
			callback(result,sprite,url,errorMsg);
		}
	}
	
	/// <summary>
	/// When the object is active, AddComponent runs OnEnable at once, while url is still empty, so
	/// nothing starts then. This call matters when the object is activated later or the loader is
	/// re-enabled.
	/// </summary>
	public void OnEnable()
	{
		BeginDownLoad();
	}


     /// <summary>
     /// Returns -1 when the lookup for "code" yields null; otherwise returns the integer field
     /// narrowed to int.
     /// </summary>
     private int SafeGetCode(JSONObject obj)
    {
      
        JSONObject code = obj["code"];
        if (code==null)
        {
            return -1;
        }
      
    
        return (int)code.i;
    }

     /// <summary>
     /// Returns an empty string rather than null when the key lookup yields null.
     /// </summary>
     private string SafeGetString(JSONObject obj,string key)
    {
      
        JSONObject code = obj[key];
        if (code==null)
        {
            return "";
        }
      
    
        return code.str;
    }


    /// <summary>
    /// Produces the disk cache name. The 16-byte MD5 of the string's Encoding.Default bytes is
    /// rendered by BitConverter as dash-separated pairs, and the dashes are stripped, giving 32
    /// uppercase hex characters.
    /// </summary>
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
        // Files sit under persistentDataPath/png with no extension, one per distinct URL string.
        return Application.persistentDataPath + "/png/" + md5;

    }
    /// <summary>
    /// Attaches a WebTextureComponet even on a miss. On a hit the URL is registered under this
    /// object's component, so the shared entry counts the object as a user, and this may release
    /// the URL the object held before.
    /// </summary>
    protected Sprite IsCacheInMemory(string url)
    {
        WebTextureComponet comp = null;
        this.gameObject.TryGetComponent<WebTextureComponet>(out comp);
        if (comp == null)
        {
            comp = this.gameObject.AddComponent<WebTextureComponet>();
        }
        var tex = WebTextureCacheManager.SharedInstance().DequeueSprite(url);
        if (tex != null)
        {
            comp.CacheSprite(url, tex);
        }
        return tex;
    }
    protected void BeginDownLoad()
    {
        if (!String.IsNullOrEmpty(url))
        {
            var cacheSprite = IsCacheInMemory(url);
            if(cacheSprite == null)
            {
                var fromDisk = false;
                string savePath = "";
                string useURL = NativeURLCheck(url, out fromDisk, out savePath);
                // The coroutine runs on this component, so destroying the loader, as
                // cancel_load_sprite does, stops it before its result is applied.
                StartCoroutine(LoadResource(useURL, fromDisk, savePath));
            }
            else
            {
                // A memory hit is applied and reported synchronously, before Work returns.
                this.SetSprite(cacheSprite);
                this.Report(true, cacheSprite, url, "");
            }
        }
    }

	public void Work()
	{
		GetTargetComponet();
		// Only this loader is destroyed on failure; the GameObject stays.
		if (targetImage == null &&  targetRender == null)
		{
			Report(false,null,url,"物体没有image或者spriterender");
			UnityEngine.Object.Destroy(this);
			return;
		}

        // An inactive object or a disabled loader defers the load to OnEnable.
        if (gameObject.activeInHierarchy && this.enabled)
		{
			BeginDownLoad();
		}
	}

	public void SetSprite(Sprite sp)
	{
		if (targetImage != null)
		{
			targetImage.sprite = sp;
		}

		if (targetRender != null)
		{
			targetRender.sprite = sp;
		}
	}

	public void GetTargetComponet()
	{
		targetImage = this.gameObject.GetComponent<Image>();
		targetRender = this.gameObject.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Must run before Work, because it sets the url that BeginDownLoad reads and finds the targets
	/// before the placeholder is shown.
	/// </summary>
	public void LoadSpriteWithURL(string url, Sprite holder)
	{
		GetTargetComponet();
		this.url = url;

		SetSprite(holder);
	}

	IEnumerator LoadResource(string url, bool fromDisk, string savePath)
    {
        if(requestSended)  yield return null; 
        requestSended = true;
        using (UnityWebRequest request = new UnityWebRequest(url))
        {
            // The true argument keeps the texture readable from scripts.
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
                Texture2D tex = handle.texture;
                // The sprite covers the whole texture with a centred pivot.
                Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

                // The callback hears of success before the sprite is registered in the cache.
                SetSprite(sprite);
                Report(true,sprite,this.url,"");
                WebTextureComponet comp = null;
                this.gameObject.TryGetComponent<WebTextureComponet>(out comp);
                if (comp == null)
                {
                    comp = this.gameObject.AddComponent<WebTextureComponet>();
                }
                comp.CacheSprite(this.url,sprite);
                if(!fromDisk && !String.IsNullOrEmpty(savePath))
                {
                    byte[] bytes = request.downloadHandler.data;
                    FileInfo fileInfo = new System.IO.FileInfo(savePath);
                    if (fileInfo.Exists)
                    {
                        fileInfo.Delete();
                    }
                    // The png directory is created on first use.
                    fileInfo.Directory.Create();
                    FileStream file = fileInfo.Create();
                    file.Write(bytes, 0, bytes.Length);
                    file.Flush();
                    file.Close();
                    file.Dispose();
                }
				// Runs after every successful response, from disk or network, so a new URL needs a
				// new loader.
				UnityEngine.Object.Destroy(this);
            }
        }
    }

}

[LuaCallCSharp(GenFlag.No)]
[CSharpCallLua]
public static class GameObjectTextureExtension
{
	/// <summary>
	/// Destroys every sprite loader on the object. Unity completes the destruction at the end of
	/// the frame, and their coroutines stop with them.
	/// </summary>
	public static void cancel_load_sprite(this GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObjectSpriteLoader[] oldLoaders = obj.GetComponents<GameObjectSpriteLoader>();
		if (oldLoaders != null)
		{
			foreach (GameObjectSpriteLoader loader in oldLoaders)
			{
				UnityEngine.Object.Destroy(loader);
			}
		}
	}

	public static void cancel_load_texture(this GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObjectTextureLoader[] oldLoaders = obj.GetComponents<GameObjectTextureLoader>();
		if (oldLoaders != null)
		{
			foreach (GameObjectTextureLoader loader in oldLoaders)
			{
				UnityEngine.Object.Destroy(loader);
			}
		}
	}

    /// <summary>
    /// Order matters: old loaders are cancelled, the URL and placeholder are set, the callback is
    /// attached, and only then does Work start. This way a synchronous memory hit still reaches the
    /// callback.
    /// </summary>
    public static void load_sprite(this GameObject obj, string url, Sprite holder, GameObjectSpriteLoader.GameObjectSpriteLoaderDelegate luaCallback = null)
    {
        if (obj == null)
		{
			return;
		}

		obj.cancel_load_sprite();
        GameObjectSpriteLoader loader = obj.AddComponent<GameObjectSpriteLoader>();
        loader.LoadSpriteWithURL(url, holder);
        loader.callback = luaCallback;
        loader.Work();
    }

    public static void load_sprite_with_cache(this GameObject obj, string url, Sprite holder, string cachePath, GameObjectSpriteLoader.GameObjectSpriteLoaderDelegate luaCallback = null)
    {
        if (obj == null)
		{
			return;
		}

		obj.cancel_load_sprite();
        GameObjectSpriteLoader loader = obj.AddComponent<GameObjectSpriteLoader>();
        loader.LoadSpriteWithURL(url, holder);
        loader.callback = luaCallback;
        loader.cachePath = cachePath;
        loader.Work();
    }

     public static void load_texture(this GameObject obj, string url, Texture2D holder, GameObjectTextureLoader.GameObjectTextureLoaderDelegate luaCallback = null)
    {
        if (obj == null)
		{
			return;
		}

		obj.cancel_load_texture();
        GameObjectTextureLoader loader = obj.AddComponent<GameObjectTextureLoader>();
        loader.LoadTextureWithURL(url, holder);
        loader.callback = luaCallback;
        loader.Work();
    }


     /// <summary>
     /// Takes cachePath before holder, the reverse of load_sprite_with_cache.
     /// </summary>
     public static void load_texture_with_cache(this GameObject obj, string url,string cachePath, Texture2D holder, GameObjectTextureLoader.GameObjectTextureLoaderDelegate luaCallback = null)
    {
        if (obj == null)
		{
			return;
		}

		obj.cancel_load_texture();
        GameObjectTextureLoader loader = obj.AddComponent<GameObjectTextureLoader>();
        loader.LoadTextureWithURL(url, holder);
        loader.callback = luaCallback;
        loader.cachePath = cachePath;
        loader.Work();
    }
	
}
