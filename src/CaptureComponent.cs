/*
 * Captures a screen region under a UI element to a PNG file and then calls a Lua function. Lua
 * calls the GameObject extension methods, which attach or reuse a CaptureComponent on that object
 * and forward the call. One path maps the RectTransform to a screen rectangle and reads the screen
 * at the end of the frame. The other renders a given camera into a temporary RenderTexture right
 * away. Either path can turn the image by 90 degrees with RotationRight90 before writing it.
 */
using System.IO;
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public static class  CaptureComponentExtension
{
    public static void take_photo(this GameObject go, string filepath, Canvas canvas, bool needRadio, LuaFunction luafun,bool needVertical = false )
    {
        if (go != null)
        {
            // The component is added once and then reused, so each call overwrites the target
            // rectangle, path and callback left by an earlier call.
            CaptureComponent comp = go.GetComponent<CaptureComponent>();
            if (null == comp)
            {
                comp = go.AddComponent<CaptureComponent>();
            }
            comp.OnShowTexture(filepath, go.transform as RectTransform, canvas, needRadio, luafun, needVertical);
        }
    }

    public static void take_photo_with_camera(this GameObject go, string filePath, Canvas canvas, Camera camera, LuaFunction luafun )
    {
        if (go != null)
        {
            CaptureComponent comp = go.GetComponent<CaptureComponent>();
            if (null == comp)
            {
                comp = go.AddComponent<CaptureComponent>();
            }
            comp.take_photo_with_camera(filePath, go.transform as RectTransform,canvas, camera, luafun);
        }
    }
}

public class CaptureComponent : MonoBehaviour
{
    //屏幕区域rectTran UI组件调用
    private RectTransform UIRect;
    private  Rect targetRect;
    private LuaFunction actionEndCapture;
    private string savePath;

    /// <summary>
    /// Stores the path and callback for UploadPNG, then builds targetRect in screen pixels around
    /// the screen position of the element's pivot.
    /// </summary>
    public void OnShowTexture(string filepath = "", RectTransform rect = null, Canvas canvas = null, bool needRadio = true, LuaFunction endCaptureAction = null,bool needVertical = true)
    {
        actionEndCapture = endCaptureAction;
        savePath = filepath;
        if (rect == null)
        {
            rect = transform as RectTransform;
        }
        //先获取该 UI 的世界坐标转换到屏幕坐标对齐
        Vector3 worldPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, rect.gameObject.transform.position);
        if (canvas == null)
        {
             canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        }

        // radio scales canvas units to pixels using only the reference width, e.g. 1920 / 1280 =
        // 1.5; the CanvasScaler must exist when needRadio is true.
        CanvasScaler cScaler = canvas.GetComponent<CanvasScaler>();
        float radio = 1;
        if (needRadio)
        {
            radio = Screen.width/cScaler.referenceResolution.x;
        }
        // Moves from the pivot to the lower-left corner: pivot x 0.5, width 400 and radio 1.5 give
        // an offset of 300 pixels and a rect 600 pixels wide.
        float orgX = worldPosition.x - rect.sizeDelta.x * rect.pivot.x * radio;
        float orgy = (worldPosition.y) - rect.sizeDelta.y * rect.pivot.y * radio;

        this.targetRect = new Rect(orgX, orgy, rect.sizeDelta.x * radio, rect.sizeDelta.y * radio);

