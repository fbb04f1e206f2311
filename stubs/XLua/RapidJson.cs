// Stand-in for XLua's rapidjson builtin (require "rapidjson"): encode and decode done with
// System.Text.Json. A table whose keys are exactly 1..n is an array, any other table an object.
using System;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace XLua.LuaDLL
{
    public static partial class Lua
    {
        /// <summary>Pushes the module table: encode(value) and decode(text).</summary>
        public static int LoadRapidJson(IntPtr L)
        {
            lua_newtable(L);
            Utils.RegisterFunc(L, -1, "encode", JsonEncode);
            Utils.RegisterFunc(L, -1, "decode", JsonDecode);
            return 1;
        }

        static int JsonEncode(IntPtr L)
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                // Only argument 1 is read: lua-rapidjson's encode also takes an option table (such
                // as pretty and sort_keys), which this stub ignores, so the output is always
                // compact and object keys come out in lua_next order.
                WriteJson(L, 1, writer);
            }
            lua_pushbytes(L, stream.ToArray());
            return 1;
        }

        static void WriteJson(IntPtr L, int idx, Utf8JsonWriter w)
        {
            idx = lua_absindex(L, idx);
            switch (lua_type(L, idx))
            {
                case LuaTypes.LUA_TNIL: w.WriteNullValue(); break;
                case LuaTypes.LUA_TBOOLEAN: w.WriteBooleanValue(lua_toboolean(L, idx)); break;
                case LuaTypes.LUA_TNUMBER:
                    if (lua_isinteger(L, idx) != 0) w.WriteNumberValue(lua_toint64(L, idx));
                    else w.WriteNumberValue(lua_tonumber(L, idx));
                    break;
                case LuaTypes.LUA_TSTRING: w.WriteStringValue(lua_tostring(L, idx)); break;
                case LuaTypes.LUA_TTABLE:
                    long count = 0;
                    bool array = true;
                    lua_pushnil(L);
                    while (lua_next(L, idx) != 0)
                    {
                        count++;
                        array = array && lua_isinteger(L, -2) != 0;
                        lua_pop(L, 1);
                    }
                    array = array && count > 0 && lua_rawlen(L, idx) == count;
                    if (array)
                    {
                        w.WriteStartArray();
                        for (long i = 1; i <= count; i++)
                        {
                            lua_rawgeti(L, idx, i);
                            WriteJson(L, -1, w);
                            lua_pop(L, 1);
                        }
                        w.WriteEndArray();
                        break;
                    }
                    w.WriteStartObject();
                    lua_pushnil(L);
                    while (lua_next(L, idx) != 0)
                    {
                        // The key is copied before lua_tostring so that a number key is not changed in place.
                        lua_pushvalue(L, -2);
                        w.WritePropertyName(lua_tostring(L, -1) ?? "");
                        lua_pop(L, 1);
                        WriteJson(L, -1, w);
                        lua_pop(L, 1);
                    }
                    w.WriteEndObject();
                    break;
                default:
                    throw new InvalidOperationException("rapidjson.encode: cannot encode a " + lua_type(L, idx));
            }
        }

        /// <summary>Returns the value, or nil and the parser's message for text that is not JSON.</summary>
        static int JsonDecode(IntPtr L)
        {
            byte[] text = lua_tobytes(L, 1);
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text ?? new byte[0]))
                {
                    lua_checkstack(L, 64);
                    PushJson(L, doc.RootElement);
                }
                return 1;
            }
            catch (JsonException e)
            {
                lua_pushnil(L);
                lua_pushstring(L, e.Message);
                return 2;
            }
        }

        static void PushJson(IntPtr L, JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    lua_newtable(L);
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        lua_pushstring(L, p.Name);
                        PushJson(L, p.Value);
                        lua_rawset(L, -3);
                    }
                    break;
                case JsonValueKind.Array:
                    lua_newtable(L);
                    int i = 0;
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        PushJson(L, item);
                        lua_rawseti(L, -2, ++i);
                    }
                    break;
                case JsonValueKind.String: lua_pushstring(L, e.GetString()); break;
                case JsonValueKind.Number:
                    long n;
                    if (e.TryGetInt64(out n)) lua_pushint64(L, n);
                    else lua_pushnumber(L, e.GetDouble());
                    break;
                case JsonValueKind.True: lua_pushboolean(L, true); break;
                case JsonValueKind.False: lua_pushboolean(L, false); break;
                // JSON null decodes to nil in this stub, and the module has no rapidjson.null;
                // lua-rapidjson instead decodes null to its rapidjson.null placeholder. Here a
                // null array element is stored with lua_rawseti as nil and so leaves a hole in the
                // table.
                default: lua_pushnil(L); break;
            }
        }
    }
}
