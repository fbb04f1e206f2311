/*
 * Keeps one shared, reference-counted cache of downloaded sprites and textures keyed by URL, plus
 * a per-GameObject component that records which URLs that object holds. Each entry is a handle
 * storing the asset and the set of user ids. A WebTextureComponet adds its guid when it caches a
 * URL and removes it when it drops that URL or is destroyed. When an entry loses its last user,
 * its handle returns to a reuse pool and dirty is set, so a later Update call unloads unused
 * assets and runs a garbage collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class WebSpriteHandle
{
    public UnityEngine.Sprite texutre;
    /// <summary>
    /// Used as a set of user ids: values are always true and only the keys matter.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, bool> userCache = new System.Collections.Generic.Dictionary<string, bool>();
    public bool IsHaveUser(string guid)
    {
        return userCache.ContainsKey(guid);
    }

    public int UserCount()
    {
        return userCache.Count;
    }
    /// <summary>
    /// Adding an id twice leaves a single entry, so the count is of distinct users.
    /// </summary>
    public void CacheUser(string guid)
    {
        if (!userCache.ContainsKey(guid))
        {
            userCache[guid] = true;
        }
    }

    public void RemoveUser(string guid)
    {
        if (userCache.ContainsKey(guid))
        {
            userCache.Remove(guid);
        }
    }

    /// <summary>
    /// Clears the asset reference and users so a pooled handle holds nothing before reuse.
    /// </summary>
    public void Recycle()
    {
        this.texutre = null;
        this.userCache.Clear();
    }
}

/// <summary>
/// Mirrors WebSpriteHandle for Texture2D entries.
/// </summary>
[LuaCallCSharp(GenFlag.No)]
public class WebTexture2dHandle
{
    public Texture2D texutre;
    public System.Collections.Generic.Dictionary<string, bool> userCache = new System.Collections.Generic.Dictionary<string, bool>();
    public bool IsHaveUser(string guid)
    {
        return userCache.ContainsKey(guid);
    }

    public int UserCount()
    {
        return userCache.Count;
    }
    public void CacheUser(string guid)
    {
        if (!userCache.ContainsKey(guid))
        {
            userCache[guid] = true;
        }
    }

    public void RemoveUser(string guid)
    {
        if (userCache.ContainsKey(guid))
        {
            userCache.Remove(guid);
        }
    }

    public void Recycle()
    {
        this.texutre = null;
        this.userCache.Clear();
    }
}
[LuaCallCSharp(GenFlag.No)]
public class WebTextureCacheManager
{
    /// <summary>
    /// The collections are static but are recreated whenever the constructor runs, so a new manager
    /// discards any entries held before.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, WebSpriteHandle> spriteCache;
    public static System.Collections.Generic.Dictionary<string, WebTexture2dHandle> textureCache;
    public static System.Collections.Generic.List<WebSpriteHandle> reuseSpriteHandleCache;
    public static System.Collections.Generic.List<WebTexture2dHandle> reuseTextureHandleCache;
    public bool dirty = false;
    public WebTextureCacheManager()
    {
        spriteCache = new Dictionary<string, WebSpriteHandle>();
        textureCache = new Dictionary<string, WebTexture2dHandle>();
        reuseSpriteHandleCache = new List<WebSpriteHandle>();
        reuseTextureHandleCache = new List<WebTexture2dHandle>();
    }
    /// <summary>
    /// Created lazily by SharedInstance, through which the components and loaders reach the
    /// manager.
    /// </summary>
    public static WebTextureCacheManager instance;
    public static WebTextureCacheManager SharedInstance()
    {
        if (instance == null)
        {
            instance = new WebTextureCacheManager();
        }
        return instance;
    }

    /// <summary>
    /// Needs a non-empty url and user and a non-null sprite, or nothing happens. An existing entry
    /// keeps its first sprite, and a later call only adds the user.
    /// </summary>
    public void CacheSprite(string url, UnityEngine.Sprite sp,string user)
    {
        if (!String.IsNullOrEmpty(url) && sp != null && !String.IsNullOrEmpty(user))
        {

            WebSpriteHandle handle = null;

            if (!spriteCache.ContainsKey(url))
            {
                handle = DequeueSpriteHandle();
                handle.texutre = sp;
                spriteCache[url] = handle;
            }
            else
            {
                handle = spriteCache[url];
            }
            handle.CacheUser(user);

            
        }
    }

    /// <summary>
    /// Pops from the end of the pool, or allocates a new handle when the pool is empty.
    /// </summary>
    public WebSpriteHandle DequeueSpriteHandle()
    {
        if (reuseSpriteHandleCache.Count == 0)
        {
            return new WebSpriteHandle();
        }
        WebSpriteHandle handle = reuseSpriteHandleCache[reuseSpriteHandleCache.Count - 1];
        reuseSpriteHandleCache.RemoveAt(reuseSpriteHandleCache.Count - 1);
        return handle;
    }
    public void RecycleSpriteHandle(WebSpriteHandle handle)
    {
        handle.Recycle();
        reuseSpriteHandleCache.Add(handle);
    }

    public WebTexture2dHandle DequeueTextureHandle()
    {
        if (reuseTextureHandleCache.Count == 0)
        {
            return new WebTexture2dHandle();
        }
        WebTexture2dHandle handle = reuseTextureHandleCache[reuseTextureHandleCache.Count - 1];
        reuseTextureHandleCache.RemoveAt(reuseTextureHandleCache.Count - 1);
        return handle;
    }
    public void RecycleTextureHandle(WebTexture2dHandle handle)
    {
        handle.Recycle();
        reuseTextureHandleCache.Add(handle);
    }


    /// <summary>
    /// Only a lookup: the entry and its users are unchanged, and a miss returns null.
    /// </summary>
    public UnityEngine.Sprite DequeueSprite(string url)
    {
        if (spriteCache.ContainsKey(url))
        {
            return spriteCache[url].texutre;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Example: users A and B share a URL. A's removal leaves B, so the entry stays; B's removal
    /// empties it, so the handle is pooled, the URL removed and dirty set. Returns true whenever
    /// the URL was present, even if the user was not.
    /// </summary>
    public bool RemoveSprite(string url,string user)
    {
        if (spriteCache.ContainsKey(url))
        {
            WebSpriteHandle handle = spriteCache[url];
            handle.RemoveUser(user);
            if(handle.UserCount() == 0)
            {
                RecycleSpriteHandle(handle);
                spriteCache.Remove(url);
                this.dirty = true;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Drops every entry regardless of users, so components still listing those URLs later get
    /// false from RemoveSprite.
    /// </summary>
    public void CleanSpriteCache()
    {
        foreach (var handle in spriteCache.Values)
        {
            RecycleSpriteHandle(handle);
        }
        spriteCache.Clear();
        this.dirty = true;
    }

    public int SpriteCount()
    {
        return spriteCache.Count;
    }
    public int TextureCount()
    {
        return textureCache.Count;
    }
    /// <summary>
    /// Requires a non-empty url and non-null texture. An existing entry keeps its first texture and
    /// just gains the user.
    /// </summary>
    public void CacheTexture(string url, UnityEngine.Texture2D sp,string user)
    {
        if (!String.IsNullOrEmpty(url) && sp != null)
        {
            WebTexture2dHandle handle = null;
            if (!textureCache.ContainsKey(url))
            {
                handle = DequeueTextureHandle();
                handle.texutre = sp;
                textureCache[url] = handle;
            }
            else
            {
                handle = textureCache[url];
            }
            handle.CacheUser(user);
            
        }
    }

    public UnityEngine.Texture2D DequeueTexture(string url)
    {
        if (textureCache.ContainsKey(url))
        {
            return textureCache[url].texutre;
        }
        else
        {
            return null;
        }
    }

    public bool RemoveTexture(string url, string user)
    {
        if (textureCache.ContainsKey(url))
        {
            WebTexture2dHandle handle = textureCache[url];
            handle.RemoveUser(user);
            if(handle.UserCount() == 0)
            {
                RecycleTextureHandle(handle);
                textureCache.Remove(url);
                this.dirty = true;
            }
            return true;
        }
        return false;
    }

    public void CleanTextureCache()
    {
         foreach (var handle in textureCache.Values)
        {
            RecycleTextureHandle(handle);
        }
        textureCache.Clear();
        this.dirty = true;
    }

    public void CleanAllResource()
    {
        CleanSpriteCache();
        CleanTextureCache();
        this.dirty = true;
    }

    /// <summary>
    /// Not a MonoBehaviour, so Unity does not call this itself. Cleanup happens only on an explicit
    /// call while dirty is set.
    /// </summary>
    public void Update()
    {
        if (dirty)
        {
            CleanResource();
        }
    }

    public void CleanResource()
    {
        // UnloadUnusedAssets returns an asynchronous operation that is not awaited here. dirty
        // clears right away, so later removals set it again.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        dirty = false;
        Debug.Log("清理网络图片");
    }

}


[LuaCallCSharp(GenFlag.No)]
public class WebTextureComponet : MonoBehaviour
{
    /// <summary>
    /// URLs this object uses, oldest first; the list order drives eviction.
    /// </summary>
    private System.Collections.Generic.List<string> spriteCache = new System.Collections.Generic.List<string>();
    private System.Collections.Generic.List<string> textureCache = new System.Collections.Generic.List<string>();
    /// <summary>
    /// With the default of 1, the object holds only its latest sprite URL and its latest texture
    /// URL.
    /// </summary>
    public int maxCacheCount = 1;
    public string guid = "";
    static int autoGUID = 0;
    /// <summary>
    /// Ids look like name_counter, for example "Icon_3". The counter is shared by all components,
    /// and a guid already set is kept.
    /// </summary>
    public void GenerateGUID()
    {
        if(guid.Length == 0)
        {
            autoGUID++;
            guid = String.Format("{0}_{1}", this.gameObject.name, autoGUID);
        }
    }

    void Awake()
    {
        GenerateGUID();
        if(spriteCache == null)
        {
            spriteCache = new List<string>();
        }
        if(textureCache == null)
        {
            textureCache = new List<string>();
        }
    }

    public void CacheSprite(string url, Sprite sp)
    {
        // A URL already in the list is neither re-added nor moved, so eviction follows first use,
        // not last use. Example with maxCacheCount 1: caching A then B gives [A, B], which exceeds
        // 1, so A is released for this guid.
        if (spriteCache.Contains(url) == false)
        {
            spriteCache.Add(url);
            WebTextureCacheManager.SharedInstance().CacheSprite(url, sp,this.guid);
            if (this.spriteCache.Count > maxCacheCount)
            {
                var removeKey = spriteCache[0];
                spriteCache.RemoveAt(0);
                WebTextureCacheManager.SharedInstance().RemoveSprite(removeKey,this.guid);
            }
        }
    }

    /// <summary>
    /// Reads the shared cache without registering this object as a user.
    /// </summary>
    public Sprite DequeueSprite(string url)
    {
        return WebTextureCacheManager.SharedInstance().DequeueSprite(url);
    }

     public void CacheTexture(string url, Texture2D sp)
    {
        if (textureCache.Contains(url) == false)
        {
            textureCache.Add(url);
            WebTextureCacheManager.SharedInstance().CacheTexture(url, sp,this.guid);
            if (this.textureCache.Count > maxCacheCount)
            {
                var removeKey = textureCache[0];
                textureCache.RemoveAt(0);
                WebTextureCacheManager.SharedInstance().RemoveTexture(removeKey,this.guid);
            }
        }
    }

    public Texture2D DequeueTexture(string url)
    {
        return WebTextureCacheManager.SharedInstance().DequeueTexture(url);
    }


    /// <summary>
    /// Releases this object's claim on every URL it listed, so entries used by no other object are
    /// pooled and marked for cleanup.
    /// </summary>
    protected void OnDestroy(){
        
        foreach(var key in this.spriteCache){
            WebTextureCacheManager.SharedInstance().RemoveSprite(key,this.guid);
        }
        foreach(var key in this.textureCache){
            WebTextureCacheManager.SharedInstance().RemoveTexture(key,this.guid);
        }
        this.textureCache.Clear();
        this.spriteCache.Clear();
    }
}
