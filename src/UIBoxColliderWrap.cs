/// <summary>
/// Exposes UIBoxCollider to Lua as a MonoBehaviour subclass, with equality and string-conversion
/// metamethods; Register runs against a LuaState, and Lua calls op_Equality whenever two such
/// values are compared with ==.
/// </summary>
public class UIBoxColliderWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UIBoxCollider), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Unity's overloaded == is used, so a destroyed object compares equal to nil.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			// Exceptions, including a wrong argument count, become a Lua error.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
