/*
 * Exercises the Lua bindings through LuaApp: enum wrappers converting from numbers and names,
 * constructors and fields of bound types, a TableView fed by a Lua table, overload choice and
 * default arguments, and errors crossing between C# and Lua. Each test builds its own LuaApp,
 * loads main.lua, starts it and matches exact log lines.
 */
using System;
using Xunit;

public class XLuaTests
{
    /// <summary>
    /// Each enum must map its number and its name through __CastFrom to the same member. After
    /// autoGUID is set to 100, GeneratorGUID returns 101. Calling the constructor or auto_destroy
    /// with a plain number is rejected with the wrapper's error text.
    /// </summary>
    [Fact]
    public void GeneratedWrapsServeTheirTypes()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local P = CS.ralviTor.Player
local names = {}
for _, e in ipairs({ {CS.SQLite3.ColType, 'Text', 3}, {CS.SQLite3.Result, 'Busy', 5},
    {CS.SQLite3.ExtendedResult, 'ConstraintUnique', 2067}, {CS.SQLite3.SQLiteOpenFlags, 'Create', 4},
    {CS.DG.Tweening.AxisConstraint, 'Y', 4}, {CS.UnityEngine.Playables.PlayState, 'Playing', 1},
    {P.VideoAspectRatio, 'Stretch', 5}, {P.VideoDecodeType, 'Soft', 1}, {P.VideoLoadState, 'Stalled', 4},
    {P.VideoPlaybackFinishReason, 'UserExited', 2}, {P.VideoPlaybackState, 'Paused', 2} }) do
  local cls, name, n = e[1], e[2], e[3]
  assert(cls.__CastFrom(n) == cls[name] and cls.__CastFrom(name) == cls[name], name)
  names[#names + 1] = tostring(cls[name])
end
print(table.concat(names, ','))

local W = CS.WebResourceLoader
local loader = W(W.WebResourceType.Texture, 'file:///a.png')
loader.url = 'file:///b.png'
loader.resourceType = W.WebResourceType.Audio
loader.audioType = CS.UnityEngine.AudioType.WAV
loader.luaCallback = function(ok, obj, url) print('callback', ok, url) end
loader.luaCallback(true, nil, loader.url)
print('loader', loader.url, tostring(loader.resourceType), tostring(loader.audioType), select(2, pcall(W, 1)))

local A = CS.GameObjectAudioPlayer
local player = CS.UnityEngine.GameObject('audio'):AddComponent(typeof(A))
local guid = player:get_guid()
A.autoGUID = 100
print('audio', guid > 0, A.GeneratorGUID(), player:get_state(), player:is_playing(), select(2, pcall(player.auto_destroy, player, 1)))

local V = P.IHVideoPlayerNative
local native = V.SharedInstance()
local id = V.IHVideoPlayerNativeCreateVideoPlayer('file:///movie.mp4', 1)
V.IHVideoPlayerNativePrepare(id)
V.IHVideoPlayerNativePlay(id)
print('video', native == V.SharedInstance(), V.IHVideoPlayerNativeIsPlaying(id),
  P.VideoPlaybackState.__CastFrom(V.IHVideoPlayerNativePlaybackState(id)) == P.VideoPlaybackState.Playing)
V.IHVideoPlayerNativeDestroyVideoPlayer(id)

local handle = CS.WebSpriteHandle()
handle:CacheUser('u1')
print('others', handle:UserCount(), CS.WebResourceManager.sharedInstance ~= nil, tostring(CS.DataPrivacyOptInFlow()))");
        app.Start();
        Assert.Contains("Text,Busy,ConstraintUnique,Create,Y,Playing,Stretch,Soft,Stalled,UserExited,Paused", app.Log);
        Assert.Contains("callback\ttrue\tfile:///b.png", app.Log);
        Assert.Contains("loader\tfile:///b.png\tAudio\tWAV\tinvalid arguments to WebResourceLoader constructor!", app.Log);
        Assert.Contains("audio\ttrue\t101\t0\tfalse\tinvalid arguments to GameObjectAudioPlayer.auto_destroy!", app.Log);
        Assert.Contains("video\ttrue\ttrue\ttrue", app.Log);
        Assert.Contains("others\t1\ttrue\tDataPrivacyOptInFlow", app.Log);
    }

