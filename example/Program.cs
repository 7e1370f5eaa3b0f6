/*
 * Drives the game without a window, from a script of commands. Main hands the data directory to
 * Engine.Reset, adds MainScene to a new object so that it builds the scene, runs the frames for
 * Settle seconds and prints the screen. Each input line then goes through Do, which turns it into
 * one of several actions and runs the frames again: a reflected method call or field change on an
 * active component (Click, Field), a card tap, a key press, a pause change or a wait. Print reads
 * what is visible back out of Engine.Objects and the GameManager and OnlineController singletons.
 * An error on one line is printed and the loop goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example host: does what Unity does for the game. It starts MainScene, runs the frames and
/// hands the player's actions, one command a line from standard input, to the scripts, printing
/// what is on screen after each. Usage: Example [--data DIR]
/// </summary>
static class Program
{
	//Game time run after each action, so popups finish their bounce-in and computer players may move
	const float Settle = 1f;

	static int Main (string[] args)
	{
		// The default data directory is in the system temp folder. Any other argument, or --data
		// with no value after it, prints the usage and exits with 2.
		string data = Path.Combine (Path.GetTempPath (), "uno-example");
		for (int i = 0; i < args.Length; i++)
		{
			if (args [i] == "--data" && i + 1 < args.Length)
			{
				// The pre-increment uses up the value so the loop does not read it as an option;
				// if --data appears twice, the last value wins.
				data = args [++i];
			}
			else
			{
				Console.Error.WriteLine ("usage: Example [--data DIR]");
				return 2;
			}
		}

		// Reset gets the data directory before anything else runs; the MainScene component added
		// next builds every other object of the scene in its Awake.
		Engine.Reset (data);
		new GameObject ("MainScene").AddComponent<MainScene> ();
		Engine.Run (Settle);
		// This first print shows the screen the scene opens on, before any input is read.
		Print ();

		string line;
		while ((line = Console.ReadLine ()) != null)
		{
			line = line.Trim ();
			// Blank lines and lines starting with # are skipped with no echo and no print.
			if (line.Length == 0 || line.StartsWith ("#"))
			{
				continue;
			}

			// The echo puts each command just above the screen that follows it.
			Console.WriteLine ("> " + line);
			try
			{
				Do (line);
			}
			catch (Exception e)
			{
				// MethodInfo.Invoke wraps a thrown exception in TargetInvocationException, so the
				// inner one is unwrapped to report the game's own message. A failed line still
				// prints the screen.
				if (e is TargetInvocationException && e.InnerException != null)
				{
					e = e.InnerException;
				}
				Console.WriteLine ("error: " + e.Message);
			}
			Print ();
		}

		// Reached at end of input.
		Engine.ApplicationQuit ();
		return 0;
	}

	static void Do (string line)
	{
		// The first word picks the command, and line keeps the trimmed rest.
		string command = Word (ref line);
		switch (command)
		{
		case "click":
			{
				string target = Word (ref line);
				// Any text after the target is the one argument; if nothing follows, Click looks
				// for a method it can call with no argument.
				Click (target, line.Length > 0 ? line : null);
				break;
			}
		case "toggle":
			// The toggle is only ever set on; in a ToggleGroup this switches the others off, so a
			// choice is selected rather than flipped.
			Field<Toggle> (Word (ref line)).isOn = true;
			break;
		case "type":
			{
				InputField field = Field<InputField> (Word (ref line));
				field.text = line;
				// Setting text alone does not fire onEndEdit, so the event is invoked by hand with
				// the same string, as when typing ends.
				field.onEndEdit.Invoke (line);
				break;
			}
		case "tap":
			{
				Player player = GameManager.Instance.GetLocalPlayer ();
				if (player == null)
				{
					throw new InvalidOperationException ("no hand: not in a game");
				}
				List<UnoCard> hand = player.GetCards ();
				// n counts from 1, matching the numbered hand that Table prints. A non-number
				// makes int.Parse throw, and Main reports it as an error.
				int n = int.Parse (line);
				if (n < 1 || n > hand.Count)
				{
					throw new ArgumentException ("the hand has cards 1 to " + hand.Count);
				}
				hand [n - 1].OnClick ();
				break;
			}
		case "back":
			Engine.PressKey (KeyCode.Escape);
			break;
		case "pause":
			Engine.ApplicationPause (bool.Parse (line));
			break;
		case "wait":
			Engine.Run (float.Parse (line, CultureInfo.InvariantCulture));
			// Returning here skips the Settle run, so exactly the given time passes: "wait 2.5"
			// runs 2.5 seconds. The invariant culture makes the dot the decimal mark.
			return;
		default:
			throw new ArgumentException ("unknown command '" + command + "' (click, toggle, type, tap, back, pause, wait)");
		}
		// Every command except wait is followed by one Settle of game time.
		Engine.Run (Settle);
	}

	//click Type.Method [arg]: that public method of the scene's active Type, its argument parsed to the parameter's type
	static void Click (string target, string arg)
	{
		string name;
		Type type = TypeOf (target, out name);
		// Overloads are tried one by one, and the first whose parameters Arguments can fill is
		// called. GetMethods returns them in no guaranteed order.
		foreach (MethodInfo method in type.GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
		{
			object[] values;
			if (method.Name != name || !Arguments (method.GetParameters (), arg, out values))
			{
				continue;
			}

			// An instance method runs on the active component that Find returns; a static one runs
			// with no target.
			object self = method.IsStatic ? null : Find (type);
			object result = method.Invoke (self, values);
			// A returned IEnumerator is started as a coroutine on that component, so it runs
			// during the following Settle. A string or value result is printed after "= ", and any
			// other result is ignored.
			if (result is IEnumerator && self != null)
			{
				((MonoBehaviour)self).StartCoroutine ((IEnumerator)result);
			}
			else if (result is string || result is ValueType)
			{
				Console.WriteLine ("= " + result);
			}
			return;
		}
		throw new ArgumentException ("no public method " + target + (arg == null ? " without argument" : " taking '" + arg + "'"));
	}

	/// <summary>
	/// The text argument can fill only the first parameter; every other parameter must have a
	/// default value. With B(int n, bool b = false), "3" gives {3, false}. With B(), no argument
	/// gives an empty array, but "3" fails the final check because there is no parameter to take
	/// it.
	/// </summary>
	static bool Arguments (ParameterInfo[] parameters, string arg, out object[] values)
	{
		values = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			if (i == 0 && arg != null)
			{
				if (!Parse (parameters [i].ParameterType, arg, out values [i]))
				{
					return false;
				}
			}
			else if (parameters [i].HasDefaultValue)
			{
				values [i] = parameters [i].DefaultValue;
			}
			else
			{
				return false;
			}
		}
		return arg == null || parameters.Length > 0;
	}

	/// <summary>
	/// Only string, int, float, bool and enum parameters are supported; any other type returns
	/// false. An enum name is matched without regard to case, and IsDefined rejects numbers that
	/// are not one of its members. Boxed values are never null, so the final check only fails when
	/// no branch matched.
	/// </summary>
	static bool Parse (Type type, string text, out object value)
	{
		value = null;
		if (type == typeof (string))
		{
			value = text;
		}
		else if (type == typeof (int) && int.TryParse (text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
		{
			value = i;
		}
		else if (type == typeof (float) && float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
		{
			value = f;
		}
		else if (type == typeof (bool) && bool.TryParse (text, out bool b))
		{
			value = b;
		}
		else if (type.IsEnum && Enum.TryParse (type, text, true, out object e) && Enum.IsDefined (type, e))
		{
			value = e;
		}
		return value != null;
	}

	//The Toggle or InputField field of the scene's active Type
	static T Field<T> (string target) where T : class
	{
		string name;
		Type type = TypeOf (target, out name);
		// The field may be public or private but must be an instance field, and its value must be
		// a T; a null value is reported like a missing field.
		FieldInfo field = type.GetField (name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		T value = field == null ? null : field.GetValue (Find (type)) as T;
		if (value == null)
		{
			throw new ArgumentException ("no " + typeof (T).Name + " field " + target);
		}
		return value;
	}

	static Type TypeOf (string target, out string member)
	{
		// The text is split at the last dot: "GameManager.WildChooseRed" gives the type
		// GameManager and the member WildChooseRed. The type is looked up in the assembly that
		// holds MainScene. No dot, or a dot at the start, is an error.
		int dot = target.LastIndexOf ('.');
		Type type = dot > 0 ? typeof (MainScene).Assembly.GetType (target.Substring (0, dot)) : null;
		if (type == null)
		{
			throw new ArgumentException ("expected Type.member of the game, not '" + target + "'");
		}
		member = target.Substring (dot + 1);
		return type;
	}

	static Component Find (Type type)
	{
		// FindObjectOfType returns only objects that are active, hence the "no active" message.
		Component component = UnityEngine.Object.FindObjectOfType (type) as Component;
		if (component == null)
		{
			throw new InvalidOperationException ("no active " + type.Name + " in the scene");
		}
		return component;
	}

	static string Word (ref string line)
	{
		// The split is at the first space, and the rest is trimmed, so "click  A.B x" gives
		// "click" and leaves "A.B x".
		int space = line.IndexOf (' ');
		string word = space < 0 ? line : line.Substring (0, space);
		line = space < 0 ? string.Empty : line.Substring (space + 1).Trim ();
		return word;
	}

	//What is on screen: each open screen and popup with its texts, alerts, and the table in a game
	static void Print ()
	{
		StringBuilder screen = new StringBuilder ();
		// The header shows unscaled time with one decimal and the saved coin count, which is 0
		// when none is stored.
		screen.AppendLine (string.Format (CultureInfo.InvariantCulture, "--- {0:0.0}s  coins {1}", Time.unscaledTime, PlayerPrefs.GetInt (GameManager.COIN, 0)));

		GameManager game = GameManager.Instance;
		OnlineController online = OnlineController.Instance;
		// The chat panels are printed on their own below. The seat name labels are skipped because
		// Table already shows each name with its seat.
		HashSet<GameObject> hidden = new HashSet<GameObject> { game.chatPanel, online.worldChatPanel,
			game.playerName.gameObject, game.leftplayerName.gameObject, game.topplayerName.gameObject, game.rightplayerName.gameObject };

		// Only top-level objects that are active in the hierarchy are printed, in the order of
		// Engine.Objects.
		foreach (GameObject root in Engine.Objects.Where (g => g.transform.parent == null && g.activeInHierarchy).ToList ())
		{
			if (root.GetComponent<AlertManager> () != null)
			{
				Text alert = root.GetComponentInChildren<Text> ();
				// Only the alert's first Text is read, and only if it is not empty and its alpha
				// is above 0.1, so a faded alert is not reported.
				if (alert.text.Length > 0 && alert.color.a > 0.1f)
				{
					screen.AppendLine ("alert: " + Clean (alert.text));
				}
				continue;
			}

			List<Text> texts = new List<Text> ();
			Visible (root, hidden, texts);
			// During play, the table root is printed as the Table summary followed by its other
			// visible texts; at any other time it is printed like the rest.
			if (root == game.gameObject && game.IsPlaying ())
			{
				Table (game, screen);
				if (texts.Count > 0)
				{
					screen.AppendLine ("  shown: " + string.Join (" | ", texts.Select (Say)));
				}
			}
			else if (texts.Count > 0)
			{
				screen.AppendLine ("[" + root.name + "] " + string.Join (" | ", texts.Select (Say)));
			}
		}

		// A chat is printed only while its panel is active and the script reports it as showing.
		if (game.chatPanel.activeInHierarchy && game.IsChatPanelShowing ())
		{
			Chat ("[Room chat]", game.chatPanel, screen);
		}
		if (online.worldChatPanel.activeInHierarchy && online.IsChatPanelShowing ())
		{
			Chat ("[World chat]", online.worldChatPanel, screen);
		}

		Console.Write (screen.ToString ());
	}

	static void Table (GameManager game, StringBuilder screen)
	{
		UnoCard top = null;
		try
		{
			// An ArgumentOutOfRangeException from this call is read as no card on the table yet,
			// and is shown as "-".
			top = CardManager.Instance.GetLastShowedCard ();
		}
		catch (ArgumentOutOfRangeException)
		{
		}

		List<Player> players = game.GetAllPlayers ();
		Player turn = game.GetPlayer (game.currentPlayer);
		screen.Append ("[Game] table: " + (top == null ? "-" : Card (top)));
		if (top != null)
		{
			screen.Append ("  colour: " + game.currentColor);
		}
		// The turn shows "-" until gameReady is set, even if a current player exists.
		screen.AppendLine ("  turn: " + (turn == null || !game.gameReady ? "-" : turn.playerName) + "  " + (game.isClockWise ? "clockwise" : "anticlockwise"));
		// Each seat shows its name and card count, with * on the seat whose turn it is, for
		// example "You 7* | Lily 7".
		screen.AppendLine ("  seats: " + string.Join (" | ", players.Select (p => p.playerName + " " + p.GetCards ().Count + (p == turn && game.gameReady ? "*" : ""))));

		Player local = game.GetLocalPlayer ();
		if (local != null)
		{
			// The numbers start at 1, as the tap command expects.
			screen.AppendLine ("  hand: " + (local.GetCards ().Count == 0 ? "-" : string.Join ("  ", local.GetCards ().Select ((c, i) => (i + 1) + ". " + Card (c)))));
		}
	}

	static string Card (UnoCard card)
	{
		if (card.cardType <= UnoCard.CardType.NUM9)
		{
			// The subtraction gives the digit because NUM0 to NUM9 come first in the enum: a red
			// NUM7 prints "RED 7". Wild cards are printed without a colour.
			return card.cardColor + " " + (card.cardType - UnoCard.CardType.NUM0);
		}
		if (card.cardType == UnoCard.CardType.WILD || card.cardType == UnoCard.CardType.WILDDRAW4)
		{
			return card.cardType.ToString ();
		}
		return card.cardColor + " " + card.cardType;
	}

	static void Chat (string title, GameObject panel, StringBuilder screen)
	{
		List<Text> lines = new List<Text> ();
		// The set is empty, so every non-empty Text under the panel is listed.
		Visible (panel, new HashSet<GameObject> (), lines);
		screen.AppendLine (title);
		foreach (Text line in lines)
		{
			//Own lines are right-aligned, as on screen
			screen.AppendLine ((line.alignment == TextAnchor.UpperRight ? "                        " : "  ") + Clean (line.text));
		}
	}

	//The Texts a person sees under g: active, under no disabled Canvas, not empty
	static void Visible (GameObject g, HashSet<GameObject> hidden, List<Text> texts)
	{
		Canvas canvas = g.GetComponent<Canvas> ();
		// An inactive object, a hidden one, or one with a disabled Canvas cuts off its whole
		// subtree.
		if (!g.activeSelf || hidden.Contains (g) || (canvas != null && !canvas.enabled))
		{
			return;
		}

		Text text = g.GetComponent<Text> ();
		if (text != null && text.enabled && !string.IsNullOrEmpty (text.text))
		{
			texts.Add (text);
		}

		for (int i = 0; i < g.transform.childCount; i++)
		{
			Visible (g.transform.GetChild (i).gameObject, hidden, texts);
		}
	}

	//A text as read, a toggle's label with its state
	static string Say (Text text)
	{
		// A Text whose parent has a Toggle is read as that toggle's label.
		Toggle toggle = text.transform.parent == null ? null : text.transform.parent.GetComponent<Toggle> ();
		return (toggle == null ? "" : toggle.isOn ? "[x] " : "[ ] ") + Clean (text.text);
	}

	static string Clean (string text)
	{
		// Rich-text tags are removed and line breaks become spaces: "<b>UNO</b>\nnow" reads "UNO
		// now".
		return Regex.Replace (text, "<[^>]*>", string.Empty).Replace ('\n', ' ');
	}
}
