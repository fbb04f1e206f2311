/*
 * Checks the capture and render helpers, driving most of them from Lua scripts run by LuaApp and
 * comparing the log lines those scripts print. Capture results are checked by decoding the PNG
 * files written under persistentDataPath and comparing their sizes. OnShowTexture is also called
 * directly from C#, and its private target rect is read by reflection. Other tests cover the pixel
 * rotation into a texture, the textures and material values set by ScreenShot, RenderCamera,
 * CustomMaskHelper and stencil_controll, and the replacing of timeline audio clips.
 */
using System.IO;
using System.Linq;
using StbImageSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CaptureRenderTests
{
    /// <summary>
    /// Decodes the whole file in memory and keeps only its pixel size, so the tests never depend on
    /// the pixel contents.
    /// </summary>
    static (int, int) PngSize(string path)
    {
        var image = ImageResult.FromMemory(File.ReadAllBytes(path));
        return (image.Width, image.Height);
    }

    /// <summary>
    /// A 1080 px wide screen over a 2160 reference width gives a scale of 0.5, so the 400 x 300
    /// photo rect is expected as 200 x 150 px in the flat capture.
    /// </summary>
    const string Scene = @"
local U = CS.UnityEngine
U.Screen.width = 1080
U.Screen.height = 1920
local canvasGo = U.GameObject('Canvas', typeof(U.RectTransform), typeof(U.Canvas), typeof(U.UI.CanvasScaler))
canvasGo:GetComponent(typeof(U.UI.CanvasScaler)).referenceResolution = U.Vector2(2160, 3840)
canvasGo:GetComponent(typeof(U.RectTransform)).sizeDelta = U.Vector2(1000, 2000)
canvas = canvasGo:GetComponent(typeof(U.Canvas))
photo = U.GameObject('photo', typeof(U.RectTransform))
photo:GetComponent(typeof(U.RectTransform)).sizeDelta = U.Vector2(400, 300)
photo.transform.position = U.Vector3(540, 960, 0)
";

    [Fact]
    public void TakePhotoWritesPngsOfTheScreenRect()
    {
        using var app = new LuaApp();
        // Each callback starts the next capture, so the log order shows each capture finished
        // before the next began. Because 'cb called' comes after 'cb camera', the camera capture
        // runs its callback before take_photo_with_camera returns. The camera file is sized from
        // canvas units: 400 / 1000 * 1080 = 432 and 300 / 2000 * 1920 = 288.
        app.Script("main.lua", Scene + @"
photo:take_photo(U.Application.persistentDataPath .. '/flat.png', canvas, true, function()
  print('cb flat')
  photo:take_photo(nil, canvas, true, function()
    print('cb vertical')
    photo:take_photo_with_camera(U.Application.persistentDataPath .. '/cam.png', canvas, U.GameObject('cam'):AddComponent(typeof(U.Camera)),
      function() print('cb camera') end)
    print('cb called')
  end, true)
end)").Start(frames: 3);
        // Only lines starting with "cb " are compared, so other engine log output does not affect
        // the order check.
        Assert.Equal(new[] { "cb flat", "cb vertical", "cb camera", "cb called" }, app.Log.Where(l => l.StartsWith("cb ")));
        Assert.Equal((200, 150), PngSize(Path.Combine(app.PersistentData, "flat.png")));
        // With a nil path and a trailing true, the capture goes to onMobileSavedScreen.png with
        // width and height swapped: 200 x 150 becomes 150 x 200.
        Assert.Equal((150, 200), PngSize(Path.Combine(app.PersistentData, "onMobileSavedScreen.png")));
        // 400 x 300 units on a 1000 x 2000 canvas of a 1080 x 1920 screen.
        Assert.Equal((432, 288), PngSize(Path.Combine(app.PersistentData, "cam.png")));
    }

    /// <summary>The comments' example: a 1080 px screen over a 2160 reference gives 0.5, a 400-unit
    /// rect 200 px, and centre 540 with pivot 0.5 gives x 440; sizes are cut to whole pixels.</summary>
    [Theory]
    [InlineData(true, 0.5f, 400, 440, 885, 200, 150)]
    [InlineData(false, 0.5f, 400, 340, 810, 400, 300)]
    [InlineData(true, 0f, 400, 540, 960, 200, 150)]
    [InlineData(true, 0.5f, 401.6f, 439.6f, 885, 200, 150)]
    public void ShowTextureRectFromScaleAndPivot(bool needRadio, float pivot, float w, float x, float y, int pngW, int pngH)
    {
        using var app = new LuaApp();
        // Only the screen width is set, and with the 2160 reference it gives the 0.5 scale. Second
        // row: without needRadio, x = 540 - 0.5 * 400 = 340, y = 960 - 0.5 * 300 = 810, and the
        // PNG keeps 400 x 300. Fourth row: 540 - 0.5 * 401.6 * 0.5 = 439.6, and 200.8 px is cut to
        // 200.
        Screen.width = 1080;
        var canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler)).GetComponent<Canvas>();
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(2160, 3840);
        var rect = (RectTransform)new GameObject("photo", typeof(RectTransform)).transform;
        rect.sizeDelta = new Vector2(w, 300);
        // The same pivot is used on both axes. A pivot of 0 puts the rect's corner at the given
        // position, which is why the third row expects 540, 960 unchanged.
        rect.pivot = new Vector2(pivot, pivot);
        rect.position = new Vector3(540, 960, 0);
        var comp = rect.gameObject.AddComponent<CaptureComponent>();
        string path = Path.Combine(app.PersistentData, "a.png");
        // The target rect is computed at once, but the PNG only exists after the following frame
        // step.
        comp.OnShowTexture(path, rect, canvas, needRadio, null, false);
        // targetRect is private, so it is read through reflection on the non-public instance
        // field.
        var target = (Rect)typeof(CaptureComponent).GetField("targetRect", System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.Instance).GetValue(comp);
        Assert.Equal((x, y), (target.x, target.y));
        app.Step();
        Assert.Equal((pngW, pngH), PngSize(path));
    }

    /// <summary>
    /// Pixel i of a 3 x 2 source has red = i, so the rotated order can be read back directly. For
    /// example, x 2, y 0 (i = 2) lands in row 0, column 0, which is index 0, and x 0, y 0 lands in
    /// row 2, column 0, which is index 4. The destination starts at 1 x 1 and must come back
    /// resized to 2 x 3.
    /// </summary>
    [Fact]
    public void RotationRight90SendsPixelXYToRowWMinusXMinus1ColumnY()
    {
        var src = Enumerable.Range(0, 6).Select(i => new Color32((byte)i, 0, 0, 255)).ToArray();
        var dest = new Texture2D(1, 1, TextureFormat.RGB24, false);
        new GameObject("c").AddComponent<CaptureComponent>().RotationRight90(src, 3, 2, dest);
        Assert.Equal((2, 3), (dest.width, dest.height));
        Assert.Equal(new byte[] { 2, 5, 1, 4, 0, 3 }, dest.GetPixels32().Select(c => c.r));
    }

    /// <summary>
    /// The frame 2 print checks the following: shot.image2 gets a texture of its own, while
    /// RenderCamera's image2 shares image1's texture and image3 does not. The 1024.7 x 768 canvas
    /// gives a 1024 x 768 texture, so the fraction is cut. The frame 3 print shows that the mask
    /// progress and stencil values reached their materials. It also shows the book's CanvasGroup
    /// alpha back at 1.0 a frame after the script set it to 0.5.
    /// </summary>
    [Fact]
    public void RenderHelpersSetTexturesAndMaterialValues()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local U, UI = CS.UnityEngine, CS.UnityEngine.UI
