/*
 * This downloads one resource from url with UnityWebRequest in a coroutine and reports the result
 * through luaCallback, which the XLua attributes expose to Lua. resourceType decides which
 * download handler is attached before sending and how the response becomes an object afterwards.
 * audioType matters only for audio. StartWorking must be called after url and resourceType are
 * set. The component destroys itself after reporting, so each instance serves a single request.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.Networking;
using XLua;

[LuaCallCSharp]
[CSharpCallLua]
public class WebResourceLoader : MonoBehaviour
{
    public enum WebResourceType
{
        Null,
        Audio,
        Sprite,
        Texture,
        AssetBundle,
    }

    public string url;

    public WebResourceType resourceType;

    [CSharpCallLua]
    public delegate void WebResourceLoaderDelegate(bool result, UnityEngine.Object obj, string url);

    /// <summary>
    /// This starts as a no-op, so invoking it does nothing until a handler is assigned.
    /// </summary>
    public WebResourceLoaderDelegate luaCallback = delegate (bool result, UnityEngine.Object obj, string url) {  };

    public AudioType audioType = AudioType.MPEG;

    public WebResourceLoader(WebResourceType type, string url)
    {
        resourceType = type;
        this.url = url;
    }

    public virtual void StartWorking()
    {
        StartCoroutine(LoadResource());
    }

    private IEnumerator LoadResource()
    {
        // The using block disposes the request when the coroutine leaves it.
        using (var request = new UnityWebRequest(url))
        {
            switch (resourceType)
            {
                // With Null, no handler is attached, so nothing is decoded and success produces no
                // callback.
                case WebResourceType.Null:
                    break;
                // Sprite and Texture share a texture handler and are told apart only after the
                // download.
                case WebResourceType.Sprite:
                case WebResourceType.Texture:
                    request.downloadHandler = new DownloadHandlerTexture();
                    break;
                case WebResourceType.AssetBundle:
                    // The 0 is the CRC argument, which turns off the CRC check.
                    request.downloadHandler = new DownloadHandlerAssetBundle(url, 0);
                    break;
                case WebResourceType.Audio:
                    request.downloadHandler = new DownloadHandlerAudioClip(url, audioType);
                    break;
            }
            // The coroutine resumes here once the request has completed.
            yield return request.SendWebRequest();
            // Transport failures and HTTP error statuses both report false with a null object.
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.error);
                if(luaCallback != null)
                {
                    luaCallback(false, null, url);
                }
            }
            else
            {
                switch (resourceType)
                {
                    case WebResourceType.Null:
                        break;
                    case WebResourceType.Sprite:
                    case WebResourceType.Texture:
                        var texture = (request.downloadHandler as DownloadHandlerTexture).texture;
                        if(WebResourceType.Sprite == resourceType)
                        {
                            // The sprite covers the whole texture with its pivot at the centre; a
                            // 256 x 128 texture gives the rect (0,0,256,128) and the pivot
                            // (0.5,0.5).
                            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                            luaCallback(true, sprite, url);
                        }
                        else
                        {
                            luaCallback(true, texture, url);
                        }
                        break;
                    case WebResourceType.AssetBundle:
                        var assetBundle = request.downloadHandler as DownloadHandlerAssetBundle;
                        // The cast yields null only when the handler has another type, and that
                        // case reports false.
                        if (assetBundle != null)
                        {
                            luaCallback(true, assetBundle.assetBundle, url);
                        }
                        else
                        {
                            luaCallback(false, null, url);
                        }
                        break;
                    case WebResourceType.Audio:
                        var audioClip = request.downloadHandler as DownloadHandlerAudioClip;
                        if(audioClip != null)
                        {
                            luaCallback(true, audioClip.audioClip, url);
                        }
                        else
                        {
                            luaCallback(false, null, url);
                        }
                        break;
                    default:
                        break;
                }
                
            }
            // This removes only this component, not its GameObject, on both the error and success
            // paths, after the callback has run.
            Destroy(this);
        }
    }
}
