using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Runs the program as its Main does, and a test's script on its message loop once Form1 shows;
	/// then closes what is still open, so that Main returns.
	/// </summary>
	static class Game
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static b4p Run(Action<b4p> script)
		{
			b4p program = null;
			ExceptionDispatchInfo failure = null;
			Timer start = new Timer { Interval = 10 };
			start.Tick += (s, e) =>
			{
				start.Stop();
				Form box = OpenMessageBox();
				if (box != null)
				{
					// An error box before the message loop: the test fails once the program runs on.
					failure = ExceptionDispatchInfo.Capture(new Exception(Get<string>(box, "msgbox_text")));
					box.Close();
					start.Start();
					return;
				}
				try
				{
					program = Get<b4p>(Application.OpenForms.OfType<CEnhancedForm>().First(), "b4p");
					if (failure == null)
						script(program);
				}
				catch (Exception ex) { failure = ExceptionDispatchInfo.Capture(ex); }
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
					form.Close();
			};
			start.Start();
			typeof(b4p).GetMethod("Main", Any).Invoke(null, new object[] { new string[0] });
			start.Dispose();
			failure?.Throw();
			Assert.NotNull(program);
			return program;
		}

		/// <summary>
		/// Runs action and answers the message box it opens with the button of that text; returns the
		/// box's text (read from the fields of Mono's message box form).
		/// </summary>
		public static string Answer(string button, Action action)
		{
			string text = null;
			Timer answer = new Timer { Interval = 10 };
			answer.Tick += (s, e) =>
			{
				Form box = OpenMessageBox();
				if (box == null)
					return;
				answer.Stop();
				text = Get<string>(box, "msgbox_text");
				Get<Button[]>(box, "buttons").First(b => b != null && b.Text == button).PerformClick();
			};
			answer.Start();
			action();
			answer.Dispose();
			return text;
		}

		static Form OpenMessageBox() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");

		public static T Get<T>(object obj, string field) => (T)obj.GetType().GetField(field, Any).GetValue(obj);
		public static void Set(object obj, string field, object value) => obj.GetType().GetField(field, Any).SetValue(obj, value);
		public static object Call(object obj, string method, params object[] args) => obj.GetType().GetMethod(method, Any).Invoke(obj, args);

		/// <summary>
		/// Raises a control's or timer's own event handler method (OnClick, OnTick, OnMouseDown).
		/// </summary>
		public static void Raise(object obj, string method, EventArgs e) =>
			obj.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == 1).Invoke(obj, new object[] { e });
	}
}
