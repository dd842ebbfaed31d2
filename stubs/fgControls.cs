// Stand-in for the fgControls library that the program references: its folder chooser, on Windows
// Forms' folder dialog.
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace fgControls.fgControls
{
	public class fgDirChooser
	{
		public string DialogTitel = "";
		public string mnuOKtext = "";
		public string mnuCanceltext = "";
		public string SelectedDir = "";

		/// <summary>
		/// Shows the folder dialog at startFolder and returns true when a folder was chosen. Folders
		/// are given and taken with backslashes, as on the device. Mono's dialog is not owned by the
		/// program's forms, so the forms on top (the full-screen menu) leave that layer while it is
		/// open, or a window manager would keep it under them.
		/// </summary>
		public bool ShowDialog(string startFolder)
		{
			Form[] onTop = Application.OpenForms.Cast<Form>().Where(f => f.TopMost).ToArray();
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.Description = DialogTitel;
				dialog.SelectedPath = startFolder.Replace('\\', Path.DirectorySeparatorChar);
				foreach (Form form in onTop) form.TopMost = false;
				bool chosen = dialog.ShowDialog() == DialogResult.OK;
				foreach (Form form in onTop) form.TopMost = true;
				if (!chosen)
					return false;
				SelectedDir = dialog.SelectedPath.Replace(Path.DirectorySeparatorChar, '\\');
				return true;
			}
		}
	}
}
