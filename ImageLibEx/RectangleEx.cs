using System.Drawing;

namespace ImageLibEx
{
	/// <summary>
	/// Holds a <see cref="System.Drawing.Rectangle"/> built from its position and size
	/// </summary>

	public class RectangleEx
	{
		Rectangle rect;

		public RectangleEx(int x, int y, int width, int height)
		{
			rect = new Rectangle(x, y, width, height);
		}

		/// <summary>
		/// Gets the rectangle
		/// </summary>

		public Rectangle Value
		{
			get
			{
				return rect;
			}
		}
	}
}
