/*
 * Runs the game from text commands. Main loads the scene, steps one frame, then echoes each input
 * line and prints what Run answers. Run turns a command into input for Player: tap, click, back
 * and screen set their input or size and then step one frame, while wait steps a number of frames
 * and show only prints. The two Show overloads print the active hierarchy, one object a line,
 * indented by depth.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays the Unity player's part. It builds the scene, then reads commands, one a line,
/// until the end of input, and passes them to the scripts as frames and input.
/// </summary>
public static class Program {
	public static void Main() {
		Scene.Load();
		Player.Step();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Console.WriteLine(Run(line.Trim()));
		}
	}

	/// <summary>Runs one command; what it tells the player.</summary>
	public static string Run(string command) {
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0]) {
			case "wait":
				// Seconds become frames at the fixed frame time, so wait 1.5 with deltaTime 0.02
				// gives 75 steps; wait returns without the extra step below.
				int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
				for (int i = 0; i < frames; i++) {
					Player.Step();
				}
				return "";
			case "tap":
				Player.Tap(new Vector3(Screen.width / 2f, Screen.height / 2f));
				break;
			case "click":
				GameObject target = GameObject.Find(command.Substring(6).Trim());
				// Only an object with a UIEventListener counts as a button.
				if (target == null || target.GetComponent<UIEventListener>() == null) {
					return "no button " + words[1] + " on the screen";
				}
				Player.Click(target);
				break;
			case "back":
				Player.Key(KeyCode.Escape);
				break;
			case "screen":
				Screen.SetResolution(int.Parse(words[1]), int.Parse(words[2]), false);
				break;
			case "show":
				return Show(words.Length > 1 ? command.Substring(5).Trim() : null);
			default:
				return "commands: wait SECONDS, tap, click NAME, back, screen W H, show [NAME]";
		}
		Player.Step();
		return "";
	}

	private static string Show(string name) {
		var text = new System.Text.StringBuilder();
		GameObject named = name == null ? null : GameObject.Find(name);
		// No name prints every root; a name that Find misses gives a message instead.
		if (name == null) {
			foreach (GameObject root in Player.Roots) {
				Show(root.transform, "", text);
			}
		} else if (named != null) {
			Show(named.transform, "", text);
		} else {
			text.Append("no " + name + " on the screen");
		}
		return text.ToString().TrimEnd();
	}

	/// <summary>Each active object: its local position, rotation and scale, a label's text, a sprite's name, a sound.</summary>
	private static void Show(Transform t, string indent, System.Text.StringBuilder text) {
		// An inactive object hides its whole subtree, active children included.
		if (!t.gameObject.activeSelf) {
			return;
		}
		text.Append(indent + t.name + " " + t.localPosition);
		Vector3 euler = t.localEulerAngles;
		if (euler.magnitude > 0.01f) {
			text.Append(" rotation " + euler);
		}
		// Only the x scale is checked and printed.
		if (t.localScale.x != 1f) {
			text.Append(" scale " + t.localScale.x.ToString("F2"));
		}
		UIWidget widget = t.GetComponent<UIWidget>();
		if (widget is UILabel label) {
			text.Append(" \"" + label.text + "\"");
		} else if (widget is UISprite sprite && sprite.spriteName != "") {
			text.Append(" [" + sprite.spriteName + "]");
		}
		if (widget != null && widget.alpha != 1f) {
			text.Append(" alpha " + widget.alpha.ToString("F2"));
		}
		AudioSource source = t.GetComponent<AudioSource>();
		if (source != null) {
			text.Append(" volume " + source.volume.ToString("F2") + (source.isPlaying ? " playing" : ""));
		}
		text.AppendLine();
		for (int i = 0; i < t.childCount; i++) {
			Show(t.GetChild(i), indent + "  ", text);
		}
	}
}
