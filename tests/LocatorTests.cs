/*
 * Tests that the Locator switches between two controllers by calling their lifecycle hooks in a
 * fixed order, and that a switch refused in OnWillAppear leaves the current controller in place.
 * Each Recorder subclass writes every hook call, prefixed by its concrete class name, into one
 * list shared with the test. Scene resets the engine loop, makes both controllers, shows First and
 * clears the log, so each test starts from First on screen with an empty log.
 */
using System;
using System.Collections.Generic;
using GameKit;
using UnityEngine;
using Xunit;

public class LocatorTests {
	public class Recorder : SceneController {
		public List<string> log;
		// true/false answers OnWillAppear at once; null keeps the completion for the test to call.
		public bool? answer = true;
		public Action<bool> pending;

		/// <summary>
		/// GetType().Name gives the concrete subclass, so First and Second write different entries
		/// through the same inherited method.
		/// </summary>
		void Add(string what) { log.Add(GetType().Name + "." + what); }
		public override void OnCreate() { Add("Create"); }
		public override void OnWillAppear(object parameterObject, Action<bool> completion) {
			Add("WillAppear " + parameterObject);
			if (answer.HasValue) completion(answer.Value); else pending = completion;
		}
		public override void OnAppear() { Add("Appear"); }
		public override void OnDisappear() { Add("Disappear"); }
		public override void OnDidDisappear() { Add("DidDisappear"); }
		public override void OnCancelWillAppear() { Add("CancelWillAppear"); }
	}
	public class First : Recorder { }
	public class Second : Recorder { }

	List<string> log = new List<string>();

	T Make<T>() where T : Recorder {
		var controller = new GameObject(typeof(T).Name).AddComponent<T>();
		// Every controller gets the test's own list, so calls from both controllers land in one
		// log in the order they happen.
		controller.log = log;
		return controller;
	}

	(First, Second) Scene() {
		EngineLoop.Reset();
		var pair = (Make<First>(), Make<Second>());
		Locator.SharedInstance.ActivateController<First>("a");
		// This drops First's own Create and appear entries, so the asserts see only the switches
		// made by the test.
		log.Clear();
		return pair;
	}

	[Fact]
	public void SwitchCallsInOrderAndCreatesOnce() {
		Scene();
		Locator.SharedInstance.ActivateController<Second>("b");
		// A null parameter is written as nothing, which is why the expected entry reads
		// "First.WillAppear " with a trailing space.
		Locator.SharedInstance.ActivateController<First>(null);
		Assert.Equal(new[] {
			"Second.Create", "Second.WillAppear b", "First.Disappear", "Second.Appear", "First.DidDisappear",
			"First.WillAppear ", "Second.Disappear", "First.Appear", "Second.DidDisappear" }, log);
	}

	[Fact]
	public void CancelledSwitchKeepsTheCurrentController() {
		var (_, second) = Scene();
		second.answer = null;
		Locator.SharedInstance.ActivateController<Second>(null);
		Assert.Equal(new[] { "Second.Create", "Second.WillAppear " }, log);
		// Refusing the stored completion keeps First current. The retry then logs CancelWillAppear
		// and WillAppear again, but no second Create.
		second.pending(false);
		second.answer = true;
		Locator.SharedInstance.ActivateController<Second>(null);
		Assert.Equal(new[] { "Second.Create", "Second.WillAppear ", "Second.CancelWillAppear",
			"Second.WillAppear ", "First.Disappear", "Second.Appear", "First.DidDisappear" }, log);
	}
}
