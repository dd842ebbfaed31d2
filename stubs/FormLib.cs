// Stand-in for the FormLib library that the program references: only FullScreen, on Windows Forms.
using System.Windows.Forms;

namespace FormLib
{
	public class FormLib
	{
		Form form;

		public FormLib(Form form, object program)
		{
			this.form = form;
		}

		/// <summary>
		/// Makes the form borderless, covering the primary screen and on top, or gives it back its
		/// border.
		/// </summary>
		public void FullScreen(bool full)
		{
			form.FormBorderStyle = full ? FormBorderStyle.None : FormBorderStyle.Sizable;
			form.TopMost = full;
			if (full)
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Bounds = Screen.PrimaryScreen.Bounds;
			}
		}
	}
}
