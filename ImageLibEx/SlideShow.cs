using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace ImageLibEx
{
	/// <summary>
	/// Provides slideshow transition drawing routines
	/// </summary>
	/// <remarks>
	/// <para>
	/// 'fade', 'push left', 'push right', 'slide left' and 'slide right' transitions
	/// </para>
	/// </remarks>

	public class SlideShow : IDisposable
	{
		/// <summary>
		/// After NewTransition, g draws on bmp3. Each transition method returns bmp3 itself rather
		/// than a copy.
		/// </summary>
		Graphics g;
		Bitmap bmp1, bmp2, bmp3;
		BitmapData bmpdata1, bmpdata2, bmpdata3;

		/// <summary>
		/// Creates a new <see cref="ImageLibEx.SlideShow"/> object
		/// </summary>

		public SlideShow()
		{
		}

		/// <summary>
		/// Initiate a transition
		/// </summary>
		/// <remarks>
		/// <para>
		/// Initialises the transition between start and end bitmaps, with a specified background color
		/// </para>
		/// <para>
		/// The 'centred' parameter specifies whether the bitmaps are drawn centred as as if the background color was not specified
		/// </para>
		/// </remarks>

		public void NewTransition(Bitmap bmpstart, Bitmap bmpend, int col, bool centred)
		{
			Rectangle r1, r2;
			//create the two bitmaps to use with the background color in the larger bitmap
			bmp1 = new Bitmap(Math.Max(bmpstart.Width, bmpend.Width), Math.Max(bmpstart.Height, bmpend.Height));
			bmp2 = new Bitmap(Math.Max(bmpstart.Width, bmpend.Width), Math.Max(bmpstart.Height, bmpend.Height));
			bmp3 = new Bitmap(Math.Max(bmpstart.Width, bmpend.Width), Math.Max(bmpstart.Height, bmpend.Height));

			//get a graphics object for bitmap 1
			g = Graphics.FromImage(bmp1);
			//clear to the background color
			g.Clear(Color.FromArgb(col));
			r2 = new Rectangle(0, 0, bmpstart.Width, bmpstart.Height);
			//if the bitmaps are centred, adjust the coordinates accordingly
			if (centred)
			{
				// Centring offset example: a 240-pixel canvas with a 200-pixel picture gives x =
				// (240 - 200) / 2 = 20.
				r1 = new Rectangle((bmp1.Width - bmpstart.Width) / 2, (bmp1.Height - bmpstart.Height) / 2, bmpstart.Width, bmpstart.Height);
			}
			else
			{
				r1 = new Rectangle(0, 0, bmpstart.Width, bmpstart.Height);
			}
			//draw the start image
			g.DrawImage(bmpstart, r1, r2, GraphicsUnit.Pixel);

			//graphics object for bitmap 2
			g.Dispose();
			g = Graphics.FromImage(bmp2);
			g.Clear(Color.FromArgb(col));
			r2 = new Rectangle(0, 0, bmpend.Width, bmpend.Height);
			//if the bitmaps are centred, adjust the coordinates accordingly
			if (centred)
			{
				r1 = new Rectangle((bmp2.Width - bmpend.Width) / 2, (bmp2.Height - bmpend.Height) / 2, bmpend.Width, bmpend.Height);
			}
			else
			{
				r1 = new Rectangle(0, 0, bmpend.Width, bmpend.Height);
			}
			//draw the end image
			g.DrawImage(bmpend, r1, r2, GraphicsUnit.Pixel);

			//create the BitmapData objects for doing the fade transitions
			bmpdata1 = bmp1.LockBits(new Rectangle(0, 0, bmp1.Width, bmp1.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			// bmp1 and bmp2 stay locked for Fade. The push and slide methods unlock them and null
			// bmpdata1 and bmpdata2 before drawing from them. After any of those runs, Fade cannot
			// be used until the next NewTransition.
			bmpdata2 = bmp2.LockBits(new Rectangle(0, 0, bmp2.Width, bmp2.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			//graphics object for the destination bitmap
			g.Dispose();
			g = Graphics.FromImage(bmp3);
		}

		/// <summary>
		/// End a transition
		/// </summary>
		/// <remarks>
		/// <para>
		/// Tidies resources created for the transitions
		/// </para>
		/// </remarks>

		public void EndTransition()
		{
			// Each bitmap is unlocked before it is disposed. A push or slide may already have
			// unlocked it, which the null checks cover.
			if (bmp1 != null)
			{
				if (bmpdata1 != null)
				{
					bmp1.UnlockBits(bmpdata1);
				}
				bmp1.Dispose();
				bmp1 = null;
			}
			if (bmp2 != null)
			{
				if (bmpdata2 != null)
				{
					bmp2.UnlockBits(bmpdata2);
				}
				bmp2.Dispose();
				bmp2 = null;
			}
			// g is the Graphics on bmp3 and must be disposed even though bmp3 is kept.
			if (g != null)
			{
				g.Dispose();
			}
			//don't dispose of the destination bitmap only signfify that it's null
			bmp3 = null;
		}

		/// <summary>
		/// Performs a 'fade' transition
		/// </summary>
		/// <param name="percent">Amount to fade (0 to 100)</param>
		/// <remarks>
		/// <para>
		/// Fades from the start bitmap to the end bitmap
		/// </para>
		/// </remarks>

		public unsafe Bitmap Fade(int percent)
		{
			//calculate the rgb colors at the given percentage of fade between the start and end bitmaps
			percent = Math.Max(0, Math.Min(100, percent));

			//build the destination transition bitmap
			bmpdata3 = bmp3.LockBits(new Rectangle(0, 0, bmp3.Width, bmp3.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			byte* // color pointers to each bitmap
				p1 = (byte*)bmpdata1.Scan0,
				p2 = (byte*)bmpdata2.Scan0,
				pdest = (byte*)bmpdata3.Scan0;
			// bmp1 and bmp2 have the same size and format, so their strides are equal.
			int
				p1jump = bmpdata1.Stride, // the number of bytes from start to start of eacb pixel line
				p2jump = bmpdata1.Stride,
				pdestjump = bmpdata3.Stride;

			// The two weights always sum to 100. For example, at percent 25, bytes 200 and 100
			// give (200 * 75 + 100 * 25) / 100 = 175.
			int percent1 = 100 - percent;
			int height = bmp1.Height;
			int width = bmp1.Width;
			byte* pp1, pp2, pdestp;

			// Each row restarts from its stride offset so that row padding is skipped.
			for (int y = 0; y < height; y++)
			{
				pp1 = p1 + y * p1jump;
				pp2 = p2 + y * p2jump;
				pdestp = pdest + y * pdestjump;
				for (int x = 0; x < width; x++)
				{
					*pdestp++ = (byte)(((*pp1++ * percent1) + (*pp2++ * percent)) / 100);
					*pdestp++ = (byte)(((*pp1++ * percent1) + (*pp2++ * percent)) / 100);
					*pdestp++ = (byte)(((*pp1++ * percent1) + (*pp2++ * percent)) / 100);
				}
			}

			//tidy the bitmap data and return the destination bitmap
			bmp3.UnlockBits(bmpdata3);
			return bmp3;
		}

		/// <summary>
		/// Performs a 'push left' transition
		/// </summary>
		/// <param name="percent">Amount to shift (0 to 100)</param>
		/// <remarks>
		/// <para>
		/// Pushes from the start bitmap left to the end bitmap
		/// </para>
		/// </remarks>

		public Bitmap PushLeft(int percent)
		{
			//calculate the transition bitmap should the end bitmap be pushed left
			if (bmpdata1 != null)
			{
				bmp1.UnlockBits(bmpdata1);
				bmpdata1 = null;
			}
			if (bmpdata2 != null)
			{
				bmp2.UnlockBits(bmpdata2);
				bmpdata2 = null;
			}
			percent = Math.Max(0, Math.Min(100, percent));
			// x is the number of columns the end picture occupies. For example, width 240 at 50
			// percent gives 120. Percent 0 shows only the start picture and 100 only the end
			// picture.
			int x = bmp3.Width * percent / 100;
			int height = bmp3.Height;
			int width = bmp3.Width;
			Rectangle rDest, rSource;

			//first draw the start bitmap
			rSource = new Rectangle(x, 0, width - x, height);
			// The start picture moves left by x, so its leftmost x columns leave the frame.
			rDest = new Rectangle(0, 0, width - x, height);
			g.DrawImage(bmp1, rDest, rSource, GraphicsUnit.Pixel);

			//and the end bitmap
			rSource = new Rectangle(0, 0, x, height);
			// The end picture's left part enters from the right edge.
			rDest = new Rectangle(width - x, 0, x, height);
			g.DrawImage(bmp2, rDest, rSource, GraphicsUnit.Pixel);

			//and return the destination bitmap
			return bmp3;
		}

		/// <summary>
		/// Performs a 'push right' transition
		/// </summary>
		/// <param name="percent">Amount to shift (0 to 100)</param>
		/// <remarks>
		/// <para>
		/// Pushes from the start bitmap right to the end bitmap
		/// </para>
		/// </remarks>

		public Bitmap PushRight(int percent)
		{
			//calculate the transition bitmap should the end bitmap be pushed right
			if (bmpdata1 != null)
			{
				bmp1.UnlockBits(bmpdata1);
				bmpdata1 = null;
			}
			if (bmpdata2 != null)
			{
				bmp2.UnlockBits(bmpdata2);
				bmpdata2 = null;
			}
			percent = Math.Max(0, Math.Min(100, percent));
			int x = bmp3.Width * percent / 100;
			int height = bmp3.Height;
			int width = bmp3.Width;
			Rectangle rDest, rSource;

			//first draw the start bitmap
			rSource = new Rectangle(0, 0, width - x, height);
			// The start picture moves right by x, so its rightmost x columns leave the frame.
			rDest = new Rectangle(x, 0, width - x, height);
			g.DrawImage(bmp1, rDest, rSource, GraphicsUnit.Pixel);

			//and the end bitmap
			rSource = new Rectangle(width - x, 0, x, height);
			// The end picture's right part enters from the left edge.
			rDest = new Rectangle(0, 0, x, height);
			g.DrawImage(bmp2, rDest, rSource, GraphicsUnit.Pixel);

			//and return the destination bitmap
			return bmp3;
		}

		/// <summary>
		/// Performs a 'slide left' transition
		/// </summary>
		/// <param name="percent">Amount to shift (0 to 100)</param>
		/// <remarks>
		/// <para>
		/// Pushes from the start bitmap left to the end bitmap
		/// </para>
		/// </remarks>

		public Bitmap SlideLeft(int percent)
		{
			//calculate the transition bitmap should the end bitmap be slid left
			if (bmpdata1 != null)
			{
				bmp1.UnlockBits(bmpdata1);
				bmpdata1 = null;
			}
			if (bmpdata2 != null)
			{
				bmp2.UnlockBits(bmpdata2);
				bmpdata2 = null;
			}
			percent = Math.Max(0, Math.Min(100, percent));
			int x = bmp3.Width * percent / 100;
			int height = bmp3.Height;
			int width = bmp3.Width;
			Rectangle rDest, rSource;

			//first draw the left hand part of the start bitmap
			rSource = new Rectangle(0, 0, width - x, height);
			// The start picture stays in place, and only the part not yet covered is drawn.
			rDest = new Rectangle(0, 0, width - x, height);
			g.DrawImage(bmp1, rDest, rSource, GraphicsUnit.Pixel);

			//and the left hand part of the end bitmap
			rSource = new Rectangle(0, 0, x, height);
			// The end picture slides in over the right x columns, showing its left part.
			rDest = new Rectangle(width - x, 0, x, height);
			g.DrawImage(bmp2, rDest, rSource, GraphicsUnit.Pixel);

			//and return the destination bitmap
			return bmp3;
		}

		/// <summary>
		/// Performs a 'slide right' transition
		/// </summary>
		/// <param name="percent">Amount to shift (0 to 100)</param>
		/// <remarks>
		/// <para>
		/// Pushes from the start bitmap right to the end bitmap
		/// </para>
		/// </remarks>

		public Bitmap SlideRight(int percent)
		{
			//calculate the transition bitmap should the end bitmap be slid right
			if (bmpdata1 != null)
			{
				bmp1.UnlockBits(bmpdata1);
				bmpdata1 = null;
			}
			if (bmpdata2 != null)
			{
				bmp2.UnlockBits(bmpdata2);
				bmpdata2 = null;
			}
			percent = Math.Max(0, Math.Min(100, percent));
			int x = bmp3.Width * percent / 100;
			int height = bmp3.Height;
			int width = bmp3.Width;
			Rectangle rDest, rSource;

			//first draw the right hand part of the start bitmap
			rSource = new Rectangle(x, 0, width - x, height);
			// The start picture stays in place, and its left x columns are covered by the end
			// picture.
			rDest = new Rectangle(x, 0, width - x, height);
			g.DrawImage(bmp1, rDest, rSource, GraphicsUnit.Pixel);

			//and the right hand part of the end bitmap
			rSource = new Rectangle(width - x, 0, x, height);
			rDest = new Rectangle(0, 0, x, height);
			g.DrawImage(bmp2, rDest, rSource, GraphicsUnit.Pixel);

			//and return the destination bitmap
			return bmp3;
		}

		/// <summary>
		/// Only g is released here. The bitmaps are released by EndTransition.
		/// </summary>
		public void Dispose()
		{
			if (g != null)
			{
				g.Dispose();
			}
		}
	}
}
