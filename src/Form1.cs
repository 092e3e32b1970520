/*
 * Keeps four extra clipboard slots, which the user fills or restores with system-wide hot keys or
 * with the buttons on a small always-on-top window. The constructor registers eight hot keys
 * against this form's window handle. WndProc maps each incoming id to SetBuffer or GetBuffer with
 * a slot number from 1 to 4, and Dispose unregisters the same ids. SetBuffer copies the current
 * clipboard contents into a slot field, and GetBuffer puts a slot back on the system clipboard, so
 * restoring does nothing until that slot has been set. A tray icon toggles the window and offers
 * Show, Help and Exit from its menu.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace SmartCutAndPaste
{
	public class Form1 : System.Windows.Forms.Form
	{
		

		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem exitButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button F9SetButton;
		private System.Windows.Forms.Button F9InvokeButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button F10InvokeButton;
		private System.Windows.Forms.Button F10SetButton;
		private System.Windows.Forms.Button F11InvokeButton;
		private System.Windows.Forms.Button F11SetButton;
		private System.Windows.Forms.Button F12SetButton;
		private System.Windows.Forms.Button F12InvokeButton;
		private System.Windows.Forms.Button HideButton;
		private System.Windows.Forms.Button HelpButton;
		private  System.Windows.Forms.MenuItem ShowButton;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem HelpItemButton;

        // the system required designer variable

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Tracks whether the window is hidden, so a left click on the tray icon knows which way to
        /// toggle. It starts false because Application.Run shows the form.
        /// </summary>
        private bool m_IsHidden = false;

        //	The buffers
        /// <summary>
        /// Slots 1 to 4 belong to F9 to F12 and stay null until they are first set.
        /// </summary>
        private Object m_Clipboard1;
        private Object m_Clipboard2;
        private Object m_Clipboard3;
        private Object m_Clipboard4;



        /// <summary>
        /// SetHotKey reads Handle, which makes WinForms create the window here if it does not exist
        /// yet, so the hot keys are tied to this form from the start.
        /// </summary>
        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Ctrl+Alt with F9 to F12 uses ids 210 to 213, which WndProc routes to SetBuffer for
            // slots 1 to 4.
            SetHotKey(System.Windows.Forms.Keys.F9, true, false, true, false, 210);
            SetHotKey(System.Windows.Forms.Keys.F10, true, false, true, false, 211);
            SetHotKey(System.Windows.Forms.Keys.F11, true, false, true, false, 212);
            SetHotKey(System.Windows.Forms.Keys.F12, true, false, true, false, 213);

            // Ctrl alone with F9 to F12 uses ids 214 to 217, which WndProc routes to GetBuffer for
            // slots 1 to 4. Any new id must be added here, in WndProc and in Dispose.
            SetHotKey(System.Windows.Forms.Keys.F9, true, false, false, false, 214);
            SetHotKey(System.Windows.Forms.Keys.F10, true, false, false, false, 215);
            SetHotKey(System.Windows.Forms.Keys.F11, true, false, false, false, 216);
            SetHotKey(System.Windows.Forms.Keys.F12, true, false, false, false, 217);

        }
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

            if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				notifyIcon1.Dispose();
			}
			
			// UNREGISTER THE HOT KEYS 
			if (IsHandleCreated)
			{
				// Only done when a handle exists, since reading Handle otherwise would create a
				// new window just to unregister keys that were never registered on it.
				NativeWIN32.UnregisterHotKey(Handle, 210);
				NativeWIN32.UnregisterHotKey(Handle, 211);
				NativeWIN32.UnregisterHotKey(Handle, 212);
				NativeWIN32.UnregisterHotKey(Handle, 213);
				NativeWIN32.UnregisterHotKey(Handle, 214);
				NativeWIN32.UnregisterHotKey(Handle, 215);
				NativeWIN32.UnregisterHotKey(Handle, 216);
				NativeWIN32.UnregisterHotKey(Handle, 217);
			}
			base.Dispose( disposing );
		}

			
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.exitButton = new System.Windows.Forms.MenuItem();
			this.F9SetButton = new System.Windows.Forms.Button();
			this.F9InvokeButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.F10InvokeButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.F10SetButton = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.F11InvokeButton = new System.Windows.Forms.Button();
			this.F11SetButton = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.F12SetButton = new System.Windows.Forms.Button();
			this.F12InvokeButton = new System.Windows.Forms.Button();
			this.HideButton = new System.Windows.Forms.Button();
			this.HelpButton = new System.Windows.Forms.Button();
			this.ShowButton = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.HelpItemButton = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenu = this.contextMenu;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "Smart CutNPaste";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDown);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.ShowButton,
																						this.HelpItemButton,
																						this.menuItem1,
																						this.exitButton});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// exitButton
			// 
			this.exitButton.Index = 3;
			this.exitButton.Text = "Exit";
			this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
			// 
			// F9SetButton
			// 
			this.F9SetButton.BackColor = System.Drawing.Color.Silver;
			this.F9SetButton.Location = new System.Drawing.Point(40, 8);
			this.F9SetButton.Name = "F9SetButton";
			this.F9SetButton.TabIndex = 0;
			this.F9SetButton.Text = "Set";
			this.F9SetButton.Click += new System.EventHandler(this.F9SetButton_Click);
			// 
			// F9InvokeButton
			// 
			this.F9InvokeButton.BackColor = System.Drawing.Color.Silver;
			this.F9InvokeButton.Location = new System.Drawing.Point(120, 8);
			this.F9InvokeButton.Name = "F9InvokeButton";
			this.F9InvokeButton.TabIndex = 1;
			this.F9InvokeButton.Text = "Invoke";
			this.F9InvokeButton.Click += new System.EventHandler(this.F9InvokeButton_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "F9:";
			// 
			// F10InvokeButton
			// 
			this.F10InvokeButton.BackColor = System.Drawing.Color.Silver;
			this.F10InvokeButton.Location = new System.Drawing.Point(120, 40);
			this.F10InvokeButton.Name = "F10InvokeButton";
			this.F10InvokeButton.TabIndex = 1;
			this.F10InvokeButton.Text = "Invoke";
			this.F10InvokeButton.Click += new System.EventHandler(this.F10InvokeButton_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "F10:";
			// 
			// F10SetButton
			// 
			this.F10SetButton.BackColor = System.Drawing.Color.Silver;
			this.F10SetButton.Location = new System.Drawing.Point(40, 40);
			this.F10SetButton.Name = "F10SetButton";
			this.F10SetButton.TabIndex = 0;
			this.F10SetButton.Text = "Set";
			this.F10SetButton.Click += new System.EventHandler(this.F10SetButton_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 23);
			this.label3.TabIndex = 2;
			this.label3.Text = "F11:";
			// 
			// F11InvokeButton
			// 
			this.F11InvokeButton.BackColor = System.Drawing.Color.Silver;
			this.F11InvokeButton.Location = new System.Drawing.Point(120, 72);
			this.F11InvokeButton.Name = "F11InvokeButton";
			this.F11InvokeButton.TabIndex = 1;
			this.F11InvokeButton.Text = "Invoke";
			this.F11InvokeButton.Click += new System.EventHandler(this.F11InvokeButton_Click);
			// 
			// F11SetButton
			// 
			this.F11SetButton.BackColor = System.Drawing.Color.Silver;
			this.F11SetButton.Location = new System.Drawing.Point(40, 72);
			this.F11SetButton.Name = "F11SetButton";
			this.F11SetButton.TabIndex = 0;
			this.F11SetButton.Text = "Set";
			this.F11SetButton.Click += new System.EventHandler(this.F11SetButton_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 104);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 23);
			this.label4.TabIndex = 2;
			this.label4.Text = "F12:";
			// 
			// F12SetButton
			// 
			this.F12SetButton.BackColor = System.Drawing.Color.Silver;
			this.F12SetButton.Location = new System.Drawing.Point(40, 104);
			this.F12SetButton.Name = "F12SetButton";
			this.F12SetButton.TabIndex = 0;
			this.F12SetButton.Text = "Set";
			this.F12SetButton.Click += new System.EventHandler(this.F12SetButton_Click);
			// 
			// F12InvokeButton
			// 
			this.F12InvokeButton.BackColor = System.Drawing.Color.Silver;
			this.F12InvokeButton.Location = new System.Drawing.Point(120, 104);
			this.F12InvokeButton.Name = "F12InvokeButton";
			this.F12InvokeButton.TabIndex = 1;
			this.F12InvokeButton.Text = "Invoke";
			this.F12InvokeButton.Click += new System.EventHandler(this.F12InvokeButton_Click);
			// 
			// HideButton
			// 
			this.HideButton.BackColor = System.Drawing.Color.Silver;
			this.HideButton.Location = new System.Drawing.Point(120, 152);
			this.HideButton.Name = "HideButton";
			this.HideButton.TabIndex = 3;
			this.HideButton.Text = "Hide";
			this.HideButton.Click += new System.EventHandler(this.HideButton_Click);
			// 
			// HelpButton
			// 
			this.HelpButton.BackColor = System.Drawing.Color.Silver;
			this.HelpButton.Location = new System.Drawing.Point(40, 152);
			this.HelpButton.Name = "HelpButton";
			this.HelpButton.TabIndex = 4;
			this.HelpButton.Text = "Help";
			this.HelpButton.Click += new System.EventHandler(this.HelpButton_Click);
			// 
			// ShowButton
			// 
			this.ShowButton.Index = 0;
			this.ShowButton.Text = "Show";
			this.ShowButton.Click += new System.EventHandler(this.ShowButton_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.Text = "-";
			// 
			// HelpItemButton
			// 
			this.HelpItemButton.Index = 1;
			this.HelpItemButton.Text = "Help";
			this.HelpItemButton.Click += new System.EventHandler(this.HelpItemButton_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.SlateGray;
			this.ClientSize = new System.Drawing.Size(202, 184);
			this.ControlBox = false;
			this.Controls.Add(this.HelpButton);
			this.Controls.Add(this.HideButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.F9InvokeButton);
			this.Controls.Add(this.F9SetButton);
			this.Controls.Add(this.F10InvokeButton);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.F10SetButton);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.F11InvokeButton);
			this.Controls.Add(this.F11SetButton);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.F12SetButton);
			this.Controls.Add(this.F12InvokeButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.Text = "Smart CutNPaste";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run( new Form1() );
		}

		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Application.Exit closes the form, which reaches Dispose and unregisters the hot keys.
		/// </summary>
		private void exitButton_Click(object sender, System.EventArgs e)
		{
			Show();
			Application.Exit();
		}

		private void notifyIcon1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Other buttons are not handled here; the right-click menu comes from the ContextMenu
			// assigned to notifyIcon1 in InitializeComponent.
			if( e.Button == System.Windows.Forms.MouseButtons.Left )
			{

				if( m_IsHidden )
				{
					Show();
					m_IsHidden = false;
				}
				else
				{
					Hide();
					m_IsHidden = true;
				}
			}
		}

        /// <summary>
        /// Turns the four flags into a KeyModifiers bit set and registers the key under the given
        /// id for this window. The id comes back in WParam when the key is pressed.
        /// </summary>
        public void SetHotKey(System.Windows.Forms.Keys key, bool bCtrl, bool bShift, bool bAlt, bool bWindows, int identifier)
        {
            // BUILD A KEY MODIFIER FROM BOOL VALUES ////////////////////
            NativeWIN32.KeyModifiers nativeKeyModifiers = NativeWIN32.KeyModifiers.None;

            // For the Ctrl+Alt calls in the constructor, the result is Control (2) | Alt (1) = 3.
            if (bCtrl)
                nativeKeyModifiers |= NativeWIN32.KeyModifiers.Control;

            if (bShift)
                nativeKeyModifiers |= NativeWIN32.KeyModifiers.Shift;

            if (bAlt)
                nativeKeyModifiers |= NativeWIN32.KeyModifiers.Alt;

            if (bWindows)
                nativeKeyModifiers |= NativeWIN32.KeyModifiers.Windows;

            NativeWIN32.RegisterHotKey(Handle, identifier, nativeKeyModifiers, key);
        }

        /// <summary>
        /// Every message goes on to base.WndProc, whether it was a hot key or not.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            try
            {
                // Only messages with this number are checked against the ids 210 to 217 that the
                // constructor registered.
                if (m.Msg == 0x0312)
                {
                    // WParam holds the registered id, compared here as text. For example,
                    // Ctrl+Alt+F11 was registered as 212, so it stores into slot 3.
                    if (m.WParam.ToString() == "210")
                    {
                        SetBuffer(1);
                    }
                    else if (m.WParam.ToString() == "211")
                    {
                        SetBuffer(2);
                    }
                    else if (m.WParam.ToString() == "212")
                    {
                        SetBuffer(3);
                    }
                    else if (m.WParam.ToString() == "213")
                    {
                        SetBuffer(4);

                    }
                    else if (m.WParam.ToString() == "214")
                    {
                        GetBuffer(1);
                    }
                    else if (m.WParam.ToString() == "215")
                    {
                        GetBuffer(2);
                    }
                    else if (m.WParam.ToString() == "216")
                    {
                        GetBuffer(3);
                    }
                    else if (m.WParam.ToString() == "217")
                    {
                        GetBuffer(4);
                    }																									
                }
            }
            catch (Exception)
            {
                
            }
            // Any exception from clipboard access above is swallowed, so a busy clipboard never
            // stops this call from running.
            base.WndProc(ref m);
        }


        /// <summary>
        /// Keeps only the data of the first format the clipboard lists. For example, if the formats
        /// are Text then UnicodeText, only the Text data goes into the slot.
        /// </summary>
        private void SetBuffer(int id)
        {
            System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
            // An empty clipboard, or one with no formats, returns early and leaves the slot's
            // previous contents untouched.
            if (data == null)
                return;
            String[] formats = data.GetFormats();
            if (formats.Length == 0)
                return;
            String format = formats[0];
    
            // An id outside 1 to 4 matches no case and changes nothing; the same holds in
            // GetBuffer.
            switch (id)
            {
                case 1:
                    m_Clipboard1 = data.GetData(format);
                    break;

                case 2:
                    m_Clipboard2 = data.GetData(format);
                    break;

                case 3:
                    m_Clipboard3 = data.GetData(format);
                    break;

                case 4:
                    m_Clipboard4 = data.GetData(format);
                    break;
            }
        }

        private void GetBuffer(int id)
        {

            // Restores the object that SetBuffer stored. The other slots are left as they are, so
            // one slot can be pasted many times.
            switch (id)
            {
                case 1:
                    // Passing true asks the clipboard to keep the data after this program exits. A slot
                    // never set is null and leaves the clipboard as it is.
                    if (m_Clipboard1 != null)
                        System.Windows.Forms.Clipboard.SetDataObject(m_Clipboard1, true);
                    break;

                case 2:
                    if (m_Clipboard2 != null)
                        System.Windows.Forms.Clipboard.SetDataObject(m_Clipboard2, true);
                    break;

                case 3:
                    if (m_Clipboard3 != null)
                        System.Windows.Forms.Clipboard.SetDataObject(m_Clipboard3, true);
                    break;

                case 4:
                    if (m_Clipboard4 != null)
                        System.Windows.Forms.Clipboard.SetDataObject(m_Clipboard4, true);
                    break;
            }
        }


       /// <summary>
       /// The Set and Invoke buttons call the same slot methods as the hot keys, with F9 to F12
       /// mapped to slots 1 to 4.
       /// </summary>
       private void F9SetButton_Click(object sender, System.EventArgs e)
        {
            SetBuffer(1);
        }

        private void F10SetButton_Click(object sender, System.EventArgs e)
        {
            SetBuffer(2);
        }

        private void F11SetButton_Click(object sender, System.EventArgs e)
        {
            SetBuffer(3);
        }

        private void F12SetButton_Click(object sender, System.EventArgs e)
        {
            SetBuffer(4);
        }

        private void F9InvokeButton_Click(object sender, System.EventArgs e)
        {
            GetBuffer(1);
        }

        private void F10InvokeButton_Click(object sender, System.EventArgs e)
        {
            GetBuffer(2);
        }

        private void F11InvokeButton_Click(object sender, System.EventArgs e)
        {
            GetBuffer(3);
        }

        private void F12InvokeButton_Click(object sender, System.EventArgs e)
        {
            GetBuffer(4);
        }

        /// <summary>
        /// Hide and Show also update m_IsHidden, so the next click on the tray icon toggles from
        /// the right state.
        /// </summary>
        private void HideButton_Click(object sender, System.EventArgs e)
        {
            Hide();
            m_IsHidden = true;
        }

        private void ShowButton_Click(object sender, System.EventArgs e)
        {
            Show();
            m_IsHidden = false;
        }

        /// <summary>
        /// Process.Start hands the address to the shell, which opens it with the default handler.
        /// The tray menu's Help item does the same.
        /// </summary>
        private void HelpButton_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.toolmaker.example/scnp/help.html"); 
        }

        private void HelpItemButton_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.toolmaker.example/scnp/help.html"); 
        }







        /// <summary>
        /// Holds the user32 declarations used through P/Invoke, along with the modifier flags and a
        /// fixed-size text buffer.
        /// </summary>
        public class NativeWIN32
	{
		/// <summary>
		/// Calls the delegate once for each top-level window of the given thread. Enumeration stops
		/// when the delegate returns false.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern bool EnumThreadWindows( int threadId, EnumThreadProc pfnEnum, IntPtr lParam );
		public delegate bool EnumThreadProc( IntPtr hwnd, IntPtr lParam );

		/// <summary>
		/// The out buffer holds at most 256 characters, so nMaxCount should not exceed that.
		/// </summary>
		[DllImport("user32.dll",CharSet=CharSet.Auto)]
		public static extern int GetWindowText(IntPtr hWnd, out STRINGBUFFER ClassName, int nMaxCount);
		
		[DllImport("user32.dll",CharSet=CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd,int msg, int wParam, int lParam);

  
		// RegisterHotKey is needed for setting the hotkey combination. 
		[DllImport("user32.dll", SetLastError=true)]
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, Keys vk);

		// UnregisterHotKey is needed for freeing resources after using a hotkey.
		[DllImport("user32.dll", SetLastError=true)]
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
      
		/// <summary>
		/// Marked Flags so the values can be combined with |, as SetHotKey does. Each value is a
		/// separate bit in the modifier argument of RegisterHotKey.
		/// </summary>
		[Flags]
		public enum KeyModifiers
		{
			None = 0,
			Alt = 1,
			Control = 2,
			Shift = 4,
			Windows = 8
		}

		/// <summary>
		/// ByValTStr with SizeConst 256 marshals szText as a 256-character array inline in the
		/// struct, in the character set that CharSet.Auto selects.
		/// </summary>
		[StructLayout( LayoutKind.Sequential, CharSet=CharSet.Auto )]
		public struct STRINGBUFFER
		{
			[MarshalAs( UnmanagedType.ByValTStr, SizeConst=256 )] 
			public string szText;
		}
	}

}

}
