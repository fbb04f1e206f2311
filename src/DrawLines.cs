/*
 * Holds a design size and lazy lookups of the camera and canvas under the AppRoot object;
 * ExecuteInEditMode lets its callbacks run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawLines : MonoBehaviour
{
    float design_width = 2494;
    float design_height = 1536;
    Camera _camera = null;
    Canvas canvas = null;

    float screen_width;
    float screen_height;
    float real_height;
    float real_width;
    // Use this for initialization
    void Start()
    {
    }

    void CaculateRealSize()
    {
    }

    private float GetDesignRatio()
    {
        // With the default values, 2494 / 1536 gives about 1.62.
        return design_width / design_height;
    }

    float GetScreenRatio()
    {
        return screen_width / screen_height;
    }

    Camera GetMainCamera()
    {
        // The lookup repeats on every call until the object is found, after which the cached
        // component is returned.
        if(_camera == null)
        {
            GameObject go = GameObject.Find("AppRoot/MainCamera");
            if (go != null)
            {
                _camera = go.GetComponent<Camera>();
            }
        }
        
        return _camera;
    }

    Canvas GetMainCanvas()
    {
        if(canvas == null)
        {
            GameObject go = GameObject.Find("AppRoot/Canvas");
            if (go != null)
            {
                canvas = go.GetComponent<Canvas>();
            }
        }
       
        return canvas;
    }

    void OnDrawGizmos()
    {
        
    }
}
