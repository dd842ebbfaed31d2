using System;
using System.Drawing;

namespace ImageLibEx
{
	/// <summary>
	/// Gradient fill helper
	/// </summary>
	/// <remarks>
	/// <para>
	/// Fills a rectangle with a gradient between two colors
	/// </para>
	/// </remarks>

	internal class _GradientFill
	{
		public static bool Fill(Graphics gr, Rectangle rc, Color startColor, Color endColor, int fillDir)
		{
			//the two corner vertices of the gradient
			_Win32Helper._TRIVERTEX[] tva = new _Win32Helper._TRIVERTEX[2];
			// The two vertices sit at opposite corners of rc. Right and Bottom lie just outside
			// the rectangle.
			tva[0] = new _Win32Helper._TRIVERTEX(rc.X, rc.Y, startColor);
			tva[1] = new _Win32Helper._TRIVERTEX(rc.Right, rc.Bottom, endColor);

			//a single rectangle joining the two vertices
			_Win32Helper._GRADIENT_RECT[] gra = new _Win32Helper._GRADIENT_RECT[] { new _Win32Helper._GRADIENT_RECT(0u, 1u) };

			// GradientFill is a GDI call and needs the device context. ReleaseHdc must follow
			// before gr is used again. fillDir is passed straight through as the GDI fill mode.
			IntPtr hdc = gr.GetHdc();
			bool result = _Win32Helper.GradientFill(hdc, tva, (uint)tva.Length, gra, (uint)gra.Length, (uint)fillDir);
			gr.ReleaseHdc(hdc);
			return result;
		}
	}
}
