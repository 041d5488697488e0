using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene in a new working directory (so PlayerPrefs start empty)
/// and drives it with the example's commands. The game keeps its state in statics, so a start
/// first puts every static of the game, the example and the stand-ins back to its initial value.
/// </summary>
public abstract class SceneTest {

	/// <summary>Every static of the game, the example and the stand-ins, as the program starts.</summary>
	static readonly List<(FieldInfo field, object value)> initialStatics = new[] { typeof(GameManager), typeof(Engine), typeof(Scene) }
		.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => {
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly);
		})
		.Select(f => (f, f.GetValue(null))).ToList();

	protected SceneTest() {
		string directory = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid());
		Directory.CreateDirectory(directory);
		Directory.SetCurrentDirectory(directory);
		ResetStatics();
	}

	static void ResetStatics() {
		foreach (var (field, value) in initialStatics)
			field.SetValue(null, value is ICollection ? Activator.CreateInstance(value.GetType(), value) : value);
	}

	protected static string Start(params string[] commands) {
		Scene.Build();
		return Run(commands);
	}

	/// <summary>A new start of the program: the saved PlayerPrefs stay.</summary>
	protected static string Restart(params string[] commands) {
		ResetStatics();
		return Start(commands);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected static string Run(params string[] commands) {
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			foreach (string command in commands)
				Commands.Run(command);
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// A round after the tutorial, past its slow start and the pickups' cooldown. Spawning starts
	/// first, so its one warning does not replace the messages over the box.
	/// </summary>
	protected static void StartRound() {
		TutorialDone();
		Start("tap", "wait 2.5");
		Find<BoxSpawner>("GameManager").StartSpawn();
	}

	/// <summary>Traps take the box's lives until a hit with none left ends the round.</summary>
	protected static string LoseAllLives() {
		string output = "";
		for (int i = 0; i < 8 && !GameManager.isGameOver; i++)
			output += Run("hit Trap", "wait 2.1");
		return output;
	}

	protected static void TutorialDone() => PlayerPrefs.SetString("isTutorialStart", "false");
	protected static void SignedIn() => PlayerPrefs.SetString("isGooglePlayLoggedIn", "true");
	protected static bool Visible(string name) => Find(name) != null && Find<Graphic>(name).color.a > 0;

	/// <summary>The colours as the pickups and platforms spell them, in Colors order.</summary>
	protected static readonly string[] names = { "Blue", "Green", "Purple", "White", "Yellow" };
	protected static GameObject Box => Find("Player");
	protected static Colors BoxColor => Box.GetComponent<GameColor>().color;

	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
