using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new device: an empty scene, nothing stored or owned, its own www folder, and the
/// console read.
/// </summary>
public abstract class SceneTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	int taken;
	protected readonly string www = Directory.CreateTempSubdirectory().FullName;

	protected SceneTest()
	{
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		OnePF.OpenIAB.resetForTest();
		Environment.SetEnvironmentVariable("WWW_ROOT", www);
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(www, true);
	}

	// What was printed since the last call.
	protected string Take()
	{
		string all = output.ToString();
		string said = all.Substring(taken);
		taken = all.Length;
		return said.Trim();
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(1f);
	}

	protected static void Tap(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	// Puts a file on the config server's host.
	protected void Serve(string path, byte[] content)
	{
		string file = Path.Combine(www, "config.example", path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, content);
	}
}
