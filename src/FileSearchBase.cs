/*
 * Defines the search hooks that AppController calls; every default does nothing, and LoadContent
 * returns null, which means the file was not found.
 */
using UnityEngine;
public class FileSearchBase
{
    public virtual void Init()
    {

    }

    public virtual byte[] LoadContent(ref string filename)
    {
        return null;
    }

    public virtual void ReplaceMainBundle(AssetBundle bundle)
    {

    }

    public virtual void AddAdditionalBundle(AssetBundle bundle)
    {

    }

    public virtual void CleanAdditionalInfo(bool unload)
    {

    }

    public virtual void Dispose()
    {
        
    }
}
