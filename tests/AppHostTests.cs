/*
 * Each test boots a LuaApp, writes Lua entry scripts or zipped bundles into its folders, starts
 * it, steps frames and checks the captured log lines. Frame-ordered work goes through a global
 * time_manager whose update the host calls on each stepped frame, so scripts switch on a frame
 * counter there.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using UnityEngine;
using UnityEngine.U2D;
using Xunit;

public class AppHostTests
{
    /// <summary>
    /// Lua prefix binding local ctl to the AppController component on the GameObject named
    /// AppController, for scripts that call controller methods.
    /// </summary>
    const string Ctl = "local ctl = CS.UnityEngine.GameObject.Find('AppController'):GetComponent(typeof(CS.AppController))\n";

    /// <summary>Writes a bundle: a zip whose entries are the assets, given as name, text pairs.</summary>
    static void Bundle(string path, params string[] nameAndText)
    {
        // Arguments must come in name, text pairs, read two at a time below; an odd count makes
        // nameAndText[i + 1] run past the end.
        using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
        for (int i = 0; i < nameAndText.Length; i += 2)
        {
            // The writer is disposed at the end of each pass, closing this entry's stream before
            // the next CreateEntry, since a zip in Create mode allows only one open entry at a
            // time.
            using var w = new StreamWriter(zip.CreateEntry(nameAndText[i]).Open());
            w.Write(nameAndText[i + 1]);
        }
    }

    [Fact]
    public void StartsFromLauncherBundleAndAddsReplacesAndCleansBundles()
    {
        using var app = new LuaApp();
        string sa = app.StreamingAssets;
        // This launcher's own line never appears in the expected log, so the launcher in
        // persistent data wins and its Main.bytes is the entrance.
        Bundle(Path.Combine(sa, "launcher.ralvitor"), "main.bytes", "print('got streaming launcher')");
        // Each load clears package.loaded so require reads the name again. Traced: 'Greeting'
        // still finds greeting.bytes, so bundle lookup ignores case, giving main; the added bundle
        // then shadows it (extra); replacing the main bundle keeps extra in front;
        // CleanBundle(true) drops the added bundle, leaving main2.
        Bundle(Path.Combine(app.PersistentData, "launcher.ralvitor"), "Main.bytes", Ctl + @"
local function load(n) package.loaded[n] = nil return 'got ' .. require(n) end
local sa = CS.UnityEngine.Application.streamingAssetsPath .. '/'
print(load('Greeting'))
ctl:AddBundle(CS.UnityEngine.AssetBundle.LoadFromFile(sa .. 'extra.ab'))
print(load('greeting'))
ctl:ReplaceMainBundle(CS.UnityEngine.AssetBundle.LoadFromFile(sa .. 'main2.ab'))
print(load('greeting'))
ctl:CleanBundle(true)
print(load('greeting'))", "greeting.bytes", "return 'main'");
        Bundle(Path.Combine(sa, "extra.ab"), "greeting.bytes", "return 'extra'");
        Bundle(Path.Combine(sa, "main2.ab"), "greeting.bytes", "return 'main2'");
        app.Start("require 'Main'");
        Assert.Equal(new[] { "got main", "got extra", "got extra", "got main2" }, app.Log.FindAll(l => l.StartsWith("got ")));
    }

    [Fact]
    public void FolderLookupKeepsFirstOfCollidingNamesAndIsCaseSensitive()
    {
        using var app = new LuaApp();
        // Both files are named util by bare name; the host logs the duplicate and keeps the one
        // written first. The extra parentheses keep only the first result, so the lines are
        // exactly top and false, and the differently cased Util fails.
        app.Script("util.lua", "return 'top'").Script("sub/util.lua", "return 'sub'")
           .Script("main.lua", "print((require('util'))) print((pcall(require, 'Util')))")
           .Start();
        Assert.Contains("Error: 重复的类名字:util.lua", app.Log);
        Assert.Equal(new[] { "top", "false" }, app.Log.FindAll(l => l == "top" || l == "sub" || l == "false"));
    }

    [Fact]
    public void RestartRerunsEntranceAfterDelayWithNewRootAndWithoutOldDelegates()
    {
        using var app = new LuaApp();
        // Global starts survives the restart, so the rerun prints start 2, returns early and
        // installs nothing; any later old state line, a non-null native callback or the lost
        // notification queued on frame 2 could only come from the first run.
        app.Script("main.lua", Ctl + @"
starts = (starts or 0) + 1
print('start ' .. starts)
if starts > 1 then return end
ctl.appStateDelegate = function(s) print('old state ' .. s) end
CS.NativeCommunicater.native_call_application_call_back = function() end
local frame = 0
time_manager = { update = function()
  frame = frame + 1
  if frame == 2 then
    CS.NativeMessageDistributer.sharedInstance():AddNormalNotification('lost', '')
    ctl:ReStartApplication()
  end
end }").Start("package.loaded.main = nil require 'main'");
        GameObject oldRoot = GameObject.Find("AppRoot");
        // Eight frames cover the frame-2 restart request and the old root's destruction but not
        // the delayed rerun; the next eight do.
        app.Step(8);
        Assert.DoesNotContain("start 2", app.Log);
        Assert.True(oldRoot == null);
        app.Step(8);
        Assert.Contains("start 2", app.Log);
        Assert.NotNull(GameObject.Find("AppRoot"));
        Assert.Null(NativeCommunicater.native_call_application_call_back);
        EngineLoop.SendApplicationFocus(false);
        Assert.DoesNotContain(app.Log, l => l.StartsWith("old state") || l.Contains("lost"));
    }

    [Fact]
    public void StateDelegateGetsFocusAndPause()
    {
        using var app = new LuaApp();
        app.Script("main.lua", Ctl + "ctl.appStateDelegate = function(s) print('state ' .. s) end").Start();
        EngineLoop.SendApplicationFocus(true);
        EngineLoop.SendApplicationFocus(false);
        EngineLoop.SendApplicationPause(true);
        EngineLoop.SendApplicationPause(false);
        // Focus true, focus false, pause true and pause false arrive as states 1 to 4 in that
        // order.
        Assert.Equal(new[] { "state 1", "state 2", "state 3", "state 4" }, app.Log.FindAll(l => l.StartsWith("state ")));
    }

    [Fact]
    public void AtlasRequestReachesLuaDelegateOrLogs()
    {
        using var app = new LuaApp();
        app.Script("main.lua", Ctl + @"
local atlas = CS.UnityEngine.U2D.SpriteAtlas()
atlas.name = 'made in lua'
ctl.createAtlasDelegate = function(tag) if tag == 'ui' then return atlas end end").Start(frames: 0);
        SpriteAtlas got = null;
        SpriteAtlasManager.RequestAtlas("ui", a => got = a);
        // With no frames stepped the delegate is not yet set, so this request only logs. Later the
        // delegate returns nil for other, which logs a failure and never runs that callback, so
        // got keeps the earlier atlas.
        Assert.Contains("Error: 没有设置代理，无法创建图集:ui", app.Log);
        app.Step();
        SpriteAtlasManager.RequestAtlas("ui", a => got = a);
        Assert.Equal("made in lua", got.name);
        SpriteAtlasManager.RequestAtlas("other", a => got = null);
        Assert.Contains("Error: 创建图集失败:other", app.Log);
        Assert.NotNull(got);
    }

    [Fact]
    public void SettingsFromLuaReachTheEngine()
    {
        using var app = new LuaApp();
        app.Script("main.lua", Ctl + @"
ctl:SetLogEnable(false) print('hidden') ctl:SetLogEnable(true)
ctl:SetScreenSleepTime(true) local never = CS.UnityEngine.Screen.sleepTimeout
ctl:SetScreenSleepTime(false) ctl:SetMutiTouchEnabled(true) ctl:CleanMemory()
print('settings', never, CS.UnityEngine.Screen.sleepTimeout, CS.UnityEngine.Input.multiTouchEnabled)").Start();
        Assert.DoesNotContain("hidden", app.Log);
        // Only the print between the SetLogEnable calls is hidden. Sleep timeout -1 and -2 are
        // Unity's SleepTimeout.NeverSleep and SystemSetting; print joins its arguments with tabs.
        Assert.Contains("settings\t-1\t-2\ttrue", app.Log);
    }

    [Fact]
    public void AnalyticsIsOffBeforeTheScene()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"local A = CS.UnityEngine.Analytics
print(A.Analytics.initializeOnStartup, A.Analytics.enabled, A.Analytics.deviceStatsEnabled, A.PerformanceReporting.enabled)").Start();
        // The analytics message is the very first log line, ahead of everything main.lua prints.
        Assert.Equal("关闭Unity分析功能", app.Log[0]);
        Assert.Contains("false\tfalse\tfalse\tfalse", app.Log);
    }

    [Fact]
    public void NativeQueueDeliversInOrderStopsOnClearAndQueuesThenThrowsOffThread()
    {
        using var app = new LuaApp();
        // Frame 1 prints queued before any delivery, so delivery waits for a later frame and keeps
        // queue order across kinds; bad raises in its callback yet d still follows. On frame 2,
        // Clear drops x and y stays undelivered until Start on frame 3 lets e through.
        app.Script("main.lua", @"
local N = CS.NativeCommunicater
local q = CS.NativeMessageDistributer.sharedInstance()
N.native_call_application_call_back = function(name) print('note ' .. name) assert(name ~= 'bad') end
N.report_download_task_delegate_call_back = function(url, st) print('download ' .. url .. ' ' .. st) end
local b = CS.NativeCommunicaterBlock()
b.callback = function(p) print('block ' .. p) end
local frame = 0
time_manager = { update = function()
  frame = frame + 1
  if frame == 1 then
    q:AddNormalNotification('a', '') q:AddDownLoadProgressInfo('u', 4, 1, 1, 0, '') q:AddBlockWithParam(b, 'c') q:AddNormalNotification('bad', '') q:AddNormalNotification('d', '')
    print('queued')
  elseif frame == 2 then
    q:AddNormalNotification('x', '') q:Clear() q:AddNormalNotification('y', '')
  elseif frame == 3 then
    q:Start() q:AddNormalNotification('e', '')
  end
end }").Start(frames: 4);
        Exception thrown = null;
        // Adding off the main thread throws to the caller but still queues the notification, whose
        // note comes out last after one more Step.
        var t = new Thread(() =>
        {
            try { NativeMessageDistributer.sharedInstance().AddNormalNotification("from thread", ""); }
            catch (Exception e) { thrown = e; }
        });
        t.Start();
        t.Join();
        Assert.NotNull(thrown);
        app.Step();
        Assert.Equal(new[] { "queued", "note a", "download u 4", "block c", "note bad", "note d", "note e", "note from thread" },
            app.Log.FindAll(l => l == "queued" || l.StartsWith("note ") || l.StartsWith("download ") || l.StartsWith("block ")));
    }

    [Fact]
    public void DestroyCallbackGetsTrueOrFalseFromFinalizerOnMainThread()
    {
        using var app = new LuaApp();
        // shown is active when destroyed and reports true. hidden never was active; its false
        // comes only after the frame-2 collection and after collected, so the finalizer's report
        // is run later on the main thread.
        app.Script("main.lua", Ctl + @"
local function watch(name, active)
  local go = CS.UnityEngine.GameObject(name)
  go:SetActive(active)
  go:AddComponent(typeof(CS.LuaEventOnDestroy)):Bind(function(normal) print(name .. ' ' .. tostring(normal)) end)
  CS.UnityEngine.Object.Destroy(go)
end
watch('shown', true)
watch('hidden', false)
local frame = 0
time_manager = { update = function()
  frame = frame + 1
  if frame == 2 then collectgarbage() ctl:CleanMemory() CS.System.GC.WaitForPendingFinalizers() print('collected') end
end }").Start(frames: 3);
        Assert.Equal(new[] { "shown true", "collected", "hidden false" },
            app.Log.FindAll(l => l.StartsWith("shown") || l.StartsWith("hidden") || l == "collected"));
    }

    [Fact]
    public void BoundFunctionsAreReleasedOnRebindAndDestroy()
    {
        using var app = new LuaApp();
        // The weak-keyed table tracks f1 and f2 without holding them, and the do block ends their
        // locals. Rebinding lets f1 go by frame 2; destroying the object and collecting on frame 3
        // releases f2 too.
        app.Script("main.lua", @"
local weak = setmetatable({}, { __mode = 'k' })
local go = CS.UnityEngine.GameObject('holder')
local c = go:AddComponent(typeof(CS.LuaEventOnDestroy))
do
  local f1, f2 = function() end, function() end
  weak[f1] = 'f1' weak[f2] = 'f2'
  c:Bind(f1) c:Bind(f2)
end
local function held() collectgarbage() collectgarbage() local s = {} for _, v in pairs(weak) do s[#s + 1] = v end return 'held ' .. table.concat(s) end
local frame = 0
time_manager = { update = function()
  frame = frame + 1
  if frame == 1 or frame == 3 then CS.System.GC.Collect() CS.System.GC.WaitForPendingFinalizers()
  elseif frame == 2 then print(held()) CS.UnityEngine.Object.Destroy(go) go = nil c = nil
  elseif frame == 4 then print(held()) end
end }").Start(frames: 4);
        Assert.Equal(new[] { "held f2", "held " }, app.Log.FindAll(l => l.StartsWith("held")));
    }
}
