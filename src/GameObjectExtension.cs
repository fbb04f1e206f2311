/*
 * Lua-callable shortcuts on GameObject for reading and writing its Transform position, rotation
 * and scale, its RectTransform size and anchored position, and for parenting, cloning and
 * destroying. The whole-vector and xyz setters overwrite every axis. The single-axis setters read
 * the current vector, change one component and write it back. The RectTransform helpers look the
 * component up on each call, and do nothing or return zero when it is absent. Only set_position
 * checks obj for null; the others reach obj.transform directly, so callers are expected to pass a
 * live object.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
static public class GameObjectExtension
{
    /// <summary>
    /// Returns without effect when obj is null or destroyed, because Unity's == treats a destroyed
    /// object as null.
    /// </summary>
    static public void set_position(this GameObject obj, Vector3 vec)
    {
        if (null == obj)
        {
            return;
        }

        obj.transform.position = vec;
    }

    /// <summary>
    /// Omitted arguments default to 0, so set_position_xyz(5) moves the object to world (5, 0, 0)
    /// rather than changing only x.
    /// </summary>
    static public void set_position_xyz(this GameObject obj, float x = 0, float y = 0, float z = 0)
    {
        obj.transform.position = new Vector3(x, y, z);
    }

    /// <summary>
    /// Transform.position returns a copy of the struct, so assigning to its x directly would not
    /// compile; the copy is edited and written back. Example: at (1, 2, 3), set_position_x(7)
    /// yields (7, 2, 3).
    /// </summary>
    static public void set_position_x(this GameObject obj, float x)
    {
        Vector3 vec = obj.transform.position;
        vec.x = x;
        obj.transform.position = vec;
    }

    static public void set_position_y(this GameObject obj, float y)
    {
        Vector3 vec = obj.transform.position;
        vec.y = y;
        obj.transform.position = vec;
    }

    static public void set_position_z(this GameObject obj, float z)
    {
        Vector3 vec = obj.transform.position;
        vec.z = z;
        obj.transform.position = vec;
    }

    static public Vector3 get_position(this GameObject obj)
    {
        return obj.transform.position;
    }

    static public float get_position_x(this GameObject obj)
    {
        return obj.transform.position.x;
    }

    static public float get_position_y(this GameObject obj)
    {
        return obj.transform.position.y;
    }

    static public float get_position_z(this GameObject obj)
    {
        return obj.transform.position.z;
    }

    /// <summary>
    /// The local variants act relative to the parent; for a root object they give the same result
    /// as the world ones.
    /// </summary>
    static public void set_local_position(this GameObject obj, Vector3 vec)
    {
        obj.transform.localPosition = vec;
    }

    static public void set_local_position_xyz(this GameObject obj, float x = 0, float y = 0, float z = 0)
    {
        obj.transform.localPosition = new Vector3(x, y, z);
    }

    static public void set_local_position_x(this GameObject obj, float x)
    {
        Vector3 vec = obj.transform.localPosition;
        vec.x = x;
        obj.transform.localPosition = vec;
    }

    static public void set_local_position_y(this GameObject obj, float y)
    {
        Vector3 vec = obj.transform.localPosition;
        vec.y = y;
        obj.transform.localPosition = vec;
    }

    static public void set_local_position_z(this GameObject obj, float z)
    {
        Vector3 vec = obj.transform.localPosition;
        vec.z = z;
        obj.transform.localPosition = vec;
    }

    static public Vector3 get_local_position(this GameObject obj)
    {
        return obj.transform.localPosition;
    }

    static public float get_local_position_x(this GameObject obj)
    {
        return obj.transform.localPosition.x;
    }

    static public float get_local_position_y(this GameObject obj)
    {
        return obj.transform.localPosition.y;
    }

    static public float get_local_position_z(this GameObject obj)
    {
        return obj.transform.localPosition.z;
    }

    /// <summary>
    /// Takes Euler angles in degrees in world space; Unity stores the rotation as a quaternion.
    /// </summary>
    static public void set_rotation(this GameObject obj, Vector3 rotation)
    {
        obj.transform.eulerAngles = rotation;
    }

    static public void set_rotation_xyz(this GameObject obj, float x = 0, float y = 0, float z = 0)
    {
        obj.transform.eulerAngles = new Vector3(x, y, z);
    }

    /// <summary>
    /// Reading eulerAngles converts from the stored quaternion, so the other two axes may come back
    /// as an equivalent but different triple before they are written again.
    /// </summary>
    static public void set_rotation_x(this GameObject obj, float x)
    {
        Vector3 vec = obj.transform.eulerAngles;
        vec.x = x;
        obj.transform.eulerAngles = vec;
    }

    static public void set_rotation_y(this GameObject obj, float y)
    {
        Vector3 vec = obj.transform.eulerAngles;
        vec.y = y;
        obj.transform.eulerAngles = vec;
    }

    static public void set_rotation_z(this GameObject obj, float z)
    {
        Vector3 vec = obj.transform.eulerAngles;
        vec.z = z;
        obj.transform.eulerAngles = vec;
    }

    static public Vector3 get_rotation(this GameObject obj)
    {
        return obj.transform.eulerAngles;
    }

    /// <summary>
    /// Values read back are normalised to the range 0 to 360, so after set_rotation_x(-30) this
    /// returns 330.
    /// </summary>
    static public float get_rotation_x(this GameObject obj)
    {
        return obj.transform.eulerAngles.x;
    }

    static public float get_rotation_y(this GameObject obj)
    {
        return obj.transform.eulerAngles.y;
    }

    static public float get_rotation_z(this GameObject obj)
    {
        return obj.transform.eulerAngles.z;
    }

    static public void set_local_rotation(this GameObject obj, Vector3 rotation)
    {
        obj.transform.localEulerAngles = rotation;
    }

    static public void set_local_rotation_xyz(this GameObject obj, float x = 0, float y = 0, float z = 0)
    {
        obj.transform.localEulerAngles = new Vector3(x, y, z);
    }

    static public void set_local_rotation_x(this GameObject obj, float x)
    {
        Vector3 vec = obj.transform.localEulerAngles;
        vec.x = x;
        obj.transform.localEulerAngles = vec;
    }

    static public void set_local_rotation_y(this GameObject obj, float y)
    {
        Vector3 vec = obj.transform.localEulerAngles;
        vec.y = y;
        obj.transform.localEulerAngles = vec;
    }

    static public void set_local_rotation_z(this GameObject obj, float z)
    {
        Vector3 vec = obj.transform.localEulerAngles;
        vec.z = z;
        obj.transform.localEulerAngles = vec;
    }

    static public Vector3 get_local_rotation(this GameObject obj)
    {
        return obj.transform.localEulerAngles;
    }

    static public float get_local_rotation_x(this GameObject obj)
    {
        return obj.transform.localEulerAngles.x;
    }

    static public float get_local_rotation_y(this GameObject obj)
    {
        return obj.transform.localEulerAngles.y;
    }

    static public float get_local_rotation_z(this GameObject obj)
    {
        return obj.transform.localEulerAngles.z;
    }

    /// <summary>
    /// Scale is always local here, because Transform only allows localScale to be written.
    /// </summary>
    static public void set_scale(this GameObject obj, Vector3 scale)
    {
        obj.transform.localScale = scale;
    }

    /// <summary>
    /// Defaults of 0 collapse unspecified axes: set_scale_xyz(2) gives (2, 0, 0), which flattens
    /// the object on y and z.
    /// </summary>
    static public void set_scale_xyz(this GameObject obj, float x = 0, float y = 0, float z = 0)
    {
        obj.transform.localScale = new Vector3(x, y, z);
    }

    /// <summary>
    /// Calling with no value sets this axis to 0 and collapses it.
    /// </summary>
    static public void set_scale_x(this GameObject obj, float x = 0)
    {
        Vector3 vec = obj.transform.localScale;
        vec.x = x;
        obj.transform.localScale = vec;
    }

    static public void set_scale_y(this GameObject obj, float y = 0)
    {
        Vector3 vec = obj.transform.localScale;
        vec.y = y;
        obj.transform.localScale = vec;
    }

    static public void set_scale_z(this GameObject obj, float z = 0)
    {
        Vector3 vec = obj.transform.localScale;
        vec.z = z;
        obj.transform.localScale = vec;
    }

    /// <summary>
    /// Returns localScale, so any scale inherited from parents is not included.
    /// </summary>
    static public Vector3 get_scale(this GameObject obj)
    {
        		return obj.transform.localScale;
        	}

	static public float get_scale_x(this GameObject obj)
        	{
        		return obj.transform.localScale.x;
        	}

	static public float get_scale_y(this GameObject obj)
        	{
        		return obj.transform.localScale.y;
        	}

	static public float get_scale_z(this GameObject obj)
        	{
        		return obj.transform.localScale.z;
        	}

	/// <summary>
	/// sizeDelta is the size relative to the anchors and equals the real size only when the anchors
	/// meet at one point. Without a RectTransform the call does nothing.
	/// </summary>
	static public void set_size(this GameObject obj, Vector2 v)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            rt.sizeDelta = v;
        }
	}
	
	static public void set_size_wh(this GameObject obj, float w = 0, float h = 0)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            rt.sizeDelta = new Vector2(w,h);
        }
	}
	
	static public void set_width(this GameObject obj, float w)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            Vector2 v = rt.sizeDelta;
            v.x = w;
            rt.sizeDelta = v;
        }
	}
	
	static public void set_height(this GameObject obj, float h)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            Vector2 v = rt.sizeDelta;
            v.y = h;
            rt.sizeDelta = v;
        }
	}
	
	/// <summary>
	/// Reads the computed rect, not sizeDelta, so the result can differ from what set_width stored.
	/// With anchors stretched across a 300-wide parent and sizeDelta.x of 100, this returns 400. It
	/// returns 0 when there is no RectTransform, which looks the same as a zero width.
	/// </summary>
	static public float get_width(this GameObject obj)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            return rt.rect.size.x;
        }
        return 0;
	}
	
	static public float get_height(this GameObject obj)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            return rt.rect.size.y;
        }
        return 0;
	}
	
	/// <summary>
	/// anchoredPosition is the pivot's offset from the anchor reference point; the 3D variant also
	/// carries z.
	/// </summary>
	static public void set_anchored_position(this GameObject obj, Vector2 v)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            rt.anchoredPosition = v;
        }
	}

	static public void set_anchored_position3d(this GameObject obj, Vector3 v)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            rt.anchoredPosition3D = v;
        }
	}	
	
	static public void set_anchored_position_xy(this GameObject obj, float x = 0, float y = 0)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            rt.anchoredPosition = new Vector2(x,y);
        }
	}

	/// <summary>
	/// Uses the same copy, edit and write-back pattern as the single-axis Transform setters,
	/// because anchoredPosition is also a struct copy.
	/// </summary>
	static public void set_anchored_position_x(this GameObject obj, float x = 0)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            Vector2 v = rt.anchoredPosition;
            v.x = x;
            rt.anchoredPosition = v;
        }
	}
		
	static public void set_anchored_position_y(this GameObject obj, float y = 0)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            Vector2 v = rt.anchoredPosition;
            v.y = y;
            rt.anchoredPosition = v;
        }
	}

	/// <summary>
	/// Falls back to Vector2.zero when there is no RectTransform, so a missing component cannot be
	/// told apart from an origin position.
	/// </summary>
	static public Vector2 get_anchored_position(this GameObject obj)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            return rt.anchoredPosition;
        }
        return Vector2.zero;
	}

	static public Vector3 get_anchored_position3d(this GameObject obj)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            return rt.anchoredPosition3D;
        }
        return Vector3.zero;
	}	

	static public float get_anchored_position_x(this GameObject obj)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            return rt.anchoredPosition.x;
        }
        return 0;
	}
		
	static public float get_anchored_position_y(this GameObject obj)
	{
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (null != rt)
        {
            return rt.anchoredPosition.y;
        }
        return 0;
	}	

    /// <summary>
    /// Gives null when the object has no RectTransform, for example a plain 3D object.
    /// </summary>
    static public RectTransform get_rect_transform(this GameObject obj)
    {
        return obj.GetComponent<RectTransform>();
    }
		
	/// <summary>
	/// Returns null for an object at the scene root.
	/// </summary>
	static public GameObject get_parent(this GameObject obj)
	{
		Transform trans = obj.transform.parent;
		if (null != trans)
		{
			return trans.gameObject;
		}

		return null;
	}

	/// <summary>
	/// A null parent is ignored, so this cannot move obj back to the scene root. The one-argument
	/// SetParent keeps the world position, rotation and scale and adjusts the local values to
	/// match.
	/// </summary>
	static public void set_parent(this GameObject obj, GameObject parent)
	{
		if (null != parent)
		{
			obj.transform.SetParent(parent.transform);
		}
	}

	/// <summary>
	/// Instantiate copies obj with all its components and children at the scene root and appends a
	/// suffix to the name, so the name is reset to the source's.
	/// </summary>
	static public GameObject clone(this GameObject obj)
	{
		var go = UnityEngine.GameObject.Instantiate(obj);
		go.name = obj.name;

		return go;
	}

	/// <summary>
	/// With a null parent this falls back to clone, and the copy lands at the root instead.
	/// </summary>
	static public GameObject cloneTo(this GameObject obj, GameObject parent)
	{
		if (null != parent)
		{
			var go = UnityEngine.GameObject.Instantiate(obj, parent.transform);
			go.name = obj.name;
			return go;
		}
		return obj.clone();
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the children stay listed and childCount is
	/// unchanged right after this call. Walking from the last index down keeps each GetChild index
	/// valid in any case.
	/// </summary>
	static public void remove_children(this GameObject obj)
	{
		var cnt = obj.transform.childCount;
		if (cnt>0)
		{
			for (int i=cnt-1; i>=0; i--)
			{
				obj.transform.GetChild(i).gameObject.die();
			}
		}
	}

	/// <summary>
	/// The object and its children are removed at the end of the current frame, not at once.
	/// </summary>
	static public void die(this GameObject obj)
	{
		GameObject.Destroy(obj);
	}

    static public bool is_null(this GameObject obj)
    {
        return obj == null;
    }
}
