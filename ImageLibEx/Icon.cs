using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;

namespace ImageLibEx
{
	/// <summary>
	/// Icon utilties
	/// </summary>
	/// <remarks>
	/// <para>
	/// Provides support for extracting icons from exe and dll files and for converting icons to bitmaps
	/// </para>
	/// </remarks>

	public class Icon : IDisposable
	{
		/// <summary>
		/// coredll.dll is the Windows CE system library.
		/// </summary>
		[DllImport("coredll.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);

		System.Drawing.Icon icon;

		/// <summary>
		/// Creates a <see cref="ImageLibEx.Icon"/> object from a filename
		/// </summary>

		public Icon(string FileName)
		{
			Create(FileName);
		}

		/// <summary>
		/// Creates a <see cref="ImageLibEx.Icon"/> object
		/// </summary>

		public Icon()
		{
		}

		/// <summary>
		/// Clones the System.Drawing.Icon object
		/// </summary>

		public System.Drawing.Icon Clone()
		{
			return (System.Drawing.Icon)icon.Clone();
		}

		/// <summary>
		/// Create from an icon file
		/// </summary>
		/// <param name="FileName">An '.ico' file</param>
		/// <remarks>
		/// <para>
		/// Loads an icon from file
		/// </para>
		/// <para>
		/// Do not use with an exe or dll filename
		/// </para>
		/// </remarks>

		public void Create(string FileName)
		{
			// The previous icon is disposed before it is replaced.
			if (icon != null)
			{
				icon.Dispose();
			}

			//create an icon from the file directly
			using (System.IO.FileStream fs = new System.IO.FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
				icon = new System.Drawing.Icon(fs);
			}
		}

		/// <summary>
		/// Gets the first icon from an exe or dll 
		/// </summary>
		/// <param name="exeordll">The filename of an exe or dll to get icons from</param>
		/// <param name="large">Specifies whether to return a large (32 x 32) or small (16 x 16) icon</param>
		/// <remarks>
		/// <para>
		/// This function will return the first large or small icon from the 'exeordll' file
		/// </para>
		/// <para>
		/// A number of dlls are available which contain different banks of icons. These can usually provide the same as this function,
		/// although possibly larger as in the case of aygshell.dll and aygicons.dll
		/// </para>
		/// </remarks>

		public System.Drawing.Icon GetIcon0(string exeordll, bool large)
		{
			IntPtr retval;
			IntPtr[] lg, sm;
			// These are one-element arrays because at most one icon is requested (nIcons is 1).
			// Only the array for the chosen size is passed.
			lg = new IntPtr[] { IntPtr.Zero };
			sm = new IntPtr[] { IntPtr.Zero };

			if (large == true)
			{
				//use large icon
				retval = ImageLibEx.Icon.ExtractIconEx(exeordll, 0, lg, null, 1);
			}
			else
			{
				//use small icon
				retval = ImageLibEx.Icon.ExtractIconEx(exeordll, 0, null, sm, 1);
			}
			// The return value is used as the icon handle, and zero means nothing was extracted.
			// The icon is not stored in this object, so the caller owns it.
			if (retval == IntPtr.Zero)
			{
				//no icon retrieved
				return null;
			}
			else
			{
				return System.Drawing.Icon.FromHandle(retval);
			}
		}

		/// <summary>
		/// Releases the icon
		/// </summary>
		/// <remarks>
		/// <para>
		/// Disposes of the icon and clears the memory
		/// </para>
		/// </remarks>

		public void Release()
		{
			if (icon != null)
			{
				icon.Dispose();
			}
			icon = null;
		}

		/// <summary>
		/// Returns the icon as a bitmap
		/// </summary>
		/// <remarks>
		/// <para>
		/// Creates a new bitmap of the size of the icon and copies the icon to the bitmap
		/// </para>
		/// </remarks>

		public Bitmap ToBitmap()
		{
			// Every call makes a new bitmap that the caller must dispose. An icon must already be
			// loaded.
			Bitmap bmp = new Bitmap(icon.Width, icon.Height);
			Graphics g = Graphics.FromImage(bmp);
			g.DrawIcon(icon, 0, 0);
			g.Dispose();
			return bmp;
		}

		/// <summary>
		/// The handle belongs to the held icon and is invalid after Release or Dispose.
		/// </summary>
		public IntPtr Handle
		{
			get
			{
				return icon.Handle;
			}
		}

		/// <summary>
		/// Gets the icon height
		/// </summary>

		public int Height
		{
			get
			{
				return icon.Height;
			}
		}

		public object Null
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Sets / Gets the System.Drawing.Icon object
		/// </summary>

		public System.Drawing.Icon Value
		{
			get
			{
				return icon;
			}
			set
			{
				// The previous icon is not disposed here. The new one becomes owned by this object
				// and is disposed by Release or Dispose.
				icon = value;
			}
		}

		/// <summary>
		/// Returns whether the icon exists or not
		/// </summary>

		public bool ValueIsNull
		{
			get
			{
				return icon == null;
			}
		}

		/// <summary>
		/// Gets the icon width
		/// </summary>

		public int Width
		{
			get
			{
				return icon.Width;
			}
		}

		public void Dispose()
		{
			if (icon != null)
				icon.Dispose();
		}
	}
}
