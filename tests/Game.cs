using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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

	// Probe: stands in for a receiver outside this code (faders, camera, GUI, inventory, enemies,
	// textures and scale). It records each message it is sent, with its value, and answers nothing.
	public class Probe : MonoBehaviour
	{
		public readonly List<string> got = new List<string>(); // its own in each copy
		void N(string message) { got.Add(message); }
		void N(string message, object value) { N(message + " " + Convert.ToString(value, CultureInfo.InvariantCulture)); }
		void doFade() { N("doFade"); }
		void doPunishFade() { N("doPunishFade"); }
		void doDeleteFade() { N("doDeleteFade"); }
		void fadeIn() { N("fadeIn"); }
		void fadeOut() { N("fadeOut"); }
		void updateEffects() { N("updateEffects"); }
		void updateVolume(float v) { N("updateVolume", v); }
		void updateKarmaText(string text) { N("updateKarmaText", text); }
		void checkAssignType(Vector2 slot) { N("checkAssignType", slot); }
		void checkForCommon(string item) { N("checkForCommon", item); }
		void checkForInfo(string name) { N("checkForInfo", name); }
		void receiveId(int id) { N("receiveId", id); }
		void alreadyUsed() { N("alreadyUsed"); }
		void startedTalking() { N("startedTalking"); }
		void stoppedTalking() { N("stoppedTalking"); }
		void addPower() { N("addPower"); }
		void finished() { N("finished"); }
		void startAnimation() { N("startAnimation"); }
		void doRunIn() { N("doRunIn"); }
		void ping() { N("ping"); }
		void stoleFood() { N("stoleFood"); }
		void getSpeed(float s) { N("getSpeed", s); }
		void getScale(int type) { N("getScale", type); }
		void useToadTextures() { N("useToadTextures"); }
		void removeMoonflower() { N("removeMoonflower"); }
		void OnDamage(int a) { N("OnDamage", a); }
		void gotHit(int a) { N("gotHit", a); }
		void razorHit(int a) { N("razorHit", a); }
		void projectileHit(int a) { N("projectileHit", a); }
		void hitFromRight() { N("hitFromRight"); }
		void hitFromLeft() { N("hitFromLeft"); }
		void gotFrozen(int a) { N("gotFrozen", a); }
		void lightFire() { N("lightFire"); }
		void turnToToad() { N("turnToToad"); }
		void resetCounter() { N("resetCounter"); }
	}

	// What the object's probe was sent, in order.
	protected static string Got(Component c) { return string.Join(",", c.GetComponent<Probe>().got); }
	protected static string Got(GameObject go) { return Got(go.transform); }

	// A scene object, under a parent if one is given.
	protected static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	protected static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// A box collider w wide and h high, 10 deep; a trigger unless told otherwise.
	protected static BoxCollider Box(GameObject go, float w, float h = 4, bool trigger = true)
	{
		BoxCollider b = Add<BoxCollider>(go);
		b.size = new Vector3(w, h, 10);
		b.isTrigger = trigger;
		return b;
	}

	// A block prefab with a probe: Start Point 5 left of its origin, End Point 5 right and 1 up.
	protected static GameObject Block(string name)
	{
		GameObject b = Make(name);
		Make("Start Point", b, -5);
		Make("End Point", b, 5, 1);
		Add<Probe>(b);
		return Host.Prefab(b);
	}

	// A particle effect, not playing.
	protected static GameObject Fx(string name, GameObject parent = null)
	{
		GameObject g = Make(name, parent);
		Add<ParticleSystem>(g).isPlaying = false;
		return g;
	}

	protected static Texture[] Textures(string name, int count) { return Enumerable.Range(0, count).Select(i => new Texture(name + i)).ToArray(); }

	// A fawn (friendly, as playerHealth seeks its heirs), in the scene or as a prefab.
	protected static GameObject Fawn(float x, float y = 1, bool prefab = false)
	{
		GameObject f = Make("fawn", null, x, y);
		f.tag = "Friendly";
		Add<CharacterController>(f); Add<babyDeer>(f); Add<babyHealth>(f);
		return prefab ? Host.Prefab(f) : f;
	}

	// The dialogue box the talkers look for by name.
	protected static GUIText Dialogue()
	{
		GUIText box = Add<GUIText>(Make("dialogueBox"));
		Add<dialogueBox>(box.gameObject);
		return box;
	}

	protected static void Press(string button) { Input.SetButton(button, true); Host.Frame(); Input.SetButton(button, false); Host.Frame(); }

	// The mouse moved onto a GUI element (its position is in screen fractions), then the left button.
	protected static void Point(Component c)
	{
		Input.mousePosition = new Vector3(c.transform.position.x * Screen.width, c.transform.position.y * Screen.height, 0);
		Host.Frame();
	}

	protected static void Mouse(bool down) { Input.SetMouseButton(0, down); Host.Frame(); }

	protected static void Click(Component c) { Point(c); Mouse(true); Mouse(false); }
}