local function raw(n) return U.GameObject(n, typeof(U.RectTransform)):AddComponent(typeof(UI.RawImage)) end
local function panel(n) return U.GameObject(n, typeof(U.RectTransform), typeof(U.CanvasGroup)) end
local cam = U.GameObject('cam'):AddComponent(typeof(U.Camera))
local canvasGo = U.GameObject('Canvas', typeof(U.RectTransform), typeof(U.Canvas))
canvasGo:GetComponent(typeof(U.RectTransform)).sizeDelta = U.Vector2(1024.7, 768)
local shot = U.GameObject('shot'):AddComponent(typeof(CS.ScreenShot))
shot.m_toShot, shot.image1, shot.image2, shot.panel1, shot.panel2 = cam, raw('s1'), raw('s2'), panel('sp1'), panel('sp2')
local rc = U.GameObject('rc'):AddComponent(typeof(CS.RenderCamera))
rc.m_toShot, rc.m_canvas, rc.panel1, rc.panel2, rc.book = cam, canvasGo:GetComponent(typeof(U.Canvas)), panel('rp1'), panel('rp2'), panel('book')
rc.image1, rc.image2, rc.image3, rc.image4 = raw('r1'), raw('r2'), raw('r3'), raw('r4')
local mask = U.GameObject('mask', typeof(U.RectTransform)):AddComponent(typeof(CS.CustomMaskHelper))
local stencil = U.GameObject('stencil', typeof(U.RectTransform), typeof(UI.Image)):AddComponent(typeof(CS.stencil_controll))
stencil.rotation, stencil.scale = 45, 2
local frames = 0
time_manager = { update = function()
  frames = frames + 1
  if frames == 2 then
    local t, r = shot.image1.texture, rc.image1.texture
    rc.book:GetComponent(typeof(U.CanvasGroup)).alpha = 0.5
    print(t.width, t.height, shot.image2.texture ~= t, r.width, r.height, rc.image2.texture == r, rc.image3.texture ~= r)
    mask.progress = 500
    stencil.rotation = 90
  elseif frames == 3 then
    local m, s = mask:GetComponent(typeof(UI.Image)).material, stencil:GetComponent(typeof(UI.Image)).material
    print(m:GetFloat('_CutProgress'), s:GetFloat('_Rotation'), s:GetFloat('_Scale'), rc.book:GetComponent(typeof(U.CanvasGroup)).alpha)
  end
end }").Start(frames: 3);
        // Each print joins its values with tabs, so filtering on a tab keeps only these two result
        // lines.
        Assert.Equal(new[] { "2494\t1536\ttrue\t1024\t768\ttrue\ttrue", "0.50050050020218\t90.0\t2.0\t1.0" },
            app.Log.Where(l => l.Contains('\t')));
    }

    /// <summary>
    /// The script shows that track lookup is case-sensitive ('Voice' gives nil) and that clip
    /// indexes start at 1: index 2 replaces 'bye', and index 3 is out of range and returns false. A
    /// name match uses the timeline clip's display name, so after 'hello' is replaced a search for
    /// 'new1' fails while the display name stays 'hello'. An unknown track returns false even when
    /// the index is omitted.
    /// </summary>
    [Fact]
    public void ReplacesTimelineAudioByIndexAndClipName()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local U, T = CS.UnityEngine, CS.UnityEngine.Timeline
