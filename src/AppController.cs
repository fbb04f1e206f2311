using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using XLua;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

[LuaCallCSharp(GenFlag.No)]
public class AppController : MonoBehaviour
{
    #region 对应luaengine.lua
	[CSharpCallLua]
	public delegate void AppControllerDelegate(int state);

	[CSharpCallLua]
	public delegate SpriteAtlas AppControllerCreateAtlasDelegate(string atlasTag);
    #endregion  

    public AppController.AppControllerDelegate appStateDelegate = (state) => { };

    public AppControllerCreateAtlasDelegate createAtlasDelegate;

    public TextAsset entrance;

    public GameObject basePrefab;
    protected GameObject baseInstance;

    public string abname = "launcher.ralvitor";
    protected FileSearchBase fileSeacher;

    public string versionCode = "--";

    ClientApplication currentApplication;
    LuaEnv luaEnv;

    private void Awake()
    {
        Application.logMessageReceived += LogHandler;
        SpriteAtlasManager.atlasRequested += SpriteAtlasManager_atlasRequested;
        SetMutiTouchEnabled(false);
    }

    private void SpriteAtlasManager_atlasRequested(string atlasTag, Action<SpriteAtlas> callback)
    {
        if(createAtlasDelegate != null)
        {
            var atlas = createAtlasDelegate.Invoke(atlasTag);
            if(atlas != null)
            {
                callback(atlas);
            }
            else
            {
                Debug.LogError("创建图集失败:" + atlasTag );
            }
        }
        else
        {
            Debug.LogError("没有设置代理，无法创建图集:" + atlasTag);
        }
    }

