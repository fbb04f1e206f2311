/*
 * Starts a loopback HttpListener on a free port that serves a fixed PNG, a generated silent WAV,
 * an in-memory zip and a POST echo, and counts hits per path. Each test runs a Lua script through
 * the shared LuaApp, with the base URL injected as a local, and steps the app until an expected
 * log line appears. It then asserts on the log, on files under the app's persistent data folder
 * and on the hit counts. The hit counts show whether a load really went to the network or came
 * from a cache.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The web jobs from Lua (images, web resources, requests, downloads) against an HttpListener on 127.0.0.1.</summary>
public class WebTests : IDisposable
{
    // A 2x3 RGBA PNG.
    static readonly byte[] Png = {
        137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 2, 0, 0, 0, 3, 8, 6, 0, 0, 0, 185, 234, 222,
        129, 0, 0, 0, 17, 73, 68, 65, 84, 120, 156, 99, 248, 207, 192, 240, 31, 132, 25, 48, 24, 0, 161, 121, 11, 245, 77, 196,
        154, 7, 0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130 };

    readonly HttpListener server = new HttpListener();
    /// <summary>
    /// Keyed by absolute path and counted for every request, including 404s. It is concurrent
    /// because Serve runs on a pool task while the test thread reads it. A count of 1 after two
    /// loads is how the tests prove cache reuse.
    /// </summary>
    readonly ConcurrentDictionary<string, int> hits = new ConcurrentDictionary<string, int>();
    /// <summary>
    /// Ends with a slash, which HttpListener prefixes require and which lets scripts append names
    /// such as 'img.png'.
    /// </summary>
    readonly string Base;
    readonly LuaApp app = new LuaApp();

    public WebTests()
    {
        // Binding to port 0 makes the OS choose a free port; the probe is stopped so the
        // HttpListener can bind the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Base = $"http://127.0.0.1:{port}/";
        server.Prefixes.Add(Base);
        server.Start();
        // Started without awaiting; the loop runs until the listener is closed.
        Task.Run(Serve);
    }

    /// <summary>GET /img.png, /tone.wav (8000 Hz mono 16-bit, 0.5 s) and /pack.ab (a bundle) serve files; POST echoes
    /// "form|Content-Type|X-Token" at /api; anything else is 404.</summary>
    async Task Serve()
    {
        // Dispose closes the server, which stops this loop; a pending GetContextAsync then throws
        // and the catch returns.
        while (server.IsListening)
        {
            HttpListenerContext c;
            try { c = await server.GetContextAsync(); } catch (Exception) { return; }
            string path = c.Request.Url.AbsolutePath;
            hits.AddOrUpdate(path, 1, (_, n) => n + 1);
            byte[] body = null;
            // The echo is "form text|Content-Type|X-Token". A missing header gives an empty last
            // segment, so the "first" request's echo ends in "|".
            if (c.Request.HttpMethod == "POST" && path == "/api")
                body = Encoding.UTF8.GetBytes(new StreamReader(c.Request.InputStream).ReadToEnd() + "|" + c.Request.ContentType + "|" + c.Request.Headers["X-Token"]);
            else if (path == "/img.png" || path == "/other.png") body = Png;
            else if (path == "/tone.wav") body = Wav(8000, 4000);
            else if (path == "/pack.ab") body = Bundle();
            // A 404 with an empty body; clients report it as the error text "HTTP/1.1 404 Not
            // Found".
            if (body == null) c.Response.StatusCode = 404;
            else c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }
    }

    /// <summary>
    /// Builds a zip holding one entry, hello.bytes, containing "return 1". leaveOpen keeps the
    /// stream usable after the archive writes its directory on dispose, so ToArray runs after the
    /// using block to get a complete file.
    /// </summary>
    static byte[] Bundle()
    {
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(zip.CreateEntry("hello.bytes").Open())) w.Write("return 1");
        return ms.ToArray();
    }

    /// <summary>
    /// Builds a 44-byte-header PCM WAV with all-zero samples, 2 bytes per sample. Wav(8000, 4000)
    /// has 8000 data bytes, a RIFF size of 8036 and lasts 4000/8000 = 0.5 s; Wav(8000, 2000) lasts
    /// 0.25 s.
    /// </summary>
    static byte[] Wav(int rate, int samples)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        // The RIFF size is the file length minus the 8 bytes of "RIFF" and the size field itself,
        // so it is 36 plus the data length.
        w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples * 2); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
        // The fmt chunk holds: size 16, format 1 (PCM), 1 channel, sample rate, byte rate rate*2,
        // block align 2 and 16 bits.
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
        w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples * 2); w.Write(new byte[samples * 2]);
        return ms.ToArray();
    }

    public void Dispose()
    {
        app.Dispose();
        server.Close();
    }

    /// <summary>
    /// Prepends `local base = '&lt;Base&gt;'` to the script and steps until a log line equals
    /// `until` exactly. Log lines are the tab-joined arguments of Lua print. On timeout the whole
    /// log becomes the failure message.
    /// </summary>
    LuaApp Run(string lua, string until)
    {
        app.Script("main.lua", $"local base = '{Base}'\n" + lua).Start();
        Assert.True(app.StepUntil(() => app.Log.Contains(until)), string.Join("\n", app.Log));
        return app;
    }

    [Fact]
    public void SpriteAndTextureReachTheirTargetsAndAreKeptOnDisk()
    {
        // The texture load runs 0.05 s after the sprite callback and uses the same URL.
        Run(@"
local a = CS.UnityEngine.GameObject('a')
local img = a:AddComponent(typeof(CS.UnityEngine.UI.Image))
local cube = CS.UnityEngine.GameObject('cube')
local mr = cube:AddComponent(typeof(CS.UnityEngine.MeshRenderer))
a:load_sprite(base .. 'img.png', nil, function(ok, sp, url, err)
  print('sprite', ok, sp.texture.width, sp.texture.height, img.sprite == sp, err)
  a:after(0.05, function()
    cube:load_texture_with_cache(base .. 'img.png', '', nil, function(ok2, tex)
      print('texture', ok2, tex.width, tex.height, mr.material.mainTexture == tex)
    end)
  end)
end)", "texture\ttrue\t2\t3\ttrue");
        // The trailing tab shows that err is an empty string on success, not nil.
        Assert.Contains("sprite\ttrue\t2\t3\ttrue\t", app.Log);
        string file = Path.Combine(app.PersistentData, "png", GameObjectSpriteLoader.Md5Encrypt(Base + "img.png"));
        // The disk copy may land after the callback, so the test steps until the file exists.
        Assert.True(app.StepUntil(() => File.Exists(file)));
        Assert.Equal(Png, File.ReadAllBytes(file));
        // The file is named by GameObjectSpriteLoader.Md5Encrypt of the full URL under "png".
        Assert.Equal(1, hits["/img.png"]); // the texture came from the disk file the sprite load wrote
    }

    [Fact]
    public void ImagesReadFromTheDiskCacheReportTheRequestedUrl()
    {
        // Pre-seeds the disk cache for a URL the server would answer with 404, so success can only
        // come from disk.
        Directory.CreateDirectory(Path.Combine(app.PersistentData, "png"));
        File.WriteAllBytes(Path.Combine(app.PersistentData, "png", GameObjectSpriteLoader.Md5Encrypt(Base + "gone.png")), Png);
        Run(@"
local url = base .. 'gone.png'
local a, cube = CS.UnityEngine.GameObject('a'), CS.UnityEngine.GameObject('cube')
a:AddComponent(typeof(CS.UnityEngine.UI.Image))
cube:AddComponent(typeof(CS.UnityEngine.MeshRenderer))
a:load_sprite(url, nil, function(ok, sp, u) print('sprite', ok, u) end)
cube:load_texture(url, nil, function(ok, tex, u) print('texture', ok, u) end)", $"texture\ttrue\t{Base}gone.png");
        Assert.True(app.StepUntil(() => app.Log.Contains($"sprite\ttrue\t{Base}gone.png")), string.Join("\n", app.Log));
        // Both callbacks receive the requested URL even though neither load reached the server.
        Assert.False(hits.ContainsKey("/gone.png"));
    }

    [Fact]
    public void MemoryCacheIsSharedByUrlWithAUserPerObjectAndReleased()
    {
        // The sprite cache is keyed by URL and counts one user per object. Two objects on one URL
        // share a sprite with count 2. Destroying one drops the count to 1. Loading another URL on
        // b releases its use, so the first entry is removed.
        Run(@"
local m = CS.WebTextureCacheManager
local a, b = CS.UnityEngine.GameObject('a'), CS.UnityEngine.GameObject('b')
a:AddComponent(typeof(CS.UnityEngine.UI.Image))
b:AddComponent(typeof(CS.UnityEngine.SpriteRenderer))
local url = base .. 'img.png'
a:load_sprite(url, nil, function(ok, sa)
  a:after(0.05, function()
    b:load_sprite(url, nil, function(ok2, sb)
      print('shared', sa == sb, m.spriteCache:get_Item(url):UserCount())
      CS.UnityEngine.Object.Destroy(a)
      b:after(0.05, function()
        print('after destroy', m.spriteCache:get_Item(url):UserCount())
        b:load_sprite(base .. 'other.png', nil, function()
          b:after(0.05, function() print('second url', m.spriteCache:ContainsKey(url), m.spriteCache:ContainsKey(base .. 'other.png')) end)
        end)
      end)
    end)
  end)
end)", "second url\tfalse\ttrue");
        Assert.Contains("shared\ttrue\t2", app.Log);
        Assert.Contains("after destroy\t1", app.Log);
        Assert.Equal(1, hits["/img.png"]);
    }

    [Fact]
    public void FailureAndMissingTargetReportFalse()
    {
        // Covers a 404, an object with neither Image nor SpriteRenderer, and a load cancelled
        // right after it starts. The 0.3 s wait gives the cancelled load time to call back if it
        // were going to.
        Run(@"
local a = CS.UnityEngine.GameObject('a')
a:AddComponent(typeof(CS.UnityEngine.MeshRenderer))
a:load_texture(base .. 'missing.png', nil, function(ok, tex, url, err) print('missing', ok, tex, url, err) end)
CS.UnityEngine.GameObject('bare'):load_sprite(base .. 'img.png', nil, function(ok, sp, url, err) print('bare', ok, sp, err) end)
local c = CS.UnityEngine.GameObject('c')
c:AddComponent(typeof(CS.UnityEngine.UI.Image))
c:load_sprite(base .. 'img.png', nil, function() print('cancelled one called') end)
c:cancel_load_sprite()
c:after(0.3, function() print('waited') end)", "waited");
        // Not asserted, because the 404 callback may arrive after "waited".
        app.StepUntil(() => app.Log.Exists(l => l.StartsWith("missing")));
        Assert.Contains($"missing\tfalse\tnil\t{Base}missing.png\tHTTP/1.1 404 Not Found", app.Log);
        Assert.Contains("bare\tfalse\tnil\t物体没有image或者spriterender", app.Log);
        Assert.DoesNotContain("cancelled one called", app.Log);
    }

    [Fact]
    public void WebResourceManagerLoadsTexturesSpritesAndAudio()
    {
        // A 2000-sample copy is placed on disk, so the local load (0.25 s) can be told apart from
        // the served one (0.5 s).
        File.WriteAllBytes(Path.Combine(app.Root, "tone.wav"), Wav(8000, 2000));
        Run($@"
local m = CS.WebResourceManager.sharedInstance
print('rejected', m:LoadTexture('', function() end), m:LoadSprite(base .. 'img.png', nil))
m:LoadTexture(base .. 'img.png', function(ok, t) print('texture', ok, t.width, t.height) end)
m:LoadSprite(base .. 'img.png', function(ok, s) print('sprite', ok, s.rect.width, s.rect.height) end)
m:LoadWav(base .. 'tone.wav', function(ok, c) print('wav', ok, c.length) end)
m:LoadMp3(base .. 'none.mp3', function(ok, c, url) print('mp3', ok, c, url) end)
m:LoadWavAtPath('{app.Root}/tone.wav', function(ok, c) print('path', ok, c.length) end)", "path\ttrue\t0.25");
        // Callback order is not fixed, so the test waits until every remaining kind has logged.
        app.StepUntil(() => new[] { "mp3", "wav", "sprite", "texture" }.All(start => app.Log.Any(l => l.StartsWith(start))));
        Assert.Contains("rejected\tfalse\tfalse", app.Log);
        Assert.Contains("texture\ttrue\t2\t3", app.Log);
        // Rect sizes are floats, which Lua prints as 2.0.
        Assert.Contains("sprite\ttrue\t2.0\t3.0", app.Log);
        Assert.Contains("wav\ttrue\t0.5", app.Log);
        Assert.Contains($"mp3\tfalse\tnil\t{Base}none.mp3", app.Log);
    }

    [Fact]
    public void RequestPostsMergedParamsWithHeaders()
    {
        // The two JSON param sets are merged, with the second overriding b, and the nested object
        // o is left out. The C# bool prints as True. Code 0 means success and -1 means failure,
        // with the status line as the error.
        Run(@"
local net = CS.UnityEngine.GameObject('net')
net:request(base .. 'api', '{""a"":1.5,""b"":""x"",""o"":{""p"":1}}', '{""b"":""y"",""c"":true}', '', function(code, body)
  print('first', code, body)
  local r = net:GetComponent(typeof(CS.ClientNetWorkHttpRequest))
  r:add_request_header('X-Token', 't0')
  r:add_request_header('X-Token', 't1')
  net:request(base .. 'api', '', '{""q"":""x y&z=1+2""}', '', function(code2, body2)
    print('added', code2, body2)
    net:request(base .. 'api', '', '', '{""X-Token"":""h""}', function(code3, body3)
      print('given', code3, body3)
      r:clean_request_header()
      net:request(base .. 'nothing', '', '', '', function(code4, err) print('failed', code4, err) end)
    end)
  end)
end)", "failed\t-1\tHTTP/1.1 404 Not Found");
        Assert.Contains("first\t0\ta=1.5&b=y&c=True|application/x-www-form-urlencoded|", app.Log);
        // When a header is added twice, the last value (t1) wins. Values are percent-encoded:
        // space %20, & %26, = %3D, + %2B.
        Assert.Contains("added\t0\tq=x%20y%26z%3D1%2B2|application/x-www-form-urlencoded|t1", app.Log);
        // Empty params give an empty body and no content type; the header still comes from the
        // JSON argument.
        Assert.Contains("given\t0\t||h", app.Log);
    }

    [Fact]
    public void WebResourceLoaderLoadsAnAssetBundle()
    {
        Run(@"
local l = CS.UnityEngine.GameObject('l'):AddComponent(typeof(CS.WebResourceLoader))
l.url, l.resourceType = base .. 'pack.ab', CS.WebResourceLoader.WebResourceType.AssetBundle
l.luaCallback = function(ok, ab) print('bundle', ok, ab and ab:GetAllAssetNames()[0]) end
l:StartWorking()", "bundle\ttrue\thello.bytes");
    }

    [Fact]
    public void DownloadToCacheOncePerUrl()
    {
        // Clears the private static singleton so SharedInstance builds a fresh manager for this
        // test's app.
        typeof(NetWorkManagerForUnity).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // Status 3 is reported when a download starts and 4 when it finishes, with bytes and cache
        // path. On 4 the script re-queues the same URL plus a missing one; the missing one reports
        // 6 with code 404.
        Run(@"
local nm = CS.NetWorkManagerForUnity
CS.NativeCommunicater.report_download_task_delegate_call_back = function(url, status, cbyte, tbytes, ecode, msg)
  print('report', url:sub(#base + 1), status, cbyte, ecode, msg)
  if status == 4 then
    nm.SharedInstance():AddDownLoadTaskForURL(base .. 'img.png', false, false)
    nm.SharedInstance():AddDownLoadTaskForURL(base .. 'gone', false, false)
  end
end
nm.SharedInstance():AddDownLoadTaskForURL(base .. 'img.png', false, false)", "report\tgone\t6\t0\t404\tHTTP/1.1 404 Not Found");
        // The cache file name is the lowercase hex MD5 of the full URL; ToHexString yields
        // uppercase, so it is lowered.
        string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Base + "img.png"))).ToLowerInvariant();
        string file = Path.Combine(app.PersistentData, "cache", md5);
        // Exactly two img.png reports, one start and one finish, prove the re-queued URL was not
        // downloaded again.
        Assert.Equal(new[] { "report\timg.png\t3\t0\t0\t", $"report\timg.png\t4\t{Png.Length}\t0\t{file}" },
            app.Log.Where(l => l.StartsWith("report\timg")));
        Assert.Equal(Png, File.ReadAllBytes(file));
        Assert.Equal(1, hits["/img.png"]);
    }
}
