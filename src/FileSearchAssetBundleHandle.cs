/*
 * Wraps one AssetBundle for FileSearchForBundle, logging every asset name when constructed and
 * loading text assets by name.
 */
using UnityEngine;

public class FileSearchAssetBundleHandle
{
    public AssetBundle mainBundle;
    public bool removeable = true;
	public FileSearchAssetBundleHandle(AssetBundle main)
	{
        mainBundle = main;
		if (mainBundle != null) {
			string[] assetNames = mainBundle.GetAllAssetNames ();
			foreach (string name in assetNames) {
				Debug.Log ("包:"+mainBundle.name+" 文件:" + name);
			}
		} else {
			Debug.Log ("FileSearchAssetBundleHandle：无效的ab包");
		}
        
	}

	public string GetName()
	{
		// GetName and LoadContent need a non-null bundle, so check Avaliable first.
		return mainBundle.name;
	}
    public bool Avaliable()
	{
        return mainBundle != null;
    }
	public byte[] LoadContent(string filename)
	{
        
        // Appends .bytes, so a request for main loads the asset main.bytes.
        TextAsset asset = mainBundle.LoadAsset<TextAsset> (filename+".bytes");
		if (asset != null) {
			return asset.bytes;
		}
        return null;
	}

    public void Dispose()
    {
        if (mainBundle != null)
        {
            // Unload(true) also destroys the objects already loaded from the bundle.
            mainBundle.Unload(true);
            mainBundle = null;
        }
    }
}
