/*
 * Parses one text command per call, drives the engine through Engine's Tap, Contact, Wait, Key and
 * Frame, and prints state read back from scene objects and static game fields. Run splits the line
 * on spaces and picks a case by the first word and the word count; anything unmatched prints Help.
 * Find turns a name into an active object or throws, so a bad name reaches the caller as an
 * exception. Both Show overloads only read state, and Run advances one frame after each.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The example's commands, one a line; each runs at least one frame of the scene.
/// </summary>
public static class Commands {

	public const string Help = "commands: tap | click NAME | hit NAME [OTHER] | wait SECONDS | key escape | facebook on|off | show [NAME]";

	public static void Run(string line) {
		// Runs of spaces give no empty words, so "click   Player" still has two; a blank line
		// gives no words, FirstOrDefault returns null and the default case prints Help.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault()) {
		case "tap":
			Engine.Tap();
			break;
		// A case whose guard fails, such as "click" with no name or "wait 1 2", falls through to
		// default and prints Help instead of throwing.
		case "click" when words.Length == 2:
			Engine.Tap(Find(words[1]));
			break;
		case "hit" when words.Length >= 2:
			// The second name defaults to Player, so "hit Trap" tests Trap against Player; a false
			// result is only reported, and the frame still runs.
			if (!Engine.Contact(Find(words[1]), Find(words.Length > 2 ? words[2] : "Player")))
				Console.WriteLine("no contact: a collider is off");
			Engine.Frame();
			break;
		case "wait" when words.Length == 2:
			// The invariant culture reads "0.5" the same on every machine; text that is not a
			// number throws FormatException, which Program prints.
			Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		case "key" when words.Length == 2 && words[1] == "escape":
			Engine.Key(KeyCode.Escape);
			break;
		case "facebook" when words.Length == 2:
			// Only the exact word "on" logs in; any other second word, "On" included, logs out.
			FB.IsLoggedIn = words[1] == "on";
			Engine.Frame();
			break;
		case "show" when words.Length > 1:
			// The name comes from the raw line, not from words, so names with spaces survive: "
			// show Main Camera" trims to "show Main Camera", Substring(4) leaves " Main Camera",
			// and TrimStart gives "Main Camera".
			Show(Find(line.Trim().Substring(4).TrimStart()));
			Engine.Frame();
			break;
		case "show":
			Show();
			Engine.Frame();
			break;
		default:
			Console.WriteLine(Help);
			break;
		}
	}

	static GameObject Find(string name) {
		// Unity's GameObject.Find skips inactive objects, so a hidden object counts as missing
		// here too.
		return GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
	}

	static void Show(GameObject shown) {
		// Each component the object carries adds one part, joined by two spaces; an object with
		// none of them prints only its name and position.
		var parts = new List<string> { $"{shown.name} at {shown.transform.position}" };
		if (shown.GetComponent<SpriteRenderer>() is SpriteRenderer renderer)
			parts.Add($"sprite {renderer.sprite?.name ?? "none"} ({(renderer.enabled ? "drawn" : "not drawn")})");
		if (shown.GetComponent<Graphic>() is Graphic graphic)
			parts.Add($"colour ({graphic.color.r:0.00}, {graphic.color.g:0.00}, {graphic.color.b:0.00}, {graphic.color.a:0.00})" + (graphic is Image image ? $"  image {image.sprite?.name ?? "none"}" : ""));
		if (shown.GetComponent<Collider2D>() is Collider2D collider)
			parts.Add("collider " + (collider.enabled ? "on" : "off"));
		if (shown.GetComponent<Button>() is Button button)
			parts.Add(button.interactable ? "interactable" : "not interactable");
		if (shown.GetComponent<Rigidbody2D>() is Rigidbody2D body)
			parts.Add($"velocity {body.velocity}");
		if (shown.GetComponent<AudioSource>() is AudioSource audio)
			parts.Add($"volume {audio.volume:0.00}");
		Console.WriteLine(string.Join("  ", parts));
	}

	static void Show() {
		GameObject box = GameObject.Find("Player");
		// The Player part is left out when no active Player exists; when one does, it must also
		// carry GameColor and SpriteRenderer, or this line throws.
		Console.WriteLine($"score: {GameManager.score:0}  combo: {GameManager.comboStreak}x  speed: {PlayerMove.currentSpeed:0.#}" +
			(box == null ? "" : $"  lives: {box.GetComponent<Player>().Lives}  box: {box.GetComponent<GameColor>().color} ({box.GetComponent<SpriteRenderer>().sprite?.name})"));
		Transform canvas = GameObject.Find("MainGameCanvas").transform;
		var visible = canvas.Cast<Transform>()
			.Select(t => t.GetComponent<Graphic>()).Where(g => g.gameObject.activeSelf && g.color.a > 0 && !(g is Text t && t.text == "")).ToList();
		Console.WriteLine("visible: " + string.Join(", ", visible.Select(g => g is Text t ? $"{g.name} \"{t.text}\"" : g.name)));
		// ShieldBar's caption is the Text on its child, which GetComponentInChildren finds because
		// the bar itself holds an Image.
		Image shieldBar = canvas.Find("ShieldBar").GetComponent<Image>();
		if (shieldBar.gameObject.activeSelf)
			Console.WriteLine($"shield: {shieldBar.GetComponentInChildren<Text>().text} (fill {shieldBar.fillAmount:0.00})");
		VignetteModel.Settings vignette = Camera.main.GetComponent<PostProcessingBehaviour>().profile.vignette.settings;
		Console.WriteLine($"vignette: {vignette.intensity:0.00} at {vignette.center}  falling boxes: {UnityEngine.Object.FindObjectsOfType<OnHitBoxShadow>().Length}");
		PlayGamesPlatform games = PlayGamesPlatform.Instance;
		Console.WriteLine($"dialog: {(GameManager.isDialogShow ? "open" : "closed")}  banner: {(GameObject.Find("GameManager").GetComponent<AdmobManager>().bottomBannerView.isShown ? "shown" : "hidden")}" +
			$"  play games: {(games.localUser.authenticated ? "signed in" : "signed out")} ({GameObject.Find("SignInOutGooglePlayText").GetComponent<Text>().text})" +
			$"  facebook: {(FB.IsLoggedIn ? "on" : "off")}, score {FB.StoredScore?.ToString() ?? "none"}");
		foreach (var a in games.achievements.Values)
			Console.WriteLine($"achievement {a.Id}: {a.CurrentSteps}/{a.TotalSteps}{(a.IsUnlocked ? " unlocked" : "")}");
		foreach (var s in games.scores)
			Console.WriteLine($"leaderboard {s.Key}: {s.Value}");
	}
}
