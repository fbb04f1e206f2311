// Stand-in for Unity's engine: Component, Behaviour and MonoBehaviour (enabled, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        // kept inverted so that components made without running a constructor start enabled
        internal bool disabledFlag;
        internal bool awoken, started, enabledState;

        public bool enabled
        {
            get => !disabledFlag;
            set
            {
                if (disabledFlag == !value) return;
                disabledFlag = !value;
                if (gameObject.activeInHierarchy && awoken && !destroyed)
                {
                    if (value) EngineLoop.Activate(this); else EngineLoop.Deactivate(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; the frame loop resumes it.
        /// Stops when this object is destroyed or its GameObject is deactivated.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }
    }
}
