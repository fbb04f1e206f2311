/*
 * Provides one MonoBehaviour per Unity message or UI event. Each holds a single LuaFunction set
 * through Bind and calls it when Unity sends that message, passing the message's arguments
 * straight through. Bind replaces any earlier function, so no list of listeners is kept. The drag
 * and pointer classes implement EventSystems handler interfaces, so they need an EventSystem and a
 * raycast target; the others rely on Unity's name-based message dispatch. LuaEventOnDestroy alone
 * pairs Bind with LuaGlobal.CacheObject calls and can also fire from its finalizer.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;

using XLua;

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventAwake : MonoBehaviour
{
    /// <summary>
    /// Null until Bind is called; each handler skips the call while it is null.
    /// </summary>
    LuaFunction _func;

    /// <summary>
    /// Overwrites any previous function. Passing null unbinds it, because Awake checks for null
    /// before calling.
    /// </summary>
    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// On an active GameObject, Unity runs Awake inside AddComponent, so a Bind made after
    /// AddComponent returns comes too late and this sees null.
    /// </summary>
    void Awake()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventStart : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Start runs once before the object's first Update, so a Bind made right after AddComponent
    /// still takes effect here, unlike Awake.
    /// </summary>
    void Start()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventReset : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is first added or is reset from the
    /// Inspector, not in a player build.
    /// </summary>
    void Reset()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventUpdate : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Calls the function once per frame while the component is enabled. Disabling the component
    /// stops the calls without unbinding.
    /// </summary>
    void Update()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventLateUpdate : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// LateUpdate runs after every Update of the frame, so the Lua side sees other scripts' Update
    /// changes already applied.
    /// </summary>
    void LateUpdate()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventFixedUpdate : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Follows the physics step, not the frame. With a 0.02 s step and a 0.05 s frame it runs two
    /// or three times in that frame, and in a short frame it may not run at all.
    /// </summary>
    void FixedUpdate()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnDisable : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Runs when the component or its GameObject is deactivated, and also before destruction.
    /// </summary>
    void OnDisable()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnEnable : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// On an active object this runs inside AddComponent, before any later Bind, and then again on
    /// every re-enable.
    /// </summary>
    void OnEnable()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

/// <summary>
/// Unlike the other classes, this one passes its function to LuaGlobal.CacheObject with 1 on Bind
/// and -1 when the binding ends. It calls the function with a bool that tells Lua which path ended
/// it: true from OnDestroy, false from the finalizer.
/// </summary>
[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnDestroy : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        // A function being replaced gets its -1 before the new one gets its 1, so each binding is
        // counted once and released once.
        if (_func != null)
        {
            LuaGlobal.CacheObject(_func, -1);
        }

        _func = func;
        LuaGlobal.CacheObject(_func, 1);
    }

    void OnDestroy()
    {
        // Releases the function and calls it with true while the component is still being
        // destroyed.
        if (_func != null)
        {
            LuaGlobal.CacheObject(_func, -1);
            _func.Action(true);
        }

        // Clearing the field makes the finalizer skip its branch, so a binding released here is
        // not released again.
        _func = null;
    }

    /// <summary>
    /// A finalizer runs on the garbage collector's thread when the wrapper is collected with _func
    /// still set. The work is handed to LuaGlobal.QueueAction instead of calling the function
    /// directly here.
    /// </summary>
    ~LuaEventOnDestroy()
    {
        if (_func != null)
        {
            // Copies the field into a local so the queued lambda keeps the function. Capturing
            // _func itself would read the null assigned below when the action runs.
            var f = _func;
            LuaGlobal.QueueAction(() => {
                LuaGlobal.CacheObject(f, -1);
                // false tells the Lua side that this call came from collection rather than from
                // OnDestroy.
                f.Action(false);
            });
        }

        _func = null;
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnApplicationFocus : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// focusStatus is true when the application gains focus and false when it loses it.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (_func != null)
        {
            _func.Action(focusStatus);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnApplicationPause : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// pauseStatus is true when the application is paused, for example sent to the background on a
    /// mobile device, and false when it resumes.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (_func != null)
        {
            _func.Action(pauseStatus);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnApplicationQuit : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Runs before the application quits, and in the editor when Play mode stops.
    /// </summary>
    void OnApplicationQuit()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnPreCull : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// In the built-in render pipeline, OnPreCull, OnPreRender and OnPostRender are sent only to
    /// scripts on a Camera's GameObject, around that camera's culling and rendering.
    /// </summary>
    void OnPreCull()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnPreRender : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnPreRender()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnWillRenderObject : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Called once for each camera that will render this object, so one frame with two cameras
    /// gives two calls. Needs a Renderer on the object.
    /// </summary>
    void OnWillRenderObject()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnRenderObject : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Runs after a camera has rendered the scene, once per camera, whichever object this script is
    /// on.
    /// </summary>
    void OnRenderObject()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnPostRender : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnPostRender()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnRenderImage : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// On a camera, Unity routes the rendered image through this method, so the bound Lua function
    /// is expected to write the result into dst, for example with Graphics.Blit(src, dst).
    /// </summary>
    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        if (_func != null)
        {
            _func.Action(src, dst);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnBecameInvisible : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Visibility messages need a Renderer on the object and count any camera, including the Scene
    /// view camera in the editor.
    /// </summary>
    void OnBecameInvisible()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnBecameVisible : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnBecameVisible()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnMouseDown : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Mouse messages need a Collider on the object for the pointer ray to hit.
    /// </summary>
    void OnMouseDown()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnMouseDrag : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Runs every frame while the button pressed over this collider stays held, even after the
    /// pointer leaves it.
    /// </summary>
    void OnMouseDrag()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnMouseEnter : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnMouseEnter()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnMouseExit : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnMouseExit()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnMouseOver : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Repeats every frame while the pointer stays over the collider, whereas OnMouseEnter and
    /// OnMouseExit fire once each.
    /// </summary>
    void OnMouseOver()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}
[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnMouseUp : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnMouseUp()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnMouseUpAsButton : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Fires only when the button is released over the same collider it was pressed on. OnMouseUp
    /// fires on release wherever the pointer is.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnCollisionEnter : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Collision messages need a Collider on both objects and a non-kinematic Rigidbody on at least
    /// one. The Collision argument carries the contacts and the relative velocity.
    /// </summary>
    void OnCollisionEnter(Collision coll)
    {
        if (_func != null)
        {
            _func.Action(coll);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnCollisionExit : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnCollisionExit(Collision coll)
    {
        if (_func != null)
        {
            _func.Action(coll);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnCollisionStay : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Repeats on each physics step for as long as contact lasts, so it follows FixedUpdate timing
    /// rather than frames.
    /// </summary>
    void OnCollisionStay(Collision coll)
    {
        if (_func != null)
        {
            _func.Action(coll);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnCollisionEnter2D : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// The 2D variants fire only for Collider2D and Rigidbody2D contacts. 3D and 2D physics never
    /// report to each other.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (_func != null)
        {
            _func.Action(coll);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnCollisionExit2D : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (_func != null)
        {
            _func.Action(coll);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnCollisionStay2D : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if (_func != null)
        {
            _func.Action(coll);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnTriggerEnter : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Trigger messages need a Collider with isTrigger set on one side and a Rigidbody on at least
    /// one. other is the other object's Collider.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (_func != null)
        {
            _func.Action(other);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnTriggerExit : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnTriggerExit(Collider other)
    {
        if (_func != null)
        {
            _func.Action(other);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnTriggerStay : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnTriggerStay(Collider other)
    {
        if (_func != null)
        {
            _func.Action(other);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnTriggerEnter2D : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (_func != null)
        {
            _func.Action(other);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnTriggerExit2D : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (_func != null)
        {
            _func.Action(other);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnTriggerStay2D : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (_func != null)
        {
            _func.Action(other);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnJointBreak : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// breakForce is the force that exceeded the joint's break limit. Unity removes the joint after
    /// this message.
    /// </summary>
    void OnJointBreak(float breakForce)
    {
        if (_func != null)
        {
            _func.Action(breakForce);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnJointBreak2D : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Passes the broken Joint2D, which Unity removes after this message.
    /// </summary>
    void OnJointBreak2D(Joint2D brokenJoint)
    {
        if (_func != null)
        {
            _func.Action(brokenJoint);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnParticleCollision : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// On a particle system, other is the object that was hit; on the hit object, it is the
    /// particle system's GameObject. Needs the Collision module with Send Collision Messages
    /// enabled.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        if (_func != null)
        {
            _func.Action(other);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnParticleTrigger : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Requires the particle system's Triggers module. No arguments are passed, so the Lua side
    /// must read the affected particles from the ParticleSystem itself.
    /// </summary>
    void OnParticleTrigger()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnTransformChildrenChanged : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Runs when this transform's list of children changes.
    /// </summary>
    void OnTransformChildrenChanged()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnTransformParentChanged : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Runs when this transform's parent changes.
    /// </summary>
    void OnTransformParentChanged()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnControllerColliderHit : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Sent from CharacterController.Move when the controller hits a collider. hit carries the
    /// collider, point and normal.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (_func != null)
        {
            _func.Action(hit);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnAnimationEvent : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Not a built-in message: it runs when an animation clip event names OnAnimationEvent as its
    /// function, and that event object is passed through.
    /// </summary>
    void OnAnimationEvent(AnimationEvent ev)
    {
        if (_func != null)
        {
            _func.Action(ev);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnGUI : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// OnGUI can run several times per frame, once per GUI event such as Layout and Repaint, so the
    /// function is called once for each.
    /// </summary>
    void OnGUI()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnAnimatorMove : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// While this component is on the Animator's object, Unity stops applying root motion itself
    /// and leaves moving the object to the Lua function.
    /// </summary>
    void OnAnimatorMove()
    {
        if (_func != null)
        {
            _func.Action();
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnAnimatorIK : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// layerIndex is the Animator layer whose IK pass is running. Needs IK Pass enabled on that
    /// layer.
    /// </summary>
    void OnAnimatorIK(int layerIndex)
    {
        if (_func != null)
        {
            _func.Action(layerIndex);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnAudioFilterRead : MonoBehaviour
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Runs on the audio thread, not the main thread. data holds interleaved samples for `channels`
    /// channels, so 2048 floats with 2 channels is 1024 frames.
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
        if (_func != null)
        {
            _func.Action(data, channels);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnBeginDrag : MonoBehaviour, IBeginDragHandler
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Begin and end drag go to the object the EventSystem picks by searching for an IDragHandler,
    /// so these need LuaEventOnDrag or another drag handler on the same object or a parent.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (_func != null)
        {
            _func.Action(eventData);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEvnetOnEndDrag : MonoBehaviour, IEndDragHandler
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Sent to the object that received OnBeginDrag, wherever the pointer is released.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (_func != null)
        {
            _func.Action(eventData);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnDrag : MonoBehaviour, IDragHandler
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Runs for each pointer move during a drag, after OnBeginDrag.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (_func != null)
        {
            _func.Action(eventData);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnPointerDown : MonoBehaviour, IPointerDownHandler
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Needs a raycast target under the pointer, such as a Graphic with Raycast Target set or a
    /// collider seen by a physics raycaster.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (_func != null)
        {
            _func.Action(eventData);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnPointerUp : MonoBehaviour, IPointerUpHandler
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Goes to the object picked at press time through its pointer-down or click handler, so it
    /// pairs with LuaEventOnPointerDown or LuaEventOnPointerClick on the same object or a parent.
    /// It arrives even when the release happens elsewhere.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (_func != null)
        {
            _func.Action(eventData);
        }
    }
}

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaEventOnPointerClick : MonoBehaviour, IPointerClickHandler
{
    LuaFunction _func;

    public void Bind(LuaFunction func)
    {
        _func = func;
    }

    /// <summary>
    /// Fires only when press and release land on the same object.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_func != null)
        {
            _func.Action(eventData);
        }
    }
}
