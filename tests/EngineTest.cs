// Shared set-up: each test is a fresh play session of the engine stand-in with an empty save folder,
// the example's scenes, the stand-in server on loopback (reached through http_proxy) and the console
// captured, so what the stand-ins print can be read.
using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
	protected static readonly string ServerFiles = Directory.CreateTempSubdirectory("stand-in-server").FullName;
	static readonly int port = StandInServer.Start(0, ServerFiles, ServerFiles);
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	static EngineTest()
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
	}

	protected EngineTest()
	{
		Host.Reset();
		Directory.Delete(Application.persistentDataPath, true);
		Host.BuildScene = Scenes.Build;
		Console.SetOut(output);
	}

	public void Dispose() { Console.SetOut(console); }

	protected string Printed { get { return output.ToString(); } }
	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
	protected static GameObject Find(string name) { return Host.Find(name); }
	protected static T Find<T>(string name) where T : class { return Host.Find(name).GetComponent<T>(); }

	protected static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Host.Frame();
	}

	protected static bool RunUntilScene(string scene, float seconds = 20f)
	{
		return Host.RunUntil(() => Scene == scene, seconds);
	}

	/// <summary>From the first scene to the main menu, as the app starts.</summary>
	protected static void StartApp()
	{
		Assert.True(Program.Start(), "no answer to the version check");
		Assert.True(RunUntilScene("Interface", 30f), "the app did not reach the menu: " + Scene);
		Host.Run(0.5f);
	}
}
