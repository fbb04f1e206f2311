using UnityEngine;

public class NativeMessageComponet : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Drains queued native messages each frame, so callbacks run on the main thread.
        NativeMessageDistributer.sharedInstance().Process();
    }
}
