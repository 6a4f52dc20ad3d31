/*
 * Drives several UI and math components through EngineLoop on a fixed 0.125 s step and prints what
 * they produce. Run keeps the caller's step and resets the engine, then builds the objects between
 * BeginLoad and EndLoad, filling private serialized fields through Scene.Field. It then feeds
 * simulated mouse and key input frame by frame, steps the message window and a number tween, sets
 * bits on the sprite array and solves two cubics. The step is put back at the end. The helpers
 * only format output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the reusable components that no scene of the game uses (Pad, MessageWindow, UISpriteNumber,
/// UISpriteArray, CubicFunction) on fixed inputs and prints what each computed.
/// </summary>
public static class ComponentsExample {
	public static void Run() {
		// Kept so the step can be restored at the end; the reset and the 0.125 s step apply only
		// while Run executes.
		float timeStep = EngineLoop.TimeStep;
		EngineLoop.Reset();
		EngineLoop.TimeStep = 0.125f;
		// The camera, pad, window and sprites are all created between BeginLoad and EndLoad, the
		// same bracket Scene.Build puts around its construction.
		EngineLoop.BeginLoad();
		var camera = new GameObject("Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		// The buttons sit at x -2 and x 2 with unit box colliders, so a screen point over one
		// cannot also hit the other.
		var left = Button(PadKey.Left, KeyCode.LeftArrow, -2);
		var shot = Button(PadKey.Shot, KeyCode.Z, 2);
		var pad = new GameObject("Pad").AddComponent<Pad>();
		Scene.Field(pad, "camera", camera);
		Scene.Field(pad, "buttons", new[] { left, shot });

		var window = new GameObject("MessageWindow").AddComponent<MessageWindow>();

		var number = new GameObject("Number").AddComponent<UISpriteNumber>();
		number.sprites = Sprites(number.transform, 3);
		Scene.Field(number, "mAtlas", new GameObject("Atlas").AddComponent<UIAtlas>());
		for (int i = 0; i < 10; i++) {
			Scene.Field(number, "mSpriteName" + i, "digit" + i);
		}
		number.number = 42;

		var array = new GameObject("Array").AddComponent<UISpriteArray>();
		array.sprites = Sprites(array.transform, 4);
		Scene.Field(array, "mActiveSpriteName", "star_on");
		Scene.Field(array, "mInactiveSpriteName", "star_off");
		Scene.Field(array, "actives", new List<bool> { false, false, false, false });
		EngineLoop.EndLoad();

		// This screen point over Shot's centre is reused for all three pad frames, so the mouse
		// stays on Shot throughout.
		Vector3 onShot = camera.WorldToScreenPoint(shot.transform.position);
		// Frame 1 has the mouse down on Shot only, frame 2 adds LeftArrow, and frame 3 releases
		// the mouse while LeftArrow stays held; each frame prints what is held and what was newly
		// pressed.
		PadFrame(pad, "mouse down on Shot", true, onShot, false);
		PadFrame(pad, "mouse held on Shot, key LeftArrow down", true, onShot, true);
		PadFrame(pad, "mouse up, key LeftArrow held", false, onShot, true);
		// The key is released so that no later step sees LeftArrow still held.
		Input.SetKey(KeyCode.LeftArrow, false);

		window.message("Hello");
		window.message("Welcome");
		window.message("Bye");
		var label = window.GetComponent<UILabel>();
		string shown = label.text;
		float given = Time.time;
		// Sixteen steps of 0.125 s cover 2 s; a line is printed only when the label text changes,
		// together with the time since the three messages were given.
		for (int i = 0; i < 16; i++) {
			EngineLoop.Step();
			if (label.text != shown) {
				shown = label.text;
				// Leading and trailing newlines are dropped, and inner newlines print as " / " so
				// each change fits on one line.
				Console.WriteLine("message window {0}s after three messages: {1}", F(Time.time - given), shown.Trim('\n').Replace("\n", " / "));
			}
		}

		Console.WriteLine("sprite number 42: {0}", Names(number.sprites));
		// Four 0.125 s steps add up to exactly the tween's 0.5 s.
		number.TweenNumberTo(100, 0.5f);
		for (int i = 0; i < 4; i++) {
			EngineLoop.Step();
			Console.WriteLine("sprite number tween to 100 over 0.5s, frame {0}: {1} {2}", i + 1, number.number, Names(number.sprites));
		}

		// Over four bits, 6 is 0110 and 12 is 1100; PadLeft shows every bit so each value can be
		// matched against the four sprite names.
		foreach (int bits in new[] { 6, 12 }) {
			array.SetActive(bits);
			Console.WriteLine("sprite array bits {0} ({1}): {2}", bits, Convert.ToString(bits, 2).PadLeft(4, '0'), Names(array.sprites));
		}

		// As y = ax³+bx²+cx+d, the labelled conditions give d = 1, c = 0, a+b = 1 and 8a+4b = 8,
		// so the curve is y = x³ + 1.
		Console.WriteLine("cubic through (0,1) (1,2) (2,9), slope 0 at 0: {0}",
			Coefficients(CubicFunction.Process3PointsAndVelocity(new Vector2(0, 1), new Vector2(1, 2), new Vector2(2, 9), new Vector2(0, 0))));
		// The labelled conditions give y = 3x² − 2x³: at x = 1 it is 3 − 2 = 1 and its slope is 6
		// − 6 = 0.
		Console.WriteLine("cubic through (0,0) (1,1), slope 0 at 0 and 1: {0}",
			Coefficients(CubicFunction.Process2PointsAnd2Velocities(new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0))));
		EngineLoop.TimeStep = timeStep;
	}

	static PadButton Button(PadKey padKey, KeyCode key, float x) {
		var go = new GameObject(padKey.ToString());
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<BoxCollider>().size = Vector3.one;
		var button = go.AddComponent<PadButton>();
		button.padKey = padKey;
		button.key = key;
		return button;
	}

	/// <summary>
	/// Sets the mouse and the LeftArrow key, then steps one frame so Pad reads that input before
	/// its pressed keys and positions are printed.
	/// </summary>
	static void PadFrame(Pad pad, string input, bool mouse, Vector3 position, bool leftKey) {
		Input.SetMouse(mouse, position);
		Input.SetKey(KeyCode.LeftArrow, leftKey);
		EngineLoop.Step();
		var pressed = pad.GetPadKeys().Select(p => string.Format("{0} at ({1}, {2}, {3})", p.Key, F(p.Value.x), F(p.Value.y), F(p.Value.z)));
		Console.WriteLine("pad, {0}: pressed {1}; newly pressed {2}", input, List(pressed), List(pad.GetPadKeyDown()));
	}

	static string List<T>(IEnumerable<T> items) {
		// An empty sequence prints as "none" rather than as an empty string.
		return items.Any() ? string.Join(", ", items) : "none";
	}

	static UISprite[] Sprites(Transform parent, int count) {
		var sprites = new UISprite[count];
		for (int i = 0; i < count; i++) {
			sprites[i] = new GameObject("Sprite" + i).AddComponent<UISprite>();
			sprites[i].transform.parent = parent;
		}
		return sprites;
	}

	static string Names(UISprite[] sprites) {
		return string.Join(" ", sprites.Select(s => s.spriteName));
	}

	static string Coefficients(CubicFunction f) {
		return string.Format("a={0} b={1} c={2} d={3}", F(f.a), F(f.b), F(f.c), F(f.d));
	}

	// Rounded, and without a minus sign on zero.
	static string F(float value) {
		// The float is widened to double for Math.Round; for example, 0.12345 prints as 0.123.
		return ((float)Math.Round(value, 3) + 0f).ToString(CultureInfo.InvariantCulture);
	}
}
