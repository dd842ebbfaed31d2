using System.Drawing;

namespace ImageLibEx
{
	/// <summary>
	/// Holds a <see cref="System.Drawing.Pen"/> of one colour
	/// </summary>

	public class PenEx
	{
		Pen pen;

		/// <summary>
		/// Creates a pen from an ARGB colour, such as -65536 for red
		/// </summary>

		public PenEx(int argbColor)
		{
			pen = new Pen(Color.FromArgb(argbColor));
		}

		/// <summary>
		/// Gets the pen
		/// </summary>

		public Pen Value
		{
			get
			{
				return pen;
			}
		}
	}
}
