using System.Drawing;

namespace ImageLibEx
{
	/// <summary>
	/// Draws on a bitmap
	/// </summary>
	/// <remarks>
	/// <para>
	/// The drawing goes straight into the given bitmap, so whoever shows that bitmap shows the drawing
	/// </para>
	/// </remarks>

	public class DrawerEx
	{
		Bitmap bmp;

		public DrawerEx(Bitmap bitmap)
		{
			bmp = bitmap;
		}

		/// <summary>
		/// Draws the outline of a rectangle given by its upper-left corner, width and height
		/// </summary>

		public void DrawRectangle2(Pen pen, int x, int y, int width, int height)
		{
			Graphics g = Graphics.FromImage(bmp);
			g.DrawRectangle(pen, x, y, width, height);
			g.Dispose();
		}
	}
}
