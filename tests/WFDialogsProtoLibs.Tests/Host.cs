using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using WFDialogsProtoLibs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WFDialogsProtoLibs.Tests
{
	/// <summary>
	/// Plays the host application in the tests: a fresh database made from the schema, a prototype
	/// folder, the settings store and the help topic behind the seven events.
	/// </summary>
	sealed class Host : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "protolib-" + Guid.NewGuid().ToString("N"));
		public readonly Dictionary<string, int> Ints = new Dictionary<string, int>();
		public readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
		public readonly List<int> HelpShown = new List<int>();
		public int HelpTopic = 7;

		public string Db { get { return Path.Combine(Folder, "proto.db"); } }
		public string ProtoPath { get { return Path.Combine(Folder, "protos"); } }

		public Host(string sql = "")
		{
			Directory.CreateDirectory(ProtoPath);
			Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProtoLib.sql")) + sql);
		}

		public void Execute(string sql)
		{
			using (SqliteConnection c = new SqliteConnection("Data Source=" + Db))
			{
				c.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, c))
					cmd.ExecuteNonQuery();
			}
		}

		public object Scalar(string sql)
		{
			using (SqliteConnection c = new SqliteConnection("Data Source=" + Db))
			{
				c.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, c))
					return cmd.ExecuteScalar();
			}
		}

		public long Count(string sql)
		{
			return (long)Scalar("SELECT COUNT(*) FROM " + sql);
		}

		/// <summary>
		/// Builds the editor as the host does and runs RunProtoLibDlg while the steps drive the windows.
		/// </summary>
		public bool Run(bool onlySubst, params Step[] steps)
		{
			ProtoLibEditor editor = new ProtoLibEditor("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Db, ProtoPath);
			editor.AcfGetIntEvent += (key, def) => Ints.ContainsKey(key) ? Ints[key] : def;
			editor.AcfWriteIntEvent += (key, value) => Ints[key] = value;
			editor.AcfGetStringEvent += AcfGetString;
			editor.AcfWriteStringEvent += (key, value) => Strings[key] = value;
			editor.ShowAppHelpEvent += () => HelpShown.Add(HelpTopic);
			editor.SetHelpTopicEvent += topic => HelpTopic = topic;
			editor.GetHelpTopicEvent += () => HelpTopic;
			try
			{
				return Ui.Run(() => editor.RunProtoLibDlg("ru-RU", onlySubst), steps);
			}
			finally
			{
				editor.ProtoLibDlg.Dispose();
			}
		}

		string AcfGetString(string key, string def, out string value, int max)
		{
			value = Strings.ContainsKey(key) ? Strings[key] : def;
			return value;
		}

		public void Dispose()
		{
			Directory.Delete(Folder, true);
		}
	}

	/// <summary>
	/// One thing a user does in a window of type FormType (or answers a message box).
	/// </summary>
	sealed class Step
	{
		public Func<Form, bool> Matches;
		public Action<Form> Act;
		public string Name;
	}

	/// <summary>
	/// Drives modal windows as a user would: a timer finds the window that is open on top and
	/// performs the next step on it through the message loop, so that the step may itself open a
	/// modal window for the steps that follow.
	/// </summary>
	static class Ui
	{
		public static Step On<T>(Action<T> act) where T : Form
		{
			return new Step { Name = typeof(T).Name, Matches = f => f is T, Act = f => act((T)f) };
		}

		/// <summary>
		/// Answers the message box that is open with the button of that result.
		/// </summary>
		public static Step Answer(DialogResult answer)
		{
			return new Step
			{
				Name = "MessageBox " + answer,
				Matches = IsMessageBox,
				Act = f => ButtonOf(f, answer.ToString()).PerformClick()
			};
		}

		/// <summary>
		/// Types the full name of a file into the open file dialog and clicks its open button.
		/// </summary>
		public static Step PickFile(string path)
		{
			return new Step
			{
				Name = "OpenFileDialog " + path,
				Matches = f => f.GetType().Name == "DialogForm",
				Act = f =>
				{
					foreach (ComboBox name in Controls<ComboBox>(f))
						if (name.DropDownStyle == ComboBoxStyle.DropDown)
							name.Text = path;
					((Button)f.AcceptButton).PerformClick();
				}
			};
		}

		static IEnumerable<T> Controls<T>(Control c) where T : Control
		{
			foreach (Control child in c.Controls)
			{
				if (child is T)
					yield return (T)child;
				foreach (T inner in Controls<T>(child))
					yield return inner;
			}
		}

		static bool IsMessageBox(Form f)
		{
			return f.GetType().Name == "MessageBoxForm";
		}

		static object MessageOf(Form f)
		{
			System.Reflection.FieldInfo text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			return text == null ? "" : text.GetValue(f);
		}

		static Button ButtonOf(Form f, string text)
		{
			foreach (Control c in f.Controls)
				if (c is Button && c.Text == text)
					return (Button)c;
			throw new InvalidOperationException("no button " + text + " in " + f.Text + ": " + MessageOf(f));
		}

		public static T Run<T>(Func<T> start, params Step[] steps)
		{
			Queue<Step> queue = new Queue<Step>(steps);
			Stack<Form> acting = new Stack<Form>();
			Exception error = null;
			DateTime deadline = DateTime.Now.AddSeconds(20);
			Timer timer = new Timer();
			timer.Interval = 20;
			timer.Tick += (s, e) =>
			{
				Form top = null;
				foreach (Form f in Application.OpenForms)
					if (f.Visible)
						top = f;
				if (top == null || (acting.Count > 0 && acting.Peek() == top))
					return;
				if (error == null && DateTime.Now > deadline)
					error = new TimeoutException("window " + top.GetType().Name + " '" + top.Text + "' still open; next step: " + (queue.Count > 0 ? queue.Peek().Name : "none"));
				if (error != null)
				{
					if (DateTime.Now > deadline.AddSeconds(30))
						Environment.FailFast("windows still open after a failed step: " + error);
					Abort(top);
					return;
				}
				if (queue.Count == 0 || !queue.Peek().Matches(top))
				{
					if (IsMessageBox(top))
						error = new InvalidOperationException("unexpected message box '" + top.Text + "': " + MessageOf(top) + "; waiting for " + (queue.Count > 0 ? queue.Peek().Name : "nothing"));
					return;
				}
				Step step = queue.Dequeue();
				acting.Push(top);
				deadline = DateTime.Now.AddSeconds(10);
				top.BeginInvoke((MethodInvoker)delegate
				{
					try
					{
						step.Act(top);
					}
					catch (Exception ex)
					{
						if (error == null)
							error = new InvalidOperationException("step " + step.Name + " failed", ex);
					}
					finally
					{
						acting.Pop();
					}
				});
			};
			timer.Start();
			T result;
			try
			{
				result = start();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			if (error != null)
				throw error;
			Assert.True(queue.Count == 0, "steps left: " + queue.Count);
			return result;
		}

		static void Abort(Form f)
		{
			if (IsMessageBox(f))
			{
				foreach (string answer in new[] { "No", "Cancel", "OK" })
					foreach (Control c in f.Controls)
						if (c.Text == answer)
						{
							((Button)c).PerformClick();
							return;
						}
				return;
			}
			foreach (string cancel in new[] { "bCancel", "btnCancel" })
			{
				Control[] c = f.Controls.Find(cancel, true);
				if (c.Length > 0)
				{
					((Button)c[0]).PerformClick();
					return;
				}
			}
			f.Close();
		}

		/// <summary>
		/// A control of the form by its name, as the designer code names it.
		/// </summary>
		public static T Find<T>(Control f, string name) where T : Control
		{
			return (T)f.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// A tool strip item (navigator button, menu item) of the form by its name.
		/// </summary>
		public static ToolStripItem Item(Control f, string name)
		{
			foreach (Control c in f.Controls)
			{
				ToolStripItem found = c is ToolStrip ? Item(((ToolStrip)c).Items, name) : Item(c, name);
				if (found != null)
					return found;
			}
			return null;
		}

		static ToolStripItem Item(ToolStripItemCollection items, string name)
		{
			foreach (ToolStripItem item in items)
			{
				ToolStripItem found = item.Name == name ? item : item is ToolStripDropDownItem ? Item(((ToolStripDropDownItem)item).DropDownItems, name) : null;
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Makes the grid's row whose column holds the value current and selected, as a click on it does.
		/// </summary>
		public static DataGridViewRow Select(Form f, string grid, string column, object value)
		{
			foreach (DataGridViewRow r in Find<DataGridView>(f, grid).Rows)
				if (value.Equals(r.Cells[column].Value))
				{
					r.DataGridView.CurrentCell = r.Cells[column];
					r.Selected = true;
					return r;
				}
			throw new InvalidOperationException(grid + " has no " + column + " " + value);
		}

		/// <summary>
		/// Clicks a button, check box, navigator button or menu item of the form by its name.
		/// </summary>
		public static void Click(Control f, string name)
		{
			Control[] c = f.Controls.Find(name, true);
			if (c.Length > 0)
				Raise(c[0], "OnClick", EventArgs.Empty);
			else
				Item(f, name).PerformClick();
		}

		/// <summary>
		/// Raises an event of the control through its protected On... method, as a user's action does,
		/// or hands it a key through its own Process...Key.
		/// </summary>
		public static void Raise(Control c, string method, object e)
		{
			c.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null)
				.Invoke(c, new object[] { e });
		}

		/// <summary>
		/// Raises the form's KeyDown as KeyPreview routes a key to it.
		/// </summary>
		public static void Key(Form f, Keys keys)
		{
			Raise(f, "OnKeyDown", new KeyEventArgs(keys));
		}
	}
}
