using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh engine stand-in with its own save folder.
public abstract class Game : IDisposable
{
	protected Game()
	{
		Host.Echo = false;
		Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "deer-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Host.persistentDataPath);
		Host.Reset();
	}

	public void Dispose() { Directory.Delete(Host.persistentDataPath, true); }

	protected static string SaveFile { get { return Path.Combine(Host.persistentDataPath, "SaveData.xml"); } }

	// A scene object, under a parent if one is given.
	protected static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A block prefab with a probe: Start Point 5 left of its origin, End Point 5 right and 1 up.
	protected static GameObject Block<TProbe>(string name) where TProbe : Component
	{
		GameObject b = Make(name);
		Make("Start Point", b, -5);
		Make("End Point", b, 5, 1);
		Add<TProbe>(b);
		return Host.Prefab(b);
	}

	protected static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	protected static void Press(string button) { Input.SetButton(button, true); Host.Frame(); Input.SetButton(button, false); Host.Frame(); }
}
