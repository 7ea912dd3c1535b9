using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Does Unity's part: loads the loading scene and then Main, and turns typed lines into button
	/// presses, waits and a quit. After each line it tells what changed on the screen.
	/// </summary>
	public class Host
	{
		/// <summary>The scene loaded now: "Loading", then "Main".</summary>
		public string SceneName { get; private set; }
		/// <summary>Every scene loaded, in order.</summary>
		public readonly List<string> LoadedScenes = new List<string>();
		public bool HasQuit { get; private set; }

		string pendingLevel;
		Transform uiRoot;
		List<Item> shown = new List<Item>();
		readonly HashSet<bl_HUDText.ShownText> seenFloats = new HashSet<bl_HUDText.ShownText>();
		readonly List<string> newFloats = new List<string>();
		readonly ConditionalWeakTable<GameObject, object> ids = new ConditionalWeakTable<GameObject, object>();
		int nextId;

		/// <summary>
		/// Starts the game as a fresh launch would: forgets every object (PlayerPrefs stay as they are),
		/// runs the loading scene until it asks for Main, and loads Main.
		/// </summary>
		public static Host Start()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Engine.Reset();
			Host host = new Host();
			Engine.onLoadLevel = name => host.pendingLevel = name;

			Engine.BeginScene();
			new GameObject("LoadMainGame").AddComponent<LoadMainGame>();
			Engine.EndScene();
			host.SceneName = "Loading";
			host.LoadedScenes.Add("Loading");

			for (int i = 0; i < 1000 && host.pendingLevel == null; i++) Engine.Frame();
			host.LoadPendingLevel();
			if (host.SceneName != "Main") throw new InvalidOperationException("The loading scene never asked for Main.");
			host.Frame();
			host.newFloats.Clear();
			host.shown = host.Snapshot();
			return host;
		}

		void LoadPendingLevel()
		{
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			if (level != "Main") throw new InvalidOperationException("No scene called " + level);

			Engine.UnloadScene();
			Engine.BeginScene();
			MainScene.Build();
			Engine.EndScene();
			uiRoot = Engine.SceneObjects.First(go => go.name == "UI" && go.transform.parent == null).transform;
			SceneName = level;
			LoadedScenes.Add(level);
		}

		/// <summary>The scene's first component of type T (prefabs excluded).</summary>
		public T Find<T>() where T : Component
		{
			return Engine.Find<T>();
		}

		/// <summary>
		/// One typed line: "Type.Method [args]" presses a button (then one frame runs), "wait N" lets N
		/// seconds pass, "seed N" makes the random numbers repeatable, "screen" shows everything shown,
		/// "quit" quits as Unity does. Returns what changed on the screen, one item a line.
		/// </summary>
		public string Command(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return string.Empty;
			if (HasQuit) return "(the game has quit)";

			int errorsBefore = Engine.exceptions.Count;
			int eventsBefore = Prime31.FlurryAnalytics.loggedEvents.Count;
			long scoreBefore = Social.lastReportedScore;
			StringBuilder output = new StringBuilder();
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			switch (words[0].ToLowerInvariant())
			{
			case "screen":
				return Screen();
			case "quit":
				Engine.Quit();
				HasQuit = true;
				return "(quit: the game is saved)";
			case "seed":
				UnityEngine.Random.InitState(int.Parse(words[1], CultureInfo.InvariantCulture));
				return string.Empty;
			case "wait":
				float seconds = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f;
				int frames = (int)Math.Ceiling(seconds / Engine.frameTime - 1e-4);
				for (int i = 0; i < frames; i++) Frame();
				break;
			default:
				string result = Press(words);
				if (result != null) output.AppendLine(result);
				Frame();
				break;
			}

			for (int i = errorsBefore; i < Engine.exceptions.Count; i++)
			{
				Exception e = Engine.exceptions[i];
				string where = e.TargetSite != null ? " (in " + e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name + ")" : "";
				output.AppendLine("error: " + e.GetType().Name + ": " + e.Message + where);
			}
			List<Item> now = Snapshot();
			output.Append(Diff(shown, now));
			shown = now;
			output.Append(FloatLines());
			for (int i = eventsBefore; i < Prime31.FlurryAnalytics.loggedEvents.Count; i++) output.AppendLine("analytics: " + Prime31.FlurryAnalytics.loggedEvents[i]);
			if (Social.lastReportedScore != scoreBefore) output.AppendLine("leaderboard: " + Social.lastReportedScore);
			return output.ToString().TrimEnd('\n', '\r');
		}

		/// <summary>Everything shown now, one item a line.</summary>
		public string Screen()
		{
			StringBuilder text = new StringBuilder();
			foreach (Item item in Snapshot())
			{
				if (!item.visible) continue;
				if (item.kind == Kind.Text && item.value.Length > 0 && item.value != "away") text.AppendLine(item.name + ": " + item.value);
				else if (item.kind == Kind.Button) text.AppendLine(item.name + " [" + (item.value == "enabled" ? "button" : "disabled") + "]");
				else if (item.kind == Kind.Panel && item.listed) text.AppendLine(item.name);
			}
			bl_HUDText hud = Engine.Find<bl_HUDText>();
			if (hud != null) foreach (bl_HUDText.ShownText t in hud.texts) text.AppendLine("float: " + t.info.Text);
			return text.ToString().TrimEnd('\n', '\r');
		}

		// Buttons ////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Presses Type.Method, with the words after it as arguments, on the scene's component of that
		/// type, when a button of the scene calls it (MainScene.Buttons).
		/// </summary>
		string Press(string[] words)
		{
			if (!MainScene.Buttons.Contains(words[0])) return "no button calls " + words[0];
			int dot = words[0].LastIndexOf('.');
			string typeName = words[0].Substring(0, dot), methodName = words[0].Substring(dot + 1);
			Type type = typeof(GameManager).Assembly.GetTypes().First(t => t.Name == typeName);
			Component target = FindComponent(type);
			if (target == null) return "no " + typeName + " in the scene";

			string[] args = words.Skip(1).ToArray();
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == methodName))
			{
				object[] values;
				if (!TryConvert(method.GetParameters(), args, out values)) continue;
				try
				{
					method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
				}
				catch (Exception e)
				{
					Engine.exceptions.Add(e);
				}
				return null;
			}
			return "no " + typeName + "." + methodName + " taking " + args.Length + " argument(s)";
		}

		static Component FindComponent(Type type)
		{
			MethodInfo getComponent = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(type);
			Component fallback = null;
			foreach (GameObject go in Engine.SceneObjects)
			{
				Component c = (Component)getComponent.Invoke(go, null);
				if (c == null) continue;
				if (go.activeInHierarchy) return c;
				if (fallback == null) fallback = c;
			}
			return fallback;
		}

		static bool TryConvert(ParameterInfo[] parameters, string[] args, out object[] values)
		{
			values = new object[parameters.Length];
			if (args.Length > parameters.Length) return false;
			for (int i = 0; i < parameters.Length; i++)
			{
				ParameterInfo p = parameters[i];
				if (i >= args.Length)
				{
					if (!p.HasDefaultValue) return false;
					values[i] = p.DefaultValue;
					continue;
				}
				Type t = p.ParameterType;
				string a = args[i];
				try
				{
					if (t == typeof(string)) values[i] = a;
					else if (t.IsEnum) values[i] = Enum.Parse(t, a, true);
					else if (t == typeof(bool)) values[i] = bool.Parse(a);
					else if (t == typeof(int) || t == typeof(long) || t == typeof(float) || t == typeof(double))
						values[i] = Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
					else return false;
				}
				catch (FormatException) { return false; }
				catch (ArgumentException) { return false; }
				catch (OverflowException) { return false; }
			}
			return true;
		}

		// Frames and floating texts //////////////////////////////////////////////////////////////

		/// <summary>One frame; then a scene asked for is loaded, and new floating texts are noted.</summary>
		void Frame()
		{
			Engine.Frame();
			LoadPendingLevel();
			bl_HUDText hud = Engine.Find<bl_HUDText>();
			if (hud == null) return;
			foreach (bl_HUDText.ShownText t in hud.texts)
			{
				if (seenFloats.Add(t)) newFloats.Add(t.info.Text);
			}
			seenFloats.IntersectWith(hud.texts);
		}

		/// <summary>The floating texts since the last line; repeats are counted ("+9 XP x60").</summary>
		string FloatLines()
		{
			StringBuilder text = new StringBuilder();
			foreach (IGrouping<string, string> group in newFloats.GroupBy(s => s))
			{
				int count = group.Count();
				text.Append("float: ").Append(group.Key);
				if (count > 1) text.Append(" x").Append(count);
				text.Append('\n');
			}
			newFloats.Clear();
			return text.ToString();
		}

		// The screen /////////////////////////////////////////////////////////////////////////////

		enum Kind { Panel, Text, Button }

		sealed class Item
		{
			public string key, name, value;
			public Kind kind;
			public bool visible, listed;
			public GameObject go;
		}

		/// <summary>
		/// The UI's state: for each object under a shown parent, whether it is on; for each shown text
		/// its words and for each shown button whether it can be pressed. Objects under a hidden parent
		/// are left out.
		/// </summary>
		List<Item> Snapshot()
		{
			List<Item> items = new List<Item>();
			foreach (Transform child in uiRoot) Walk(child.gameObject, items);
			MerchantObject merchant = Engine.Find<MerchantObject>();
			if (merchant != null)
				items.Add(new Item { key = "merchant", name = "Merchant", kind = Kind.Text, value = merchant.IsPanelOut() ? "at the gate" : "away", visible = true });
			return items;
		}

		void Walk(GameObject go, List<Item> items)
		{
			string id = Id(go);
			string name = DisplayName(go);
			bool visible = go.activeSelf && IsOnScreen(go);
			Text text = go.GetComponent<Text>();
			Button button = go.GetComponent<Button>();
			bool hasChildren = go.transform.childCount > 0;
			// Containers, and the blank objects of Transform and GameObject fields (icons, markers); not
			// the bars and anchors, which only change size or place.
			bool listed = go.GetComponent<GameClass>() == null && !go.name.EndsWith("Prefab") && (hasChildren
				|| (go.GetComponent<Behaviour>() == null && go.name.IndexOf("progressBar", StringComparison.OrdinalIgnoreCase) < 0
				&& !go.name.EndsWith("Anchor")));
			items.Add(new Item { key = id + "#on", name = name, kind = Kind.Panel, value = visible ? "on" : "off", visible = visible, listed = listed, go = go });
			if (!visible) return;
			if (text != null)
				items.Add(new Item { key = id + "#text", name = name, kind = Kind.Text, value = OneLine(text.text), visible = true, go = go });
			if (button != null)
				items.Add(new Item { key = id + "#button", name = name, kind = Kind.Button, value = button.interactable ? "enabled" : "disabled", visible = true, go = go });
			foreach (Transform child in go.transform) Walk(child.gameObject, items);
		}

		/// <summary>
		/// Some panels are shown by size or place rather than switched on: a panel scaled to nothing
		/// (ExpandableText) is hidden, and a sliding panel (MovingPanel) is shown while it is on screen.
		/// </summary>
		static bool IsOnScreen(GameObject go)
		{
			if (go.transform.localScale.x < 0.01f) return false;
			if (go.GetComponent<MovingPanel>() != null) return Math.Abs(go.transform.localPosition.x) < 500f;
			return true;
		}

		/// <summary>What changed between two snapshots: panels on or off, new words, buttons enabled or disabled.</summary>
		static string Diff(List<Item> before, List<Item> after)
		{
			Dictionary<string, Item> old = new Dictionary<string, Item>();
			foreach (Item item in before) old[item.key] = item;
			HashSet<GameObject> said = new HashSet<GameObject>();
			StringBuilder text = new StringBuilder();
			foreach (Item item in after)
			{
				Item was;
				bool known = old.TryGetValue(item.key, out was);
				if (known && was.value == item.value) continue;
				switch (item.kind)
				{
				case Kind.Panel:
					if (!known) continue;
					// A text that comes on is told by its words.
					if (item.visible && item.go.GetComponent<Text>() != null) continue;
					text.AppendLine(item.name + " " + item.value);
					break;
				case Kind.Text:
					if (!known && item.value.Length == 0) continue;
					text.AppendLine(item.name + ": " + item.value);
					break;
				case Kind.Button:
					if (!known && item.value == "enabled") continue;
					text.AppendLine(item.name + " " + item.value);
					break;
				}
			}
			return text.ToString();
		}

		string Id(GameObject go)
		{
			return ids.GetValue(go, g => (object)(++nextId)).ToString();
		}

		/// <summary>"Owner.name": the owner is the nearest parent that holds a game script (CoreUI, QuestPanel...).</summary>
		static string DisplayName(GameObject go)
		{
			for (Transform t = go.transform.parent; t != null; t = t.parent)
			{
				if (t.GetComponent<GameClass>() != null && t.GetComponent<MovingPanel>() == null) return t.name + "." + go.name;
			}
			return go.name;
		}

		static string OneLine(string text)
		{
			return (text ?? string.Empty).Replace("\r", "").Replace("\n", " | ");
		}
	}
}
