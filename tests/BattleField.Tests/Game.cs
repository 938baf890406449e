using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BattleField.Tests
{
	/// <summary>
	/// Starts BattleFieldForm as Main does, on a registry of the tests' own, and reaches its parts.
	/// </summary>
	static class Game
	{
		public const string RegKey = "Software\\SellaVex\\BatFld1";
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary> What the modal windows of the last Answer showed: the form's type, or a message box's text </summary>
		public static List<string> Seen = new List<string>();

		static BattleFieldForm last;

		static Game()
		{
			// Mono keeps its registry under this folder. A new folder for each run means the tests
			// never read or change values left by the user or by an earlier run. It is set in the
			// static constructor, so it applies before any registry access made through Game.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "battlefield-tests-" + Guid.NewGuid().ToString("N")));
		}

		/// <summary> Opens the main window and goes through its start: the About form, closed as a user closes it </summary>
		public static BattleFieldForm Open()
		{
			// Only one main window is live at a time. The previous window's timers are stopped so
			// their ticks cannot run alongside the new game.
			Stop(last);
			BattleFieldForm f = new BattleFieldForm();
			last = f;
			f.Show();
			// Armed before the tick, because a modal window opened during that tick blocks the
			// call until this timer answers it.
			Answer(null);
			// Called directly so the start runs synchronously instead of waiting for the timer.
			f.frameTimerTick(Get<Timer>(f, "frameTimer"), EventArgs.Empty);
			return f;
		}

		/// <summary> Opens the main window and starts a game with the Settings as they are </summary>
		public static BattleFieldForm Started()
		{
			BattleFieldForm f = Open();
			f.startBtnClick(null, EventArgs.Empty);
			return f;
		}

		/// <summary> The newest open form of that type </summary>
		public static T OpenForm<T>() where T : Form
		{
			T found = null;
			// Keeps the last match, which is the newest in Application.OpenForms order.
			foreach (Form w in Application.OpenForms) if (w is T) found = (T)w;
			return found;
		}

		/// <summary> Lands the shell at (x, y) of the map and lets it explode </summary>
		public static void Explode(BattleFieldForm f, int x, int y)
		{
			Bullet bullet = Get<Bullet>(f, "bullet");
			// Boxed as double because SetValue needs the exact field type and would throw for a
			// boxed int.
			Set(bullet, "px", (double)x);
			Set(bullet, "py", (double)y);
			f.MakeExplosion();
		}

		/// <summary> Ends a closed program's timers, as the end of its process would </summary>
		static void Stop(BattleFieldForm f)
		{
			if (f == null) return;
			Get<Timer>(f, "frameTimer").Enabled = false;
			Get<Timer>(f.GetExpirationManager(), "expTimer").Enabled = false;
			// Close on a disposed form would throw.
			if (!f.IsDisposed) f.Close();
		}

		/// <summary> Answers the modal windows that the next call opens, in order: the button to press, or null for the Close menu </summary>
		public static void Answer(params string[] buttons)
		{
			Seen = new List<string>();
			// Answer(null) passes a null array, which becomes one null answer (the Close menu).
			// Answer(null, "No") queues two answers.
			Queue<string> answers = new Queue<string>(buttons ?? new string[] { null });
			List<Form> done = new List<Form>();
			Timer t = new Timer();
			t.Interval = 50;
			t.Tick += delegate
			{
				// The collection is copied first, because clicking a button closes a form and
				// would change the collection while it is being enumerated.
				foreach (Form w in ToList(Application.OpenForms))
				{
					// done keeps a window that is still open on the next tick from being answered
					// twice.
					if (!w.Modal || !w.Visible || done.Contains(w)) continue;
					done.Add(w);
					// Message boxes are recognised by a msgbox_text field; any other form is
					// recorded by its type name.
					FieldInfo text = w.GetType().GetField("msgbox_text", Any);
					Seen.Add(text != null ? (string)text.GetValue(w) : w.GetType().Name);
					string b = answers.Dequeue();
					// Stops once the last answer is taken, so Dequeue is never called on an empty
					// queue and later windows are left alone.
					if (answers.Count == 0) t.Stop();
					if (b == null) Menu(w, "Close").PerformClick();
					else foreach (Control c in w.Controls) if (c is Button && c.Text == b) ((Button)c).PerformClick();
					// Only one window is answered per tick; a window opened by that answer is
					// handled on a later tick.
					return;
				}
			};
			t.Start();
		}

		static List<Form> ToList(FormCollection forms)
		{
			List<Form> l = new List<Form>();
			foreach (Form w in forms) l.Add(w);
			return l;
		}

		public static MenuItem Menu(Form f, string text)
		{
			return Find(f.Menu.MenuItems, text);
		}

		/// <summary>
		/// Depth-first; the first match in menu order wins, and the result is null when nothing
		/// matches.
		/// </summary>
		static MenuItem Find(Menu.MenuItemCollection items, string text)
		{
			foreach (MenuItem m in items)
			{
				if (m.Text == text) return m;
				MenuItem sub = Find(m.MenuItems, text);
				if (sub != null) return sub;
			}
			return null;
		}

		public static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, Any).GetValue(o);
		}

		public static void Set(object o, string field, object value)
		{
			o.GetType().GetField(field, Any).SetValue(o, value);
		}

		public static List<Tank> Tanks(BattleFieldForm f) { return Get<List<Tank>>(f, "tankList"); }
		public static int CurrPlayer(BattleFieldForm f) { return Get<int>(f, "currPlayer"); }
		public static string State(BattleFieldForm f) { return Get<object>(f, "gameState").ToString(); }
		public static string Message(BattleFieldForm f) { return Get<string[]>(f, "messages")[0]; }

		/// <summary> Presses and lets go of the mouse on the game screen </summary>
		public static void Click(BattleFieldForm f, int x, int y)
		{
			Mouse(f, "BattleFieldForm_MouseDown", x, y, MouseButtons.Left);
			Mouse(f, "BattleFieldForm_MouseUp", x, y, MouseButtons.Left);
		}

		public static void Mouse(BattleFieldForm f, string handler, int x, int y, MouseButtons b)
		{
			// Calls the handler directly with the form as sender and one click, which bypasses hit
			// testing and focus.
			f.GetType().GetMethod(handler, Any).Invoke(f, new object[] { f, new MouseEventArgs(b, 1, x, y, 0) });
		}

		/// <summary> Runs the game's frames until done says so, or fails after max frames </summary>
		public static void Frames(BattleFieldForm f, Func<bool> done, int max)
		{
			Timer timer = Get<Timer>(f, "frameTimer");
			// done is checked before every frame, so no frame runs once it is already true.
			for (int i = 0; i < max && !done(); i++) f.frameTimerTick(timer, EventArgs.Empty);
			if (!done()) throw new Exception("still not done after " + max + " frames");
		}

		public static object Registry(string name)
		{
			// CreateSubKey also works in a fresh registry where the key does not exist yet.
			RegistryKey k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(RegKey);
			object v = k.GetValue(name);
			k.Close();
			return v;
		}

		public static void SetRegistry(string name, object value)
		{
			RegistryKey k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(RegKey);
			// A null value deletes the entry, which restores the absent state that a test may have
			// saved. Passing false avoids an exception when the entry is missing.
			if (value == null) k.DeleteValue(name, false); else k.SetValue(name, value);
			k.Close();
		}
	}
}
