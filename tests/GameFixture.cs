using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

// The engine and the game keep statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game in-process as the Player does: fresh game statics, a fresh prefs file (so a new device and a new
// server player), the server stand-in on a loopback port, then Host.Boot(). Everything printed is kept in Log.
public static class GameFixture
{
	public static readonly List<string> Log = new List<string>();
	public static readonly List<string> ServerLog = new List<string>();
	public static string Url;
	static string prefs;

	// Boots a fresh game. keepPrefs: reuse the last prefs file and device id ("restart the program").
	public static string Boot(bool keepPrefs = false)
	{
		StartServer();
		Engine.LogHandler = s => { };
		Engine.ExceptionHandler = e => { };
		Engine.Reset();
		ResetStatics(typeof(GameManger).Assembly);
		ResetStatics(typeof(Host).Assembly);
		if (!keepPrefs || prefs == null)
			prefs = Path.Combine(Path.GetTempPath(), "jumptests", Guid.NewGuid().ToString("N"), "playerprefs.json");
		Engine.PrefsPath = prefs;
		TEPHPClient.ServerUrl = Url;
		Log.Clear();
		lock (ServerLog) ServerLog.Clear();
		return Keep(Host.Boot());
	}

	// One typed command, as the Player takes it; returns what it printed.
	public static string Do(string command) { return Keep(Host.Execute(command)); }

	public static string Show() { return Do("show"); }

	// Several commands in a row; returns everything they printed.
	public static string Do(params string[] commands) { return string.Concat(commands.Select(c => Do(c))); }

	// The exception lines printed since the boot (the Player prints "Exception: ..." for each one the engine caught).
	public static List<string> Exceptions
	{
		get { return Log.SelectMany(s => s.Split('\n')).Where(l => l.StartsWith("Exception:")).ToList(); }
	}

	public static void NoException()
	{
		Assert.True(Exceptions.Count == 0, string.Join("\n", Exceptions));
	}

	// The floor count and coins as the game holds them.
	public static int Floor { get { return (int)Get(GameManger.M_Instance, "MainRoleHighNum"); } }
	public static int Coins { get { return GameManger.M_Instance.MainRoleHeartNum; } }

	// A non-public field or property of an object (or of a type, for statics), for checking results.
	public static object Get(object target, string name)
	{
		Type t = target as Type ?? target.GetType();
		object o = target is Type ? null : target;
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		for (; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, all);
			if (f != null) return f.GetValue(o);
			PropertyInfo p = t.GetProperty(name, all);
			if (p != null) return p.GetValue(o);
		}
		throw new MissingMemberException(name);
	}

	// The server's record of a player (by uid), and every player it keeps.
	public static command.udata ServerPlayer(uint uid) { return GameServer.Players().Find(p => p.uid == uid); }
	public static List<command.udata> ServerPlayers() { return GameServer.Players(); }

	// The open pages' names, bottom first.
	public static List<string> Pages { get { return Host.OpenPages().ConvertAll(p => p.name); } }

	static string Keep(string s)
	{
		Log.Add(s);
		return s;
	}

	static void StartServer()
	{
		if (Url != null) return;
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		GameServer.Log = s => { lock (ServerLog) ServerLog.Add(s); };
		GameServer.Start(Url);
	}

	// Every static field of the assembly's types back to its initial value: defaults, then the static constructors again.
	static void ResetStatics(Assembly a)
	{
		foreach (Type t in a.GetTypes())
		{
			if (t.ContainsGenericParameters || t == typeof(GameFixture)) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
		}
		// TypeInitializer.Invoke does nothing once a type is initialised; a call from IL runs the constructor again.
		foreach (Type t in a.GetTypes())
		{
			if (t.ContainsGenericParameters || t.TypeInitializer == null) continue;
			DynamicMethod dm = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = dm.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)dm.CreateDelegate(typeof(Action)))();
		}
	}
}
