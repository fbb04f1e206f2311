/*
 * Lets Lua scripts call native code, send HTTP requests and set timers through GameObject
 * extension methods. call_native passes a message and parameter string to NativeCommunicater,
 * first registering an optional string callback under the GameObject's instance id;
 * NativeComminicaterBlockWatcher passes that id to clean_handler when its object is destroyed.
 * ClientNetWorkHttpRequest, one per GameObject, sends a request through native code on iOS and
 * Android as a JSON array, and elsewhere as a UnityWebRequest POST with a key=value body, then
 * hands an int code and a string to a Lua callback. Each timer method adds a new
 * GameObjectScheduler, sets its fields, calls Prepare and returns its guid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using XLua;
using Object = UnityEngine.Object;
/// <summary>
/// GameObject 的扩展类，用于和本地调用
/// </summary>
[LuaCallCSharp]
public static class GameObjectNativeExtension {
	public static string call_native(this GameObject obj, string message, string paramstr = "", NativeCommunicaterBlock.NativeCommunicaterBlockCallBack callback = null, bool keep = false) {
		// A null object returns an empty string and nothing is registered or called.
		if (obj == null) {
			return "";
		}

		NativeCommunicaterBlock block = null;
		// With a callback, the block is created and added under obj's instance id before
		// app_call_native runs, and its id is passed along. Without one the id argument is an
		// empty string. once is true unless keep is set.
		if (callback != null) {
			block = NativeCommunicaterBlockManager.shared_instance ().create_block (obj, callback);
			NativeCommunicaterBlockManager.shared_instance ().add_block (obj.GetInstanceID(), block);
			block.once = !keep;
		}
		if (block == null) {
			return NativeCommunicater.app_call_native (message, paramstr, "");
		} else {
			return NativeCommunicater.app_call_native (message, paramstr, block.block_id);
		}
	}
}

/// <summary>
/// 使用GameObject来处理和本地回调
/// </summary>
public class NativeComminicaterBlockWatcher : MonoBehaviour {
    void OnDestroy() {
		// Passes the same GameObject instance id that call_native uses as the add_block key.
		NativeCommunicaterBlockManager.shared_instance().clean_handler(gameObject.GetInstanceID());
    }
}
/// <summary>
/// 网络请求的扩展类
/// </summary>
[LuaCallCSharp]
public class ClientNetWorkHttpRequest : MonoBehaviour {
    [CSharpCallLua]
    public delegate void ClientNetWorkHttpRequestDelegate(int errorcode, string message);
    protected Dictionary<string, string> requestHeader = new Dictionary<string, string>();
    /// <summary>
    /// True only on iPhone and Android players; it makes request use the native fetch instead of
    /// UnityWebRequest.
    /// </summary>
    protected bool isNative;
    void Awake() {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
                    Application.platform == RuntimePlatform.Android) {
            isNative = true;
        }

        // The default header is used only by the UnityWebRequest path, and only when a request's
        // headerParams is empty.
        requestHeader.Add("Content-Type", "application/x-www-form-urlencoded");
    }

    public void add_request_header(string key, string value) {
        // A header added again, Content-Type included, takes the new value.
        requestHeader[key] = value;
    }

    public void clean_request_header() {
        // The whole dictionary is replaced, so the default Content-Type is dropped as well.
        requestHeader = new Dictionary<string, string>();
    }

    public void request(string url, string signedParams, string optionParams, string headerParams, ClientNetWorkHttpRequestDelegate luaCallback = null, string method = "post") {
        // Empty parameter strings become "{}" so each parses as an empty JSON object.
        if (string.IsNullOrEmpty(signedParams)) {
            signedParams = "{}";
        }
        if (string.IsNullOrEmpty(optionParams)) {
            optionParams = "{}";
        }

        if (string.IsNullOrEmpty(headerParams)) {
            headerParams = "{}";
        }

        JSONObject signedJson = new JSONObject(signedParams);
        JSONObject optionJson = new JSONObject(optionParams);
        JSONObject headerJson = new JSONObject(headerParams);
        if (isNative) {
            // The native call gets one JSON array in the order url, signed, option, header,
            // method; requestHeader is not sent on this path.
            JSONObject wrapper = new JSONObject();
            wrapper.Add(url);
            wrapper.Add(signedJson);
            wrapper.Add(optionJson);
            wrapper.Add(headerJson);
            wrapper.Add(method);
            gameObject.call_native("fetch_api_with_url_sohm", wrapper.ToString(), (string serverdata) => {
                JSONObject jsonobj = new JSONObject(serverdata);
                if (jsonobj == null || jsonobj.IsNull) {
                    if (luaCallback != null) {
                        luaCallback(-1, "无法解析服务器参数");
                    }
                    return;
                }
                // Examples of reply handling: {"code":0,"data":"abc"} gives (0, "abc"),
                // {"code":3,"message":"m"} gives (3, "m"), and a reply without code gives -1 with
                // the parse-failure text. A code of 0 with an empty data string is also reported
                // as -1.
                int code = SafeGetCode(jsonobj);
                string data = SafeGetString(jsonobj, "data");
                string message = SafeGetString(jsonobj, "message");
                if (code != 0) {
                    if (luaCallback != null) {
                        if (code == -1) {
                            luaCallback(code, "无法解析服务器参数");
                        } else {
                            luaCallback(code, message);
                        }

                    }
                    Debug.Log(serverdata);
                    return;
                }
                if (data.Length == 0) {
                    if (luaCallback != null) {
                        luaCallback(-1, "服务器Json打开失败");
                    }
                    Debug.Log(serverdata);
                    return;
                }
                if (luaCallback != null) {
                    luaCallback(code, data);
                }
            });
        } else {
            StartCoroutine(PostRequest(url, signedJson, optionJson, headerJson, luaCallback, method));
        }

    }

    int SafeGetCode(JSONObject obj) {
        // A missing code field gives -1, which the native callback treats as an unparseable reply.
        JSONObject code = obj["code"];
        if (code == null) {
            return -1;
        } else {
            return (int)code.i;
        }
    }

    string SafeGetString(JSONObject obj, string key) {
        // A missing key gives an empty string.
        JSONObject value = obj[key];
        if (value == null) {
            return "";
        } else {
            return value.str;
        }
    }

    /// <summary>
    /// Builds "key=value" pairs joined by "&amp;"; booleans, numbers and strings are kept, other
    /// value types are skipped. E.g. {"a":1,"b":"x"} becomes "a=1&amp;b=x". String values are
    /// url-encoded.
    /// </summary>
    protected string get_post_params(string json) {
        if (string.IsNullOrEmpty(json)) {
            return "";
        }
        JSONObject obj = new JSONObject(json);
        string str = "";
        int index = 0;
        foreach (string key in obj.keys) {
            string keySetValue = "";
            JSONObject _obj = obj.GetField(key);
            switch (_obj.type) {
                case JSONObject.Type.BOOL:
                    keySetValue = key + "=" + _obj.b.ToString();
                    index += 1;
                    break;
                case JSONObject.Type.NUMBER:
                    keySetValue = key + "=" + _obj.n;
                    index += 1;
                    break;
                case JSONObject.Type.STRING:
                    keySetValue = key + "=" + System.Uri.EscapeDataString(_obj.str);
                    index += 1;
                    break;
            }
            if (keySetValue.Length > 0) {
                // index counts kept pairs, so the first kept pair has no leading "&" even when
                // skipped keys came before it. For example, {"a":[1],"b":true,"c":"x y"} gives
                // "b=True&c=x%20y". Keys are written as they are, and booleans use bool.ToString.
                if (index <= 1) {
                    str += keySetValue;
                } else {
                    str = str + "&" + keySetValue;
                }
            }
        }
        return str;
    }

    protected string GetCombinedParams(JSONObject signedParams, JSONObject optionParams) {
        // Signed keys are set first, then option keys, into one object that is serialized and
        // parsed again by get_post_params, so both sets end up in a single body.
        JSONObject all = new JSONObject();
        foreach (string key in signedParams.keys) {
            all.SetField(key, signedParams.GetField(key));
        }

        foreach (string key in optionParams.keys) {
            all.SetField(key, optionParams.GetField(key));
        }
        return get_post_params(all.ToString());
    }

    protected IEnumerator PostRequest(string url, JSONObject signedParams, JSONObject optionParams, JSONObject headerParams, ClientNetWorkHttpRequestDelegate luaCallback = null, string method = "post") {
        string json = GetCombinedParams(signedParams, optionParams);
        // The key=value string is sent as UTF-8 bytes through UploadHandlerRaw.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);

        using (UnityWebRequest webRequest = new UnityWebRequest(url, "POST")) {
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.uploadHandler = new UploadHandlerRaw(bytes);
            webRequest.timeout = 30;
            // Any key in headerParams replaces the whole requestHeader set, default Content-Type
            // included. Each header value is taken from the field's str.
            if (headerParams.keys.Count > 0) {
                foreach (string key in headerParams.keys) {
                    webRequest.SetRequestHeader(key, headerParams.GetField(key).str);
                }
            } else {
                foreach (KeyValuePair<string, string> kvp in requestHeader) {
                    webRequest.SetRequestHeader(kvp.Key, kvp.Value);
                }
            }
            yield return webRequest.SendWebRequest();
            if (webRequest.isHttpError || webRequest.isNetworkError) {
                if (luaCallback != null) {
                    luaCallback(-1, webRequest.error);
                }
            } else {
                // Unlike the native path, the whole response body goes to the callback with code
                // 0; no data field is unwrapped. Errors give -1 with the request's error text.
                string jsonresult = webRequest.downloadHandler.text;
                if (luaCallback != null) {
                    luaCallback(0, jsonresult);
                }
            }
        }
    }
}
/// <summary>
///  使用GameObject来包括联网相关的扩展类
/// </summary>
[LuaCallCSharp]
public static class GameObjectNetWorkExtension {

    public static void request(this GameObject obj, string url, string signedParams, string optionParams, string headerParams, ClientNetWorkHttpRequest.ClientNetWorkHttpRequestDelegate luaCallback = null, string method = "post") {
        if (obj == null) {
            return;
        }
        ClientNetWorkHttpRequest request = null;
        // One component is reused per GameObject, so headers added with add_request_header carry
        // over to later requests from that object. A newly added one runs Awake during
        // AddComponent, which sets the platform flag and default header before request runs.
        if (obj.TryGetComponent<ClientNetWorkHttpRequest>(out request)) {
            request.request(url, signedParams, optionParams, headerParams, luaCallback, method);
        } else {
            request = obj.AddComponent<ClientNetWorkHttpRequest>();
            request.request(url, signedParams, optionParams, headerParams, luaCallback, method);
        }
    }


}
/// <summary>
/// GameObject 的扩展类，提供定时器的功能
/// </summary>
[LuaCallCSharp]
public static class GameObjectScheduleExtension {
	/// <summary>
	/// 设定一个定时器
	/// </summary>
	/// <param name="obj">游戏节点物体</param>
	/// <param name="delay">延迟事件</param>
	/// <param name="callback">回调</param>
	/// <param name="userdata">自定义数据字段</param>
	public static int after(this GameObject  obj,float delay,GameObjectScheduler.GameObjectSchedulerCallback callback = null,string userdata = "") {
		if (obj == null) {
			return 0;
		}
		if (callback == null) {
			return 0;
		}
		// Each call adds a separate GameObjectScheduler, so several timers can run on one object
		// and be told apart by the returned guid; 0 means nothing was created.
		GameObjectScheduler scheduler = obj.AddComponent<GameObjectScheduler> ();
		scheduler.userData = userdata;
		scheduler.OnceMode ();
		scheduler.delay = delay;

		scheduler.callback = callback;
		// Prepare comes after every field is set, as in each of the six creating methods.
		scheduler.Prepare ();
		return scheduler.guid;
	}

	/// <summary>
	/// 设定一个循环定时器
	/// </summary>
	/// <returns>The schedule.</returns>
	/// <param name="obj">游戏节点物体.</param>
	/// <param name="intval">Intval.</param>
	/// <param name="callback">回调</param>
	/// <param name="userdata">自定义数据字段</param>
	public static int schedule(this GameObject obj, float intval, GameObjectScheduler.GameObjectSchedulerCallback callback,string userdata="") {
		if (obj == null) {
			return 0;
		}
		if (callback == null) {
			return 0;
		}
		// Unlike after, OnceMode is not called and no delay is set.
		GameObjectScheduler scheduler = obj.AddComponent<GameObjectScheduler> ();
		scheduler.userData = userdata;
		scheduler.interval = intval;
		scheduler.callback = callback;
		scheduler.Prepare ();
		return scheduler.guid;
	}

	/// <summary>
	/// 在等待指定的时间后设置一个循环定时器
	/// </summary>
	/// <returns>The schedule after.</returns>
	/// <param name="obj">游戏节点物体.</param>
	/// <param name="delay">延迟时间.</param>
	/// <param name="intval">循环间隔.</param>
	/// <param name="callback">回调</param>
	/// <param name="userdata">自定义数据</param>
	public static int schedule_after(this GameObject obj,float delay,float intval, GameObjectScheduler.GameObjectSchedulerCallback callback,string userdata="") {
		if (obj == null) {
			return 0;
		}
		if (callback == null) {
			return 0;
		}
		GameObjectScheduler scheduler = obj.AddComponent<GameObjectScheduler> ();
		scheduler.userData = userdata;
		scheduler.interval = intval;
		scheduler.delay = delay;
		scheduler.callback = callback;
		scheduler.Prepare ();
		return scheduler.guid;
	}

	/// <summary>
	/// 基于Fixed修正的定时间隔设定
	/// </summary>
	/// <returns>The schedule.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="userdata">Userdata.</param>
	public static int fix_after(this GameObject obj,float delay,GameObjectScheduler.GameObjectSchedulerCallback callback,string userdata = "") {
		if (obj == null) {
			return 0;
		}
		if (callback == null) {
			return 0;
		}
		GameObjectScheduler scheduler = obj.AddComponent<GameObjectScheduler> ();
		scheduler.userData = userdata;
		// Same settings as after plus FixMode. Each fix_ method differs from its plain counterpart
		// only by that call.
		scheduler.FixMode ();
		scheduler.OnceMode ();
		scheduler.delay = delay;
		scheduler.callback = callback;
		scheduler.Prepare ();
		return scheduler.guid;
	}

	/// <summary>
	/// 定时器
	/// </summary>
	/// <returns>The schedule.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="intval">Intval.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="userdata">Userdata.</param>
	public static int fix_schedule(this GameObject obj, float intval, GameObjectScheduler.GameObjectSchedulerCallback callback,string userdata="") {
		if (obj == null) {
			return 0;
		}
		if (callback == null) {
			return 0;
		}
		GameObjectScheduler scheduler = obj.AddComponent<GameObjectScheduler> ();
		scheduler.FixMode ();
		scheduler.userData = userdata;
		scheduler.interval = intval;
		scheduler.callback = callback;
		scheduler.Prepare ();
		return scheduler.guid;
	}

	/// <summary>
	/// 延迟定时器
	/// </summary>
	/// <returns>The schedule after.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="intval">Intval.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="userdata">Userdata.</param>
	public static int fix_schedule_after(this GameObject obj,float delay,float intval, GameObjectScheduler.GameObjectSchedulerCallback callback,string userdata="") {
		if (obj == null) {
			return 0;
		}
		if (callback == null) {
			return 0;
		}
		GameObjectScheduler scheduler = obj.AddComponent<GameObjectScheduler> ();
		scheduler.FixMode ();
		scheduler.userData = userdata;
		scheduler.interval = intval;
		scheduler.delay = delay;
		scheduler.callback = callback;
		scheduler.Prepare ();
		return scheduler.guid;
	}
	/// <summary>
	/// 销毁该物体上的所有定时器
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void unschedule_all(this GameObject obj) {
		if (obj == null) {
			return;
		}
		GameObjectScheduler[] schedulers = obj.GetComponents<GameObjectScheduler> ();
		for (int i = 0; i < schedulers.Length; ++i) {
			// Object.Destroy takes effect at the end of the frame, so a removed timer's component
			// still exists until then.
			Object.Destroy (schedulers [i]);
		}
	}

	/// <summary>
	/// 销毁该物体上的指定的计时器
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="guid">guid.</param>
	public static bool unschedule(this GameObject obj, int guid) {
		if (obj == null) {
			return false;
		}
		GameObjectScheduler[] schedulers = obj.GetComponents<GameObjectScheduler> ();
		for (int i = 0; i < schedulers.Length; ++i) {
			// Only the first match is destroyed. False means a null object or an unknown guid.
			if (schedulers[i].guid == guid) {
				Object.Destroy (schedulers [i]);
				return true;
			}
		}
		return false; 
	}

	/// <summary>
	/// 暂停定时器
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="guid"></param>
	public static void pause_scheduler(this GameObject obj, int guid) {
		if (obj == null) {
			return;
		}
		GameObjectScheduler[] schedulers = obj.GetComponents<GameObjectScheduler> ();
		for (int i = 0; i < schedulers.Length; ++i) {
			// An unknown guid leaves every timer unchanged.
			if (schedulers[i].guid == guid) {
				schedulers [i].SetPause (true);
				return;
			}
		}
	}
	
	/// <summary>
	/// 恢复定时器
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="guid"></param>
	public static void resume_scheduler(this GameObject obj, int guid) {
		if (obj == null) {
			return;
		}
		GameObjectScheduler[] schedulers = obj.GetComponents<GameObjectScheduler> ();
		for (int i = 0; i < schedulers.Length; ++i) {
			if (schedulers[i].guid == guid) {
				schedulers [i].SetPause (false);
				return;
			}
		}
	}
	/// <summary>
	/// 暂停所有的Scheduler
	/// </summary>
	/// <param name="obj"></param>
	public static void pause_all_scheduler(this GameObject obj) {
		if (obj == null) {
			return;
		}
		GameObjectScheduler[] schedulers = obj.GetComponents<GameObjectScheduler> ();
		for (int i = 0; i < schedulers.Length; ++i) {
			schedulers [i].SetPause (true);
		}
	}
	/// <summary>
	/// 恢复对象的Scheduler
	/// </summary>
	/// <param name="obj"></param>
	public static void resume_all_scheduler(this GameObject obj,int guid) {
		if (obj == null) {
			return;
		}
		GameObjectScheduler[] schedulers = obj.GetComponents<GameObjectScheduler> ();
		for (int i = 0; i < schedulers.Length; ++i) {
				schedulers [i].SetPause (false);
		}
	}
}
