using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using System.Runtime.InteropServices;

 [LuaCallCSharp(GenFlag.No)]
 public class NativeCommunicater
 {
    //通过该方式更易跨安卓与IOS
    static public AndroidJavaObject native_communicater_for_android=null;
#if UNITY_ANDROID && !UNITY_EDITOR
    static public NativeCommunicaterForAndroidListener java_listener = null;
#else
    static public NativeCommunicaterForAndroidListener java_listener = null;
#endif

    #region C#调用Native

    /// <summary>
    /// 应用层通知原生
    /// </summary>
    /// <param name="message"> 消息 </param>
    /// <param name="paramStr"> 消息携带数据（json） </param>
    /// <param name="block_id"> 消息回调标识 </param>
    /// <returns></returns>
#if UNITY_IPHONE && !UNITY_EDITOR
  [DllImport ("__Internal")]
  private static extern string application_call_native(string message
    , string paramStr, string blockID);
#else
    private static string application_call_native(string message
, string paramStr, string blockID)
    {
        return "";
    }
#endif
#if UNITY_IPHONE && !UNITY_EDITOR
[DllImport ("__Internal")]
 private static extern void application_report_log(string content);
#else
    private static void application_report_log(string content)
    {
    }
#endif

    public static AndroidJavaObject GetJavaCommunicater()
    {
        if (native_communicater_for_android == null)
        {
            AndroidJavaClass native_communicater_clz 
                = new AndroidJavaClass("com.unity3d.bridge.NativeCommunicaterForAndroid");
            if (native_communicater_clz == null)
            {
                Debug.LogError("初始化 安卓通信类 失败:NativeCommunicaterForAndroid");
            }
            else
            {
                native_communicater_for_android = native_communicater_clz.CallStatic<AndroidJavaObject>("sharedInstance");
                if (native_communicater_for_android == null)
                {
                    Debug.LogError("获取Java单例失败,无法进行通信:native_communicater_for_android");
                }
            }
        }
        return native_communicater_for_android;
    }

    static public void app_report_log(string content)
    {
        if (content == null || content.Length == 0)
        {
            return;
        }
        try
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                application_report_log(content);
            }
            else if (native_communicater_for_android != null)
            {
                native_communicater_for_android.Call<string>("application_report_log", content);
            }
            else
            {
                Debug.LogError("获取Java单例失败,无法进行通信:application_call_native");
            }
        }
        catch(System.SystemException e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// 应用层通知原生统一接口
    /// </summary>
    /// <param name="message"> 通知的类型 </param>
    /// <param name="paramStr"> 消息携带数据（json） </param>
    /// <param name="blockID"> 回调标识 </param>
    /// <returns></returns>
    static public string app_call_native(string message, string paramStr = "", string blockID = "")
    {
        try
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return application_call_native(message, paramStr, blockID);
            }
            if (native_communicater_for_android!=null)
            {
                return native_communicater_for_android.Call<string>("on_message", message, paramStr, blockID);
            }
            else {
                Debug.LogError("获取Java单例失败,无法进行通信:application_call_native");
                return "";
            }
        }
        catch (System.SystemException e)
        {
            Debug.LogException(e);
            return "";
        }
    }
    #endregion


    #region Native调用C#
    /// <summary>
    /// 原生获取应用当前状态
    /// </summary>
    /// <returns></returns>
    [MonoPInvokeCallback(typeof(get_current_runing_state_delegate))]
    static public string  recive_native_request_runing_state()
    {
        try
        {
            if (get_current_runing_state_delegate_callback != null)
            {
                return get_current_runing_state_delegate_callback();
            }
            return "";
        }
        catch (System.SystemException e)
        {
            Debug.LogException(e);
            return "";
        }
    }

    [MonoPInvokeCallback(typeof(report_download_task_delegate))]
    static public void recive_report_download_task_report(string url,int status,int cbyte,int tbytes,int ecode, string errmsg)
    {
        try
        {
            NativeMessageDistributer.sharedInstance().AddDownLoadProgressInfo(url, status, cbyte, tbytes, ecode, errmsg);
        }
        catch (System.SystemException e)
        {
            Debug.LogException(e);
        }
    }
    /// <summary>
    /// 原生通知应用
    /// </summary>
    /// <param name="message">消息</param>
    /// <param name="paramStr">消息携带数据（json）</param>
    [MonoPInvokeCallback(typeof(native_call_application))]
    [CSharpCallLua]
    static public void recive_native_call_application(string message, string paramStr)
    {
        try
        {
            Debug.Log("recive_native_call_application message = " + message + ", param = " + paramStr);
            NativeMessageDistributer.sharedInstance().AddNormalNotification(message, paramStr);
        }
        catch (System.SystemException e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// 原生通知应用
    /// </summary>
    /// <param name="blockID">回调标识</param>
    /// <param name="paramStr">消息携带数据（json）</param>
    [MonoPInvokeCallback(typeof(native_call_application_block))]
    static public void recive_native_call_application_block(string blockID,string paramStr)
    {

        try
        {
            NativeCommunicaterBlockManager.shared_instance().invocation_block(blockID, paramStr);
        }
        catch (System.SystemException e)
        {
            Debug.LogException(e);
        }
    }
    #endregion
    static public void clean_callbacks()
    {
        native_call_application_call_back = null;
        report_download_task_delegate_call_back = null;
        Debug.Log("clean_callbacks");
    }
    static public void regist_functions()
    {
        //设备注册
        if ( Application.platform  == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("regist_functions");

            IntPtr ptr = Marshal.GetFunctionPointerForDelegate(new native_call_application(recive_native_call_application));
            application_regist_call_back("native_call_application", ptr);

            IntPtr ptr_block = Marshal.GetFunctionPointerForDelegate(new native_call_application_block(recive_native_call_application_block));
            application_regist_call_back("native_call_application_block", ptr_block);

            IntPtr ptr_download = Marshal.GetFunctionPointerForDelegate(new report_download_task_delegate(recive_report_download_task_report));
            application_regist_call_back("report_download_task_delegate", ptr_download);
            
            IntPtr ptr_can_exit = Marshal.GetFunctionPointerForDelegate(new get_current_runing_state_delegate(recive_native_request_runing_state));
            application_regist_call_back("recive_native_request_runing_state", ptr_can_exit);


        }else if (Application.platform == RuntimePlatform.Android)
        {
            if (java_listener==null)
            {
                java_listener = new NativeCommunicaterForAndroidListener();
            }
            if (GetJavaCommunicater() != null)
            {
                native_communicater_for_android.Call("regist_listener", java_listener);
            }
        }
    }

    //监听原生调用，回调给lua
    public class NativeCommunicaterForAndroidListener : AndroidJavaProxy
    {
        public NativeCommunicaterForAndroidListener() : base("com.unity3d.bridge.NativeCommunicaterForAndroidListener") { }

        public void recive_native_call_application(string message, string paramStr)
        {
            NativeCommunicater.recive_native_call_application(message,paramStr);
        }

        public void recive_native_call_application_block(string blockID, string paramStr)
        {
            NativeCommunicater.recive_native_call_application_block(blockID, paramStr);
        }

        public void recive_report_download_task_report(string url,int status,int cbyte,int tbytes,int ecode,string errmsg)
        {
            NativeCommunicater.recive_report_download_task_report(url, status,cbyte,tbytes,ecode,errmsg);
        }

        public string  recive_native_request_runing_state()
        {
            return NativeCommunicater.recive_native_request_runing_state();
        }

    }

    [CSharpCallLua]
    [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
    public delegate void native_call_application(string message, string paramStr);
    [CSharpCallLua]
    [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
    public delegate void native_call_application_block(string blockID, string paramStr);
    [CSharpCallLua]
    [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
    public delegate void report_download_task_delegate(string url,int status,int cbyte,int tbytes,int ecode,string errmsg);
    [CSharpCallLua]
    [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
    public delegate string get_current_runing_state_delegate();
    public static get_current_runing_state_delegate  get_current_runing_state_delegate_callback = null;

    public static report_download_task_delegate report_download_task_delegate_call_back = null;

    public static native_call_application native_call_application_call_back = null;
#if UNITY_IPHONE && !UNITY_EDITOR
    [DllImport("__Internal")]
    static extern private void application_regist_call_back(string message, IntPtr function_ptr);
#else
    static private void application_regist_call_back(string message, IntPtr function_ptr)
    {
    }
#endif
}

 #region  Lua调用

    [LuaCallCSharp(GenFlag.No)]
    public class NativeCommunicaterBlock
    {
        [CSharpCallLua]
        public delegate void NativeCommunicaterBlockCallBack(string paramStr);


        public string block_id = "";
        public NativeCommunicaterBlockCallBack callback = null;
        public bool once = true;

        public void Run(string paramStr)
        {
            try
            {
                if (callback != null)
                {
                    callback(paramStr);
                }
            }
            catch (System.SystemException e)
            {
                Debug.LogException(e);
            }
        }
    }



    [LuaCallCSharp(GenFlag.No)]
    public class NativeCommunicaterBlockHandler
    {
        protected Dictionary<string, NativeCommunicaterBlock> blocks 
            = new Dictionary<string, NativeCommunicaterBlock>();


        public bool do_block(string block_id, string paramStr)
        {
            try
            {
                NativeCommunicaterBlock block = get_block_with_id(block_id);
                if (block!=null)
                {
                    NativeMessageDistributer.sharedInstance().AddBlockWithParam(block, paramStr);
                    if (block.once)
                    {
                        remove_block(block_id);
                    }
                    return true;
                }
                return false;
            }
            catch (System.SystemException e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        public void add_block(NativeCommunicaterBlock block)
        {
            blocks.Add(block.block_id, block);
        }

        public void remove_block(string block_id)
        {
            if (blocks.ContainsKey(block_id))
            {
                blocks[block_id] = null;
            }
        }


        public NativeCommunicaterBlock get_block_with_id(string block_id)
        {
            if (blocks.ContainsKey(block_id))
            {
                return blocks[block_id];
            }
            return null;
        }

        public void clean_block()
        {
            blocks = new Dictionary<string, NativeCommunicaterBlock>();
        }

    }


    [LuaCallCSharp(GenFlag.No)]
    public class NativeCommunicaterBlockManager
    {
        protected Dictionary<int, NativeCommunicaterBlockHandler> allBlocks 
            = new Dictionary<int, NativeCommunicaterBlockHandler>();

        private static NativeCommunicaterBlockManager instance = null;
        public static NativeCommunicaterBlockManager shared_instance()
        {
            if (instance == null)
            {
                instance = new NativeCommunicaterBlockManager();
            }
            return instance;
        }

        protected static int block_auto_guid = 1;
        public static string generator_guid()
        {
            block_auto_guid++;
            return "block_" + block_auto_guid;
        }




        public void add_block(int handler_id, NativeCommunicaterBlock block)
        {
            NativeCommunicaterBlockHandler handler = get_block_handler(handler_id);
            if (handler==null)
            {
                handler = new NativeCommunicaterBlockHandler();
                allBlocks.Add(handler_id, handler);
            }
            handler.add_block(block);
        }

        public void clean_all()
        {
            allBlocks.Clear();
        }

        public void invocation_block(string block_id, string paramStr)
        {
            try
            {
                foreach (int handler_id in allBlocks.Keys)
                {
                    if (allBlocks.ContainsKey(handler_id))
                    {
                        if (allBlocks[handler_id].do_block(block_id, paramStr))
                        {
                            return;
                        }
                    }
                }

            }
            catch (System.SystemException e)
            {
                Debug.LogException(e);
            }
        }




        public void clean_handler(int handler_id)
        {
            if (get_block_handler(handler_id) != null)
            {
                allBlocks.Remove(handler_id);
            }
        }



        public NativeCommunicaterBlockHandler get_block_handler(int handler_id)
        {
            if (allBlocks.ContainsKey(handler_id))
            {
                return allBlocks[handler_id];
            }
            return null;
        }







        public NativeCommunicaterBlock create_block(GameObject go, NativeCommunicaterBlock.NativeCommunicaterBlockCallBack callback)
        {
            try
            {
                if (go != null)
                {
                    string block_id = generator_guid();
                    NativeCommunicaterBlock block = new NativeCommunicaterBlock();
                    block.callback = callback;
                    block.block_id = block_id;
                    NativeComminicaterBlockWatcher watcher = null;
                    if (!go.TryGetComponent<NativeComminicaterBlockWatcher>(out watcher))
                    {
                        watcher = go.AddComponent<NativeComminicaterBlockWatcher>();
                    }
                    return block;
                }
                return null;
            }
            catch (System.SystemException e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }
    #endregion
