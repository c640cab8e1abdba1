/*
 * Checks two entry points outside the editor scenes: the Lua wrapper for light types, registered
 * into a fresh LuaState, and the LocalDriveInfo console program, started by reflection.
 */
using System;
using System.Reflection;
using LuaInterface;
using Xunit;

/// <summary>The other entry points: the Lua bindings and the LocalDriveInfo console program.</summary>
public class LuaAndConsoleTests
{
    [Fact]
    public void LightTypeWrapMakesTheLightTypesReadableFromLua()
    {
        using (var lua = new LuaState())
        {
            UnityEngine_LightTypeWrap.Register(lua);
            DG_Tweening_Core_ABSSequentiableWrap.Register(lua);
            Assert.Equal("Spot", lua.DoString<string>("return tostring(LightType.Spot)"));
            // IntToEnum(2) must give Point and IntToEnum(1) must equal Directional; an unknown
            // member name raises LuaException.
            Assert.Equal("Point", lua.DoString<string>("return tostring(LightType.IntToEnum(2))"));
            Assert.Equal(true, lua.DoString<bool>("return LightType.Directional == LightType.IntToEnum(1)"));
            Assert.Throws<LuaException>(() => lua.DoString("return LightType.Nothing"));
        }
    }

    [Fact]
    public void LocalDriveInfoRunsToItsEnd()
    {
        Type program = Type.GetType("LocalDriveInfo.Program, LocalDriveInfo");
        // Main is static and non-public, so it is found by reflection; once it returns, its static
        // str field must hold the first drive's name.
        program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
        Assert.Equal(System.IO.DriveInfo.GetDrives()[0].Name, program.GetField("str").GetValue(null));
    }
}
