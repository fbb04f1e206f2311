/*
 * Lets a Lua table serve as an ITableViewDataSource by forwarding each interface call to the
 * table's function of the same name. Each method pushes the error handler, fetches the table
 * through its registry reference, looks up the function, and calls it with the table as self plus
 * the C# arguments under a protected call. It then converts the single result and resets the
 * stack. A lookup error or a non-function field raises an exception instead of returning a
 * default.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class ITableViewDataSourceBridge : LuaBase, ITableViewDataSource
    {
        /// <summary>
        /// Builds a bridge around a registry reference to a Lua table, exactly as the constructor
        /// does.
        /// </summary>
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new ITableViewDataSourceBridge(reference, luaenv);
        }

        public ITableViewDataSourceBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        int ITableViewDataSource.GetNumberOfRowsForTableView(TableView tableView)
        {
            IntPtr L = luaEnv.L;
            // The handler's stack index anchors everything after it: errFunc - 1 is the top to
            // restore on exit or error, and errFunc + 1 is where the table and later the single
            // result sit.
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "GetNumberOfRowsForTableView");
            
            // The field lookup is protected, so an error raised while indexing the table is
            // reported like any other call error.
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function GetNumberOfRowsForTableView");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            // Copies the table above the function, then removes the original: the stack goes from
            // handler, table, function to handler, function, table, so the table is passed as
            // self. That is why pcall is given one more argument than the interface method has.
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            translator.Push(L, tableView);
            
            if (0 != LuaAPI.lua_pcall(L, 2, 1, errFunc))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
                
            // After pcall, the one requested result replaces the function and arguments at errFunc
            // + 1; settop then drops it together with the handler.
            int __gen_ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
            
        }
        
        float ITableViewDataSource.GetHeightForRowInTableView(TableView tableView, int row)
        {
            IntPtr L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "GetHeightForRowInTableView");
            
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function GetHeightForRowInTableView");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            translator.Push(L, tableView);
            LuaAPI.xlua_pushinteger(L, row);
            
            // Three arguments: the table as self, tableView and row.
            if (0 != LuaAPI.lua_pcall(L, 3, 1, errFunc))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
                
            // Lua numbers are doubles, so the result is narrowed to float here.
            float __gen_ret = (float)LuaAPI.lua_tonumber(L, errFunc + 1);
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
            
        }
        
        TableViewCell ITableViewDataSource.GetCellForRowInTableView(TableView tableView, int row)
        {
            IntPtr L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "GetCellForRowInTableView");
            
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function GetCellForRowInTableView");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            translator.Push(L, tableView);
            LuaAPI.xlua_pushinteger(L, row);
            
            if (0 != LuaAPI.lua_pcall(L, 3, 1, errFunc))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
                
            // The translator maps the returned Lua value back to a TableViewCell before the stack
            // is reset.
            TableViewCell __gen_ret = (TableViewCell)translator.GetObject(L, errFunc + 1, typeof(TableViewCell));
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
            
        }
        
    }
}
