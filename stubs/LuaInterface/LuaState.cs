// Stand-in for ToLua's LuaInterface.LuaState (ToLua is not shipped here): a real Lua 5.4 through KeraLua.
// A registered type is a table that is its own metatable; RegFunction puts functions in it, RegVar puts
// getters and setters in its ".get" and ".set" tables, which its __index and __newindex consult.
// Objects pushed to Lua are userdata holding an id into ToLua's object table, with their type's metatable.
using System;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    public class LuaState : IDisposable
    {
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        const string Dispatch = @"
local rawget, getmetatable, error, tostring = rawget, getmetatable, error, tostring
local function index(t, k)
  local mt = getmetatable(t)
  while mt do
    local v = rawget(mt, k)
    if v ~= nil then return v end
    local get = rawget(mt, '.get')[k]
    if get then return get(t) end
    mt = rawget(mt, '.base')
  end
  error('field or property ' .. tostring(k) .. ' does not exist', 2)
end
local function newindex(t, k, v)
  local mt = getmetatable(t)
  while mt do
    local set = rawget(mt, '.set')[k]
    if set then return set(t, v) end
    mt = rawget(mt, '.base')
  end
  error('field or property ' .. tostring(k) .. ' does not exist or is read-only', 2)
end
return index, newindex";

        internal readonly Lua lua;
        readonly List<LuaFunction> keepAlive = new List<LuaFunction>();
        readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
        readonly int indexRef, newindexRef;

        public LuaState()
        {
            lua = new Lua();
            lock (states) states[lua.Handle] = this;
            Check(lua.LoadString(Dispatch, "LuaState") == LuaStatus.OK && lua.PCall(0, 2, 0) == LuaStatus.OK);
            newindexRef = lua.Ref(LuaRegistry.Index);
            indexRef = lua.Ref(LuaRegistry.Index);
            // Objects of types that were never registered get System.Object's metatable.
            NewMeta(typeof(object), null);
            RegFunction("__tostring", ToLua.op_ToString);
            lua.Pop(1);
        }

        internal static LuaState Get(IntPtr L)
        {
            lock (states) return states[Lua.FromIntPtr(L).MainThread.Handle];
        }

        void Check(bool ok)
        {
            if (ok) return;
            string message = lua.ToString(-1);
            lua.Pop(1);
            throw new LuaException(message);
        }

        void PushFunction(LuaCSFunction fn)
        {
            var f = new LuaFunction(fn);
            keepAlive.Add(f);
            lua.PushCFunction(f);
        }

        void NewMeta(Type t, Type baseType)
        {
            lua.NewTable();
            lua.NewTable();
            lua.SetField(-2, ".get");
            lua.NewTable();
            lua.SetField(-2, ".set");
            lua.RawGetInteger(LuaRegistry.Index, indexRef);
            lua.SetField(-2, "__index");
            lua.RawGetInteger(LuaRegistry.Index, newindexRef);
            lua.SetField(-2, "__newindex");
            RegFunction("__eq", ToLua.op_Equality);
            RegFunction("__gc", ToLua.Collect);
            if (baseType != null && metaRefs.TryGetValue(baseType, out int baseRef))
            {
                lua.RawGetInteger(LuaRegistry.Index, baseRef);
                lua.SetField(-2, ".base");
            }
            lua.PushCopy(-1);
            lua.SetMetaTable(-2);
            lua.PushCopy(-1);
            metaRefs[t] = lua.Ref(LuaRegistry.Index);
        }

        // The type's table goes to a global of the type's name.
        void NewGlobalMeta(Type t, Type baseType)
        {
            NewMeta(t, baseType);
            lua.PushCopy(-1);
            lua.SetGlobal(t.Name);
        }

        // Pushes the metatable of the nearest registered type of t.
        internal void PushMeta(Type t)
        {
            int reference;
            while (!metaRefs.TryGetValue(t, out reference)) t = t.BaseType;
            lua.RawGetInteger(LuaRegistry.Index, reference);
        }

        public void BeginClass(Type t, Type baseType) => NewGlobalMeta(t, baseType);
        public void EndClass() => lua.Pop(1);

        public void BeginEnum(Type t)
        {
            NewGlobalMeta(t, null);
            RegFunction("__tostring", ToLua.op_ToString);
        }

        public void EndEnum() => lua.Pop(1);

        // The type's table is its own metatable, so its fields are set raw (past its __newindex).
        public void RegFunction(string name, LuaCSFunction func)
        {
            lua.PushString(name);
            PushFunction(func);
            lua.RawSet(-3);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            if (get != null) SetIn(".get", name, get);
            if (set != null) SetIn(".set", name, set);
        }

        void SetIn(string table, string name, LuaCSFunction fn)
        {
            lua.GetField(-1, table);
            PushFunction(fn);
            lua.SetField(-2, name);
            lua.Pop(1);
        }

        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
            Check(lua.LoadString(chunk, chunkName) == LuaStatus.OK && lua.PCall(0, 0, 0) == LuaStatus.OK);
        }

        // Runs the chunk and gives its first result.
        public T DoString<T>(string chunk, string chunkName = "LuaState.DoString")
        {
            Check(lua.LoadString(chunk, chunkName) == LuaStatus.OK && lua.PCall(0, 1, 0) == LuaStatus.OK);
            object value = ToLua.ToVarObject(lua, -1);
            lua.Pop(1);
            return value == null ? default : value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
        }

        // The value at a global path such as "name" or "LightType.Spot".
        public object this[string fullPath] => DoString<object>("return " + fullPath, fullPath);

        public void Dispose()
        {
            lock (states) states.Remove(lua.Handle);
            lua.Dispose();
        }
    }
}
