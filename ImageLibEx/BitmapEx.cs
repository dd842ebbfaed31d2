/*
 * Wraps one GDI+ Bitmap held in the field bmp and edits its pixels in place, mostly through unsafe
 * pointers over 24bpp BGR data from LockBits. Blending and raster operations read a second bitmap
 * and write into bmp at a given offset. Flips, mirrors, rotations and zoom build a new bitmap,
 * copy into it, dispose the old one and swap it into bmp. A separate LockBits, GetLockedPixel,
 * SetLockedPixel and UnlockBits sequence keeps bmp locked across calls for fast single-pixel
 * access, with the lock state held in fields. ScreenCapture fills bmp from the screen through
 * native coredll.dll calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;

namespace ImageLibEx
{
    /// <summary>
    /// Owns bmp: each method that replaces it disposes the previous bitmap first, except the Value
    /// setter.
    /// </summary>
    public class BitmapEx: IDisposable {

		/// <summary>
		/// Native blit with the same name as the managed BitBlt below; the two differ by signature,
		/// and only ScreenCapture calls this one.
		/// </summary>
		[DllImport("coredll.dll")]
		public static extern int BitBlt(IntPtr hdcDest, // handle to destination DC 
			int nXDest,  // x-coord of destination upper-left corner 
			int nYDest,  // y-coord of destination upper-left corner 
			int nWidth,  // width of destination rectangle 
			int nHeight, // height of destination rectangle 
			IntPtr hdcSrc,  // handle to source DC 
			int nXSrc,  // x-coordinate of source upper-left corner 
			int nYSrc,  // y-coordinate of source upper-left corner 
			uint dwRop);
		/// <summary>
		/// Raster-operation code passed to the native BitBlt so that source pixels are copied
		/// unchanged.
		/// </summary>
		private const int SRCCOPY = 0x00CC0020;

		private Bitmap bmp;
		/// <summary>
		/// Non-null only between LockBits and UnlockBits; the Locked property reads it.
		/// </summary>
		private BitmapData bmpdata;
		/// <summary>
		/// Start of bmp's locked pixel data, set by LockBits and read by GetLockedPixel and
		/// SetLockedPixel.
		/// </summary>
		private unsafe byte* bmpptr;
		/// <summary>
		/// Byte length of one locked row, padding included, so row y starts at bmpptr + y * stride.
		/// </summary>
		private int stride;
		private int width;
		private int height;

		[DllImport("coredll.dll")]
		static extern IntPtr GetDC(IntPtr hwnd);

		[DllImport("coredll.dll")]
		static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// Loads the image from a file into a new Bitmap.
		/// </summary>
		public BitmapEx(string filename) {
            if (bmp != null) {
                bmp.Dispose();
            }
            bmp = new Bitmap(filename);
        }

        /// <summary>
        /// Creates a blank bitmap of the given size.
        /// </summary>
        public BitmapEx(int width, int height) {
            if (bmp != null) {
                bmp.Dispose();
            }
            bmp = new Bitmap(width, height);
        }

        /// <summary>
        /// Copies the given image into a new Bitmap, so the caller keeps ownership of image.
        /// </summary>
        public BitmapEx(Image image) {
            if (bmp != null) {
                bmp.Dispose();
            }
            bmp = new Bitmap(image);
        }

        /// <summary>
        /// Leaves bmp null until Create1, Create2, Create3, ScreenCapture or the Value setter gives
        /// it a bitmap.
        /// </summary>
        public BitmapEx() {
            if (bmp != null) {
                bmp.Dispose();
            }
        }

		/// <summary>
		/// Blends a fixed opacity over the whole source rectangle. percent runs from 0 to 100 and
		/// is scaled to 0..255 and rounded. For example, 50% gives alpha 127, so dest 0 with src 255
		/// becomes 127, and 100% gives 255.
		/// </summary>
		public unsafe void AlphaBlend(Bitmap src, Rectangle srcrect, double percent, int destleft, int desttop, bool transparent, int transcolor) {
			// percent 40 gives 102, and values outside 0..100 clamp to 0 or 255.
			byte alpha = (byte)Math.Round(Math.Max(0, Math.Min((percent * 2.55), 255)));
			// Both bitmaps are locked as 24bpp, so each pixel is three bytes in blue, green, red
			// order.
			BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData srcdata = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			byte* bmptr = (byte*)bmpdata.Scan0;
			int stride = bmpdata.Stride;
			byte* srcptr = (byte*)srcdata.Scan0;
			int srcstride = srcdata.Stride;
			// Weight of the existing destination pixel; the two weights always add up to 255.
			int invpercent = 255 - alpha;
			byte* mptr, sptr;
			// transcolor is split the same way as the BGR bytes in memory: bits 0-7 are blue, 8-15
			// green, 16-23 red, and the top byte is ignored.
			int transblue = (transcolor & 0x000000FF);
			int transgreen = (transcolor & 0x0000FF00) >> 8;
			int transred = (transcolor & 0x00FF0000) >> 16;
			for (int y = srcrect.Y; y < srcrect.Y + srcrect.Height; y++) {
				// desttop is advanced once per source row, so source row srcrect.Y lands on
				// destination row desttop and each later row lands one below.
				mptr = bmptr + (desttop++) * stride + destleft * 3;
				sptr = srcptr + y * srcstride + srcrect.X * 3;
				for (int x = srcrect.X; x < srcrect.X + srcrect.Width; x++) {
					//if color is transcolor
					if (transparent && *(sptr) == transblue && *(sptr + 1) == transgreen && *(sptr + 2) == transred) {
						mptr += 3;
						sptr += 3;
					} else {
						*(mptr) = (byte)((*(mptr) * invpercent + *(sptr++) * alpha) / 255);
						mptr++;
						*(mptr) = (byte)((*(mptr) * invpercent + *(sptr++) * alpha) / 255);
						mptr++;
						*(mptr) = (byte)((*(mptr) * invpercent + *(sptr++) * alpha) / 255);
						mptr++;
					}
				}
			}
			bmp.UnlockBits(bmpdata);
			src.UnlockBits(srcdata);
		}

		/// <summary>
		/// Like AlphaBlend, but the opacity comes per pixel from alphadata instead of a single
		/// percent.
		/// </summary>
		public unsafe void AlphaPixelBlend(Bitmap src, Rectangle srcrect, Bitmap alphadata, int destleft, int desttop, bool transparent, int transcolor) {
			BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData srcdata = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			// alphadata holds one alpha byte per source pixel, packed three to a 24bpp pixel, so
			// only ceil(src.Width / 3) of its pixels are locked: a 10-pixel-wide source locks 4
			// alpha pixels, giving 12 bytes per row, enough for 10 alpha bytes.
			int alphawidth = src.Width / 3;
			if (src.Width % 3 != 0) alphawidth++;
			BitmapData adata = alphadata.LockBits(new Rectangle(0, 0, alphawidth, src.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			byte* bmptr = (byte*)bmpdata.Scan0;
			int stride = bmpdata.Stride;
			byte* srcptr = (byte*)srcdata.Scan0;
			int srcstride = srcdata.Stride;
			byte* aptr = (byte*)adata.Scan0;
			int astride = adata.Stride;
			byte* mptr, sptr, abyte;
			int transblue = (transcolor & 0x000000FF);
			int transgreen = (transcolor & 0x0000FF00) >> 8;
			int transred = (transcolor & 0x00FF0000) >> 16;
			for (int y = srcrect.Y; y < srcrect.Y + srcrect.Height; y++) {
				mptr = bmptr + (desttop++) * stride + destleft * 3;
				sptr = srcptr + y * srcstride + srcrect.X * 3;
				// Alpha bytes are indexed by source pixel x, one byte each, unlike the three-byte
				// colour pointers.
				abyte = aptr + y * astride + srcrect.X;
				for (int x = srcrect.X; x < srcrect.X + srcrect.Width; x++) {
					//if color is transcolor
					if (transparent && *(sptr) == transblue && *(sptr + 1) == transgreen && *(sptr + 2) == transred) {
						mptr += 3;
						sptr += 3;
						// The alpha byte of a skipped transparent pixel is passed over so that
						// alpha stays in step with the source pixels.
						abyte++;
					} else {
						// An alpha byte of 0 keeps the destination, and 255 replaces it with the
						// source.
						int alpha = *(abyte++);
						int invpercent = 255 - alpha;
						*(mptr) = (byte)((*(mptr) * invpercent + *(sptr++) * alpha) / 255);
						mptr++;
						*(mptr) = (byte)((*(mptr) * invpercent + *(sptr++) * alpha) / 255);
						mptr++;
						*(mptr) = (byte)((*(mptr) * invpercent + *(sptr++) * alpha) / 255);
						mptr++;
					}
				}
			}
			bmp.UnlockBits(bmpdata);
			src.UnlockBits(srcdata);
			alphadata.UnlockBits(adata);
		}

		/// <summary>
		/// Combines source and destination per channel according to a five-character rasterop of
		/// the form "D=" + d or D + operator + s or S, such as "D=D|S".
		/// </summary>
		public unsafe void BitBlt(Bitmap src, Rectangle srcrect, int destleft, int desttop, string rasterop) {
			// Accepts only length 5, the "D=" prefix, a d or D, one of the seven operators and an
			// s or S; anything else throws before any pixel is touched.
			if (rasterop.Length != 5 || rasterop.Substring(0, 2) != "D=" || (rasterop[2] != 'd' && rasterop[2] != 'D') || "<&|^+-*".IndexOf(rasterop[3]) == -1 || (rasterop[4] != 's' && rasterop[4] != 'S')) {
				throw new Exception("Rasterop " + rasterop + " is not valid!");
			}

			// A lowercase d or s inverts that operand by XOR with 0xFF before the operator is
			// applied: "D=d&S" with dest 0x0F and src 0xFF gives 0xF0.
			byte destinv = 0;
			if (rasterop[2] == 'd') destinv = 0xFF;
			byte srcinv = 0;
			if (rasterop[4] == 's') srcinv = 0xFF;
			char op = rasterop[3];
			BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData srcdata = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			byte* bmptr = (byte*)bmpdata.Scan0;
			int stride = bmpdata.Stride;
			byte* srcptr = (byte*)srcdata.Scan0;
			int srcstride = srcdata.Stride;
			byte* mptr, sptr;
			int tmp;
			for (int y = srcrect.Y; y < srcrect.Y + srcrect.Height; y++) {
				mptr = bmptr + (desttop++) * stride + destleft * 3;
				sptr = srcptr + y * srcstride + srcrect.X * 3;
				for (int x = srcrect.X; x < srcrect.X + srcrect.Width; x++) {
					// The operator is tested again for every pixel; all three channels of a pixel
					// go through the same case.
					switch (op) {
						case '&':
							*(mptr) = (byte)((*(mptr) ^ destinv) & (*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							*(mptr) = (byte)((*(mptr) ^ destinv) & (*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							*(mptr) = (byte)((*(mptr) ^ destinv) & (*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							break;
						case '|':
							*(mptr) = (byte)((*(mptr) ^ destinv) | (*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							*(mptr) = (byte)((*(mptr) ^ destinv) | (*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							*(mptr) = (byte)((*(mptr) ^ destinv) | (*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							break;
						case '^':
							*(mptr) = (byte)((*(mptr) ^ destinv) ^ (*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							*(mptr) = (byte)((*(mptr) ^ destinv) ^ (*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							*(mptr) = (byte)((*(mptr) ^ destinv) ^ (*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							break;
						// '<' copies the source, optionally inverted, over the destination.
						case '<':
							//this ignores the destinv
							*(mptr) = (byte)((*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							*(mptr) = (byte)((*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							*(mptr) = (byte)((*(sptr) ^ srcinv));
							mptr++;
							sptr++;
							break;
						case '+':
							// '+' saturates: dest 200 plus src 100 gives 300, stored as 255.
							tmp = (*(mptr) ^ destinv) + (*(sptr) ^ srcinv);
							*(mptr) = (byte)((tmp > 255) ? 255 : tmp);
							mptr++;
							sptr++;
							tmp = (*(mptr) ^ destinv) + (*(sptr) ^ srcinv);
							*(mptr) = (byte)((tmp > 255) ? 255 : tmp);
							mptr++;
							sptr++;
							tmp = (*(mptr) ^ destinv) + (*(sptr) ^ srcinv);
							*(mptr) = (byte)((tmp > 255) ? 255 : tmp);
							mptr++;
							sptr++;
							break;
						case '-':
							// '-' clamps at zero: dest 50 minus src 80 gives 0.
							tmp = (*(mptr) ^ destinv) - (*(sptr) ^ srcinv);
							*(mptr) = (byte)((tmp < 0) ? 0 : tmp);
							mptr++;
							sptr++;
							tmp = (*(mptr) ^ destinv) - (*(sptr) ^ srcinv);
							*(mptr) = (byte)((tmp < 0) ? 0 : tmp);
							mptr++;
							sptr++;
							tmp = (*(mptr) ^ destinv) - (*(sptr) ^ srcinv);
							*(mptr) = (byte)((tmp < 0) ? 0 : tmp);
							mptr++;
							sptr++;
							break;
						case '*':
							// '*' multiplies and divides by 100 instead of 255, so 50 * 60 gives
							// 30 and 200 * 200 gives 400, clamped to 255.
							tmp = ((*(mptr) ^ destinv) * (*(sptr) ^ srcinv)) / 100;
							*(mptr) = (byte)((tmp > 255) ? 255 : tmp);
							mptr++;
							sptr++;
							tmp = ((*(mptr) ^ destinv) * (*(sptr) ^ srcinv)) / 100;
							*(mptr) = (byte)((tmp > 255) ? 255 : tmp);
							mptr++;
							sptr++;
							tmp = ((*(mptr) ^ destinv) * (*(sptr) ^ srcinv)) / 100;
							*(mptr) = (byte)((tmp > 255) ? 255 : tmp);
							mptr++;
							sptr++;
							break;
					}
				}
			}
			bmp.UnlockBits(bmpdata);
			src.UnlockBits(srcdata);
		}

        /// <summary>
        /// Returns a separate copy of bmp that the caller must dispose.
        /// </summary>
        public Image Clone() {
            return (Image)bmp.Clone();
        }

        /// <summary>
        /// Replaces the current bitmap with one loaded from a file.
        /// </summary>
        public void Create1(string filename) {
            if (bmp != null) {
                bmp.Dispose();
            }
            bmp = new Bitmap(filename);
        }

        /// <summary>
        /// Replaces the current bitmap with a blank one of the given size.
        /// </summary>
        public void Create2(int width, int height) {
            if (bmp != null) {
                bmp.Dispose();
            }
            bmp = new Bitmap(width, height);
        }

        /// <summary>
        /// Replaces the current bitmap with a copy of image.
        /// </summary>
        public void Create3(Image image) {
            if (bmp != null) {
                bmp.Dispose();
            }
            bmp = new Bitmap(image);
        }

        /// <summary>
        /// Flips the image vertically into a new bitmap of the same size, then swaps it in for bmp.
        /// </summary>
        public unsafe void Flip() {
            int width = bmp.Width;
            int height = bmp.Height;
            int maxheight = height - 1;
            Bitmap tmpbmp = new Bitmap(width, height);
            BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData tmpdata = tmpbmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* scan0 = (byte*)bmpdata.Scan0;
            int stride = bmpdata.Stride;
            byte* tmpscan0 = (byte*)tmpdata.Scan0;
            for (int y = 0; y < height; y++) {
                // Both bitmaps have the same size and locked format, so one stride serves for
                // both.
                byte* ptr = scan0 + y * stride;
                // Source row y goes to row maxheight - y: with height 4, row 0 goes to row 3 and
                // row 3 to row 0.
                byte* tmpptr = tmpscan0 + (maxheight - y) * stride;
                for (int x = 0; x < width; x++) {
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                }
            }
            // Both locks are released before the old bitmap is disposed and the new one takes its
            // place.
            bmp.UnlockBits(bmpdata);
            tmpbmp.UnlockBits(tmpdata);
            bmp.Dispose();
            bmp = tmpbmp;
            tmpbmp = null;
        }

        /// <summary>
        /// Forces a full garbage collection.
        /// </summary>
        public void GcCollect() {
            GC.Collect();
        }

        /// <summary>
        /// Goes through Bitmap.GetPixel and returns the ARGB value packed into an int.
        /// </summary>
        public int GetPixel(int x, int y) {
            Color c = bmp.GetPixel(x, y);
            return c.ToArgb();
        }

        /// <summary>
        /// Reports the managed heap size without forcing a collection first.
        /// </summary>
        public long GetTotalMemory() {
            return GC.GetTotalMemory(false);
        }

        /// <summary>
        /// Mirrors the image horizontally into a new bitmap and swaps it in for bmp.
        /// </summary>
        public unsafe void Mirror() {
            int width = bmp.Width;
            int height = bmp.Height;
            int maxwidth = width - 1;
            Bitmap tmpbmp = new Bitmap(width, height);
            BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData tmpdata = tmpbmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* scan0 = (byte*)bmpdata.Scan0;
            int stride = bmpdata.Stride;
            byte* tmpscan0 = (byte*)tmpdata.Scan0;
            // The destination pointer starts at the last pixel of the row, so source pixel x lands
            // at maxwidth - x.
            byte* tmpptrstart = tmpscan0 + maxwidth * 3;
            for (int y = 0; y < height; y++) {
                byte* ptr = scan0 + y * stride;
                byte* tmpptr = tmpptrstart + y * stride;
                for (int x = 0; x < width; x++) {
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                    // The pointer advances 3 while writing the pixel, so stepping back 6 lands on
                    // the start of the pixel to its left.
                    tmpptr -= 6;
                }
            }
            bmp.UnlockBits(bmpdata);
            tmpbmp.UnlockBits(tmpdata);
            bmp.Dispose();
            bmp = tmpbmp;
            tmpbmp = null;
        }

        /// <summary>
        /// Disposes the bitmap and clears the field, so later calls that use bmp need a Create call
        /// first.
        /// </summary>
        public void Release() {
            if (bmp != null) {
                bmp.Dispose();
            }
            bmp = null;
        }

        /// <summary>
        /// Combines Flip and Mirror: source pixel (x, y) goes to (maxwidth - x, maxheight - y).
        /// </summary>
        public unsafe void Rotate180() {
            int width = bmp.Width;
            int height = bmp.Height;
            int maxwidth = width - 1;
            int maxheight = height - 1;
            Bitmap tmpbmp = new Bitmap(width, height);
            BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData tmpdata = tmpbmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* scan0 = (byte*)bmpdata.Scan0;
            int stride = bmpdata.Stride;
            byte* tmpscan0 = (byte*)tmpdata.Scan0;
            byte* tmpptrstart = tmpscan0 + maxwidth * 3;
            for (int y = 0; y < height; y++) {
                byte* ptr = scan0 + y * stride;
                // The destination row is taken from the bottom and each row is filled right to
                // left, as in Mirror.
                byte* tmpptr = tmpptrstart + (maxheight - y) * stride;
                for (int x = 0; x < width; x++) {
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                    tmpptr -= 6;
                }
            }
            bmp.UnlockBits(bmpdata);
            tmpbmp.UnlockBits(tmpdata);
            bmp.Dispose();
            bmp = tmpbmp;
            tmpbmp = null;
        }

        /// <summary>
        /// Rotates by any angle using nearest-pixel sampling, enlarging the bitmap to hold the
        /// rotated image and filling uncovered areas with backcolor.
        /// </summary>
        public unsafe void RotateFast(double degrees, int backcolor) {
            // Only the red, green and blue parts of backcolor are used; alpha is dropped because
            // the output is written as 24bpp.
            Color backcolordata = Color.FromArgb(backcolor);
            byte cr = backcolordata.R;
            byte cg = backcolordata.G;
            byte cb = backcolordata.B;
            // degrees is clamped to 0..360 and then truncated for the switch, so 90.7 is handled
            // as an exact 90 by RotateRight, while 45.5 goes on to the general path.
            degrees = Math.Max(Math.Min(degrees, 360.0), 0);
            switch ((int)degrees) {
                case 0: return;
                case 90: RotateRight(); return;
                case 180: Rotate180(); return;
                case 270: RotateLeft(); return;
                case 360: return;
            }
            double cos = Math.Cos(degrees * (Math.PI / 180.0));
            double sin = Math.Sin(degrees * (Math.PI / 180.0));
            double abscos = Math.Abs(cos);
            double abssin = Math.Abs(sin);
            int width = bmp.Width;
            int height = bmp.Height;
            // The new size is the bounding box of the rotated rectangle: 100x50 at 45 degrees
            // gives (int)(70.71 + 35.36) = 106 for both width and height.
            int newwidth = (int)(width * abscos + height * abssin);
            int newheight = (int)(height * abscos + width * abssin);
            int halfwidth = width / 2;
            int halfheight = height / 2;
            int halfnewwidth = newwidth / 2;
            int halfnewheight = newheight / 2;
            Bitmap tmpbmp = new Bitmap(newwidth, newheight);
            BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData tmpdata = tmpbmp.LockBits(new Rectangle(0, 0, newwidth, newheight), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* scan0 = (byte*)bmpdata.Scan0;
            int stride = bmpdata.Stride;
            byte* tmpscan0 = (byte*)tmpdata.Scan0;
            int tmpstride = tmpdata.Stride;
            // Each destination pixel is mapped back to a source pixel by rotating about the two
            // centres, so every output pixel is written once and no holes appear.
            for (int y = 0; y < newheight; y++) {
                // The part of the source position that depends only on y is worked out once per
                // row.
                int xoffset = (int)(sin * (y - halfnewheight)) + halfwidth;
                int yoffset = (int)(cos * (y - halfnewheight)) + halfheight;
                byte* p2 = tmpscan0 + y * tmpstride;
                for (int x = 0; x < newwidth; x++) {
                    // Casting to int truncates toward zero, which picks the source pixel for this
                    // destination pixel.
                    int newX = (int)(cos * (x - halfnewwidth)) + xoffset;
                    int newY = (int)(-sin * (x - halfnewwidth)) + yoffset;
                    // Destination pixels whose source falls outside the original image get the
                    // background colour.
                    if (newX >= 0 && newX < width && newY >= 0 && newY < height) {
                        byte* p1 = scan0 + newX * 3 + stride * newY;
                        *p2++ = *p1++;
                        *p2++ = *p1++;
                        *p2++ = *p1++;
                    } else {
                        *p2++ = cb;
                        *p2++ = cg;
                        *p2++ = cr;
                    }
                }
            }
            bmp.UnlockBits(bmpdata);
            tmpbmp.UnlockBits(tmpdata);
            bmp.Dispose();
            bmp = tmpbmp;
            tmpbmp = null;
        }

        /// <summary>
        /// Same mapping and output size as RotateFast, but each output pixel is a bilinear mix of
        /// the four nearest source pixels.
        /// </summary>
        public unsafe void RotateHQ(double degrees, int backcolor) {
            Color backcolordata = Color.FromArgb(backcolor);
            byte cr = backcolordata.R;
            byte cg = backcolordata.G;
            byte cb = backcolordata.B;
            degrees = Math.Max(Math.Min(degrees, 360.0), 0);
            switch ((int)degrees) {
                case 0: return;
                case 90: RotateRight(); return;
                case 180: Rotate180(); return;
                case 270: RotateLeft(); return;
                case 360: return;
            }
            double cos = Math.Cos(degrees * (Math.PI / 180.0));
            double sin = Math.Sin(degrees * (Math.PI / 180.0));
            double abscos = Math.Abs(cos);
            double abssin = Math.Abs(sin);
            int width = bmp.Width;
            int height = bmp.Height;
            int newwidth = (int)(width * abscos + height * abssin);
            int newheight = (int)(height * abscos + width * abssin);
            int halfwidth = width / 2;
            int halfheight = height / 2;
            int halfnewwidth = newwidth / 2;
            int halfnewheight = newheight / 2;
            Bitmap tmpbmp = new Bitmap(newwidth, newheight);
            BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData tmpdata = tmpbmp.LockBits(new Rectangle(0, 0, newwidth, newheight), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* scan0 = (byte*)bmpdata.Scan0;
            int stride = bmpdata.Stride;
            byte* tmpscan0 = (byte*)tmpdata.Scan0;
            int tmpstride = tmpdata.Stride;
            for (int y = 0; y < newheight; y++) {
                double xoffset = (sin * (y - halfnewheight)) + halfwidth;
                double yoffset = (cos * (y - halfnewheight)) + halfheight;
                byte* p2 = tmpscan0 + y * tmpstride;
                for (int x = 0; x < newwidth; x++) {
                    double newX = cos * (x - halfnewwidth) + xoffset;
                    double newY = -sin * (x - halfnewwidth) + yoffset;
                    // Floor, not truncation, so a coordinate such as -0.5 becomes -1 and is then
                    // rejected by the bounds test.
                    int iNewX = (int)Math.Floor(newX);
                    int iNewXP1 = iNewX + 1;
                    // On the last column the right-hand neighbour is clamped to the pixel itself,
                    // so the read stays inside the row.
                    if (iNewXP1 > width - 1) {
                        iNewXP1 = iNewX;
                    }
                    double difX = newX - iNewX;
                    int iNewY = (int)Math.Floor(newY);
                    int iNewYP1 = iNewY + 1;
                    if (iNewYP1 > height - 1) {
                        iNewYP1 = iNewY;
                    }
                    double difY = newY - iNewY;
                    // The four weights always add up to 1: newX 10.25 and newY 4.5 give nw 0.375,
                    // ne 0.125, sw 0.375 and se 0.125.
                    double nw = (1.0 - difX) * (1.0 - difY);
                    double ne = difX * (1.0 - difY);
                    double sw = (1.0 - difX) * difY;
                    double se = difX * difY;
                    // Only the top-left sample is range-checked; the +1 neighbours rely on the
                    // clamps above.
                    if (iNewX >= 0 && iNewX < width && iNewY >= 0 && iNewY < height) {

                        byte* nwptr = scan0 + iNewX * 3 + stride * iNewY;
                        byte* swptr = scan0 + iNewX * 3 + stride * iNewYP1;
                        // The channels are read and written in memory order: blue, green, red.
                        double blue = *nwptr++ * nw + *swptr++ * sw;
                        double green = *nwptr++ * nw + *swptr++ * sw;
                        double red = *nwptr++ * nw + *swptr++ * sw;
                        byte* neptr = scan0 + iNewXP1 * 3 + stride * iNewY;
                        byte* septr = scan0 + iNewXP1 * 3 + stride * iNewYP1;
                        blue += *neptr++ * ne + *septr++ * se;
                        green += *neptr++ * ne + *septr++ * se;
                        red += *neptr++ * ne + *septr++ * se;
                        *p2++ = (byte)blue;
                        *p2++ = (byte)green;
                        *p2++ = (byte)red;
                    } else {
                        *p2++ = cb;
                        *p2++ = cg;
                        *p2++ = cr;
                    }
                }
            }
            bmp.UnlockBits(bmpdata);
            tmpbmp.UnlockBits(tmpdata);
            bmp.Dispose();
            bmp = tmpbmp;
            tmpbmp = null;
        }

        /// <summary>
        /// Rotates 90 degrees counterclockwise into a bitmap with width and height swapped: source
        /// pixel (x, y) goes to (y, maxheight - x).
        /// </summary>
        public unsafe void RotateLeft() {
            int width = bmp.Width;
            int height = bmp.Height;
            int newheight = width;
            int newwidth = height;
            int maxheight = newheight - 1;
            Bitmap tmpbmp = new Bitmap(newwidth, newheight);
            BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData tmpdata = tmpbmp.LockBits(new Rectangle(0, 0, newwidth, newheight), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* scan0 = (byte*)bmpdata.Scan0;
            int stride = bmpdata.Stride;
            byte* tmpscan0 = (byte*)tmpdata.Scan0;
            int tmpstride = tmpdata.Stride;
            // Writing starts at the bottom row, so the first pixel of each source row lands at the
            // bottom of its destination column.
            byte* tmpptrstart = tmpscan0 + maxheight * tmpstride;
            for (int y = 0; y < height; y++) {
                byte* ptr = scan0 + y * stride;
                byte* tmpptr = tmpptrstart + y * 3;
                for (int x = 0; x < width; x++) {
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                    // Stepping back 3 and then up one full row leaves the pointer at the same
                    // column one row higher for the next source pixel.
                    tmpptr -= 3;
                    tmpptr -= tmpstride;
                }
            }
            bmp.UnlockBits(bmpdata);
            tmpbmp.UnlockBits(tmpdata);
            bmp.Dispose();
            bmp = tmpbmp;
            tmpbmp = null;
        }

        /// <summary>
        /// Rotates 90 degrees clockwise: source pixel (x, y) goes to column maxwidth - y and row x
        /// of the new bitmap.
        /// </summary>
        public unsafe void RotateRight() {
            int width = bmp.Width;
            int height = bmp.Height;
            int newheight = width;
            int newwidth = height;
            // Named as a width because it is the last column index of the new bitmap, whose width
            // is the old height.
            int maxwidth = height - 1;
            Bitmap tmpbmp = new Bitmap(newwidth, newheight);
            BitmapData bmpdata = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData tmpdata = tmpbmp.LockBits(new Rectangle(0, 0, newwidth, newheight), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* scan0 = (byte*)bmpdata.Scan0;
            int stride = bmpdata.Stride;
            byte* tmpscan0 = (byte*)tmpdata.Scan0;
            int tmpstride = tmpdata.Stride;
            for (int y = 0; y < height; y++) {
                byte* ptr = scan0 + y * stride;
                byte* tmpptr = tmpscan0 + (maxwidth - y) * 3;
                for (int x = 0; x < width; x++) {
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                    *tmpptr++ = *ptr++;
                    // After the 3-byte write, this nets one full row down in the same column.
                    tmpptr += (tmpstride - 3);
                }
            }
            bmp.UnlockBits(bmpdata);
            tmpbmp.UnlockBits(tmpdata);
            bmp.Dispose();
            bmp = tmpbmp;
            tmpbmp = null;
        }

        /// <summary>
        /// Any format letter other than b, g or p, case-insensitive, saves as JPEG. The file is
        /// written through a FileStream, so the path goes through the same file handling as the
        /// rest of the program's file calls.
        /// </summary>
        public void SaveImage(string filename, string format) {
            // FileMode.Create overwrites an existing file, and the using block closes it even if
            // saving throws.
            using (FileStream fs = new FileStream(filename, FileMode.Create)) {
                SaveImageToStream(fs, format);
            }
        }

        public void SaveImageToStream(Stream stream, string format) {
            // Format letters are matched after lowercasing.
            switch (format.ToLower()) {
                default: //JPEG
                    bmp.Save(stream, ImageFormat.Jpeg);
                    break;
                case "b": //BMP
                    bmp.Save(stream, ImageFormat.Bmp);
                    break;
                case "g": //GIF
                    bmp.Save(stream, ImageFormat.Gif);
                    break;
                case "p": //PNG
                    bmp.Save(stream, ImageFormat.Png);
                    break;
            }
        }

        /// <summary>
        /// The alpha part of color is passed on to Bitmap.SetPixel as it is.
        /// </summary>
        public void SetPixel(int x, int y, int color) {
            bmp.SetPixel(x, y, Color.FromArgb(color));
        }

        /// <summary>
        /// Rescales through GDI+ DrawImage to Percent of the current size, using integer division:
        /// 150 pixels at 33 percent gives 49.
        /// </summary>
        public void Zoom(int Percent) {
            Bitmap tmpbmp = new Bitmap(bmp.Width * Percent / 100, bmp.Height * Percent / 100);
            Graphics graph = Graphics.FromImage(tmpbmp);
            Rectangle src = new Rectangle(0, 0, bmp.Width, bmp.Height);
            Rectangle dest = new Rectangle(0, 0, tmpbmp.Width, tmpbmp.Height);
            graph.DrawImage(bmp, dest, src, GraphicsUnit.Pixel);
            // The Graphics is disposed before the old bitmap it read from, and then the scaled
            // bitmap replaces bmp.
            graph.Dispose();
            bmp.Dispose();
            bmp = tmpbmp;
        }

        public int Height {
            get {
                return bmp.Height;
            }
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public object Null {
            get {
                return null;
            }
        }

        public int Width {
            get {
                return bmp.Width;
            }
        }

		/// <summary>
		/// Exposes the wrapped bitmap directly; setting it does not dispose the previous bitmap, so
		/// whoever held that one stays responsible for it.
		/// </summary>
		public Bitmap Value {
			get {
				return bmp;
			}
			set {
				bmp = value;
			}
		}

		/// <summary>
		/// Unlike Release, leaves the disposed bitmap in bmp, so bmp is not null afterwards.
		/// </summary>
		public void Dispose() {
            if (bmp != null) {
                bmp.Dispose();
            }
        }

		/// <summary>
		/// Needs a prior LockBits; coordinates are not checked against the image size, so the
		/// caller must keep them in range.
		/// </summary>
		public unsafe int GetLockedPixel(int x, int y) {
			// Reading starts at the red byte (offset 2) and walks back through green to blue,
			// shifting each into place: B 0x10, G 0x20, R 0x30 gives 0xFF302010.
			byte* ptr = (bmpptr + y * stride + 2 + x * 3);
			int result = *ptr--;
			result = result << 8;
			result |= *ptr--;
			result = result << 8;
			result |= *ptr;
			// Alpha is forced to opaque because the 24bpp data has no alpha byte, which makes the
			// result match GetPixel for opaque images.
			return result | unchecked((int)0xFF000000);
		}

		/// <summary>
		/// Locks the whole bitmap once and keeps the lock in fields; returns false, changing
		/// nothing, if it is already locked.
		/// </summary>
		public unsafe bool LockBits() {
			if (bmpdata == null) {
				// While this lock is held, call UnlockBits before using methods that lock or
				// replace bmp themselves.
				bmpdata = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
				bmpptr = (byte*)bmpdata.Scan0;
				stride = bmpdata.Stride;
				width = bmp.Width;
				height = bmp.Height;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the low three bytes of color as blue, green, red; the top byte is ignored. Like
		/// GetLockedPixel, it needs the lock and in-range coordinates.
		/// </summary>
		public unsafe void SetLockedPixel(int x, int y, int color) {
			byte* ptr = (bmpptr + y * stride + x * 3);
			*ptr++ = (byte)color;
			*ptr++ = (byte)(color >> 8);
			*ptr = (byte)(color >> 16);
		}

		/// <summary>
		/// Returns false when nothing is locked; otherwise it writes the locked data back to bmp
		/// and clears bmpdata so LockBits can be called again.
		/// </summary>
		public bool UnlockBits() {
			if (bmpdata != null) {
				bmp.UnlockBits(bmpdata);
				bmpdata = null;
				return true;
			}
			return false;
		}

		public bool Locked {
			get {
				return !(bmpdata == null);
			}
		}

		/// <summary>
		/// Replaces bmp with a copy of the given screen rectangle, sized to the rectangle.
		/// </summary>
		public void ScreenCapture(Rectangle rectangle) {
			if (bmp != null) {
				bmp.Dispose();
			}
			bmp = new Bitmap(rectangle.Width, rectangle.Height);
			Graphics gfrom = Graphics.FromImage(bmp);
			// The bitmap's device context serves as the blit target, so the native copy writes
			// straight into bmp.
			IntPtr hdctmp = gfrom.GetHdc();
			// A null window handle asks for the device context of the whole screen.
			IntPtr screendc = GetDC(IntPtr.Zero);
			BitBlt(hdctmp, 0, 0, rectangle.Width, rectangle.Height, screendc, rectangle.Left, rectangle.Top, SRCCOPY);
			// The screen DC is released first, then the bitmap's HDC is given back before its
			// Graphics is disposed, so the captured pixels end up in bmp.
			ReleaseDC(IntPtr.Zero, screendc);
			gfrom.ReleaseHdc(hdctmp);
			gfrom.Dispose();
		}

    }
}
