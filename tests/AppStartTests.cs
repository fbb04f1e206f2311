/*
 * Starts a LuaApp from scripts and checks that the entrance runs, time_manager.update ticks once
 * per frame, Lua reaches C# members and JSON, and a missing start point is logged.
 */
using Xunit;

public class AppStartTests
{
    [Fact]
    public void StartsFromScriptFolderAndTicksTimeManager()
    {
        using var app = new LuaApp();
        // require 'greeting' finds the file inside sub by its bare name; after three frames the
        // counter reaches 3.
        app.Script("sub/greeting.lua", "return { text = 'hi' }")
           .Script("main.lua", @"
local g = require 'greeting'
print(g.text)
ticks = 0
time_manager = { update = function(self) ticks = ticks + 1 print('tick', ticks) end }")
           .Start(frames: 3);
        Assert.Contains("hi", app.Log);
        Assert.Contains("tick\t3", app.Log);
    }

    [Fact]
    public void LuaReachesCSharpTypesMembersAndJson()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local go = CS.UnityEngine.GameObject('probe')
go:set_position_xyz(1, 2)
local v = go.transform.position
local block = CS.NativeCommunicaterBlock()
block.callback = function(s) print('block', s) end
block:Run('ran')
local json = require 'rapidjson'
print(v.x, v.y, CS.UnityEngine.Vector3.one.z, go:GetComponent(typeof(CS.UnityEngine.Transform)) == go.transform,
      CS.NativeMessage.MessageType.MessageTypeBlock == CS.NativeMessage.MessageType.MessageTypeBlock,
      json.decode(json.encode({ a = { 1, 2 } })).a[2])");
        app.Start();
        Assert.Contains("block\tran", app.Log);
        // Floats print with .0, so position (1, 2) gives 1.0 and 2.0; print separates values with
        // tabs.
        Assert.Contains("1.0\t2.0\t1.0\ttrue\ttrue\t2", app.Log);
    }

    [Fact]
    public void LogsErrorWithNothingToStartFrom()
    {
        using var app = new LuaApp();
        app.Start();
        Assert.Contains("Error: 找不到任何资源，无法启动", app.Log);
    }
}
