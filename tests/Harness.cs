using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BelriLia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RgrTest.Tests {
	/// <summary>The form, created and shown as Program does, worked as a user works it</summary>
	public sealed class Harness : IDisposable {
		public readonly RgrTest_Tabbed Form;

		/// <summary>
		/// Runs once, before the first form exists, so every test reads the same sensors file next
		/// to the test assembly.
		/// </summary>
		static Harness() {
			// the stand-in reads its sensors at the first call
			Environment.SetEnvironmentVariable("LB_API2_SENSORS", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sensors.txt"));
		}

		public Harness() {
			Form = new RgrTest_Tabbed();
			// Showing the form and pumping messages runs its Load work before a test touches any
			// control.
			Form.Show();
			Application.DoEvents();
		}

		public T Get<T>(string field) {
			return Field<T>(Form, field);
		}

		/// <summary>A control of a form, found by its field</summary>
		public static T Field<T>(object form, string field) {
			// The controls are private fields of the form, so they are read by reflection; a wrong
			// or renamed name leaves GetField null and throws here.
			return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		public string Text(string field) {
			return Get<Control>(field).Text;
		}

		/// <summary>Brings the control's tab page on screen</summary>
		public Control Show(string field) {
			Control control = Get<Control>(field);
			// PerformClick does nothing on a button that cannot be selected, such as one on a
			// hidden tab page, so the page holding the control is selected first.
			for (Control parent = control.Parent; parent != null; parent = parent.Parent)
				if (parent is TabPage)
					Get<TabControl>("tabMain").SelectedTab = (TabPage)parent;
			Application.DoEvents();
			return control;
		}

		public void Click(string button) {
			((Button)Show(button)).PerformClick();
		}

		public void Set(string field, object value) {
			Control control = Show(field);
			// The value must match the control: an int index, a number, a DateTime, a bool, or
			// else a string; any other type throws on the cast.
			if (control is ComboBox)
				((ComboBox)control).SelectedIndex = (int)value;
			else if (control is NumericUpDown)
				((NumericUpDown)control).Value = Convert.ToDecimal(value);
			else if (control is DateTimePicker)
				((DateTimePicker)control).Value = (DateTime)value;
			else if (control is CheckBox)
				((CheckBox)control).Checked = (bool)value;
			else
				control.Text = (string)value;
		}

		/// <summary>Lets the form run for a while, as it does between a user's clicks</summary>
		public static void Wait(int milliseconds) {
			// The 20 ms sleeps keep the loop from spinning while form timers still tick.
			for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; System.Threading.Thread.Sleep(20))
				Application.DoEvents();
		}

		/// <summary>Lists the sensors and picks the one at the list's index i</summary>
		public void Pick(int i) {
			Click("btnLB_SensorList");
			// Setting the index raises the list's selection change, as a user's click does, which
			// fills the current device.
			Get<ListBox>("lstLB_SensorList").SelectedIndex = i;
		}

		/// <summary>Clicks the button; when a dialog of type T opens, answer works it as a user does</summary>
		public void ClickAnswering<T>(string button, Action<T> answer) where T : System.Windows.Forms.Form {
			// A WinForms timer ticks on this thread inside a modal dialog's own message loop,
			// while Click has not yet returned.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate {
				foreach (System.Windows.Forms.Form open in Application.OpenForms)
					if (open is T && open != Form && open.Visible) {
						// Stopped first, so the answer runs once even if the dialog stays open
						// across more ticks.
						timer.Stop();
						answer((T)open);
						return;
					}
			};
			timer.Start();
			Click(button);
			timer.Dispose();
		}

		/// <summary>Clicks the button and OK on the message box that it opens</summary>
		public void ClickConfirming(string button) {
			// Any form type matches, so the first visible form other than the main one, the
			// message box, gets its OK.
			ClickAnswering<System.Windows.Forms.Form>(button, box => {
				foreach (Control control in box.Controls)
					if (control is Button && control.Text == "OK")
						((Button)control).PerformClick();
			});
		}

		public void Dispose() {
			Form.Close();
			Form.Dispose();
		}
	}
}
