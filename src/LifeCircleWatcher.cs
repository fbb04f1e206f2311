/*
 * Reports a GameObject's lifecycle to a delegate that Lua can call, as integer codes: 1 Start, 2
 * OnEnable, 4 OnDisable, 5 OnDestroy. Codes 3 (each Update) and 6 (each FixedUpdate) are sent only
 * while needUpdate is set.
 */
using UnityEngine; 
using XLua;

[CSharpCallLua]
public class LifeCircleWatcher : MonoBehaviour
{
    public delegate void LifeCircleWacherCallBack(GameObject go, int state);

    /// <summary>
    /// The empty default lambda keeps callBack non-null until a handler is assigned. ReportState
    /// still checks for null in case the field is cleared.
    /// </summary>
    public LifeCircleWacherCallBack callBack = (go, state) => {};
    public bool needUpdate = false;

    void ReportState(int state)
    {
        if (callBack != null)
        {
            callBack(this.gameObject, state);
        }
    }

    // Use this for initialization
    void Start()
    {
        ReportState(1);
    }

    void OnEnable()
    {
        ReportState(2);
    }

    // Update is called once per frame
    void Update()
    {
        if (needUpdate)
        {
            ReportState(3);
        }
    }

    void FixedUpdate()
    {
        if (needUpdate)
        {
            ReportState(6);
        }
    }

    void OnDisable()
    {
        ReportState(4);
    }

    void OnDestroy()
    {
        ReportState(5);
    }
}
