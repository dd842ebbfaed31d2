// Stand-in for the fgControls library that the program references: its folder chooser, on Windows
// Forms' folder dialog.
using System.IO;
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
		/// are given and taken with backslashes, as on the device.
		/// </summary>
		public bool ShowDialog(string startFolder)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.Description = DialogTitel;
				dialog.SelectedPath = startFolder.Replace('\\', Path.DirectorySeparatorChar);
				if (dialog.ShowDialog() != DialogResult.OK)
					return false;
				SelectedDir = dialog.SelectedPath.Replace(Path.DirectorySeparatorChar, '\\');
				return true;
			}
		}
	}
}
