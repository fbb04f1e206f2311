// Stand-in for the native video library's own decoding thread: it gives the C stand-in a frame
// clock, so the library reports its first frames on the main thread, frames after Play.
using System.Runtime.InteropServices;
using UnityEngine;

static class ralviTorPlayerDevice
{
    [DllImport("ralviTorPlayer", CallingConvention = CallingConvention.Cdecl)]
    static extern void IHVideoPlayerNativeDeviceFrame();

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Attach()
    {
        EngineLoop.onFrame += deltaTime => IHVideoPlayerNativeDeviceFrame();
    }
}
