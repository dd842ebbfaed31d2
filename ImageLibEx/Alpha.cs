using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace ImageLibEx
{
	/// <summary>
	/// This class provides alpha channel utilities within ImageLibEx.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class uses four 'greyscale' bitmaps to represent the alpha channel within an image.
	/// Each pixel contains four values within a single byte (24bpp) that correspond to the four alpha bitmaps.
	/// </para>
	/// <para>
	/// This allows image alpha bitmaps to be created and then stored as PNG images which are small in file size, due to the compression methods employed by the PNG compression algorithms.
	/// </para>
	/// <para>
	/// Alpha bitmaps are represented left to right as: (red alpha 0% to 100%,255 to 0), (green alpha 0% to 100%,255 to 0), (blue alpha 0% to 100%,255 to 0), (combined alpha).
	/// </para>
	/// <para>
	/// The combined alpha bitmap should be stretched when creating an image alpha bitmap from scratch.
	/// </para>
	/// </remarks>

	public class Alpha : IDisposable
	{
		/// <summary>
		/// The alpha bitmap is packed so that each 24bpp pixel holds three alpha bytes, one per
		/// image column. A stored byte at column imagex therefore serves image column imagex.
		/// </summary>
		private Bitmap alpha;
		private BitmapData adata;
		private unsafe byte* aptr;
		int stride;

		/// <summary>
		/// Create alpha image from an alpha PNG file
		/// </summary>
		/// <param name="alphafilename">The filename of the alpha PNG file</param>
		/// <remarks>
		/// <para>
		/// Reads an alpha information PNG file into an Bitmap object
		/// </para>
		/// </remarks>

		public Alpha(string alphafilename)
		{
			alpha = new Bitmap(alphafilename);
		}

		/// <summary>
		/// Create empty alpha image
		/// </summary>
		/// <param name="imagewidth">The width of the target image</param>
		/// <param name="imageheight">The height of the target image</param>
		/// <remarks>
		/// <para>
		/// Creates an empty alpha image (Bitmap object) based on the dimesions of an image
		/// </para>
		/// <para>
		/// Use this method to create a new alpha image before beginning drawing, then save the image as a PNG file
		/// </para>
		/// </remarks>

		public Alpha(int imagewidth, int imageheight)
		{
			// An image 100 wide needs 100 / 3 + 1 = 34 packed pixels, which is 102 bytes, so the
			// last two bytes are spare.
			alpha = new Bitmap(imagewidth / 3 + 1, imageheight);
		}

		/// <summary>
		/// Create from alpha image object
		/// </summary>
		/// <param name="alphaimage">A Bitmap object containing an alpha channel image</param>
		/// <remarks>
		/// <para>
		/// Used to clone an Bitmap object into an alpha image
		/// </para>
		/// <para>
		/// Do not use when copying from an image's alpha bitmap (<see cref="ImageLibEx.Image"/>), since this returns a collection of non-contiguous memory segments
		/// </para>
		/// </remarks>

		public Alpha(System.Drawing.Image alphaimage)
		{
			alpha = new Bitmap(alphaimage);
		}

		/// <summary>
		/// Create empty alpha image
		/// </summary>
		/// <remarks>
		/// <para>
		/// ImageLibEx Automation helper method
		/// </para>
		/// </remarks>

		public Alpha()
		{
			// alpha is always null in a new object, so nothing is disposed. It stays null until a
			// Create method runs.
			if (alpha != null) alpha.Dispose();
		}

		/// <summary>
		/// Clone the alpha image
		/// </summary>
		/// <remarks>
		/// <para>
		/// Clones the <see cref="System.Drawing.Image"/> object produced on loading an alpha PNG file
		/// </para>
		/// <para>
		/// Do not use when copying from an image's alhpa bitmap (<see cref="ImageLibEx.Image"/>), since this returns a non-contiguous collection of memory segments
		/// </para>
		/// </remarks>
		/// <returns>A clone of the <see cref="System.Drawing.Image"/> object</returns>

		public System.Drawing.Image Clone()
		{
			return (System.Drawing.Image)alpha.Clone();
		}

		/// <summary>
		/// Create alpha image from an alpha PNG file
		/// </summary>
		/// <param name="alphafilename">The filename of the alpha PNG file</param>
		/// <remarks>
		/// <para>
		/// Reads an alpha information PNG file into an Bitmap object
		/// </para>
		/// </remarks>

		public void Create1(string alphafilename)
		{
			// The previous bitmap is disposed before loading, so Create1 can be called repeatedly.
			if (alpha != null)
				alpha.Dispose();
			alpha = new Bitmap(alphafilename);
		}

		/// <summary>
		/// Create empty alpha image
		/// </summary>
		/// <param name="imagewidth">The width of the target image</param>
		/// <param name="imageheight">The height of the target image</param>
		/// <remarks>
		/// <para>
		/// Creates an empty alpha image (Bitmap object) based on the dimesions of an image
		/// </para>
		/// <para>
		/// Use this method to create a new alpha image before beginning drawing, then save the image as a PNG file
		/// </para>
		/// </remarks>

		public void Create2(int imagewidth, int imageheight)
		{
			//32 bits
			if (alpha != null)
				alpha.Dispose();
			alpha = new Bitmap(imagewidth / 3 + 1, imageheight);
		}

		/// <summary>
		/// Create from alpha image object
		/// </summary>
		/// <param name="alphaimage">A Bitmap object containing an alpha channel image</param>
		/// <remarks>
		/// <para>
		/// Used to clone an Bitmap object into an alpha image
		/// </para>
		/// <para>
		/// Do not use when copying from an image's alpha bitmap (<see cref="ImageLibEx.Image"/>), since this returns a collection of non-contiguous memory segments
		/// </para>
		/// </remarks>

		public void Create3(System.Drawing.Image alphaimage)
		{
			// new Bitmap copies alphaimage, so the caller keeps ownership of alphaimage. Any
			// bitmap already held is disposed once the copy is made.
			Bitmap old = alpha;
			alpha = new Bitmap(alphaimage);
			if (old != null)
				old.Dispose();
		}

		/// <summary>
		/// Releases the alpha image
		/// </summary>
		/// <remarks>
		/// <para>
		/// ImageLibEx Automation helper method
		/// </para>
		/// </remarks>

		public void Release()
		{
			UnlockBits();
			if (alpha != null)
				alpha.Dispose();
			alpha = null;
		}

		/// <summary>
		/// Resizes the alpha image
		/// </summary>
		/// <param name="imagewidth">The image width to stretch the alpha image to</param>
		/// <param name="imageheight">The image height to stretch the alpha image to</param>
		/// <remarks>
		/// <para>
		/// Used to resize the alpha image to match the resizing of the image
		/// </para>
		/// </remarks>

		public unsafe void Resize2(int imagewidth, int imageheight)
		{
			byte* p;
			byte* op;
			byte* b;
			int u, v;
			int jump;

			// pack alpha Bitmap to 24bpp
			BitmapData alphadata = alpha.LockBits(new Rectangle(0, 0, alpha.Width, alpha.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			byte* pptr = (byte*)alphadata.Scan0;
			int pjump = alphadata.Stride;

			// The unpacked bitmap has one pixel per stored byte, three per packed pixel.
			Bitmap grey = new Bitmap(alpha.Width * 3, alpha.Height);
			BitmapData greydata = grey.LockBits(new Rectangle(0, 0, grey.Width, grey.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			op = (byte*)greydata.Scan0;
			jump = greydata.Stride;
			for (int y = 0; y < alpha.Height; y++)
			{
				b = op + y * jump;
				p = pptr + y * pjump;
				// The three bytes of a packed pixel become three grey pixels, in memory order.
				for (int x = 0; x < alpha.Width; x++)
				{
					u = *p;
					*b++ = (byte)u;
					*b++ = (byte)u;
					*b++ = (byte)u;
					p++;
					v = *p;
					*b++ = (byte)v;
					*b++ = (byte)v;
					*b++ = (byte)v;
					p++;
					u = *p;
					*b++ = (byte)u;
					*b++ = (byte)u;
					*b++ = (byte)u;
					p++;
				}
			}

			grey.UnlockBits(greydata);
			alpha.UnlockBits(alphadata);

			//stretch to fit

			Bitmap stretched = new Bitmap(imagewidth, imageheight);
			// This stretches the grey picture to the target image size.
			Graphics g = Graphics.FromImage(stretched);
			Rectangle rs, rd;
			rs = new Rectangle(0, 0, grey.Width, grey.Height);
			rd = new Rectangle(0, 0, imagewidth, imageheight);
			g.DrawImage(grey, rd, rs, GraphicsUnit.Pixel);
			g.Dispose();

			grey.Dispose();
			alpha.Dispose();
			// The stretched result is repacked at three image columns per pixel, for example width
			// 100 into 34 pixels.
			alpha = new Bitmap(stretched.Width / 3 + 1, stretched.Height);

			alphadata = alpha.LockBits(new Rectangle(0, 0, alpha.Width, alpha.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			pptr = (byte*)alphadata.Scan0;
			pjump = alphadata.Stride;

			greydata = stretched.LockBits(new Rectangle(0, 0, stretched.Width, stretched.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			op = (byte*)greydata.Scan0;

			jump = greydata.Stride;
			// One channel byte is taken per stretched pixel, since all three channels are grey and
			// equal. With stretched 100 wide, each row writes 100 bytes into the 102-byte packed row.
			for (int y = 0; y < stretched.Height; y++)
			{
				b = op + y * jump;
				p = pptr + y * pjump;

				for (int x = 0; x < stretched.Width; x++)
				{
					*p = *b; b += 3; p++;
				}
			}

			stretched.UnlockBits(greydata);
			alpha.UnlockBits(alphadata);

			stretched.Dispose();
		}

		/// <summary>
		/// Save the alpha image as a PNG file
		/// </summary>
		/// <param name="alphafilename">The filename of the PNG file to be created</param>
		/// <remarks>
		/// <para>
		/// To create an alpha channel file to be used with ImageLibEx
		/// </para>
		/// <para>
		/// Saves an created alpha image to a file
		/// </para>
		/// </remarks>

		public void SaveAlpha(string alphafilename)
		{
			// PNG is lossless, so the stored alpha bytes come back unchanged.
			alpha.Save(alphafilename, ImageFormat.Png);
		}

		/// <summary>
		/// Save the image to a stream
		/// </summary>
		/// <param name="stream">The <see cref="System.IO.Stream"/> to be written to when saving the file. This can be a file-based stream or a <see cref="System.IO.MemoryStream"/></param>
		/// <remarks>
		/// <para>
		/// This method can be used to save an image to a stream once it has been created
		/// </para>
		/// <para>
		/// The image will be saved to a file-based or memory stream
		/// </para>
		/// <para>
		/// Useful for saving images across the Internet
		/// </para>
		/// </remarks>

		public void SaveAlphaToStream(Stream stream)
		{
			alpha.Save(stream, ImageFormat.Png);
		}

		/// <summary>
		/// Gets the height of the alpha image
		/// </summary>

		public int Height
		{
			get
			{
				return alpha.Height;
			}
		}

		/// <summary>
		///  Gets the width of the alpha image
		/// </summary>

		public int Width
		{
			get
			{
				return alpha.Width;
			}
		}

		/// <summary>
		/// Gets/Sets the <see cref="System.Drawing.Bitmap"/> object containing the alpha bitmap
		/// </summary>
		/// <remarks>
		/// <para>
		/// The alpha bitmap is packed to 24 bits
		/// </para>
		/// </remarks>

		public Bitmap Value
		{
			get
			{
				return alpha;
			}
			set
			{
				alpha = value;
			}
		}

		/// <summary>
		/// Gets a pixel from the alpha bitmap
		/// </summary>
		/// <param name="imagex">The x coordinate of the pixel to read</param>
		/// <param name="imagey">The y coordinate of the pixel to read</param>
		/// <remarks>
		/// <para>
		/// Uses lockbits to extract the alpha information
		/// </para>
		/// <para>
		/// Use when using ImageLibEx's image processing of alpha channel information
		/// </para>
		/// </remarks>

		public unsafe double GetLockedPixel(int imagex, int imagey)
		{
			// LockBits must be called first. imagex addresses bytes directly because of the
			// packing. Bytes 0 to 255 map to 0 to 100, so 255 gives 100 and 128 gives about 50.2.
			byte*
				pc = aptr + imagey * stride + imagex;

			//convert to a percentage
			return *pc / 2.55;
		}

		/// <summary>
		/// Locks the alpha bitmap data
		/// </summary>
		/// <remarks>
		/// <para>
		/// Used in ImageLibEx's image processing of alpha channel information
		/// </para>
		/// </remarks>

		public unsafe bool LockBits()
		{
			//lock the alpha bitmap data allowing direct write access to it
			if (adata == null)
			{
				// Only the first call locks, and later calls return false and keep the existing
				// lock.
				adata = alpha.LockBits(new Rectangle(0, 0, alpha.Width, alpha.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
				aptr = (byte*)adata.Scan0;
				stride = adata.Stride;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets a pixel from the alpha bitmap
		/// </summary>
		/// <param name="imagex">The x coordinate of the image pixel to write to in the alpha bitmap</param>
		/// <param name="imagey">The y coordinate of the image pixel to write to in the alpha bitmap</param>
		/// <param name="percent">The alpha setting of the pixel to be written to the alpha bitmap</param>
		/// <remarks>
		/// <para>
		/// Uses lockbits to write the alpha information
		/// </para>
		/// <para>
		/// Use when scanning an image for its alpha information
		/// </para>
		/// </remarks>

		public unsafe void SetLockedPixel(int imagex, int imagey, double percent)
		{
			// percent is expected in the range 0 to 100 and is rounded to the nearest byte. For
			// example, 100 gives 255 and 50 gives 127.
			byte*
				pc = aptr + imagey * stride + imagex;

			*pc = (byte)Math.Round(percent * 2.55);
		}

		/// <summary>
		/// Unlocks the image bits
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method should be called once using the alpha locked bitmap methods to write the alpha information to the alpha bitmap
		/// </para>
		/// </remarks>

		public bool UnlockBits()
		{
			//unlock the alpha bitmap data
			if (adata != null)
			{
				// Unlock must happen before the bitmap is saved, drawn or resized.
				alpha.UnlockBits(adata);
				adata = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns whether the alpha bitmap is locked or not
		/// </summary>

		public bool Locked
		{
			get
			{
				return adata != null;
			}
		}

		/// <summary>
		/// The bitmap is unlocked first so that it is never disposed while locked.
		/// </summary>
		public void Dispose()
		{
			UnlockBits();
			if (alpha != null)
				alpha.Dispose();
		}
	}
}