    protected void LogHandler(string logString, string stackTrace, LogType type)
    {
#if !UNITY_EDITOR 
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (type == LogType.Exception)
            {
                JSONObject argument = new JSONObject();
                JSONObject jobj = new JSONObject(); //用于不同端消息的扩展
                jobj.SetField("version", versionCode); //扩展 lua参数version, value = 当前的lua脚本热更新版本号
                jobj.SetField("msg", logString); // 扩展lua参数msg, value = logString
                jobj.SetField("stack", stackTrace);  //扩展 lua参数stack, value = stackTrace
                argument.Add(jobj);
                string arg = argument.ToString();
                NativeCommunicater.app_call_native("bugly_report_exception", arg);
            }
        }
#endif
    }

    void Start()
    {
		FileEncoder.encode (null, 0);
        NativeMessageDistributer.sharedInstance ().Start();
        NativeCommunicater.regist_functions();
        DontDestroyOnLoad(gameObject);
        InitLuaEnv();
        ReloadBaseObject ();

        if (currentApplication != null)
        {
            currentApplication.Dispose();
            currentApplication = null;
        }
        CreateFileSearcherForClient();
        currentApplication = CreateNewApplication();
        currentApplication.run();

		if (Application.platform == RuntimePlatform.Android)
		{
			this.SetScreenSleepTime(false);
		}
		else
		{
			this.SetScreenSleepTime(true);
		}
    }

    public void ReStartApplication()
    {
        appStateDelegate = (state) => { };
        NativeMessageDistributer.sharedInstance().Clear();
 
        ReloadBaseObject();

        if (currentApplication != null)
        {
            currentApplication.Dispose();
            currentApplication = null;
        }
        if (fileSeacher != null)
        {
            fileSeacher.Dispose();
            fileSeacher = null;
        }
        StartCoroutine(this.RunApp(0.2f));
    }

    protected void CreateFileSearcherIOS()
    {
        FileInfo info = new FileInfo(Path.Combine(Application.persistentDataPath, "app", abname));
        if (info.Exists)
        {
            var bundle = AssetBundle.LoadFromFile(info.FullName);
            RunWithBundle(bundle);
            return;
        }
        info = new FileInfo(Path.Combine(Application.streamingAssetsPath, abname));
        if (info.Exists)
        {
            var bundle = AssetBundle.LoadFromFile(info.FullName);
            RunWithBundle(bundle);
            return;
        }
        DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(Application.streamingAssetsPath, "program"));
        if (dirInfo.Exists)
        {
            RunWithFile(dirInfo.FullName);
            return;
        }
        Debug.Log("找不到任何可用资源，无法启动app");
    }

    protected void CreateFileSearcherAndroid()
    {
        FileInfo info = new FileInfo(Path.Combine(Application.persistentDataPath, "app", abname));
        if (info.Exists)
        {
            Debug.Log("从luncher.ihuman启动");
            var bundle = AssetBundle.LoadFromFile(info.FullName);
            RunWithBundle(bundle);
            return;
        }

        JSONObject jo = new JSONObject();
        jo.Add(abname);
        string isHaveFile = NativeCommunicater.app_call_native("is_have_file_in_android_assets",jo.ToString());
        Debug.Log(isHaveFile);
        if (string.IsNullOrEmpty(isHaveFile) == false)
        {
            JSONObject result = new JSONObject(isHaveFile);
            JSONObject value = result.GetField("value");
            if(value != null)
            {
                if (value.b)
                {
                    var bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, abname));
                    if (bundle != null)
                    {
                        RunWithBundle(bundle);
                        return;
                    }
                }
            }
        }
        
        Debug.Log("luncher.ralvitor 不存在");
        DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(Application.persistentDataPath, "program"));
        Debug.Log("fileDir = " + dirInfo.FullName);
        if (dirInfo.Exists)
        {
            Debug.Log("从program启动");
            RunWithFile(dirInfo.FullName);
            return;
        }
        Debug.Log("找不到任何可用资源，无法启动app");
    }

    protected void CreateFileSearcherEditor()
    {
        FileInfo info = new FileInfo(Path.Combine(Application.persistentDataPath, abname));
        if (info.Exists)
        {
            var bundle = AssetBundle.LoadFromFile(info.FullName);
            RunWithBundle(bundle);
            return;
        }
        info = new FileInfo(Path.Combine(Application.streamingAssetsPath , abname));
        if (info.Exists)
        {
            var bundle = AssetBundle.LoadFromFile(info.FullName);
            RunWithBundle(bundle);
            return;
        }
        DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(Application.streamingAssetsPath, "program"));
        if (dirInfo.Exists)
        {
            RunWithFile(dirInfo.FullName);
            return;
        }
        dirInfo = new DirectoryInfo(Path.Combine(Application.streamingAssetsPath, "bytes"));
        if(dirInfo.Exists)
        {
            RunWithFile(dirInfo.FullName);
            return;
        }
        Debug.LogError("找不到任何资源，无法启动");
    }

    protected void CreateFileSearcherForClient()
    {
        fileSeacher = null;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CreateFileSearcherIOS();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            CreateFileSearcherAndroid();
        }
        else
        {
            CreateFileSearcherEditor();
        }
    }

    protected IEnumerator RunApp(float time)
    {
        yield return new WaitForSeconds(time);
        CreateFileSearcherForClient();
        currentApplication = CreateNewApplication();
        currentApplication.run();
    }

    private void ReloadBaseObject()
    {
        if (baseInstance != null)
        {
            Destroy(baseInstance);
            baseInstance = null;
        }
        baseInstance = GameObject.Instantiate<GameObject>(basePrefab);
        baseInstance.name = "AppRoot";
    }

    private void InitLuaEnv()
    {
        if (luaEnv == null)
        {
            try
            {
                luaEnv = new LuaEnv();
                luaEnv.AddLoader(new LuaEnv.CustomLoader(fileLoader));
                luaEnv.AddBuildin("rapidjson", new XLua.LuaDLL.lua_CSFunction(XLua.LuaDLL.Lua.LoadRapidJson));
            }
            catch (LuaException e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
    public static  string ReadTextFromAB(string filename, AssetBundle ab ,bool decode = true)
	{
		if (ab == null) {
			return null;
		}
		TextAsset asset = ab.LoadAsset<TextAsset>(filename);
		if (asset == null) {
			return null;
		}
		byte[] bytes = asset.bytes;
		return Encoding.Default.GetString(bytes);
	}

    public void RunWithFile(string rootPath)
    {
        fileSeacher = new FileSearchForText(rootPath);
        fileSeacher.Init();
    }
    public void RunWithBundle(AssetBundle mainBundle)
    {
        fileSeacher = new FileSearchForBundle(mainBundle);
        fileSeacher.Init();
    }
    public void AddBundle(AssetBundle assetBundle)
    {
        if (fileSeacher != null)
        {
            fileSeacher.AddAdditionalBundle(assetBundle);
        }
    }

    public void ReplaceMainBundle(AssetBundle assetBundle)
    {
        if (fileSeacher != null)
        {
            fileSeacher.ReplaceMainBundle(assetBundle);
        }
    }

    public void CleanBundle(bool unload = true)
    {
        if (fileSeacher != null)
        {
            fileSeacher.CleanAdditionalInfo(unload);
        }
    }

    protected byte[] fileLoader(ref string file)
    {
        if (fileSeacher != null)
        {
            return fileSeacher.LoadContent(ref file);
        }
        return null;
    }

    ClientApplication CreateNewApplication()
    {
        ClientApplication app = new ClientApplication();
        app.set_env(luaEnv, entrance.text);
        return app;
    }

	// Update is called once per frame
	void Update ()
    {
        if (currentApplication != null)
        {
            currentApplication.update(Time.deltaTime);
        }
        WebTextureCacheManager.SharedInstance().Update();
	}

	void FixedUpdate()
	{
		if (currentApplication != null)
		{
			currentApplication.fix_update(Time.fixedDeltaTime);
		}
	}

	public void CleanMemory()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void OnApplicationFocus(bool focus)
	{
        if (focus)
        {
            appStateDelegate?.Invoke(1);
        }
        else
        {
            appStateDelegate?.Invoke(2);
        }
		
	}

	public void OnApplicationPause(bool pause)
	{
        if (pause)
        {
            appStateDelegate?.Invoke(3);
        }
        else
        {
            appStateDelegate?.Invoke(4);
        }
	}

    #region 接口

    public void SetLogEnable(bool bl)
    {
        Debug.unityLogger.logEnabled = bl;
    }
    //屏幕唤醒时间 neverSleep是否永不休眠
    public void SetScreenSleepTime(bool neverSleep )
    {
        if (neverSleep)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    //多点触碰
    public void SetMutiTouchEnabled(bool bl = false)
    {
        Input.multiTouchEnabled = bl;
    }

    #endregion
}