    /// <summary>
    /// The first newline and everything after it, the stack trace, are cut from each error. Unknown
    /// names and non-number, non-string values fail, but 99 passes for ColType and prints as 99.
    /// </summary>
    [Fact]
    public void CastFromRejectsBadNamesAndTypesButPassesAnyNumber()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local function try(cls, v)
  local ok, e = pcall(cls.__CastFrom, v)
  print(ok, (tostring(e):gsub('\n.*', '')))
end
try(CS.DG.Tweening.AxisConstraint, 'V')
try(CS.SQLite3.Result, 'Nope')
try(CS.ralviTor.Player.VideoDecodeType, true)
try(CS.SQLite3.ColType, 99)");
        app.Start();
        Assert.Contains("false\tinvalid string for DG.Tweening.AxisConstraint!", app.Log);
        Assert.Contains("false\tcast to SQLite3+Result exception:System.ArgumentException: Requested value 'Nope' was not found.", app.Log);
        Assert.Contains("false\tinvalid lua type for ralviTor.Player.VideoDecodeType! Expect number or string, got + LUA_TBOOLEAN", app.Log);
        Assert.Contains("true\t99", app.Log);
    }

    /// <summary>
    /// Row heights are 10 + row, so 10, 11 and 12. Each cell sits at minus the sum of the heights
    /// above it: 0, 10 and 10 + 11 = 21.
    /// </summary>
    [Fact]
    public void LuaTableServesTableView()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local view = CS.UnityEngine.GameObject('list'):AddComponent(typeof(CS.TableView))
local source = { names = {'a', 'b', 'c'} }
function source:GetNumberOfRowsForTableView(tv) return tv == view and #self.names or 0 end
function source:GetHeightForRowInTableView(tv, row) return 10 + row end
function source:GetCellForRowInTableView(tv, row)
  return CS.UnityEngine.GameObject('cell' .. self.names[row + 1]):AddComponent(typeof(CS.TableViewCell))
end
view.dataSource = source
local cells, out = view:ReloadData(), {}
for i = 0, cells.Count - 1 do
  out[#out + 1] = string.format('%s@%g', cells[i].name, -cells[i].transform.localPosition.y)
end
print(table.concat(out, ' '))");
        app.Start();
        Assert.Contains("cella@0 cellb@10 cellc@21", app.Log);
    }

    /// <summary>
    /// Max(300, 2) picks an integer overload and returns a Lua integer, while Max(0.5, 2) returns
    /// 2.0. Vector3(1, 2) fills z with 0.0.
    /// </summary>
    [Fact]
    public void ReflectionPicksOverloadsFillsDefaultsAndKeepsHeldFunctions()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local M = CS.System.Math
print(math.type(M.Max(300, 2)), M.Max(300, 2), M.Max(0.5, 2), CS.UnityEngine.Vector3(1, 2).z, CS.UnityEngine.Vector3(1, 2, 3).z)
CS.UnityEngine.GameObject('timer'):after(0.05, function(guid, dt, userdata) print('fired', '[' .. userdata .. ']') end)
collectgarbage()");
        // Both garbage collectors run before the timer fires, so the held callback must survive
        // them. "[]" shows the missing userdata arrives as an empty string.
        app.Start();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        app.Step(10);
        Assert.Contains("integer\t300\t2.0\t0.0\t3.0", app.Log);
        Assert.Contains("fired\t[]", app.Log);
    }

    [Fact]
    public void ErrorsCrossBothWays()
    {
        using var app = new LuaApp();
        // The verbatim script starts with a newline, so its error lines are main:5 and main:8. A
        // C# exception reaches pcall as "c# exception:" text; a Lua error inside the data source
        // comes back through ReloadData as a LuaException; the uncaught error is logged with an
        // "Exception: " prefix.
        app.Script("main.lua", @"
local ok, e = pcall(CS.System.Int32.Parse, 'zz')
print(ok, (e:gsub('\n.*', '')))
local view = CS.UnityEngine.GameObject('list'):AddComponent(typeof(CS.TableView))
view.dataSource = { GetNumberOfRowsForTableView = function() error('no rows') end }
ok, e = pcall(view.ReloadData, view)
print(ok, e:match('LuaException: [^\n]*'))
error('entrance failed')");
        app.Start();
        Assert.Contains("false\tc# exception:System.FormatException: The input string 'zz' was not in a correct format.", app.Log);
        Assert.Contains("false\tLuaException: main:5: no rows", app.Log);
        Assert.Contains(app.Log, line => line.StartsWith("Exception: LuaException: main:8: entrance failed"));
    }
}
