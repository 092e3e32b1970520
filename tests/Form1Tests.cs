/*
 * Drives Form1 through the paths a user takes and checks the clipboard text and window visibility
 * that result. The helpers reach private fields by name through reflection, click buttons, send
 * WM_HOTKEY messages straight to WndProc, and raise mouse-downs on the tray icon, so no real
 * keystrokes or clicks are needed. Each test builds and disposes its own form, but all tests share
 * the system clipboard.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace SmartCutAndPaste.Tests
{
	/// <summary>
	/// The jobs of Form1 as a user starts them: its buttons, its hotkey messages and its tray icon.
	/// </summary>
	[TestFixture, RequiresSTA]
	public class Form1Tests
	{
		private const int WM_HOTKEY = 0x0312;

		/// <summary>
		/// Reads a non-public instance field by its exact name; if the field is renamed, GetField
		/// returns null and the call throws.
		/// </summary>
		private static T Part<T>(Form1 form, string name)
		{
			return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
		}

		private static void Click(Form1 form, string button)
		{
			Part<Button>(form, button).PerformClick();
		}

		private static void HotKey(Form1 form, int id)
		{
			// The hotkey id rides in wParam. Invoking WndProc directly runs the handler at once,
			// with no message loop.
			Message m = Message.Create(form.Handle, WM_HOTKEY, (IntPtr)id, IntPtr.Zero);
			typeof(Form1).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { m });
		}

		private static void TrayMouseDown(Form1 form, MouseButtons button)
		{
			NotifyIcon icon = Part<NotifyIcon>(form, "notifyIcon1");
			// Raises the icon's MouseDown as a single click at the origin.
			typeof(NotifyIcon).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(icon, new object[] { new MouseEventArgs(button, 1, 0, 0, 0) });
		}

		private static MenuItem TrayMenuItem(Form1 form, string text)
		{
			// Matches top-level items by exact text and returns null on no match, so a caller's
			// PerformClick would then throw.
			foreach (MenuItem item in Part<NotifyIcon>(form, "notifyIcon1").ContextMenu.MenuItems)
				if (item.Text == text)
					return item;
			return null;
		}

		[Test]
		public void StartLoadsBothIconsAndShowsTheTrayIcon()
		{
			using (Form1 form = new Form1())
			{
				NotifyIcon icon = Part<NotifyIcon>(form, "notifyIcon1");
				Assert.AreEqual(16, form.Icon.Width);
				Assert.AreEqual(16, icon.Icon.Width);
				Assert.IsTrue(icon.Visible);
			}
		}

		[Test]
		public void SetAndInvokeKeepEachSlotApart()
		{
			using (Form1 form = new Form1())
			{
				// PerformClick does nothing unless the button can be selected, which needs a
				// visible form.
				form.Show();
				Clipboard.SetText("alpha");
				Click(form, "F9SetButton");
				Clipboard.SetText("beta");
				Click(form, "F10SetButton");
				// With gamma on the clipboard, each invoke must really replace the text.
				Clipboard.SetText("gamma");

				Click(form, "F9InvokeButton");
				Assert.AreEqual("alpha", Clipboard.GetText());
				Click(form, "F10InvokeButton");
				Assert.AreEqual("beta", Clipboard.GetText());

				Click(form, "F11InvokeButton");
				Assert.AreEqual("beta", Clipboard.GetText());
			}
		}

		[Test]
		public void SetOnAnEmptyClipboardKeepsTheSlot()
		{
			using (Form1 form = new Form1())
			{
				form.Show();
				Clipboard.SetText("alpha");
				Click(form, "F9SetButton");
				Clipboard.Clear();
				// Clicked while the clipboard is cleared.
				Click(form, "F9SetButton");
				Clipboard.SetText("beta");

				Click(form, "F9InvokeButton");
				Assert.AreEqual("alpha", Clipboard.GetText());
			}
		}

		[Test]
		public void HotKeysStoreAndPutBackAndDropErrors()
		{
			using (Form1 form = new Form1())
			{
				Clipboard.SetText("alpha");
				HotKey(form, 211);
				Clipboard.SetText("beta");
				HotKey(form, 215);
				Assert.AreEqual("alpha", Clipboard.GetText());

				Assert.DoesNotThrow(() => HotKey(form, 217));
			}
		}

		[Test]
		public void HideAndTrayClicksToggleTheWindow()
		{
			using (Form1 form = new Form1())
			{
				form.Show();
				Click(form, "HideButton");
				Assert.IsFalse(form.Visible);
				TrayMouseDown(form, MouseButtons.Left);
				Assert.IsTrue(form.Visible);
				TrayMouseDown(form, MouseButtons.Left);
				Assert.IsFalse(form.Visible);
				// A right-click must not toggle the window.
				TrayMouseDown(form, MouseButtons.Right);
				Assert.IsFalse(form.Visible);
				TrayMenuItem(form, "Show").PerformClick();
				Assert.IsTrue(form.Visible);
			}
		}

		[Test]
		public void ExitFromTheTrayMenuEndsRun()
		{
			Form1 form = new Form1();
			// Exit is clicked from Shown, so the message loop is already running; if Exit failed
			// to end it, Run would never return.
			form.Shown += delegate { TrayMenuItem(form, "Exit").PerformClick(); };
			Assert.DoesNotThrow(() => Application.Run(form));
		}
	}
}