        StartCoroutine(UploadPNG(needVertical));
    }

    IEnumerator UploadPNG(bool needVertical)
    {
        // ReadPixels copies from the active render target, so waiting until this frame has
        // finished rendering puts the drawn UI into the capture.
        yield return new WaitForEndOfFrame();
        int width = (int)this.targetRect.width;
        int height = (int)this.targetRect.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // The rectangle is truncated to whole pixels and measured from the bottom-left of the
        // screen.
        tex.ReadPixels(new Rect((int)this.targetRect.x, (int)this.targetRect.y, (int)this.targetRect.width, (int)this.targetRect.height), 0, 0);
        tex.Apply();
        Texture2D desTex;
        if (needVertical)
        {
            // A 1x1 texture is enough here because RotationRight90 resizes it to the swapped size.
            desTex = new Texture2D(1, 1, TextureFormat.RGB24, false);
            RotationRight90(tex.GetPixels32(), width, height, desTex);
        } else
        {
            desTex = tex;
        }
        
        // An empty or null savePath falls back to this fixed file in persistent data.
        string fileSavePath = Application.persistentDataPath + "/onMobileSavedScreen.png";
        if (!string.IsNullOrEmpty(savePath))
        {
            fileSavePath = savePath;
        }
        File.WriteAllBytes(fileSavePath, desTex.EncodeToPNG());
        Destroy(tex);
        Destroy(desTex);
        if (actionEndCapture != null)
        {
            // The callback runs only after the PNG has been written, so the Lua side can read the
            // file.
            actionEndCapture.Action();
        }
    }

    /// <summary>
    /// Writes src into desTexture turned 90 degrees, with the result srcH wide and srcW tall; src
    /// must hold srcW*srcH pixels in rows starting from the bottom.
    /// </summary>
    public void RotationRight90(Color32[] src, int srcW, int srcH, Texture2D desTexture)
    {
        Color32[] tmp = new Color32[src.Length];

        if (desTexture.width != srcH || desTexture.height != srcW)
        {
            desTexture.Resize(srcH, srcW);
        }

        for (int y = 0; y < srcH; y++)
        {
            for (int x = 0; x < srcW; x++)
            {
                // Source (x, y) lands at row srcW-1-x, column y; with srcW 3 and srcH 2, source
                // (0,0) goes to index 4, the top-left of the 2x3 result.
                tmp[(srcW - x - 1) * srcH + y] = src[y * srcW + x];
            }
        }

        desTexture.SetPixels32(tmp);
        desTexture.Apply();
    }

    /// <summary>
    /// Runs at once, without waiting for the end of the frame, and always applies the rotation.
    /// </summary>
    public void take_photo_with_camera(string filepath, RectTransform target, Canvas canvas, Camera _camera, LuaFunction actionEndCapture)
    {
        savePath = filepath;
        RectTransform myRect = canvas.GetComponent<RectTransform>();

        Vector2 worldSize = myRect.sizeDelta;
        Vector2 wordTargetSize = new Vector2();
        // Converts the target size from canvas units to pixels, e.g. width 1000 on a canvas 2000
        // units wide and a screen 1600 pixels wide gives 800.
        wordTargetSize.x = target.rect.width * Screen.width / worldSize.x;
        wordTargetSize.y = target.rect.height * Screen.height / worldSize.y;

        // The scaled height becomes the read width and the scaled width becomes the read height.
        int width = (int)wordTargetSize.y;
        int height = (int)wordTargetSize.x;

        RenderTexture tempRT = new RenderTexture(Screen.width, Screen.height, 24);
        _camera.targetTexture = tempRT;
        _camera.Render();
        // The camera image lands in tempRT, and making tempRT active points the next ReadPixels at
        // it, read from its lower-left corner.
        RenderTexture.active = tempRT;

        Texture2D tex1 = new Texture2D(width, height);
        tex1.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex1.Apply();
        Texture2D desTex = new Texture2D(1, 1, TextureFormat.RGB24,false);
        RotationRight90(tex1.GetPixels32(), width, height, desTex);
        // Both are reset before tempRT is destroyed so that neither the camera nor the active
        // target still refers to it.
        _camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(tempRT);
        
        string fileSavePath = Application.persistentDataPath + "/onMobileSavedScreen.png";
        if (!string.IsNullOrEmpty(savePath))
        {
            fileSavePath = savePath;
        }
        File.WriteAllBytes(fileSavePath, desTex.EncodeToPNG());
        Destroy(tex1);
        Destroy(desTex);
        if (actionEndCapture != null)
        {
            actionEndCapture.Action();
        }
    }
}
