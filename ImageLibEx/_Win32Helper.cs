using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ImageLibEx
{
	/// <summary>
	/// Win32 structures and imports used by <see cref="ImageLibEx._GradientFill"/>
	/// </summary>

	internal class _Win32Helper
	{
		/// <summary>
		/// A gradient vertex. GDI takes each colour channel as 16 bits, so the 8-bit value sits in
		/// the high byte.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct _TRIVERTEX
		{
			public int x;
			public int y;
			public ushort Red;
			public ushort Green;
			public ushort Blue;
			public ushort Alpha;

			public _TRIVERTEX(int x, int y, Color color)
			{
				this.x = x;
				this.y = y;
				Red = (ushort)(color.R << 8);
				Green = (ushort)(color.G << 8);
				Blue = (ushort)(color.B << 8);
				Alpha = (ushort)(color.A << 8);
			}
		}

		/// <summary>
		/// A rectangle given by the indexes of its upper-left and lower-right vertices
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct _GRADIENT_RECT
		{
			public uint UpperLeft;
			public uint LowerRight;

			public _GRADIENT_RECT(uint upperLeft, uint lowerRight)
			{
				UpperLeft = upperLeft;
				LowerRight = lowerRight;
			}
		}

		[DllImport("coredll.dll")]
		public static extern bool GradientFill(IntPtr hdc, _TRIVERTEX[] pVertex, uint dwNumVertex, _GRADIENT_RECT[] pMesh, uint dwNumMesh, uint dwMode);
	}
}
