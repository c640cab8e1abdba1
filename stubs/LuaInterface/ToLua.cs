// Stand-in for ToLua's LuaInterface.ToLua (ToLua is not shipped here): pushing C# values to Lua and back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    public static class ToLua
    {
        // The C# objects that Lua holds as userdata, by id; shared by all states.
        static readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        static int nextId;

        public static void Push(IntPtr L, Enum e) => PushObject(L, e);

        static void PushObject(IntPtr L, object o)
        {
            var lua = Lua.FromIntPtr(L);
            int id;
            lock (objects)
            {
                id = ++nextId;
                objects[id] = o;
            }
            Marshal.WriteInt32(lua.NewUserData(sizeof(int)), id);
            LuaState.Get(L).PushMeta(o.GetType());
            lua.SetMetaTable(-2);
        }

        // The id inside a userdata made by PushObject (its metatable is a registered type's).
        static bool TryGetId(Lua lua, int index, out int id)
        {
            id = 0;
            if (lua.Type(index) != LuaType.UserData || lua.GetMetaField(index, ".get") == LuaType.Nil) return false;
            lua.Pop(1);
            id = Marshal.ReadInt32(lua.ToUserData(index));
            return true;
        }

        internal static object ToObject(Lua lua, int index)
        {
            if (!TryGetId(lua, index, out int id)) return null;
            lock (objects) return objects[id];
        }

        internal static object ToVarObject(Lua lua, int index)
        {
            switch (lua.Type(index))
            {
                case LuaType.Nil: return null;
                case LuaType.Boolean: return lua.ToBoolean(index);
                case LuaType.Number: return lua.ToNumber(index);
                case LuaType.String: return lua.ToString(index, false);
                case LuaType.UserData when TryGetId(lua, index, out _): return ToObject(lua, index);
                // A Lua table, a function, or any userdata not made by PushObject throws here,
                // unlike ToLua, whose ToVarObject turns a table into a LuaTable and a function
                // into a LuaFunction.
                default: throw new LuaException("no C# value for a Lua " + lua.TypeName(index));
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            var lua = Lua.FromIntPtr(L);
            object o = ToObject(lua, 1);
            // A type's own table (it is its own metatable) prints as Lua prints a table.
            lua.PushString(o != null ? o.ToString() : lua.TypeName(1) + ": 0x" + lua.ToPointer(1).ToInt64().ToString("x"));
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        internal static int op_Equality(IntPtr L)
        {
            var lua = Lua.FromIntPtr(L);
            object a = ToObject(lua, 1);
            lua.PushBoolean(a != null && a.Equals(ToObject(lua, 2)));
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        internal static int Collect(IntPtr L)
        {
            if (TryGetId(Lua.FromIntPtr(L), 1, out int id))
                lock (objects) objects.Remove(id);
            return 0;
        }
    }

    public static class LuaDLL
    {
        public static double lua_tonumber(IntPtr L, int index) => Lua.FromIntPtr(L).ToNumber(index);
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
