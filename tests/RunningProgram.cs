using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The real program, started inside the test process as Main starts it: the b4p constructor on its
/// own STA thread. It is driven on that thread through its subs (htSubs) and its controls' events,
/// and every dialog it opens is answered here.
/// </summary>
sealed class RunningProgram : IDisposable
{
	public const string Key = "Software\\ScreenGrabber";
	public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
	/// <summary>
	/// The program's folder as the program writes it, with backslashes.
	/// </summary>
	public static readonly string ProgramDir = Dir.Replace('/', '\\');
	public b4p Program;
	public CEnhancedForm Menu;
	Thread thread;

	/// <summary>
	/// Starts the program with the given settings in the registry, or with none (a first run).
	/// Unless fresh, the settings are written over those already there.
	/// </summary>
	public static RunningProgram Start(Dictionary<string, string> settings = null, bool fresh = true)
	{
		// libgdiplus may free a font twice when the finalizer thread deletes one while a UI thread
		// works with fonts, so the fonts that earlier runs left are deleted before this run starts.
		GC.Collect();
		GC.WaitForPendingFinalizers();
		if (fresh) Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(Key, false);
		if (settings != null)
		{
			using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Key))
				foreach (var pair in settings) key.SetValue(pair.Key, pair.Value);
		}
		Form[] before = Forms();
		RunningProgram running = new RunningProgram();
		running.thread = new Thread(() => new b4p(new string[0]));
		running.thread.SetApartmentState(ApartmentState.STA);
		running.thread.Start();
		running.Menu = WaitFor(() => Forms().OfType<CEnhancedForm>().FirstOrDefault(f => f.name == "__main_fmscreen" && f.Visible && !before.Contains(f) && f.InvokeRequired));
		running.Program = (b4p)running.Menu.Invoke((Func<object>)(() => Thread.GetData(Thread.GetNamedDataSlot("b4p"))));
		return running;
	}

	public static T WaitFor<T>(Func<T> found, int seconds = 20) where T : class
	{
		for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(20))
		{
			T result = found();
			if (result != null) return result;
		}
		throw new TimeoutException("Nothing came within " + seconds + " seconds.");
	}

	static Form[] Forms()
	{
		try
		{
			return Application.OpenForms.Cast<Form>().ToArray();
		}
		catch (InvalidOperationException)
		{
			return new Form[0];
		}
	}

	public T Ui<T>(Func<T> call)
	{
		return (T)Menu.Invoke(call);
	}

	/// <summary>
	/// Runs a sub to its end, as an event of the program would.
	/// </summary>
	public object Run(string sub, params object[] args)
	{
		return Ui(() => ((Delegate)Program.htSubs[sub]).DynamicInvoke(args));
	}

	/// <summary>
	/// Starts a sub that opens a dialog; the test answers the dialog and then waits for the sub.
	/// </summary>
	public IAsyncResult Post(string sub, params object[] args)
	{
		return Menu.BeginInvoke((Action)(() => ((Delegate)Program.htSubs[sub]).DynamicInvoke(args)));
	}

	/// <summary>
	/// Waits for what Post or BeginInvoke started; it fails, rather than waits for ever, on a dialog
	/// that nobody answers.
	/// </summary>
	public static void Finish(Control control, IAsyncResult started)
	{
		Assert.True(started.AsyncWaitHandle.WaitOne(20000), "The call did not end: is a dialog open?");
		control.EndInvoke(started);
	}

	/// <summary>
	/// The Text of a control, read on the program's thread.
	/// </summary>
	public string Text(string name)
	{
		return Ui(() => Control<Control>(name).Text);
	}

	public T Control<T>(string name)
	{
		return (T)Program.htControls[name];
	}

	/// <summary>
	/// Raises a control's event (Click, MouseDown, ...) on the program's thread.
	/// </summary>
	public void Raise(Control control, string onEvent, EventArgs args)
	{
		Ui(() => typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args }));
	}

	public void Click(string name)
	{
		Raise(Control<Control>(name), "OnClick", EventArgs.Empty);
	}

	public void Mouse(string onEvent, int x, int y)
	{
		Raise(Menu, onEvent, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
	}

	/// <summary>
	/// Waits for the next message box.
	/// </summary>
	public static Form Box(int seconds = 20)
	{
		return WaitFor(() => Forms().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible && f.InvokeRequired), seconds);
	}

	/// <summary>
	/// Waits for the next message box, returns its caption and text, and answers it.
	/// </summary>
	public static string Answer(DialogResult answer)
	{
		Form box = Box();
		string text = box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
		box.Invoke((Action)(() => box.DialogResult = answer));
		WaitFor(() => Forms().Contains(box) ? null : box);
		return text;
	}

	/// <summary>
	/// A new, empty folder.
	/// </summary>
	public static string TempDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "sgtest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	static string openedLog;

	/// <summary>
	/// Puts a stand-in for the desktop's opener (xdg-open) first on PATH, and returns the log into
	/// which it writes each file it is given, a line each.
	/// </summary>
	public static string OpenerLog()
	{
		if (openedLog == null)
		{
			string dir = TempDir();
			openedLog = Path.Combine(dir, "opened.log");
			File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + openedLog + "\n");
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "xdg-open")).WaitForExit();
			Environment.SetEnvironmentVariable("PATH", dir + ":" + Environment.GetEnvironmentVariable("PATH"));
		}
		File.WriteAllText(openedLog, "");
		return openedLog;
	}

	public static string Setting(string name)
	{
		using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Key))
			return (string)key.GetValue(name);
	}

	public bool Ended(int seconds = 20)
	{
		return thread.Join(seconds * 1000);
	}

	/// <summary>
	/// Ends the program through its Exit sub if it still runs.
	/// </summary>
	public void Dispose()
	{
		if (thread.IsAlive)
		{
			Post("__main_exitprog");
			Assert.True(Ended());
		}
	}
}

/// <summary>
/// A window of one colour on the X screen. The X server paints it, so that the screen holds
/// something known to capture without a message loop in the tests.
/// </summary>
sealed class Marker : IDisposable
{
	[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
	[DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
	[DllImport("libX11.so.6")] static extern IntPtr XCreateSimpleWindow(IntPtr display, IntPtr parent, int x, int y, uint width, uint height, uint borderWidth, UIntPtr border, UIntPtr background);
	[DllImport("libX11.so.6")] static extern int XMapWindow(IntPtr display, IntPtr window);
	[DllImport("libX11.so.6")] static extern int XSync(IntPtr display, bool discard);
	[DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
	IntPtr display;

	public Marker(Rectangle bounds, Color color)
	{
		display = XOpenDisplay(IntPtr.Zero);
		IntPtr window = XCreateSimpleWindow(display, XDefaultRootWindow(display), bounds.X, bounds.Y, (uint)bounds.Width, (uint)bounds.Height, 0, UIntPtr.Zero, new UIntPtr((uint)(color.ToArgb() & 0xFFFFFF)));
		XMapWindow(display, window);
		XSync(display, false);
		Thread.Sleep(100);
	}

	public void Dispose()
	{
		XCloseDisplay(display);
	}
}
