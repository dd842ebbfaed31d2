// Stand-in for the dzHW library that the program references: finds and hides or shows one of the
// program's own windows, on Windows Forms.
using System;
using System.Windows.Forms;

namespace dzHW
{
	public class dzHW
	{
		/// <summary>
		/// Returns the handle of an open window with that title, or 0 when there is none.
		/// </summary>
		public int GetWindowHandle(string className, string title)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.Text == title)
					return form.Handle.ToInt32();
			}
			return 0;
		}

		/// <summary>
		/// Hides the window for command 0 and shows it for any other command.
		/// </summary>
		public void ShowWindow(int handle, int command)
		{
			Control.FromHandle(new IntPtr(handle)).Visible = command != 0;
		}
	}
}
