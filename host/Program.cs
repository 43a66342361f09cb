// The start: plays the Unity player's part. It starts the game's server stand-in and points the
// HTTP proxy at it, loads the first scene (Title), runs frames until the title has faded in and
// prints what happened. With "start" or "continue" it then presses that title button and runs
// until the next scene is active. The save data is kept on quitting, as the player does.
using System;
using System.Linq;
using System.Net.Http;
using StandIn.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			using (var server = new GameServer())
			{
				HttpClient.DefaultProxy = server.Proxy;
				Engine.Log = line =>
				{
					if (line != null && (line.StartsWith("Scene loaded") || line.StartsWith("Exception"))) Console.WriteLine(line);
				};
				Engine.BuildScenes.AddRange(TitleScene.BuildOrder());
				Engine.SceneBuilder = name =>
				{
					if (name == "Title") TitleScene.Build();
				};

				Engine.LoadScene("Title");
				Engine.Run(1f);

				Console.WriteLine("Settings fetched: " + string.Join(", ", new[] { "adenable", "bannermode", "rectanglemode", "iconadmode", "interstitialmode", "actadPackage", "reviewurl", "fadetime" }
					.Select(key => key + "=" + PlayerPrefs.GetString(key)))
					+ ", actadRate=" + PlayerPrefs.GetInt("actadRate", 0) + ", toolpos=" + PlayerPrefs.GetFloat("toolpos", 0f));
				foreach (var web in UnityEngine.Object.FindObjectsOfType<WebViewObject>().Where(w => w.Visible))
					Console.WriteLine("Banner shown: " + web.name + " " + web.Url);
				Console.WriteLine("Push: launch tracked=" + GrowthPush.TrackedEvents.Contains("Launch"));

				if (args.Length == 0)
				{
					PlayerPrefs.Save();
					return 0;
				}
				var title = UnityEngine.Object.FindObjectOfType<TitleManager>();
				if (args[0] == "start") title.OnStart();
				else if (args[0] == "continue") title.OnSelect();
				else
				{
					Console.Error.WriteLine("usage: Host [start|continue]");
					return 2;
				}
				if (!Engine.RunUntil(() => SceneManager.GetActiveScene().name != "Title", 10f)) return 1;
				Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
				PlayerPrefs.Save();
				return 0;
			}
		}
	}
}
