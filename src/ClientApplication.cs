/*
 * Runs a Lua entrance chunk in a LuaEnv given through set_env, which must be called before run or
 * update. run clears unused assets and runs the chunk once. update then ticks the environment,
 * runs queued actions and updates the Lua time manager on each frame.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using XLua;

public class ClientApplication : IDisposable
{
    private LuaEnv env;
    private string entrance = "";
    public void set_env(LuaEnv env, string code)
	{
		entrance = code;
        this.env = env;
    }
    public void run()
    {
        try
        {
            NativeMessageDistributer.sharedInstance().Start();

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            env.DoString(entrance, "chunk");
        }
        catch (LuaException e)
        {
            Debug.LogException(e);
        }
    }

    public void update(float dt)
    {
        env.Tick();
        LuaGlobal.RunQueuedActions();
        env.DoString("if time_manager ~= nil then time_manager:update() end", "chunk");
    }

    public void fix_update(float dt)
    {
    }

    public void Dispose()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // The LuaEnv is left untouched here; only the native callbacks are cleared.
        NativeCommunicater.clean_callbacks();
    }
}
