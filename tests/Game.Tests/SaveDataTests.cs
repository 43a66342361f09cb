/*
 * Writes MyPlayerPrefs values of each type and flushes them. It then reads them back from fresh
 * copies of the Game and Stubs assemblies in a collectible AssemblyLoadContext, reached through
 * reflection. Each copy starts from its own static state, so it can only see what was saved. A
 * second fresh copy checks that a delete followed by a flush is saved as well.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class SaveDataTests : GameTest
	{
		/// <summary>A new run of the game: its own copy of the game and the engine, which read the save file afresh.</summary>
		sealed class NewRun : AssemblyLoadContext
		{
			public NewRun() : base(true)
			{
			}

			protected override Assembly Load(AssemblyName name)
			{
				// Returning null for any other name lets the default context resolve it, so only
				// these two assemblies are loaded twice.
				return name.Name == "Game" || name.Name == "Stubs" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
			}

			public object Call(string type, string method, params object[] args)
			{
				// MyPlayerPrefs is in Game and any other type is looked up in Stubs. The overload
				// is chosen by the runtime types of args, so no argument may be null.
				var t = LoadFromAssemblyName(new AssemblyName(type == "MyPlayerPrefs" ? "Game" : "Stubs")).GetType(type);
				return t.GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);
			}
		}

		[Fact]
		public void MyPlayerPrefsKeepsEachTypeAcrossARestart()
		{
			MyPlayerPrefs.SetInt("Point", 70);
			MyPlayerPrefs.SetFloat("volume", 0.5f);
			MyPlayerPrefs.SetBoolean("sound", true);
			MyPlayerPrefs.SetString("name", "player");
			MyPlayerPrefs.SetInt("unsaved", 1);
			MyPlayerPrefs.SetInt("a,b", 2);
			MyPlayerPrefs.SetValue("moves", 5L);
			MyPlayerPrefs.SetString("memo", null);
			MyPlayerPrefs.Flush();
			// "late" is set after the last flush, so the new run does not see it, while "unsaved"
			// was flushed and stays until it is deleted.
			MyPlayerPrefs.SetInt("late", 1);
			Engine.Reset();

			var run = new NewRun();
			Assert.Equal(70, run.Call("MyPlayerPrefs", "GetInt", "Point"));
			Assert.Equal(0.5f, run.Call("MyPlayerPrefs", "GetFloat", "volume"));
			Assert.Equal(true, run.Call("MyPlayerPrefs", "GetBoolean", "sound"));
			Assert.Equal("player", run.Call("MyPlayerPrefs", "GetString", "name"));
			Assert.Equal(false, run.Call("MyPlayerPrefs", "HasKey", "late"));
			Assert.Equal(2, run.Call("MyPlayerPrefs", "GetInt", "a,b"));
			Assert.Equal("", run.Call("MyPlayerPrefs", "GetString", "memo"));
			// GetValue is generic, so it is picked by name and parameter count and closed over
			// long before the call.
			var getvalue = run.LoadFromAssemblyName(new AssemblyName("Game")).GetType("MyPlayerPrefs").GetMethods().Single(m => m.Name == "GetValue" && m.GetParameters().Length == 1);
			Assert.Equal(5L, getvalue.MakeGenericMethod(typeof(long)).Invoke(null, new object[] { "moves" }));
			var keys = (string)run.Call("UnityEngine.PlayerPrefs", "GetString", "KeysInfo");
			// KeysInfo lists each flushed key with a type suffix, _i, _f, _b or _s. The comma in
			// "a,b" is stored as %2C, so it does not break the comma-split list, and the long and
			// the null string both carry _s. Ordinal sorting makes the check independent of save
			// order.
			Assert.Equal(new[] { "Point_i", "a%2Cb_i", "memo_s", "moves_s", "name_s", "sound_b", "unsaved_i", "volume_f" }, keys.Split(',').OrderBy(k => k, StringComparer.Ordinal));
			run.Call("MyPlayerPrefs", "DeleteKey", "unsaved");
			run.Call("MyPlayerPrefs", "Flush");
			run.Unload();

			var next = new NewRun();
			Assert.Equal(false, next.Call("MyPlayerPrefs", "HasKey", "unsaved"));
			next.Unload();
		}
	}
}
