/*
 * Checks IHVideoPlayer both from Lua and from C#. Lua adds handlers to its events with '+' and
 * runs one queued step per frame, so each frame's output can be seen in the log. The tests cover
 * the event order from prepare through destroy, a first frame shown only after Start, and the
 * sizing of the video RectTransform by aspect ratio.
 */
using System;
using System.Linq;
using ralviTor.Player;
using UnityEngine;
using Xunit;

public class VideoTests
{
    [Fact]
    public void LuaPlaysVideoThroughNativePlayer()
    {
        using var app = new LuaApp();
        // Each frame pops and runs one step. Prepare reports a 10 s, 1280 x 720 video and fits the
        // rect inside 400 x 400 as 400 x 225, with 400 * 720 / 1280 = 225. The texture appears
        // only a frame later. The RawImage alpha stays 0 until the first frame is rendered, when
        // it becomes 1.
        app.Script("main.lua", @"
local UE, V = CS.UnityEngine, CS.ralviTor.Player
local function say(...) print('>', ...) end
local parent = UE.GameObject('screen')
parent:AddComponent(typeof(UE.RectTransform)).sizeDelta = UE.Vector2(400, 400)
local go = UE.GameObject('video')
local rt = go:AddComponent(typeof(UE.RectTransform))
go.transform:SetParent(parent.transform)
local raw = go:AddComponent(typeof(UE.UI.RawImage))
raw.color = UE.Color(0, 0, 0, 0)
local player = go:AddComponent(typeof(V.IHVideoPlayer))
player.aspectRatio = V.VideoAspectRatio.FitInside
player:playbackStateChanged('+', function(s) say('state', s) end)
player:loadStateChanged('+', function(s, stalled) say('load', s, stalled) end)
player:playbackDidFinish('+', function(r) say('finish', r) end)
player:firstFrameRendered('+', function() say('first frame', raw.color.a) end)
player:Init('file:///movie.mp4', V.VideoDecodeType.Hard)
local steps = {
  function() player:Prepare() say('prepared', player.isPrepared, player.Duration, player.width, player.height, rt.sizeDelta.x, rt.sizeDelta.y, raw.texture == nil) end,
  function() say('texture', raw.texture.width, raw.texture.height) player:Play() say('playing', player.IsPlaying, raw.color.a) end,
  function() end,
  function() player:Stop() UE.Object.Destroy(go) end,
  function() say('after destroy', player.isPrepared) end,
}
time_manager = { update = function() local f = table.remove(steps, 1) if f then f() end end }")
           .Start(frames: 3);
        // Sent after three frames, between Play and Stop, which is why a Paused state comes before
        // Stopped.
        EngineLoop.SendApplicationFocus(false);
        EngineLoop.SendApplicationPause(true);
        app.Step(4);
        Assert.Equal(new[]
        {
            ">\tload\tPlayable, PlaythroughOK\tfalse",
            ">\tprepared\ttrue\t10.0\t1280\t720\t400.0\t225.0\ttrue",
            ">\ttexture\t1280\t720",
            ">\tstate\tPlaying",
            ">\tplaying\ttrue\t0.0",
            ">\tfirst frame\t1.0",
            ">\tstate\tPaused",
            ">\tstate\tStopped",
            ">\tfinish\tUserExited",
            ">\tafter destroy\tfalse",
        }, app.Log.Where(l => l.StartsWith(">")));
        Assert.Contains("OnApplicationFocus hasFocus = False", app.Log);
        Assert.Contains("C# OnDestroy", app.Log);
    }

    /// <summary>Played in the chunk that adds it: the first frame comes on a later frame, after Start.</summary>
    [Fact]
    public void VideoPlayedInItsFirstChunkShowsItsFirstFrameLater()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local UE, V = CS.UnityEngine, CS.ralviTor.Player
local go = UE.GameObject('video')
local raw = go:AddComponent(typeof(UE.UI.RawImage))
raw.color = UE.Color(0, 0, 0, 0)
local player = go:AddComponent(typeof(V.IHVideoPlayer))
local played = UE.Time.frameCount
player:firstFrameRendered('+', function() print('first frame', UE.Time.frameCount > played, raw.color.a) end)
player:Init('file:///movie.mp4', V.VideoDecodeType.Hard)
player:Prepare()
player:Play()
time_manager = { update = function() print('frame', raw.texture ~= nil, player.IsPlaying) end }")
           .Start(frames: 4);
        // The first frame arrives on a later frame than the one that played it, and the RawImage
        // is then made fully opaque.
        Assert.Contains("first frame\ttrue\t1.0", app.Log);
        Assert.Equal("frame\ttrue\ttrue", app.Log.Last());
    }

    /// <summary>The sizes IHVideoPlayer's comments state for a 400x400 parent; Stretch leaves the
    /// RectTransform as it was, every other mode also centres it.</summary>
    [Theory]
    [InlineData(VideoAspectRatio.NoScaling, 1280, 720, 1280, 720)]
    [InlineData(VideoAspectRatio.FitVertically, 1280, 720, 711.11f, 400)]
    [InlineData(VideoAspectRatio.FitHorizontally, 1280, 720, 400, 225)]
    [InlineData(VideoAspectRatio.FitInside, 1280, 720, 400, 225)]
    [InlineData(VideoAspectRatio.FitInside, 720, 1280, 225, 400)]
    [InlineData(VideoAspectRatio.FitOutside, 1280, 720, 711.11f, 400)]
    [InlineData(VideoAspectRatio.FitOutside, 720, 1280, 400, 711.11f)]
    [InlineData(VideoAspectRatio.Stretch, 1280, 720, 10, 10)]
    public void AspectRatioSizesVideoInParent(VideoAspectRatio mode, int w, int h, float expectW, float expectH)
    {
        // Only the engine is reset here. No Lua app is needed because the texture change is called
        // directly. The handle is IntPtr.Zero with 'none' as its name. For FitVertically, 1280 x
        // 720 fills the 400 height, and 400 * 1280 / 720 = 711.11 px wide. FitOutside takes the
        // larger of the two fits.
        EngineLoop.Reset();
        var parent = new GameObject("screen", typeof(RectTransform));
        ((RectTransform)parent.transform).sizeDelta = new Vector2(400, 400);
        var go = new GameObject("video", typeof(RectTransform));
        go.transform.SetParent(parent.transform);
        var t = (RectTransform)go.transform;
        t.sizeDelta = new Vector2(10, 10);
        t.localPosition = new Vector3(5, 5, 0);
        var player = go.AddComponent<IHVideoPlayer>();
        player.VideoAspectRatio = mode;
        player.OnSharedTextureChanged("none", w, h, IntPtr.Zero);
        Assert.Equal(expectW, t.sizeDelta.x, 0.01f);
        Assert.Equal(expectH, t.sizeDelta.y, 0.01f);
        // The rect started at local x = 5, and every mode except Stretch moves it to 0.
        Assert.Equal(mode == VideoAspectRatio.Stretch ? 5 : 0, t.localPosition.x);
    }
}
