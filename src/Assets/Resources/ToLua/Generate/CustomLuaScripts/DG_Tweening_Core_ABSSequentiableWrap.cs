/*
 * Exposes DOTween's ABSSequentiable to a ToLua state as a System.Object subclass.
 */
using System;
using LuaInterface;

public class DG_Tweening_Core_ABSSequentiableWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(DG.Tweening.Core.ABSSequentiable), typeof(System.Object));
        // Lua tostring() on these objects goes through ToLua's shared string conversion.
        L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
        L.EndClass();
    }
}
