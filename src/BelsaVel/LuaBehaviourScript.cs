/*
 * Defines serializable name/value pairs for strings, numbers, bools and Unity object references,
 * and a MonoBehaviour that keeps one list per value type. Unity saves those lists together with a
 * type name and index, but hides them from the default inspector. CleanAllAttributes empties all
 * seven lists at once.
 */
using System;
using System.Collections.Generic;
using XLua;
using UnityEngine;

namespace BelsaVel
{
    /// <summary>
    /// Each pair class links a name to one typed value, so several values of the same type can sit
    /// in one list and be told apart by valueName.
    /// </summary>
    [Serializable]
    public class LuaAttributeString
    {
        public string valueName;
        public string value;
    }

    [Serializable]
    public class LuaAttributeGameObject
    {
        public string valueName;
        public GameObject value;
    }

    [Serializable]
    public class LuaAttributeAudioClip
    {
        public string valueName;
        public AudioClip value;
    }

    [Serializable]
    public class LuaAttributeAnimation
    {
        public string valueName;
        public UnityEngine.Animation value;
    }

    [Serializable]
    public class LuaAttributeInt
    {
        public string valueName;
        public int value;
    }

    [Serializable]
    public class LuaAttributeFloat
    {
        public string valueName;
        public float value;
    }

    [Serializable]
    public class LuaAttributeBool
    {
        public string valueName;
        public bool value;
    }

    public class LuaBehaviourScript : MonoBehaviour
    {
        private LuaTable luaBehaviour;

        /// <summary>
        /// Empties all seven lists but leaves luaType and luaTypeIndex as they are, so the chosen
        /// type survives a reset of its values.
        /// </summary>
        public void CleanAllAttributes()
        {
            stringAttrs.Clear();
            floatAttrs.Clear();
            intAttrs.Clear();
            boolAttrs.Clear();
            objectAttrs.Clear();
            animationAttrs.Clear();
            audioAttrs.Clear();
        }
        /// <summary>
        /// HideInInspector with SerializeField means Unity still saves the list with the scene or
        /// prefab, but the default inspector does not draw it.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public List<LuaAttributeString> stringAttrs = new List<LuaAttributeString>();
        [HideInInspector]
        [SerializeField]
        public List<LuaAttributeFloat> floatAttrs = new List<LuaAttributeFloat>();
        [HideInInspector]
        [SerializeField]
        public List<LuaAttributeInt> intAttrs = new List<LuaAttributeInt>();
        [HideInInspector]
        [SerializeField]
        public List<LuaAttributeBool> boolAttrs = new List<LuaAttributeBool>();
        [HideInInspector]
        [SerializeField]
        public List<LuaAttributeGameObject> objectAttrs = new List<LuaAttributeGameObject>();
        [HideInInspector]
        [SerializeField]
        public List<LuaAttributeAnimation> animationAttrs = new List<LuaAttributeAnimation>();
        [HideInInspector]
        [SerializeField]
        public List<LuaAttributeAudioClip> audioAttrs = new List<LuaAttributeAudioClip>();
        /// <summary>
        /// Starts empty and is saved like the lists, but CleanAllAttributes does not reset it.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public string luaType = "";
        /// <summary>
        /// Starts at -1, which no zero-based list index can equal.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public int luaTypeIndex = -1;
    }
}
