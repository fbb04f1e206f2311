/*
 * Lua-facing entry point that starts loading textures, sprites and audio from a URL or a local
 * file path. Each request is checked for a non-empty URL and a callback. It then gets its own
 * WebResourceLoader component on a holder object, which is configured and started and carries the
 * Lua callback. A true return only means a load was started. Awake must run first, because it
 * creates the holder and sets the shared instance.
 */
using System;
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
[CSharpCallLua]
public class WebResourceManager : MonoBehaviour {
    /// <summary>
    /// Holds the loader components; Awake creates it as a child when it is not assigned.
    /// </summary>
    public GameObject managerObject;
    
    public static WebResourceManager sharedInstance;

    public void Awake()
    {
        if (managerObject == null)
        {
            managerObject = new GameObject("WebResourceManager");
            managerObject.transform.SetParent(gameObject.transform);
        }
        // Only the first instance becomes sharedInstance. A later one destroys just this component
        // and leaves its GameObject in place.
        if (sharedInstance == null)
        {
            sharedInstance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Logs a message and returns false for a null or empty url or a null callback.
    /// </summary>
    public bool IsAvaliableParams(string url, WebResourceLoader.WebResourceLoaderDelegate luaCallback)
    {
        if (String.IsNullOrEmpty(url))
        {
            Debug.Log("无效的URL");
            return false;
        }
        else if(luaCallback == null)
        {
            Debug.Log("不设置Lua回调，加载个锤子");
            return false;
        }
        return true;
    }
    public bool LoadTexture(string url, WebResourceLoader.WebResourceLoaderDelegate luaCallback)
    {
        if(IsAvaliableParams(url, luaCallback))
        {
            var loader = CreateLoaderWithType(WebResourceLoader.WebResourceType.Texture, url, luaCallback);
            loader.StartWorking();
            return true;
        }
        return false;
    }
    public bool LoadSprite(string url, WebResourceLoader.WebResourceLoaderDelegate luaCallback)
    {
        if (IsAvaliableParams(url, luaCallback))
        {
            var loader = CreateLoaderWithType(WebResourceLoader.WebResourceType.Sprite, url, luaCallback);
            loader.StartWorking();
            return true;
        }
        return false;
    }
    public bool LoadAudio(string url, AudioType audioType, WebResourceLoader.WebResourceLoaderDelegate luaCallback)
    {
        if(IsAvaliableParams(url, luaCallback))
        {
            var loader = CreateLoaderWithType(WebResourceLoader.WebResourceType.Audio, url, luaCallback);
            // Assigned before StartWorking so the loader has the audio type when it begins.
            loader.audioType = audioType;
            loader.StartWorking();
            return true;
        }
        return false;
    }
    public bool LoadMp3AtPath(string filepath, WebResourceLoader.WebResourceLoaderDelegate luaCallback)
    {
        return LoadAudio(UrlFromPath(filepath), AudioType.MPEG, luaCallback);
    }
    public bool LoadWavAtPath(string filepath, WebResourceLoader.WebResourceLoaderDelegate luaCallback)
    {
        return LoadAudio(UrlFromPath(filepath), AudioType.WAV, luaCallback);
    }

    public bool LoadWav(string url, WebResourceLoader.WebResourceLoaderDelegate luaCallback)
    {
        return LoadAudio(url, AudioType.WAV, luaCallback);
    }
    public bool LoadMp3(string url, WebResourceLoader.WebResourceLoaderDelegate luaCallback)
    {
        return LoadAudio(url, AudioType.MPEG, luaCallback);
    }
    private string UrlFromPath(string path)
    {
        return "file://" + path;
    }
    private WebResourceLoader CreateLoaderWithType(WebResourceLoader.WebResourceType type, string url, WebResourceLoader.WebResourceLoaderDelegate luaCallback)
    {
        // A new component for each request lets concurrent loads keep their own url, callback and
        // type.
        var loader = managerObject.AddComponent<WebResourceLoader>();
        loader.url = url;
        loader.luaCallback = luaCallback;
        loader.resourceType = type;
        return loader;
    }
}
