/*
 * Lua-callable null test; Unity's == also counts destroyed components as null.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
static public class ComponetExtension
{
    public static bool is_null(this Component component)
    {
        return component == null;
    }
}
