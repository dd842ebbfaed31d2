using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// A control whose events can be attached to a sub at run time.
	/// </summary>
	public interface IEnhancedControl
	{
		void AddRunTimeEvent(string eventName, string subName);
	}

	public interface IText
	{
		string Text { get; set; }
	}

	/// <summary>
	/// A stream that the program keeps in htStreams, so that CloseProgram can close it.
	/// </summary>
	public interface IStream
	{
		void Close();
	}

	public class CStreamReader : StreamReader, IStream
	{
		public CStreamReader(string path, Encoding encoding) : base(path, encoding)
		{
		}
	}

	/// <summary>
	/// The program's controls and objects, by their lower-case names.
	/// </summary>
	public class CHtControls : Hashtable
	{
	}

	/// <summary>
	/// Compares two values as numbers.
	/// </summary>
	public class CCompareNumbers : IComparer
	{
		public int Compare(object x, object y)
		{
			return Convert.ToDouble(x, b4p.cul).CompareTo(Convert.ToDouble(y, b4p.cul));
		}
	}

	/// <summary>
	/// Names and events of the program's objects.
	/// </summary>
	public class CEnhancedObject
	{
		/// <summary>
		/// The name of each object that the program created, keyed by the object.
		/// </summary>
		public Hashtable htObjectNames = new Hashtable();
		private b4p program;

		public CEnhancedObject(b4p program)
		{
			this.program = program;
		}

		/// <summary>
		/// Returns the control named name in module, or the name itself when there is no such control.
		/// </summary>
		public object GetControlStringOrRef(string module, string name)
		{
			object control = program.htControls[("_" + Other.FixRuntimeControlName(name, module)).ToLower(b4p.cul)];
			return control == null ? name : control;
		}

		/// <summary>
		/// Attaches subName to the event named eventName of any object whose event takes an EventHandler.
		/// </summary>
		public void AddRunTimeEvent(object obj, string name, string eventName, string subName)
		{
			b4p.del0 sub = (b4p.del0)program.htSubs[subName];
			obj.GetType().GetEvent(eventName).AddEventHandler(obj, new EventHandler(delegate { sub(); }));
		}

		/// <summary>
		/// Attaches each sub named after the control and one of its events, such as "__main_btok_click".
		/// </summary>
		internal static void AddEvents(b4p program, Control control, string name)
		{
			foreach (string eventName in new string[] { "click", "gotfocus", "close", "mousedown", "mouseup", "mousemove" })
			{
				if (program.htSubs.ContainsKey(name + "_" + eventName))
				{
					AddEvent(program, control, eventName, name + "_" + eventName);
				}
			}
		}

		/// <summary>
		/// Attaches one sub to one event. Mouse subs get the pointer's x and y as strings.
		/// </summary>
		internal static void AddEvent(b4p program, Control control, string eventName, string subName)
		{
			Delegate sub = (Delegate)program.htSubs[subName];
			switch (eventName.ToLower(b4p.cul))
			{
				case "click":
					control.Click += delegate { ((b4p.del0)sub)(); };
					break;
				case "gotfocus":
					control.GotFocus += delegate { ((b4p.del0)sub)(); };
					break;
				case "close":
					((CEnhancedForm)control).closeSub = (b4p.del0)sub;
					break;
				case "mousedown":
					control.MouseDown += delegate(object sender, MouseEventArgs e) { ((b4p.del2)sub)(e.X.ToString(b4p.cul), e.Y.ToString(b4p.cul)); };
					break;
				case "mouseup":
					control.MouseUp += delegate(object sender, MouseEventArgs e) { ((b4p.del2)sub)(e.X.ToString(b4p.cul), e.Y.ToString(b4p.cul)); };
					break;
				case "mousemove":
					control.MouseMove += delegate(object sender, MouseEventArgs e) { ((b4p.del2)sub)(e.X.ToString(b4p.cul), e.Y.ToString(b4p.cul)); };
					break;
			}
		}
	}

	/// <summary>
	/// A form that covers the screen, as forms do on the device. MyBitmap, the size of the screen, is
	/// its background, and graphics draws on it. The first form shown is the main form: closing it
	/// ends the program. Any other form runs its close sub and is hidden, so it can be shown again.
	/// </summary>
	public class CEnhancedForm : Form, IEnhancedControl
	{
		private b4p program;
		public string name;
		public Bitmap MyBitmap;
		public Graphics graphics;
		internal b4p.del0 closeSub;
		private bool disposeWhenLoopEnds, loopEnded;
		private Timer quitTimer;

		public CEnhancedForm(b4p program)
		{
			this.program = program;
			StartPosition = FormStartPosition.Manual;
			Bounds = Screen.PrimaryScreen.Bounds;
			DoubleBuffered = true;
			MyBitmap = new Bitmap(Bounds.Width, Bounds.Height);
			graphics = Graphics.FromImage(MyBitmap);
		}

		public void AddEvents()
		{
			CEnhancedObject.AddEvents(program, this, name);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			CEnhancedObject.AddEvent(program, this, eventName, subName);
		}

		public void drawImage(Graphics g, Bitmap image, int x, int y)
		{
			g.DrawImage(image, x, y, image.Width, image.Height);
		}

		public void show()
		{
			if (program.mainForm == null)
			{
				program.mainForm = program.shownForm = this;
			}
			else if (this != program.mainForm)
			{
				// Owned by the main form, which may be full screen on top, so that it shows above it.
				Owner = program.mainForm;
			}
			Show();
			BringToFront();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			e.Graphics.DrawImage(MyBitmap, 0, 0, MyBitmap.Width, MyBitmap.Height);
		}

		/// <summary>
		/// Repaints the form and sends the drawing to the display before returning, since the program
		/// may read the screen right after (the area capture).
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			using (Graphics g = CreateGraphics())
			{
				g.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (program.quitFlag)
			{
				return;
			}
			if (closeSub != null)
			{
				closeSub();
			}
			if (this != program.mainForm)
			{
				e.Cancel = true;
				Hide();
			}
		}

		/// <summary>
		/// The main form keeps its window until its thread's message loop has ended, and is disposed
		/// then: Mono drops the loop's quit message when the window it was sent to is gone.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this == program.mainForm && !loopEnded)
			{
				if (!disposeWhenLoopEnds)
				{
					disposeWhenLoopEnds = true;
					Application.ThreadExit += LoopEnded;
				}
				return;
			}
			base.Dispose(disposing);
		}

		private void LoopEnded(object sender, EventArgs e)
		{
			if (System.Threading.Thread.CurrentThread == program.tdRunning)
			{
				Application.ThreadExit -= LoopEnded;
				loopEnded = true;
				quitTimer.Dispose();
				Dispose();
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (this == program.mainForm)
			{
				program.CloseProgram();
				// Under Mono the quit message that closing the main form posts can be taken by a dialog
				// that the closing sub shows afterwards, or by a nested message pump, so it is posted
				// again until the message loop has ended.
				quitTimer = new Timer();
				quitTimer.Interval = 10;
				quitTimer.Tick += delegate { Application.ExitThread(); };
				quitTimer.Start();
			}
		}
	}

	public class CEnhancedButton : Button, IEnhancedControl
	{
		private b4p program;
		public string name;

		public CEnhancedButton(b4p program)
		{
			this.program = program;
		}

		public void AddEvents()
		{
			CEnhancedObject.AddEvents(program, this, name);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			CEnhancedObject.AddEvent(program, this, eventName, subName);
		}
	}

	/// <summary>
	/// A button that shows MyBitmap stretched over its face, with the program's transColor keyed out
	/// when Transparent, and its Text in ForeColor on top. A transparent button shows the form's
	/// background around the image; otherwise the face is filled with BackColor.
	/// </summary>
	public class CEnhancedImageButton : Control, IEnhancedControl
	{
		private b4p program;
		public string name;
		public Bitmap MyBitmap;
		/// <summary>
		/// Only the stretch mode ("cStretchImage"), which the program uses, is drawn.
		/// </summary>
		public string imageMode;
		public bool Transparent;

		public CEnhancedImageButton(b4p program)
		{
			this.program = program;
		}

		public void AddEvents()
		{
			CEnhancedObject.AddEvents(program, this, name);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			CEnhancedObject.AddEvent(program, this, eventName, subName);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			CEnhancedForm form = Parent as CEnhancedForm;
			if (Transparent && form != null)
			{
				e.Graphics.DrawImage(form.MyBitmap, ClientRectangle, Bounds, GraphicsUnit.Pixel);
			}
			else
			{
				e.Graphics.Clear(BackColor);
			}
			if (MyBitmap != null)
			{
				ImageAttributes attributes = new ImageAttributes();
				if (Transparent)
				{
					attributes.SetColorKey(program.transColor, program.transColor);
				}
				e.Graphics.DrawImage(MyBitmap, ClientRectangle, 0, 0, MyBitmap.Width, MyBitmap.Height, GraphicsUnit.Pixel, attributes);
				attributes.Dispose();
			}
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			using (SolidBrush brush = new SolidBrush(ForeColor))
			{
				e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
			}
			format.Dispose();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}
	}

	public class CEnhancedTextBox : TextBox, IText, IEnhancedControl
	{
		private b4p program;
		public string name;

		public CEnhancedTextBox(b4p program)
		{
			this.program = program;
		}

		public bool multiline
		{
			set
			{
				Multiline = value;
			}
		}

		public void AddEvents()
		{
			CEnhancedObject.AddEvents(program, this, name);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			CEnhancedObject.AddEvent(program, this, eventName, subName);
		}
	}

	public class CEnhancedLabel : Label, IEnhancedControl
	{
		private b4p program;
		public string name;

		public CEnhancedLabel(b4p program)
		{
			this.program = program;
		}

		public bool MyEnabled
		{
			set
			{
				Enabled = value;
			}
		}

		/// <summary>
		/// A transparent label shows the form's background behind its text.
		/// </summary>
		public bool Transparent
		{
			set
			{
				if (value)
				{
					BackColor = Color.Transparent;
				}
			}
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			CEnhancedObject.AddEvent(program, this, eventName, subName);
		}
	}

	public class CEnhancedCheckBox : CheckBox, IEnhancedControl
	{
		private b4p program;
		public string name;

		public CEnhancedCheckBox(b4p program)
		{
			this.program = program;
		}

		public void AddEvents()
		{
			CEnhancedObject.AddEvents(program, this, name);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			CEnhancedObject.AddEvent(program, this, eventName, subName);
		}
	}

	public class CEnhancedNumUpDown : NumericUpDown, IEnhancedControl
	{
		private b4p program;
		public string name;

		public CEnhancedNumUpDown(b4p program)
		{
			this.program = program;
		}

		public void AddEvents()
		{
			CEnhancedObject.AddEvents(program, this, name);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			CEnhancedObject.AddEvent(program, this, eventName, subName);
		}
	}

	/// <summary>
	/// A list to pick from; its text cannot be typed in.
	/// </summary>
	public class CEnhancedCombo : ComboBox, IEnhancedControl
	{
		private b4p program;
		public string name;

		public CEnhancedCombo(b4p program)
		{
			this.program = program;
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public void AddEvents()
		{
			CEnhancedObject.AddEvents(program, this, name);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			CEnhancedObject.AddEvent(program, this, eventName, subName);
		}
	}
}
