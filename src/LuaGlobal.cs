using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Keeps Lua objects alive while C# holds them, counted per object, and runs actions queued from
/// other threads (finalizers among them) on the main thread.
/// </summary>
[LuaCallCSharp(GenFlag.No)]
public static class LuaGlobal
{
    static readonly Dictionary<object, int> cacheCounts = new Dictionary<object, int>();
    static readonly Queue<Action> queuedActions = new Queue<Action>();

    /// <summary>
    /// Adds count to the object's hold; at zero or below the object is let go. A null object is
    /// not held.
    /// </summary>
    public static void CacheObject(object obj, int count)
    {
        if (obj == null)
        {
            return;
        }
        lock (cacheCounts)
        {
            int held;
            cacheCounts.TryGetValue(obj, out held);
            held += count;
            if (held > 0)
            {
                cacheCounts[obj] = held;
            }
            else
            {
                cacheCounts.Remove(obj);
            }
        }
    }

    /// <summary>Safe from any thread: the action runs on the main thread's next update.</summary>
    public static void QueueAction(Action action)
    {
        lock (queuedActions)
        {
            queuedActions.Enqueue(action);
        }
    }

    /// <summary>Runs the queued actions; called once a frame from the update that ticks Lua.</summary>
    public static void RunQueuedActions()
    {
        while (true)
        {
            Action action;
            lock (queuedActions)
            {
                if (queuedActions.Count == 0)
                {
                    return;
                }
                action = queuedActions.Dequeue();
            }
            action();
        }
    }
}
