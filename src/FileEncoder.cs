/*
 * Forwards byte-buffer encode and decode calls unchanged to LuaDLL.Lua.
 */
using XLua;

public class FileEncoder
{
    public static void encode(byte[] b, uint l)
    {
        LuaDLL.Lua.encode(b, l);
    }
    public static void decode(byte[] b, uint l)
    {
        LuaDLL.Lua.decode(b, l);
    }
}
