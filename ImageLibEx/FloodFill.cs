using System.Drawing;
using System.Drawing.Imaging;

namespace ImageLibEx
{
	/// <summary>
	/// Flood fill class
	/// </summary>
	/// <remarks>
	/// <para>
	/// Replaces pixel/s on a bitmap with a new colour
	/// </para>
	/// </remarks>

	public class FloodFill
	{
		private Bitmap bmp;
		private BitmapData bmpdata;
		private unsafe byte* bptr;
		private unsafe byte* pixel;
		private int stride;
		private short[] x;
		private short[] y;

		/// <summary>
		/// Creates a <see cref="ImageLibEx.FloodFill"/> object
		/// </summary>

		public FloodFill()
		{
		}

		/// <summary>
		/// Sets the colour of the indicated pixel without lockbits
		/// </summary>

		private unsafe void setcol(int x, int y, int col)
		{
			// Each 24bpp pixel is three bytes in blue, green, red order, and rows are addressed
			// through stride because a row can be padded past width * 3 bytes.
			pixel = bptr + y * stride + (x * 3);
			*pixel++ = (byte)col;
			*pixel++ = (byte)(col >> 8);
			*pixel = (byte)(col >> 16);
		}

		/// <summary>
		/// Returns the color of the indicated pixel without lockbits
		/// </summary>

		private unsafe int getcol(int x, int y)
		{
			// Reads red first and works back to blue, seeded with 0xff, so the result is
			// 0xAARRGGBB with alpha 0xFF, the same layout as Color.ToArgb. A pure red pixel gives
			// 0xFFFF0000, so pixelcol and stopcol only match if they carry that 0xFF alpha.
			pixel = bptr + y * stride + (x * 3) + 2;
			int col = 0xff;
			col = (col << 8) + *pixel--;
			col = (col << 8) + *pixel--;
			col = (col << 8) + *pixel;
			return col;
		}

		/// <summary>
		/// Fills the given area with the given color
		/// </summary>
		/// <remarks>
		/// <para>
		/// This 'bucket' fill stops at parts of the image that are not the same as the color where the fill is started from
		/// </para>
		/// </remarks>

		public unsafe Bitmap Fill(Bitmap bm, short xi, short yi, int fillcol, int pixelcol)
		{
			short xhi, yhi;
			short x1, y1;
			short xb;
			int i;

			//filling with the same color changes nothing
			if (fillcol == pixelcol) return bm;

			// Width and height are cast to short, so the picture's sides must fit in a short.
			short width = (short)bm.Width;
			short height = (short)bm.Height;

			// These arrays are an explicit stack of seed points, with i as the top index.
			x = new short[width * height];
			y = new short[width * height];

			//pointer to destination bitmap data
			bmp = bm;
			// Locking as 24bpp keeps the three-byte arithmetic in getcol and setcol valid whatever
			// the bitmap's own format. The bits stay locked until UnlockBits below, so bm must not
			// be drawn on until this method returns.
			bmpdata = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			bptr = (byte*)bmpdata.Scan0;
			stride = bmpdata.Stride;

			xhi = (short)(width - 1);
			yhi = (short)(height - 1);
			x[0] = xi;
			y[0] = yi;

			i = 0;

			// Pops one seed per pass, and the loop ends when the stack is empty and i is -1.
			while (i >= 0)
			{
				x1 = x[i]; y1 = y[i]; i--;

				// Scans right from the seed, pushing the pixels above and below that still match.
				// Filled pixels no longer hold pixelcol, so they are never pushed again.
				for (xb = x1; xb <= xhi; xb++)
				{
					if (getcol(xb, y1) != pixelcol) break;
					setcol(xb, y1, fillcol);

					if (y1 < yhi)
					{
						if (getcol(xb, y1 + 1) == pixelcol)
						{
							i++; x[i] = xb; y[i] = (short)(y1 + 1);
						}
					}

					if (y1 > 0)
					{
						if (getcol(xb, y1 - 1) == pixelcol)
						{
							i++; x[i] = xb; y[i] = (short)(y1 - 1);
						}
					}
				}

				// Scans left from one pixel left of the seed, because the seed itself was filled
				// by the rightward scan.
				for (xb = (short)(x1 - 1); xb >= 0; xb--)
				{
					if (getcol(xb, y1) != pixelcol) break;
					setcol(xb, y1, fillcol);

					if (y1 < yhi)
					{
						if (getcol(xb, y1 + 1) == pixelcol)
						{
							i++; x[i] = xb; y[i] = (short)(y1 + 1);
						}
					}

					if (y1 > 0)
					{
						if (getcol(xb, y1 - 1) == pixelcol)
						{
							i++; x[i] = xb; y[i] = (short)(y1 - 1);
						}
					}
				}

			}

			bmp.UnlockBits(bmpdata);

			// Drops the stacks so the arrays can be collected between fills.
			x = y = null;

			return bmp;
		}

		/// <summary>
		/// Fills the given area with the given color
		/// </summary>
		/// <remarks>
		/// <para>
		/// This 'paintpot' fill stops when it reaches the color where the fill is started from
		/// </para>
		/// </remarks>

		public unsafe Bitmap Flood(Bitmap bm, short xi, short yi, int fillcol, int stopcol)
		{
			short xhi, yhi;
			short x1, y1;
			short xb;
			int cc;
			int i;
			short width = (short)bm.Width;
			short height = (short)bm.Height;

			x = new short[width * height];
			y = new short[width * height];

			//pointer to destination bitmap data
			bmp = bm;
			bmpdata = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			bptr = (byte*)bmpdata.Scan0;
			stride = bmpdata.Stride;

			xhi = (short)(width - 1);
			yhi = (short)(height - 1);
			x[0] = xi;
			y[0] = yi;

			i = 0;
			// A start on stopcol fills nothing, so neither scan runs.
			if (getcol(xi, yi) == stopcol) i = -1;

			while (i >= 0)
			{
				x1 = x[i];
				y1 = y[i];
				i--;

				// Fills every colour until it meets stopcol or the edge.
				for (xb = x1; xb <= xhi && getcol(xb, y1) != stopcol; xb++)
				{
					setcol(xb, y1, fillcol);

					if (y1 < yhi)
					{
						cc = getcol(xb, y1 + 1);
						// Neighbours already holding fillcol are not pushed, and this is what
						// stops the fill from revisiting its own work.
						if (cc != fillcol && cc != stopcol)
						{
							i++; x[i] = xb; y[i] = (short)(y1 + 1);
						}
					}

					if (y1 > 0)
					{
						cc = getcol(xb, y1 - 1);
						if (cc != fillcol && cc != stopcol)
						{
							i++; x[i] = xb; y[i] = (short)(y1 - 1);
						}
					}
				}

				for (xb = (short)(x1 - 1); xb >= 0 && getcol(xb, y1) != stopcol; xb--)
				{
					setcol(xb, y1, fillcol);

					if (y1 < yhi)
					{
						cc = getcol(xb, y1 + 1);
						if (cc != fillcol && cc != stopcol)
						{
							i++; x[i] = xb; y[i] = (short)(y1 + 1);
						}
					}

					if (y1 > 0)
					{
						cc = getcol(xb, y1 - 1);
						if (cc != fillcol && cc != stopcol)
						{
							i++; x[i] = xb; y[i] = (short)(y1 - 1);
						}
					}
				}
			}

			bmp.UnlockBits(bmpdata);

			x = y = null;

			return bmp;
		}
	}
}
