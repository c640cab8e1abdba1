/// <summary>
/// Exposes the UnityEngine.LightType enum to Lua through a LuaInterface state. Register opens an
/// enum table between BeginEnum and EndEnum, binds four members to getters, and adds IntToEnum for
/// converting numbers. Lua calls these callbacks later with the raw state pointer.
/// </summary>
public class UnityEngine_LightTypeWrap {
	public UnityEngine_LightTypeWrap () {}
	public static void Register(LuaInterface.LuaState L) {
		L.BeginEnum(typeof(UnityEngine.LightType));
		// The setter is null, so these entries get a getter and no setter.
		L.RegVar("Spot", new LuaInterface.LuaCSFunction(get_Spot), null);
		L.RegVar("Directional", new LuaInterface.LuaCSFunction(get_Directional), null);
		L.RegVar("Point", new LuaInterface.LuaCSFunction(get_Point), null);
		L.RegVar("Area", new LuaInterface.LuaCSFunction(get_Area), null);
		L.RegFunction("IntToEnum", new LuaInterface.LuaCSFunction(IntToEnum));
		L.EndEnum();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Spot(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.LightType.Spot);
		// Returning 1 tells Lua that the callback pushed one result.
		return 1;
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Directional(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.LightType.Directional);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Point(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.LightType.Point);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Area(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.LightType.Area);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IntToEnum(System.IntPtr L)
	{
		// The first Lua argument is read as a double, and the cast truncates it toward zero, so
		// 2.7 becomes 2.
		int arg0 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 1);
		// The cast has no range check, so an integer that names no member still becomes a
		// LightType value.
		UnityEngine.LightType o = (UnityEngine.LightType)arg0;
		LuaInterface.ToLua.Push(L, o);
		return 1;
	}
}
