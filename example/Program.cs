// The start: builds scene 0, then reads typed commands and runs frames (60 per second of game time).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the game from a console. Main builds scene 0, steps one frame, then reads commands until
/// quit, end of input or Host.QuitRequested. Run turns each command into input for Host, a tap on a
/// scene button or a field change, and then steps one frame. Only wait, show and commands that fail
/// or are unknown skip that step. An exception prints as one line starting with "!", showing the
/// inner exception's message when there is one.
/// </summary>
public static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	/// <summary>
	/// Only these method names are accepted by push.
	/// </summary>
	static readonly string[] PushCallbacks = { "StoreDeviceId", "OnGCMMessageSuccess", "OnGCMLastMessageSuccess" };

	public static void Main()
	{
		GameScene.Start();
		// One frame runs before the prompt, so components have started before the first command.
		Host.Step();
		Console.WriteLine("Ready. Commands: wait S | press Component.Method | back | swipe x1 y1 x2 y2 | pause | resume | tv KEY | push Method text | dialog N | gui Text | slider V | set Component.field value | show | quit");
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			try { Console.Write(Run(line)); }
			catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
		}
	}

	/// <summary>Carries out one command; what it prints is returned. Input commands are followed by one frame.</summary>
	public static string Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// rest is everything after the command word; "gui Start game" gives "Start game".
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "wait":
				Host.Run(float.Parse(w[1], Inv));
				return "";
			case "show":
				return Show();
			case "press":
				{
					// A tap: what the onClick of an active button of the scene holds, and nothing else.
					string[] cm = w[1].Split('.');
					// "press ScreenHome.ClickStart" matches on the target's type name and the last
					// dotted part as the method. The first active, enabled button whose onClick
					// holds that pair is the one pressed.
					UIButton button = UnityEngine.Object.FindObjectsOfType(typeof(UIButton)).Cast<UIButton>()
						.FirstOrDefault(b => b.isActiveAndEnabled && b.onClick.Any(d => d.target != null && d.target.GetType().Name == cm[0] && d.methodName == cm.Last()));
					if (button == null) return "! no active button does " + w[1] + "\n";
					button.OnClick();
					break;
				}
			case "back":
				Host.PressKey(KeyCode.Escape);
				break;
			case "swipe":
				{
					var from = new Vector2(float.Parse(w[1], Inv), float.Parse(w[2], Inv));
					var to = new Vector2(float.Parse(w[3], Inv), float.Parse(w[4], Inv));
					Host.QueueTouches(new Touch(from, TouchPhase.Began));
					// "swipe 0 0 60 0" queues Began at x 0, Moved at 10, 20, 30, 40 and 50, and
					// Ended at 60, then runs 6/60 s, one frame per touch.
					for (int i = 1; i < 6; i++) Host.QueueTouches(new Touch(from + (to - from) * (i / 6f), TouchPhase.Moved));
					Host.QueueTouches(new Touch(to, TouchPhase.Ended));
					Host.Run(6f / 60f);
					break;
				}
			case "pause":
				Host.ApplicationPause(true);
				break;
			case "resume":
				Host.ApplicationPause(false);
				break;
			case "tv":
				{
					// The TV remote's plugin hands its key to every active object.
					var key = (TVInput.TVInputActions)Enum.Parse(typeof(TVInput.TVInputActions), w[1]);
					foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
						go.SendMessage("OnTVTrigger", key);
					break;
				}
			case "push":
				{
					if (!PushCallbacks.Contains(w[1])) return "! App42 sends no " + w[1] + "\n";
					GameObject go = GameObject.Find("App42PushLogic") ?? throw new ArgumentException("no active App42PushLogic");
					// The message is the text after the method name, so "push StoreDeviceId ab c"
					// sends "ab c".
					go.SendMessage(w[1], rest.Substring(w[1].Length).TrimStart());
					break;
				}
			case "dialog":
				VoxelBusters.NativePlugins.UI.Press(int.Parse(w[1], Inv));
				break;
			case "gui":
				Host.PressGuiButton(rest);
				break;
			case "slider":
				Host.SetGuiSlider(float.Parse(w[1], Inv));
				break;
			case "set":
				{
					string[] cf = w[1].Split('.');
					Component target = Active(cf[0]);
					FieldInfo f = target.GetType().GetField(cf[1]);
					f.SetValue(target, Convert(w[2], f.FieldType));
					break;
				}
			default:
				return "? unknown command: " + w[0] + "\n";
		}
		Host.Step();
		return "";
	}

	static Component Active(string typeName)
	{
		// The type is looked up in GameLogic's assembly by its full name; a miss or no active
		// instance raises ArgumentException.
		Type t = typeof(GameLogic).Assembly.GetType(typeName) ?? throw new ArgumentException("no component " + typeName);
		return (Component)UnityEngine.Object.FindObjectOfType(t) ?? throw new ArgumentException("no active " + typeName);
	}

	static object Convert(string text, Type type)
	{
		// Enums are parsed by name; other types convert with the invariant culture, so "0.5"
		// becomes a float 0.5.
		if (type.IsEnum) return Enum.Parse(type, text);
		return System.Convert.ChangeType(text, type, Inv);
	}

	static bool InView(Vector3 p)
	{
		Camera cam = Camera.main;
		// The 1e-4 tolerance keeps points lying exactly on an edge in view. With aspect 0.5625 the
		// half-width is 0.5625 units.
		return Math.Abs(p.x) <= cam.orthographicSize * cam.aspect + 1e-4f && Math.Abs(p.y) <= cam.orthographicSize + 1e-4f;
	}

	// As NGUI draws it: a widget's alpha times that of the widgets and panels above it.
	static float Alpha(Transform t)
	{
		float a = 1f;
		for (; t != null; t = t.parent)
		{
			UIWidget w = t.GetComponent<UIWidget>();
			UIPanel p = t.GetComponent<UIPanel>();
			// A widget with alpha 0.5 under a panel with alpha 0.5 gives 0.25.
			a *= (w != null ? w.alpha : 1f) * (p != null ? p.alpha : 1f);
		}
		return a;
	}

	/// <summary>The game state, the active screens, the visible texts and, in play, the rockets and clusters.</summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		var logic = UnityEngine.Object.FindObjectOfType<GameLogic>();
		sb.AppendLine("state: " + (logic != null ? logic.state.Trim() : "-") + (logic != null ? ", hits: " + logic.rocketHits : ""));
		sb.AppendLine("screens: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).OfType<IScreens>().Select(s => s.GetType().Name)));
		// A label is listed only with an effective alpha above 0, non-empty text and its centre in
		// view; newlines print as spaces.
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>())
			if (Alpha(label.transform) > 0 && !string.IsNullOrEmpty(label.text) && InView(label.transform.position))
				sb.AppendLine(string.Format(Inv, "  {0}: \"{1}\" (alpha {2:F2})", label.name, label.text.Replace("\n", " "), Alpha(label.transform)));
		foreach (string drawn in Host.GuiDrawn)
			sb.AppendLine("  debug panel " + drawn);
		var dialog = VoxelBusters.NativePlugins.UI.OpenDialog;
		if (dialog != null)
			sb.AppendLine("dialog: " + dialog.Title + string.Concat(dialog.Buttons.Select((b, i) => " [" + (i + 1) + "] " + b)));
		if (logic != null && logic.state.Contains("Play") && logic.rocketList != null)
		{
			foreach (IRocket r in logic.rocketList)
			{
				var rocket = (Rocket)r;
				// The heading is the rocket's negative right axis, normalized.
				sb.AppendLine(string.Format(Inv, "  rocket {0} at {1} heading {2} {3}{4}{5}", rocket.name, rocket.transform.position,
					(rocket.transform.right * -1).normalized, rocket.gameObject.activeInHierarchy ? "active" : "inactive",
					rocket.isReleased ? ", launched" : "", ReferenceEquals(logic.activeRocket, r) ? ", focused" : ""));
			}
			// Status is checked in order: hit, then finished, then ready if the collider is
			// enabled, else waiting.
			foreach (Cluster c in logic.clusterList)
				sb.AppendLine(string.Format(Inv, "  cluster {0} at {1} {2}", c.name, c.transform.position,
					c.isHit ? "hit" : c.isFinished ? "finished" : c.GetComponent<Collider2D>().enabled ? "ready" : "waiting"));
		}
		return sb.ToString();
	}
}
