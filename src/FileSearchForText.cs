/*
 * Serves script files from a folder tree. Init walks the folders once and maps each .lua or .bytes
 * file name, without its extension, to its full path. LoadContent then reads that file from disk
 * on every request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FileSearchForText : FileSearchBase
{
    Dictionary<string, string> fileInfoCache = new Dictionary<string, string>();
    protected string mainPath = "";
    public FileSearchForText(string mainPath)
    {
        this.mainPath = mainPath;
    }
    public override void Init()
    {
        DirectoryInfo directory = new DirectoryInfo(mainPath);
        if (directory.Exists)
        {
            LoadFileInfo(directory);
        }
    }

    protected void LoadFileInfo(DirectoryInfo directory)
    {
        foreach (FileInfo file in directory.GetFiles())
        {
            if (file.Extension.Length > 0)//type must have the extension
            {
                if (file.Extension.Equals(".meta") == false)
                {
                    // For ui/main.lua the key is main, so folder names play no part in the lookup.
                    string fileNameWithoutExtension = file.Name.Replace(file.Extension, "");
                    // When two files share a name, the first one found keeps the key and the later
                    // one only logs an error.
                    if (fileInfoCache.ContainsKey(fileNameWithoutExtension))
                    {
                        Debug.LogError("重复的类名字:" + file.Name);
                    }
                    else
                    {
                        if (file.Extension.Equals(".lua") || file.Extension.Equals(".bytes"))
                        {
                            fileInfoCache[fileNameWithoutExtension] = file.FullName;
                        }
                    }
                }
            }
        }

        foreach (DirectoryInfo dirInfo in directory.GetDirectories())
        {
            LoadFileInfo(dirInfo);
        }
    }

    public override byte[] LoadContent(ref string filename)
    {
        // Keys are matched exactly, with no case folding, and unknown names return null.
        if (fileInfoCache.ContainsKey(filename))        
        {
            return File.ReadAllBytes(fileInfoCache[filename]);            
        }
        return null;
    }
}
