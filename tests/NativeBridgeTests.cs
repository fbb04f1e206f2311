/*
 * Checks the bridge between Lua and native code by standing in for the native side. On Android,
 * calls go through the NativeCommunicaterForAndroid singleton, and replies are simulated by
 * invoking its listener with the name of the receiving method. The tests show that replies and
 * notifications are queued and reach Lua callbacks only on the next frame step, while call results
 * and the running-state request are answered at once. Other tests cover the iPhone route, callback
 * block lifetime, the clearing of delegates on restart, starting from a launcher archive, and HTTP
 * requests sent through the native fetch to a local listener.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using com.unity3d.bridge;
using UnityEngine;
using Xunit;

public class NativeBridgeTests
{
    /// <summary>An app started on Android from persistentDataPath/program/main.lua.</summary>
    static LuaApp Android(string lua, int frames = 1)
    {
        // The script is written to persistentDataPath/program, not to StreamingAssets, because
        // that is where the Android start path looks for main.lua.
        var app = new LuaApp(RuntimePlatform.Android);
        Directory.CreateDirectory(Path.Combine(app.PersistentData, "program"));
        File.WriteAllText(Path.Combine(app.PersistentData, "program", "main.lua"), lua);
        return app.Start(frames: frames);
    }

    /// <summary>
    /// The shared instance also records last_block_id, the id of the most recently registered
    /// callback block.
    /// </summary>
    static NativeCommunicaterForAndroid Java => NativeCommunicaterForAndroid.sharedInstance();

    /// <summary>
    /// Invokes the listener just as the native side would when answering a block.
    /// </summary>
    static void Reply(string blockId, string paramStr) => Java.listener.Invoke("recive_native_call_application_block", blockId, paramStr);

    [Fact]
    public void CallNativeReturnsTheAnswerAndTheReplyReachesTheCallbackNextFrame()
    {
        // hello.txt is not in the assets, so the synchronous answer is {"value":false}. The reply
        // 'r1' is queued and printed only after Step.
        using var app = Android(@"
local go = CS.UnityEngine.GameObject('n')
print('answer', go:call_native('is_have_file_in_android_assets', '[""hello.txt""]', function(p) print('cb', p) end))");
        Assert.Contains("answer\t{\"value\":false}", app.Log);
        Reply(Java.last_block_id, "r1");
        Assert.DoesNotContain("cb\tr1", app.Log);
        app.Step();
        Assert.Contains("cb\tr1", app.Log);
    }

    [Fact]
    public void OnIPhoneCallsAndLogsGoToTheIOSBindingNotToJava()
    {
        using var app = new LuaApp(RuntimePlatform.IPhonePlayer);
        app.Script("main.lua", @"
print('answer', CS.UnityEngine.GameObject('n'):call_native('ping', '{}'))
CS.NativeCommunicater.app_report_log('line')").Start();
        Assert.Contains("answer\t", app.Log);
        // The call and the log go to the iOS binding, so the Java-singleton failure message must
        // never appear.
        Assert.DoesNotContain(app.Log, l => l.Contains("获取Java单例失败"));
    }

    [Fact]
    public void BlocksRunOnceUnlessKeptAndAreDroppedWithTheirObject()
    {
        // A true fourth argument keeps the block after it runs. The two ids printed are read back
        // by the test to address each block.
        using var app = Android(@"
local java, go = CS.com.unity3d.bridge.NativeCommunicaterForAndroid.sharedInstance(), CS.UnityEngine.GameObject('n')
go:call_native('ping', '', function(p) print('once', p) end)
print('id', java.last_block_id)
go:call_native('ping', '', function(p) print('keep', p) end, true)
print('id', java.last_block_id)");
        // Substring(3) removes the "id" tag and its tab.
        string[] ids = app.Log.FindAll(l => l.StartsWith("id\t")).ConvertAll(l => l.Substring(3)).ToArray();
        string once = ids[0], keep = ids[1];
        // Each block is answered twice. The expected log shows the one-shot block ran only for
        // "a", the kept block ran for both, and the unknown id produced no output.
        foreach (string p in new[] { "a", "b" })
        {
            Reply(once, p);
            Reply(keep, p);
        }
        Reply("block_unknown", "c");
        app.Step();
        Assert.Equal(new[] { "once\ta", "keep\ta", "keep\tb" }, app.Log.FindAll(l => l.StartsWith("once") || l.StartsWith("keep")));
        // Once the object is destroyed on the next step, its kept block is dropped, so the reply
        // "d" is never printed.
        GameObject.Destroy(GameObject.Find("n"));
        app.Step();
        Reply(keep, "d");
        app.Step();
        Assert.DoesNotContain("keep\td", app.Log);
    }

    [Fact]
    public void NativeCallsReachTheLuaCallbacksUntilTheAppIsDisposed()
    {
        using var app = Android(@"
CS.NativeCommunicater.native_call_application_call_back = function(m, p) print('notify', m, p) end
CS.NativeCommunicater.report_download_task_delegate_call_back = function(u, s, c, t, e, m) print('download', u, s, c, t, e, m) end
CS.NativeCommunicater.get_current_runing_state_delegate_callback = function() return 'busy' end");
        // The notification and the download report are queued until the next step, while the
        // running-state request returns the Lua function's value at once.
        Java.listener.Invoke("recive_native_call_application", "login", "{}");
        Java.listener.Invoke("recive_report_download_task_report", "http://h/a", 4, 10, 10, 0, "");
        Assert.Equal("busy", Java.listener.Invoke("recive_native_request_runing_state"));
        Assert.DoesNotContain("notify\tlogin\t{}", app.Log);
        app.Step();
        Assert.Contains("notify\tlogin\t{}", app.Log);
        Assert.Contains("download\thttp://h/a\t4\t10\t10\t0\t", app.Log);
        // Restarting the application sets the static Lua delegates back to null.
        GameObject.Find("AppController").GetComponent<AppController>().ReStartApplication();
        Assert.Null(NativeCommunicater.native_call_application_call_back);
        Assert.Null(NativeCommunicater.report_download_task_delegate_call_back);
    }

    [Fact]
    public void AndroidStartsFromTheLauncherInAssetsAndReportsExceptions()
    {
        // No main.lua is written. The app must start from main.bytes inside the launcher zip in
        // StreamingAssets.
        var app = new LuaApp(RuntimePlatform.Android);
        using (app)
        {
            using (ZipArchive zip = ZipFile.Open(Path.Combine(app.StreamingAssets, "launcher.ralvitor"), ZipArchiveMode.Create))
            using (var w = new StreamWriter(zip.CreateEntry("main.bytes").Open()))
            {
                w.Write("print('from bundle') CS.UnityEngine.Debug.LogException(CS.System.Exception('boom'))");
            }
            app.Start();
            Assert.Contains("from bundle", app.Log);
            // The report line is the 23-character prefix and its space followed by a JSON array.
            // Its first entry carries the version "--", the exception message and a stack.
            string report = app.Log.Find(l => l.StartsWith("bugly_report_exception "));
            var sent = new JSONObject(report.Substring(23)).list[0];
            Assert.Equal(new[] { "--", "Exception: boom" }, new[] { sent["version"].str, sent["msg"].str });
            Assert.NotNull(sent["stack"]);
        }
    }

    [Fact]
    public void RequestOnAndroidGoesThroughTheNativeFetch()
    {
        // Binding port 0 lets the system pick a free port. The socket is closed so that
        // HttpListener can take that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        using var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // The local server answers with the method, body and content type. It gives status 500 for
        // /fail and an empty body for /empty.
        Task.Run(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext c;
                try { c = server.GetContext(); } catch (HttpListenerException) { return; }
                string body = new StreamReader(c.Request.InputStream).ReadToEnd();
                c.Response.StatusCode = c.Request.Url.AbsolutePath == "/fail" ? 500 : 200;
                byte[] reply = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/empty" ? "" : c.Request.HttpMethod + " " + body + " " + c.Request.ContentType);
                c.Response.OutputStream.Write(reply, 0, reply.Length);
                c.Response.Close();
            }
        });
        string url = "http://127.0.0.1:" + port;
        // The second JSON table overrides the first, so the form body is a=1&b=y. Success is
        // reported as code 0 rather than 200, an empty reply as -1 with a fixed message, and a
        // failure as its HTTP status and reason text.
        using var app = Android(@"
local go = CS.UnityEngine.GameObject('net')
n = 0
local function cb(tag) return function(code, data) print(tag, code, data) n = n + 1 end end
go:request('" + url + @"/ok', '{""a"":1,""b"":""x""}', '{""b"":""y""}', '', cb('ok'))
go:request('" + url + @"/fail', '', '', '', cb('fail'))
go:request('" + url + @"/empty', '', '', '', cb('empty'))");
        // Replies come over a real socket, so frames are stepped in real time until all three
        // callbacks have printed.
        Assert.True(app.StepUntil(() => app.Log.FindAll(l => l.StartsWith("ok") || l.StartsWith("fail") || l.StartsWith("empty")).Count == 3));
        Assert.Contains("ok\t0\tPOST a=1&b=y application/x-www-form-urlencoded", app.Log);
        Assert.Contains("fail\t500\tInternal Server Error", app.Log);
        Assert.Contains("empty\t-1\t服务器Json打开失败", app.Log);
    }
}
