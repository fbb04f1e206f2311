/*
 * Looks up script bytes in a main AssetBundle plus a list of extra bundles that can be cleared
 * without touching the main one. The extra bundles are searched first, in the order they were
 * added, so they take precedence over the main bundle. Found bytes are passed through
 * FileEncoder.encode in place before being returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FileSearchForBundle : FileSearchBase
{
    FileSearchAssetBundleHandle mainBundle;

    List<FileSearchAssetBundleHandle> removeableBundles = new List<FileSearchAssetBundleHandle>();

    public FileSearchForBundle(AssetBundle main)
    {
        // Handle creation returns null for a null bundle, which leaves mainBundle null.
        ReplaceMainBundle(main);
    }

    public override void ReplaceMainBundle(AssetBundle bundle)
    {
        if (mainBundle != null)
        {
            // The old main bundle is unloaded together with its loaded objects before the new one
            // is set.
            mainBundle.Dispose();
            mainBundle = null;
        }
        mainBundle = this.CreateAssetBundleHandle(bundle);
    }

    public FileSearchAssetBundleHandle CreateAssetBundleHandle(AssetBundle ab)
    {
        FileSearchAssetBundleHandle handle = new FileSearchAssetBundleHandle(ab);
        if (handle.Avaliable())
        {
            return handle;
        }
        return null;
    }

    public override byte[] LoadContent(ref string filename)
    {
        // The lower-cased name is written back to the caller through ref.
        filename = filename.ToLower();
        byte[] bytes = null;

        foreach (FileSearchAssetBundleHandle handle in this.removeableBundles)
        {
            bytes = handle.LoadContent(filename);
            if (bytes != null)
            {
                FileEncoder.encode(bytes, (uint)bytes.Length);  //用于解密
                return bytes;
            }
        }

        if (mainBundle != null)
        {
            bytes = mainBundle.LoadContent(filename);
            if (bytes != null)
            {
                FileEncoder.encode(bytes, (uint)bytes.Length);  //用于解密
                return bytes;
            }
        }
        return null;
    }

    public override void AddAdditionalBundle(AssetBundle bundle)
    {
        FileSearchAssetBundleHandle handle = CreateAssetBundleHandle(bundle);
        if (handle != null && handle.Avaliable())
        {
            this.removeableBundles.Add(handle);
        }

    }


    public override void CleanAdditionalInfo(bool unload)
    {
        if (unload)
        {
            foreach (var obj in this.removeableBundles)
            {
                obj.Dispose();
            }
        }
        removeableBundles.Clear();
    }

    public override void Dispose()
    {
        // The extra bundles are only removed from the list here, not unloaded, while the main
        // bundle is unloaded.
        CleanAdditionalInfo(false);
        if (mainBundle != null)
        {
            mainBundle.Dispose();
            mainBundle = null;
        }
    }
}
