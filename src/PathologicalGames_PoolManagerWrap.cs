/// <summary>
/// Registers a Lua static library named PoolManager with a GetSpawnPool function and a read-only
/// Pools value; each callback pushes one result onto the Lua stack and turns any thrown exception
/// into a Lua error.
/// </summary>
public class PathologicalGames_PoolManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginStaticLibs("PoolManager");
		L.RegFunction("GetSpawnPool", GetSpawnPool);
		// Passing null as the setter leaves Pools without a setter on the Lua side.
		L.RegVar("Pools", get_Pools, null);
		L.EndStaticLibs();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetSpawnPool(System.IntPtr L)
	{
		try
		{
			// The call must pass exactly one argument, and it must be a string.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			PathologicalGames.SpawnPool o = PathologicalGames.PoolManager.GetSpawnPool(arg0);
			LuaInterface.ToLua.PushSealed(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_Pools(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.PushObject(L, PathologicalGames.PoolManager.Pools);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
