/*
 * Runs a per-GameObject timer that invokes a Lua-exposed callback with the scheduler's guid,
 * interval and userData. Update or FixedUpdate, chosen by updateMode, feeds a time step to
 * Process. Process counts down the start delay first, then the interval, and fires when the
 * interval reaches zero. Loop mode restarts the interval after each firing, and Once mode destroys
 * the component.
 */
using System.Security.Cryptography;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class GameObjectScheduler : MonoBehaviour
{
    /// <summary>
    /// Shared by every scheduler. Each GeneratorGUID call, including the one in Awake, increments
    /// it, so ids run 1, 2, 3 in creation order.
    /// </summary>
    protected static int schedulerGuid = 0;

    public enum GameObjectSchedulerUpdateMode
    {
        Normal,
        Fix
    };

    public enum GameObjectSchedulerRunningMode
    {
        Once,
        Loop
    };

    [LuaCallCSharp(GenFlag.No)]
    [XLua.CSharpCallLua]
    public delegate void GameObjectSchedulerCallback(int guid, float dt, string userdata);

    public string userData = "";
    public GameObjectSchedulerRunningMode runningMode = GameObjectSchedulerRunningMode.Loop;
    public GameObjectSchedulerUpdateMode updateMode = GameObjectSchedulerUpdateMode.Normal;
    public int guid = 0;
    public float interval = 1.0f/60.0f;
    public float delay = 0.0f;

    protected float currentInterval = 0.0f;
    protected float currentDelay = 0.0f;

    public bool isPaused = false;
    public GameObjectSchedulerCallback callback = (guid,dt,userdata) => {};

    public void SetPause(bool pause)
    {
        isPaused = pause;

    }

    public void FixMode(){
        updateMode = GameObjectSchedulerUpdateMode.Fix;
    }

    public void OnceMode(){
        runningMode = GameObjectSchedulerRunningMode.Once;  
    }

    public void Awake()
    {
        GeneratorGUID();
    }

    public int GeneratorGUID()
    {
        schedulerGuid += 1;
        guid = schedulerGuid;    
        return guid;
    }

    /// <summary>
    /// Without this call both countdowns stay at 0, so the first Process call fires the callback at
    /// once.
    /// </summary>
    public void Prepare()
    {
        currentInterval = interval;
        currentDelay = delay;
    }

    public bool CheckCallback(float dt)
    {
        currentInterval -= dt;
        if(currentInterval <= 0.0f)
        {
            // Passes the configured interval as dt, not the time that actually elapsed.
            callback(guid,interval,userData);
            return true;
        }
        return false;
    }

    public void Process(float dt)
    {
        if (isPaused) return;

        currentDelay -= dt;
        if(currentDelay <= 0.0f)
        {
            bool isEmit = CheckCallback(dt);
            if(isEmit)
            {
                if(runningMode == GameObjectSchedulerRunningMode.Once)
                {
                    Destroy(this);
                }
                else 
                {
                    // Restarting from the full interval drops any overshoot. With interval 0.5 and
                    // steps of 0.2, the countdown goes 0.3, 0.1, -0.1, fires, then starts again at
                    // 0.5.
                    currentInterval = interval;
                }
            }
        }
    }

    public void Update()
    {
        if (this.updateMode == GameObjectSchedulerUpdateMode.Normal)
        {
            Process(Time.deltaTime);
        }
    }

    public void FixedUpdate()
    {
        if (this.updateMode == GameObjectSchedulerUpdateMode.Fix)
        {
            // Fix mode ticks with Time.unscaledDeltaTime, which ignores Time.timeScale.
            Process(Time.unscaledDeltaTime);
        }
    }
}