local function clip(name) local c = U.AudioClip() c.name = name return c end
local director = U.GameObject('director'):AddComponent(typeof(U.Playables.PlayableDirector))
local timeline = T.TimelineAsset()
timeline:CreateTrack(typeof(T.AudioTrack), nil, 'music')
local voice = timeline:CreateTrack(typeof(T.AudioTrack), nil, 'voice')
voice:CreateClip(clip('hello'))
voice:CreateClip(clip('bye'))
director.playableAsset = timeline
print(director:get_audio_track_with_name('voice') == voice, director:get_audio_track_with_name('Voice'))
print(director:replace_audio_with_index('voice', clip('new2'), 2), director:replace_audio_with_index('voice', clip('x'), 3),
  director:replace_audio_with_clip_name('voice', clip('new1'), 'hello'), director:replace_audio_with_clip_name('voice', clip('x'), 'new1'),
  director:replace_audio_with_index('nope', clip('x')))
local e = voice:GetClips():GetEnumerator()
while e:MoveNext() do print(e.Current.displayName, e.Current.asset.clip.name) end").Start();
        // The last two lines list each clip's display name beside its asset's clip name after both
        // replacements.
        Assert.Equal(new[] { "true\tnil", "true\tfalse\ttrue\tfalse\tfalse", "hello\tnew1", "bye\tnew2" },
            app.Log.Where(l => l.Contains('\t')));
    }
}
