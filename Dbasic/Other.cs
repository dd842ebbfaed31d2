using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;

namespace Dbasic
{
	/// <summary>
	/// The program's helpers for files, sounds, controls and strings. Paths are relative to the
	/// program's folder, b4pdir.
	/// </summary>
	public class Other
	{
		private b4p program;

		public Other(b4p program)
		{
			this.program = program;
		}

		/// <summary>
		/// Loads the image file at path (relative to the program's folder), or hands back a Bitmap.
		/// </summary>
		public Bitmap GetBitmapFromString(object image)
		{
			if (image is Bitmap)
			{
				return (Bitmap)image;
			}
			using (FileStream stream = new FileStream(Path.Combine(program.b4pdir, (string)image), FileMode.Open, FileAccess.Read))
			using (Image loaded = Image.FromStream(stream))
			{
				return new Bitmap(loaded);
			}
		}

		/// <summary>
		/// Opens the file (relative to the program's folder) with the program the system has for it.
		/// Under Mono that is the desktop's opener, xdg-open, which takes the file alone.
		/// </summary>
		public void Shell(string file, string args)
		{
			string path = Path.Combine(program.b4pdir, file).Replace('\\', Path.DirectorySeparatorChar);
			ProcessStartInfo info = new ProcessStartInfo(path, args);
			info.UseShellExecute = true;
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				info = new ProcessStartInfo("xdg-open", "\"" + path + "\"");
				info.UseShellExecute = false;
			}
			Process.Start(info);
		}

		/// <summary>
		/// Plays a wave file to its end.
		/// </summary>
		public void Sound(string file)
		{
			using (SoundPlayer player = new SoundPlayer(file))
			{
				player.PlaySync();
			}
		}

		/// <summary>
		/// Returns the names of the module's controls, or only of those on the form named parent.
		/// </summary>
		public string[] GetControls(string module, string parent)
		{
			string prefix = ("_" + FixRuntimeControlName("", module)).ToLower(b4p.cul);
			ArrayList names = new ArrayList();
			foreach (DictionaryEntry entry in program.htControls)
			{
				Control control = entry.Value as Control;
				if (control != null && ((string)entry.Key).StartsWith(prefix) && (parent == "" || control.Parent == program.CEnhancedObject.GetControlStringOrRef(module, parent)))
				{
					names.Add(((string)entry.Key).Substring(prefix.Length));
				}
			}
			return (string[])names.ToArray(typeof(string));
		}

		/// <summary>
		/// Returns the type word of a control, such as "Button", "ImageButton", "ComboBox" or "Form".
		/// </summary>
		public string ControlType(string module, string name)
		{
			string type = program.htControls[("_" + FixRuntimeControlName(name, module)).ToLower(b4p.cul)].GetType().Name.Replace("CEnhanced", "");
			return type == "Combo" ? "ComboBox" : type;
		}

		/// <summary>
		/// Returns the name under which the module's control is kept, less the leading "_" that the
		/// keys of htControls carry.
		/// </summary>
		public static string FixRuntimeControlName(string name, string module)
		{
			return "_" + module + "_" + name;
		}

		/// <summary>
		/// Returns up to count characters from start, or "" when start lies outside the string.
		/// </summary>
		public string SubString(string s, int start, int count)
		{
			if (start < 0 || start >= s.Length)
			{
				return "";
			}
			return s.Substring(start, Math.Min(count, s.Length - start));
		}

		public string GetStringFromObject(object obj)
		{
			return Convert.ToString(obj, b4p.cul);
		}
	}
}
