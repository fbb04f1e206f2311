/*
 * Checks the Lua-facing GameObject helpers, each through a short script whose printed lines are
 * compared. Most tests skip the first log line, which is logged ahead of the script's output. The
 * Timer chunk defines a callback that prints its tag, the current frame and the interval, so each
 * timer test reads firing frames straight from the log. Other tests cover transform and
 * RectTransform helpers, cloning and deferred removal, LifeCircleWatcher states, every LuaEvent
 * component, OnDestroy raised from a finalizer, and animation pausing with attribute cleaning.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SceneHelperTests
{
    const string Timer = @"
local go = CS.UnityEngine.GameObject('t')
local T = CS.UnityEngine.Time
local function cb(guid, interval, data) print('tick ' .. data .. ' ' .. T.frameCount .. ' ' .. interval) end
";

    [Fact]
    public void GameObjectHelpersKeepWorldAndLocalThroughParentsAndCloneRemoveDie()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local V3, GO = CS.UnityEngine.Vector3, CS.UnityEngine.GameObject
local p, c = GO('p'), GO('c')
p:set_position_xyz(10, 0, 0) p:set_scale_xyz(2, 2, 2) p:set_rotation_y(90)
c:set_parent(p) c:set_parent(nil)
c:set_position(V3(10, 4, -6)) c:set_rotation_y(180) c:set_local_position_z(1) c:set_scale_x(3)
print(c:get_parent().name, c:get_local_position(), c:get_position(), c:get_local_rotation_y(), c:get_rotation_y(), c:get_scale())
local ui, plain = GO('ui', typeof(CS.UnityEngine.RectTransform)), GO('plain')
ui:set_size_wh(80, 40) ui:set_height(30) ui:set_anchored_position_xy(5, 6) ui:set_anchored_position_y(7)
plain:set_size_wh(80, 40) plain:set_anchored_position_x(3)
print(ui:get_width(), ui:get_height(), ui:get_anchored_position3d(), plain:get_width(), plain:get_anchored_position())
local k, k2 = c:clone(), c:cloneTo(p)
print(k.name, k:get_parent(), k:get_position(), k2:get_parent().name, k2:get_local_position(), p.transform.childCount)
p:remove_children()
tr = c:GetComponent(typeof(CS.UnityEngine.Transform))
print(p.transform.childCount, c:is_null(), tr:is_null())
time_manager = { update = function()
  if CS.UnityEngine.Time.frameCount == 2 then print(p.transform.childCount, c:is_null(), tr:is_null(), k:is_null()) p:die()
  elseif CS.UnityEngine.Time.frameCount == 3 then print(p:is_null()) end
end }").Start(frames: 3);
        // On the object without a RectTransform, the size and anchored setters change nothing and
        // the getters read 0. A clone keeps the name "c", has no parent and keeps its world
        // position, while cloneTo keeps the local one. remove_children takes effect a frame later:
        // the count is 0 and c and its transform read as null only on frame 2.
        Assert.Equal(new[]
        {
            "p\t(3.00, 2.00, 1.00)\t(12.00, 4.00, -6.00)\t90.0\t180.0\t(3.00, 0.50, 0.50)",
            "80.0\t30.0\t(5.00, 7.00, 0.00)\t0.0\t(0.00, 0.00)",
            "c\tnil\t(12.00, 4.00, -6.00)\tp\t(3.00, 2.00, 1.00)\t2",
            "2\tfalse\tfalse", "0\ttrue\ttrue\tfalse", "true",
        }, app.Log.Skip(1));
    }

    /// <summary>
    /// Frames are 1/16 s, so the 0.125 s timer fires every second frame: 2 and 4, then it is paused
    /// at 6, resumed with a firing at 9 and 11, skipped during the pause at 13, and fires again at
    /// 15 before unschedule_all at 16. A nil callback or nil object gives id 0. The repeating 'sa'
    /// timer fires four frames (0.25 s) apart, at 5 and 9. unschedule returns true for 'sa' and
    /// false for an unknown id.
    /// </summary>
    [Fact]
    public void TimersDelayOnceThenRepeatOnceModeEndsAndPauseHolds()
    {
        using var app = new LuaApp();
        app.Script("main.lua", Timer + @"
print(go:after(1, nil), go:schedule(1, nil), CS.GameObjectScheduleExtension.schedule_after(nil, 1, 1, cb))
local sa = go:schedule_after(0.125, 0.25, cb, 'sa')
go:after(0.125, cb, 'once')
local s = go:schedule(0.125, cb, 's')
time_manager = { update = function()
  local f = T.frameCount
  if f == 6 then go:pause_scheduler(s) elseif f == 9 then go:resume_scheduler(s)
  elseif f == 11 then print(go:unschedule(sa), go:unschedule(12345)) elseif f == 13 then go:pause_all_scheduler()
  elseif f == 15 then go:resume_all_scheduler(0) elseif f == 16 then go:unschedule_all() end
end }").Start(frames: 0).Step(20, 1f / 16); // 1/16 s frames: exact in binary
        Assert.Equal(new[]
        {
            "0\t0\t0",
            "tick once 2 0.016666667535901", "tick s 2 0.125", "tick s 4 0.125", "tick sa 5 0.25",
            "tick sa 9 0.25", "tick s 9 0.125", "true\tfalse", "tick s 11 0.125", "tick s 15 0.125",
        }, app.Log.Skip(1));
    }

    /// <summary>
    /// With timeScale at 0 the plain timers never fire. The fix_ timers still fire on fixed updates
    /// with unscaled time: 'fix' at 3, 5 and 7, and 'fixafter' first at 6.
    /// </summary>
    [Fact]
    public void FixTimersRunOnFixedUpdateWithUnscaledTime()
    {
        using var app = new LuaApp();
        app.Script("main.lua", Timer + @"
CS.UnityEngine.Time.timeScale = 0
go:schedule(0.125, cb, 'plain') go:after(0.125, cb, 'plainonce')
go:fix_schedule(0.125, cb, 'fix') go:fix_after(0.125, cb, 'fixonce') go:fix_schedule_after(0.25, 0.125, cb, 'fixafter')");
        app.Start(frames: 0);
        app.Step(7, 1f / 16);
        Assert.Equal(new[]
        {
            "tick fix 3 0.125", "tick fixonce 3 0.016666667535901", "tick fix 5 0.125",
            "tick fixafter 6 0.125", "tick fix 7 0.125",
        }, app.Log.Skip(1));
    }

    /// <summary>
    /// The watcher starts on an inactive object, so the first two reports come from activation on
    /// frame 1. The rest follow the script: the update report on frame 2, two reports when
    /// deactivated on frame 3, and one when destroyed on frame 4.
    /// </summary>
    [Fact]
    public void LifeCircleWatcherReportsEachStateToLua()
    {
        using var app = new LuaApp();
        app.Script("main.lua", @"
local go = CS.UnityEngine.GameObject('w')
go:SetActive(false)
local w = go:AddComponent(typeof(CS.LifeCircleWatcher))
w.callBack = function(obj, state) print(obj.name .. ' ' .. state .. ' ' .. CS.UnityEngine.Time.frameCount) end
go:SetActive(true)
time_manager = { update = function()
  local f = CS.UnityEngine.Time.frameCount
  if f == 2 then w.needUpdate = true elseif f == 3 then w.needUpdate = false go:SetActive(false) elseif f == 4 then go:die() end
end }").Start(frames: 5);
        Assert.Equal(new[] { "w 2 1", "w 1 1", "w 3 2", "w 6 3", "w 4 3", "w 5 4" }, app.Log.Skip(1));
    }

    [Fact]
    public void EveryLuaEventComponentCallsItsBoundFunctionOnItsMessage()
    {
        // The count pins the number of LuaEv-prefixed types, so adding or removing one fails here
        // before the per-type check. Each bound function prints 'ev', its type name and the string
        // form of each argument.
        string[] names = typeof(LuaEventAwake).Assembly.GetTypes().Where(t => t.Name.StartsWith("LuaEv")).Select(t => t.Name).ToArray();
        Assert.Equal(57, names.Length);
        using var app = new LuaApp();
        app.Script("main.lua", "local go = CS.UnityEngine.GameObject('ev') go:SetActive(false)\nfor _, n in ipairs({'"
            + string.Join("','", names) + @"'}) do
  go:AddComponent(typeof(CS[n])):Bind(function(...)
    local t = { 'ev', n }
    for i = 1, select('#', ...) do t[#t + 1] = tostring((select(i, ...))) end
    print(table.concat(t, ' '))
  end)
end
go:SetActive(true)").Start(frames: 2);
        var go = GameObject.Find("ev");
        go.transform.SetParent(new GameObject("other").transform);
        new GameObject("kid").transform.SetParent(go.transform);
        // Focus, pause, the no-argument messages and the one-argument messages are all sent while
        // the object is active, so each component can report.
        EngineLoop.SendApplicationFocus(false);
        EngineLoop.SendApplicationPause(true);
        foreach (var m in new[] { "Reset", "OnPreCull", "OnPreRender", "OnWillRenderObject", "OnPostRender", "OnBecameVisible",
            "OnBecameInvisible", "OnMouseDown", "OnMouseDrag", "OnMouseEnter", "OnMouseExit", "OnMouseOver", "OnMouseUp",
            "OnMouseUpAsButton", "OnParticleTrigger", "OnGUI", "OnAnimatorMove" })
            go.SendMessage(m);
        foreach (var (m, arg) in new (string, object)[] { ("OnCollisionEnter", new Collision()), ("OnCollisionExit", new Collision()),
            ("OnCollisionStay", new Collision()), ("OnCollisionEnter2D", new Collision2D()), ("OnCollisionExit2D", new Collision2D()),
            ("OnCollisionStay2D", new Collision2D()), ("OnTriggerEnter", go.AddComponent<Collider>()), ("OnTriggerExit", go.GetComponent<Collider>()),
            ("OnTriggerStay", go.GetComponent<Collider>()), ("OnTriggerEnter2D", go.AddComponent<Collider2D>()),
            ("OnTriggerExit2D", go.GetComponent<Collider2D>()), ("OnTriggerStay2D", go.GetComponent<Collider2D>()), ("OnJointBreak", 1.5f),
            ("OnJointBreak2D", go.AddComponent<Joint2D>()), ("OnParticleCollision", go), ("OnControllerColliderHit", new ControllerColliderHit()),
            ("OnAnimationEvent", new AnimationEvent()), ("OnAnimatorIK", 2) })
            go.SendMessage(m, arg);
        // the two messages with two arguments come from the renderer and the audio thread
        var rt = new RenderTexture(4, 4, 0);
        // These two handlers are not public, so they are invoked through reflection with the two
        // arguments each expects.
        Call(go.GetComponent<LuaEventOnRenderImage>(), "OnRenderImage", rt, rt);
        Call(go.GetComponent<LuaEventOnAudioFilterRead>(), "OnAudioFilterRead", new float[2], 2);
        var data = new PointerEventData(null);
        // Pointer handlers are called directly through their interfaces with one shared event data
        // object.
        foreach (var h in go.GetComponents<IEventSystemHandler>())
            switch (h)
            {
                case IBeginDragHandler x: x.OnBeginDrag(data); break;
                case IDragHandler x: x.OnDrag(data); break;
                case IEndDragHandler x: x.OnEndDrag(data); break;
                case IPointerDownHandler x: x.OnPointerDown(data); break;
                case IPointerUpHandler x: x.OnPointerUp(data); break;
                case IPointerClickHandler x: x.OnPointerClick(data); break;
            }
        // Quit, disable and destroy come last, and the step lets the destroy run.
        EngineLoop.SendApplicationQuit();
        go.SetActive(false);
        UnityEngine.Object.Destroy(go);
        app.Step();
        // A trailing space is added before matching so that one type's name cannot pass for
        // another that merely begins with it, such as a 2D variant.
        Assert.DoesNotContain(names, n => !app.Log.Exists(l => (l + " ").StartsWith("ev " + n + " ")));
        Assert.Contains("ev LuaEventOnDestroy true", app.Log);
        Assert.Contains("ev LuaEventOnApplicationFocus false", app.Log);
        Assert.Contains("ev LuaEventOnAnimatorIK 2", app.Log);
        Assert.Contains("ev LuaEventOnJointBreak 1.5", app.Log);
        Assert.Contains("ev LuaEventOnTriggerEnter ev (UnityEngine.Collider)", app.Log);
        Assert.Contains("ev LuaEventOnPointerClick UnityEngine.EventSystems.PointerEventData", app.Log);
    }

    /// <summary>
    /// Looks up a non-public instance method by name and invokes it with the given arguments.
    /// </summary>
    static void Call(object target, string method, params object[] args)
        => target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

    [Fact]
    public void LuaEventOnDestroyFromFinalizerReachesLuaWithFalseOnMainThread()
    {
        using var app = new LuaApp();
        // The object is never activated, so only the component's finalizer can report. Lua drops
        // its reference and runs collectgarbage each frame.
        app.Script("main.lua", @"
do
  local h = CS.UnityEngine.GameObject('sleeper')
  h:SetActive(false) -- never awoken, so no OnDestroy
  h:AddComponent(typeof(CS.LuaEventOnDestroy)):Bind(function(normal) print('destroyed ' .. tostring(normal)) end)
  h:die()
end
time_manager = { update = function() collectgarbage() end }").Start(frames: 2);
        // The finalizer runs during WaitForPendingFinalizers, but the message appears only after
        // the next step, so the call reaches Lua on the main thread.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.DoesNotContain("destroyed false", app.Log);
        app.Step();
        Assert.Equal(new[] { "destroyed false" }, app.Log.Skip(1));
    }

    [Fact]
    public void AnimationPauseResumeAndCleanAllAttributes()
    {
        using var app = new LuaApp();
        // Pausing an idle Animation leaves both speeds at 1.0. After Play, pausing sets every
        // state's speed to 0, and resuming restores 1.0. CleanAllAttributes empties the three
        // attribute lists and leaves luaType as it was.
        app.Script("main.lua", @"
local go = CS.UnityEngine.GameObject('a')
local anim = go:AddComponent(typeof(CS.UnityEngine.Animation))
local function speeds()
  local e, t = anim:GetEnumerator(), {}
  while e:MoveNext() do t[#t + 1] = e.Current.speed end
  return table.concat(t, ',')
end
anim:AddState('walk') anim:AddState('run')
anim:pause_animation() local idle = speeds()
anim:Play('walk') anim:pause_animation() local paused = speeds()
anim:resume_animation()
print(idle, paused, speeds())
local s = go:AddComponent(typeof(CS.BelsaVel.LuaBehaviourScript))
local a = CS.BelsaVel.LuaAttributeString() a.valueName = 'k' a.value = 'v'
s.stringAttrs:Add(a) s.floatAttrs:Add(CS.BelsaVel.LuaAttributeFloat()) s.audioAttrs:Add(CS.BelsaVel.LuaAttributeAudioClip())
s.luaType = 'Panel'
s:CleanAllAttributes()
print(s.stringAttrs.Count + s.floatAttrs.Count + s.audioAttrs.Count, s.luaType)").Start();
        Assert.Equal(new[] { "1.0,1.0\t0.0,0.0\t1.0,1.0", "0\tPanel" }, app.Log.Skip(1));
    }
}
