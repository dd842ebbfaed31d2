/*
 * Exercises the image library classes and the device-info class directly, without starting the
 * program. Each test builds tiny solid bitmaps with Solid and Grey, applies one operation and
 * reads back exact pixels, so every expected value can be traced by hand. BitmapEx is checked for
 * saving, raster operations, blends, rotations, zoom and locked access; Alpha, FloodFill,
 * SlideShow and Icon each get their own tests. The assembly attribute turns off parallel runs, as
 * tests across the classes share the screen and the program's stored settings.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ImageLibEx;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
	/// <summary>
	/// Kept as ARGB integers, the form BitmapEx.GetPixel returns, so they compare directly.
	/// </summary>
	static readonly int Red = Color.Red.ToArgb(), Blue = Color.Blue.ToArgb(), White = Color.White.ToArgb(), Black = Color.Black.ToArgb();

	static Bitmap Solid(int width, int height, Color color)
	{
		// The caller owns the returned bitmap.
		Bitmap bmp = new Bitmap(width, height);
		using (Graphics g = Graphics.FromImage(bmp)) g.Clear(color);
		return bmp;
	}

	static Color Grey(int value)
	{
		return Color.FromArgb(value, value, value);
	}

	// A picture loaded, turned, zoomed, painted on and saved.
	[Fact]
	public void BitmapExEditsAndSavesAPicture()
	{
		string dir = RunningProgram.TempDir();
		// A 4 by 2 red picture turned right becomes 2 by 4 and zoomed 200% becomes 4 by 8; (2,4)
		// is still red, while the blue set after the zoom covers only pixel (0,0).
		using (Bitmap src = Solid(4, 2, Color.Red)) src.Save(Path.Combine(dir, "in.png"), ImageFormat.Png);
		BitmapEx be = new BitmapEx(Path.Combine(dir, "in.png"));
		be.RotateRight();
		be.Zoom(200);
		be.SetPixel(0, 0, Blue);
		// Saving the copy made from Clone shows the rotation, zoom and blue pixel were carried
		// into it; "p" picks PNG.
		BitmapEx copy = new BitmapEx(be.Clone());
		copy.SaveImage(Path.Combine(dir, "out.png"), "p");
		using (Bitmap back = new Bitmap(Path.Combine(dir, "out.png")))
		{
			Assert.Equal(new Size(4, 8), back.Size);
			Assert.Equal(Blue, back.GetPixel(0, 0).ToArgb());
			Assert.Equal(Red, back.GetPixel(2, 4).ToArgb());
		}
	}

	// The program saves to paths written with backslashes; they must land in the folder they name.
	[Fact]
	public void SaveImageTakesABackslashPathIntoItsFolder()
	{
		string dir = RunningProgram.TempDir();
		Directory.CreateDirectory(Path.Combine(dir, "sub"));
		new BitmapEx(Solid(2, 2, Color.Red)).SaveImage(dir + "\\sub\\shot.png", "P");
		Assert.True(File.Exists(Path.Combine(dir, "sub", "shot.png")));
	}

	[Fact]
	public void SaveImageWritesEachOfTheFourFormats()
	{
		string dir = RunningProgram.TempDir();
		BitmapEx be = new BitmapEx(Solid(8, 6, Color.Red));
		// The format letter is matched in either case: b gives BMP, G GIF, p PNG, J JPEG, and an
		// unknown letter such as x also gives JPEG; the colour check allows some drift because
		// JPEG is lossy.
		foreach (var pair in new[] { Tuple.Create("b", ImageFormat.Bmp), Tuple.Create("G", ImageFormat.Gif), Tuple.Create("p", ImageFormat.Png), Tuple.Create("J", ImageFormat.Jpeg), Tuple.Create("x", ImageFormat.Jpeg) })
		{
			string file = Path.Combine(dir, "f" + pair.Item1);
			be.SaveImage(file, pair.Item1);
			using (Bitmap back = new Bitmap(file))
			{
				Assert.Equal(pair.Item2.Guid, back.RawFormat.Guid);
				Assert.Equal(new Size(8, 6), back.Size);
				Color c = back.GetPixel(3, 3);
				Assert.True(c.R > 240 && c.G < 15 && c.B < 15, pair.Item1 + ": " + c);
			}
		}
		MemoryStream stream = new MemoryStream();
		// Saving to a stream takes the same format letters as saving to a file.
		be.SaveImageToStream(stream, "p");
		stream.Position = 0;
		using (Bitmap back = new Bitmap(stream)) Assert.Equal(ImageFormat.Png.Guid, back.RawFormat.Guid);
	}

	/// <summary>
	/// Applies one raster op to a single grey pixel and returns its blue channel; with grey inputs
	/// all three channels agree, so one value stands for the result.
	/// </summary>
	static int Blt(int dest, int src, string rasterop)
	{
		BitmapEx be = new BitmapEx(Solid(1, 1, Grey(dest)));
		using (Bitmap s = Solid(1, 1, Grey(src))) be.BitBlt(s, new Rectangle(0, 0, 1, 1), 0, 0, rasterop);
		return be.Value.GetPixel(0, 0).B;
	}

	[Fact]
	public void BitBltChecksTheRasterOpAndAppliesEachOperator()
	{
		// An op must be D=, then D or d, an operator, then S or s; a missing or doubled source, a
		// wrong target, an unknown operand or an unknown operator all throw.
		foreach (string bad in new[] { "D=D&", "D=D&SS", "S=D&S", "D=x&S", "D=D%S", "D=D&x" })
		{
			Assert.Throws<Exception>(() => Blt(1, 1, bad));
		}
		// 0x0C & 0x0A is 0x08, | gives 0x0E and ^ gives 0x06.
		Assert.Equal(0x0C & 0x0A, Blt(0x0C, 0x0A, "D=D&S"));
		Assert.Equal(0x0C | 0x0A, Blt(0x0C, 0x0A, "D=D|S"));
		Assert.Equal(0x0C ^ 0x0A, Blt(0x0C, 0x0A, "D=D^S"));
		// The < operator copies the source, so the inverted destination d makes no difference.
		Assert.Equal(0x0A, Blt(0x0C, 0x0A, "D=d<S"));
		// Sums and differences are clamped to 0..255: 200 + 100 gives 255, 100 + 50 gives 150, 100
		// - 200 gives 0.
		Assert.Equal(255, Blt(200, 100, "D=D+S"));
		Assert.Equal(150, Blt(100, 50, "D=D+S"));
		Assert.Equal(0, Blt(100, 200, "D=D-S"));
		// The product is scaled down and clamped: 20 times 30 gives 6, while 200 times 200
		// saturates at 255.
		Assert.Equal(6, Blt(20, 30, "D=D*S"));
		Assert.Equal(255, Blt(200, 200, "D=D*S"));
		// Lower-case operands are inverted first.
		Assert.Equal(255 - 0x0A, Blt(0x0C, 0x0A, "D=D<s"));
		// d inverts 100 to 155, and 155 - 50 is 105.
		Assert.Equal((255 - 100) - 50, Blt(100, 50, "D=d-S"));
		// s inverts 0x0F to 0xF0, and 200 & 0xF0 is 192.
		Assert.Equal(200 & (255 - 0x0F), Blt(200, 0x0F, "D=D&s"));
	}

	[Fact]
	public void AlphaBlendScalesThePercentAndSkipsTheTransparentColour()
	{
		BitmapEx be = new BitmapEx(Solid(2, 1, Color.Black));
		using (Bitmap src = Solid(2, 1, Color.White))
		{
			src.SetPixel(1, 0, Color.FromArgb(0x10, 0x20, 0x30));
			be.AlphaBlend(src, new Rectangle(0, 0, 2, 1), 50, 0, 0, true, 0x102030);
		}
		// Half of white over black gives 127, not 128, so the blend rounds down; the second pixel
		// matches the transparent colour 0x102030 with transparency on, so it is skipped and stays
		// black.
		Assert.Equal(127, be.Value.GetPixel(0, 0).R);
		Assert.Equal(Black, be.Value.GetPixel(1, 0).ToArgb());
		// Percentages above 100 act as 100, so 250 and 100 both give pure white.
		foreach (double percent in new[] { 250.0, 100.0 })
		{
			be = new BitmapEx(Solid(1, 1, Color.Black));
			using (Bitmap src = Solid(1, 1, Color.White)) be.AlphaBlend(src, new Rectangle(0, 0, 1, 1), percent, 0, 0, false, 0);
			Assert.Equal(White, be.Value.GetPixel(0, 0).ToArgb());
		}
	}

	[Fact]
	public void AlphaPixelBlendTakesOneAlphaBytePerPixel()
	{
		BitmapEx be = new BitmapEx(Solid(4, 1, Color.Black));
		using (Bitmap src = Solid(4, 1, Grey(200)))
		using (Bitmap alpha = Solid(2, 1, Color.Black))
		{
			// Bytes in memory order: blue, green, red, then the next pixel's blue.
			alpha.SetPixel(0, 0, Color.FromArgb(255, 128, 0));
			alpha.SetPixel(1, 0, Color.FromArgb(0, 0, 255));
			be.AlphaPixelBlend(src, new Rectangle(0, 0, 4, 1), alpha, 0, 0, false, 0);
		}
		// The alpha bytes 0, 128, 255, 255 scale grey 200 over black to 0, 100, 200, 200; 200
		// times 128 over 255 is about 100.4, taken as 100.
		Assert.Equal(new[] { 0, 100, 200, 200 }, new[] { 0, 1, 2, 3 }.Select(x => (int)be.Value.GetPixel(x, 0).G).ToArray());
	}

	/// <summary>
	/// A single red pixel tracks where each transform sends the top-left corner.
	/// </summary>
	static BitmapEx Marked()
	{
		// 3 x 2, white with red at (0, 0).
		Bitmap bmp = Solid(3, 2, Color.White);
		bmp.SetPixel(0, 0, Color.Red);
		return new BitmapEx(bmp);
	}

	/// <summary>
	/// Scans row by row and returns the first red pixel, or -1,-1 when none is found, which fails
	/// any case.
	/// </summary>
	static Point RedAt(BitmapEx be)
	{
		for (int y = 0; y < be.Height; y++)
			for (int x = 0; x < be.Width; x++)
				if (be.GetPixel(x, y) == Red) return new Point(x, y);
		return new Point(-1, -1);
	}

	[Fact]
	public void FlipsAndRotationsMoveEachPixelExactly()
	{
		// In the 3 by 2 picture a flip sends (0,0) to (0,1), a mirror to (2,0), a half turn to
		// (2,1), a right turn to (1,0) of a 2 by 3 picture and a left turn to (0,2).
		var cases = new[] {
			Tuple.Create((Action<BitmapEx>)(b => b.Flip()), new Size(3, 2), new Point(0, 1)),
			Tuple.Create((Action<BitmapEx>)(b => b.Mirror()), new Size(3, 2), new Point(2, 0)),
			Tuple.Create((Action<BitmapEx>)(b => b.Rotate180()), new Size(3, 2), new Point(2, 1)),
			Tuple.Create((Action<BitmapEx>)(b => b.RotateRight()), new Size(2, 3), new Point(1, 0)),
			Tuple.Create((Action<BitmapEx>)(b => b.RotateLeft()), new Size(2, 3), new Point(0, 2)),
			Tuple.Create((Action<BitmapEx>)(b => b.RotateFast(90, 0)), new Size(2, 3), new Point(1, 0)),
			Tuple.Create((Action<BitmapEx>)(b => b.RotateFast(180.5, 0)), new Size(3, 2), new Point(2, 1)),
			Tuple.Create((Action<BitmapEx>)(b => b.RotateHQ(270, 0)), new Size(2, 3), new Point(0, 2)),
			Tuple.Create((Action<BitmapEx>)(b => b.RotateHQ(400, 0)), new Size(3, 2), new Point(0, 0)),
		};
		foreach (var c in cases)
		{
			BitmapEx be = Marked();
			c.Item1(be);
			Assert.Equal(c.Item2, new Size(be.Width, be.Height));
			Assert.Equal(c.Item3, RedAt(be));
		}
	}

	[Fact]
	public void FreeRotationsGrowTheCanvasAndFillItWithTheBackColour()
	{
		foreach (Action<BitmapEx> rotate in new Action<BitmapEx>[] { b => b.RotateFast(45, Blue), b => b.RotateHQ(45, Blue) })
		{
			BitmapEx be = new BitmapEx(Solid(100, 50, Color.White));
			rotate(be);
			// A 100 by 50 picture turned 45 degrees needs a square of (100 + 50) times cos 45,
			// about 106.07, taken as 106; the corner falls outside the turned picture and gets the
			// back colour, while the centre 53,53 stays white.
			Assert.Equal(new Size(106, 106), new Size(be.Width, be.Height));
			Assert.Equal(Blue, be.GetPixel(0, 0));
			Assert.Equal(White, be.GetPixel(53, 53));
		}
	}

	[Fact]
	public void ZoomRoundsTheSizeDown()
	{
		// Sizes are truncated: 3 at 50% is 1.5, giving 1, and 3 at 150% is 4.5, giving 4.
		foreach (var c in new[] { Tuple.Create(640, 480, 50, 320, 240), Tuple.Create(3, 3, 50, 1, 1), Tuple.Create(3, 3, 150, 4, 4) })
		{
			BitmapEx be = new BitmapEx(c.Item1, c.Item2);
			be.Zoom(c.Item3);
			Assert.Equal(new Size(c.Item4, c.Item5), new Size(be.Width, be.Height));
		}
	}

	[Fact]
	public void LockedPixelsAreReadAndWrittenWhileLockedOnce()
	{
		BitmapEx be = new BitmapEx(Solid(3, 2, Color.White));
		// LockBits and UnlockBits return true only when they change the state; a second lock or
		// unlock returns false.
		Assert.True(be.LockBits());
		Assert.False(be.LockBits());
		Assert.True(be.Locked);
		be.SetLockedPixel(2, 1, 0x123456);
		// The colour is written without alpha and reads back fully opaque, and after unlocking
		// GetPixel sees the write.
		Assert.Equal(unchecked((int)0xFF123456), be.GetLockedPixel(2, 1));
		Assert.Equal(White, be.GetLockedPixel(0, 0));
		Assert.True(be.UnlockBits());
		Assert.False(be.UnlockBits());
		Assert.Equal(unchecked((int)0xFF123456), be.GetPixel(2, 1));
	}

	// A window of a known colour is put on the X screen and read back.
	[Fact]
	public void ScreenCaptureReadsTheScreen()
	{
		BitmapEx be = new BitmapEx();
		using (new Marker(new Rectangle(100, 120, 60, 40), Color.FromArgb(10, 200, 30)))
			be.ScreenCapture(new Rectangle(110, 130, 20, 10));
		Assert.Equal(new Size(20, 10), new Size(be.Width, be.Height));
		Assert.Equal(Color.FromArgb(10, 200, 30).ToArgb(), be.GetPixel(0, 0));
		Assert.Equal(Color.FromArgb(10, 200, 30).ToArgb(), be.GetPixel(19, 9));
	}

	// An alpha bitmap packed three columns to a pixel, changed, resized and saved.
	[Fact]
	public void AlphaIsPackedEditedResizedAndSaved()
	{
		// Three columns pack into one pixel, so 100 columns need 100 / 3 rounded up, 34 pixels.
		Alpha alpha = new Alpha(100, 10);
		Assert.Equal(new Size(34, 10), new Size(alpha.Width, alpha.Height));
		Assert.True(alpha.LockBits());
		Assert.False(alpha.LockBits());
		// Values are set and read as percentages and stored as bytes of 2.55 per percent, so 40
		// becomes 102.
		alpha.SetLockedPixel(5, 0, 40);
		alpha.SetLockedPixel(6, 0, 50);
		alpha.SetLockedPixel(7, 0, 100);
		Assert.Equal(40, alpha.GetLockedPixel(5, 0), 3);
		// The byte is rounded: 50 percent is just under 127.5, stored as 127; 100 percent is 255.
		Assert.Equal(127 / 2.55, alpha.GetLockedPixel(6, 0), 3);
		Assert.Equal(100, alpha.GetLockedPixel(7, 0), 3);
		Assert.True(alpha.UnlockBits());
		// Image column 5 is the third byte (red) of packed pixel 1; column 6 the first (blue) of pixel 2.
		Assert.Equal(102, alpha.Value.GetPixel(1, 0).R);
		Assert.Equal(127, alpha.Value.GetPixel(2, 0).B);

		MemoryStream stream = new MemoryStream();
		alpha.SaveAlphaToStream(stream);
		stream.Position = 0;
		// Loading the saved stream into Alpha keeps the packing, so column 5 reads 40 again.
		Alpha back = new Alpha(Image.FromStream(stream));
		back.LockBits();
		Assert.Equal(40, back.GetLockedPixel(5, 0), 3);
		back.UnlockBits();
		string file = Path.Combine(RunningProgram.TempDir(), "a.png");
		alpha.SaveAlpha(file);
		using (Bitmap saved = new Bitmap(file)) Assert.Equal(ImageFormat.Png.Guid, saved.RawFormat.Guid);
	}

	[Fact]
	public void AlphaResize2StretchesTheUnpackedColumns()
	{
		Alpha alpha = new Alpha(6, 1);
		alpha.LockBits();
		// Six columns fill two packed pixels: the first three 0 percent, the last three 40.
		for (int x = 0; x < 6; x++) alpha.SetLockedPixel(x, 0, x < 3 ? 0 : 40);
		alpha.UnlockBits();
		// Resize2 takes the unpacked width and height; 12 by 2 here gives a packed width of 5 and
		// two rows, and column 5 is allowed one percent either way of 40.
		alpha.Resize2(12, 2);
		Assert.Equal(new Size(5, 2), new Size(alpha.Width, alpha.Height));
		alpha.LockBits();
		Assert.Equal(0, alpha.GetLockedPixel(0, 1), 3);
		Assert.InRange(alpha.GetLockedPixel(5, 1), 39, 41);
		alpha.UnlockBits();
	}

	static Bitmap Walled()
	{
		// 5 x 5 white, a black wall at column 2, a green pixel at (0, 4).
		Bitmap bmp = Solid(5, 5, Color.White);
		for (int y = 0; y < 5; y++) bmp.SetPixel(2, y, Color.Black);
		bmp.SetPixel(0, 4, Color.Lime);
		return bmp;
	}

	// The bucket fills only the start colour; the paint pot fills up to the stop colour.
	[Fact]
	public void FloodFillFillsUpToItsBoundary()
	{
		FloodFill fill = new FloodFill();
		// The bucket from (0,0) replaces only white joined to the start; the lime pixel and the
		// black wall stop it, so the right of the wall stays white.
		Bitmap bucket = fill.Fill(Walled(), 0, 0, Red, White);
		Assert.Equal(Red, bucket.GetPixel(1, 3).ToArgb());
		Assert.Equal(Color.Lime.ToArgb(), bucket.GetPixel(0, 4).ToArgb());
		Assert.Equal(Black, bucket.GetPixel(2, 2).ToArgb());
		Assert.Equal(White, bucket.GetPixel(3, 0).ToArgb());

		// The pot from (1,1) paints every colour up to black, lime included, but cannot cross the
		// wall.
		Bitmap pot = fill.Flood(Walled(), 1, 1, Red, Black);
		Assert.Equal(Red, pot.GetPixel(0, 4).ToArgb());
		Assert.Equal(Red, pot.GetPixel(0, 0).ToArgb());
		Assert.Equal(Black, pot.GetPixel(2, 2).ToArgb());
		Assert.Equal(White, pot.GetPixel(4, 4).ToArgb());

		// Starting on the stop colour paints nothing, and filling white with white returns with
		// the picture unchanged, lime included.
		Bitmap untouched = fill.Flood(Walled(), 2, 0, Red, Black);
		Assert.Equal(White, untouched.GetPixel(0, 0).ToArgb());
		Bitmap same = fill.Fill(Walled(), 0, 0, White, White);
		Assert.Equal(Color.Lime.ToArgb(), same.GetPixel(0, 4).ToArgb());
	}

	static Bitmap Columns(int offset)
	{
		// 10 columns, each a grey of 20 * column + offset.
		Bitmap bmp = new Bitmap(10, 1);
		for (int x = 0; x < 10; x++) bmp.SetPixel(x, 0, Grey(20 * x + offset));
		return bmp;
	}

	static int[] Row(Bitmap bmp)
	{
		// The red channel of each of the ten columns; with grey pixels it is the grey value.
		return new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }.Select(x => (int)bmp.GetPixel(x, 0).R).ToArray();
	}

	// A fade and the four moves, split at 30 percent.
	[Fact]
	public void SlideShowTransitionsSplitAtThePercent()
	{
		SlideShow show = new SlideShow();
		show.NewTransition(Solid(10, 1, Grey(200)), Solid(10, 1, Grey(100)), Black, false);
		// A 25 percent fade from grey 200 to 100 gives 200 - 25 = 175.
		Assert.Equal(175, show.Fade(25).GetPixel(4, 0).R);
		int[] start = Row(Columns(0)), end = Row(Columns(5));
		// At 30 percent three of the ten columns belong to the incoming picture: a push shifts
		// both pictures by three, while a slide leaves the outgoing picture in place and draws the
		// incoming one over its edge.
		var cases = new[] {
			Tuple.Create((Func<SlideShow, Bitmap>)(s => s.PushLeft(30)), new[] { start[3], start[4], start[5], start[6], start[7], start[8], start[9], end[0], end[1], end[2] }),
			Tuple.Create((Func<SlideShow, Bitmap>)(s => s.PushRight(30)), new[] { end[7], end[8], end[9], start[0], start[1], start[2], start[3], start[4], start[5], start[6] }),
			Tuple.Create((Func<SlideShow, Bitmap>)(s => s.SlideLeft(30)), new[] { start[0], start[1], start[2], start[3], start[4], start[5], start[6], end[0], end[1], end[2] }),
			Tuple.Create((Func<SlideShow, Bitmap>)(s => s.SlideRight(30)), new[] { end[7], end[8], end[9], start[3], start[4], start[5], start[6], start[7], start[8], start[9] }),
		};
		foreach (var c in cases)
		{
			// Each case starts a new transition and ends it after its one frame; the frame is read
			// after EndTransition, so the returned bitmap stays valid after the transition ends.
			show.NewTransition(Columns(0), Columns(5), Black, false);
			Bitmap frame = c.Item1(show);
			show.EndTransition();
			Assert.Equal(c.Item2, Row(frame));
		}
	}

	[Fact]
	public void NewTransitionCentresTheSmallerPicture()
	{
		SlideShow show = new SlideShow();
		// The 6 by 2 red picture is centred on 10 by 4 at offset 2,1, covering columns 2..7 and
		// rows 1..2; the rest, such as (1,0) and (8,2), takes the blue back colour.
		show.NewTransition(Solid(10, 4, Color.White), Solid(6, 2, Color.Red), Blue, true);
		Bitmap frame = show.Fade(100);
		show.EndTransition();
		Assert.Equal(Blue, frame.GetPixel(1, 0).ToArgb());
		Assert.Equal(Red, frame.GetPixel(2, 1).ToArgb());
		Assert.Equal(Blue, frame.GetPixel(8, 2).ToArgb());
	}

	/// <summary>
	/// The icon is read from a data folder beside the test assembly.
	/// </summary>
	static readonly string IconFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "test.ico");

	// An icon from an .ico file, as a bitmap, and through coredll's ExtractIconEx.
	[Fact]
	public void IconIsReadFromAnIcoFile()
	{
		ImageLibEx.Icon icon = new ImageLibEx.Icon(IconFile);
		Assert.Equal(16, icon.Width);
		using (Bitmap bmp = icon.ToBitmap()) Assert.Equal(Red, bmp.GetPixel(8, 8).ToArgb());
		System.Drawing.Icon extracted = icon.GetIcon0(IconFile, true);
		Assert.Equal(new Size(16, 16), extracted.Size);
		using (Bitmap bmp = extracted.ToBitmap()) Assert.Equal(Red, bmp.GetPixel(8, 8).ToArgb());
		Assert.NotNull(icon.GetIcon0(IconFile, false));
		string png = Path.Combine(RunningProgram.TempDir(), "not-an-icon.png");
		Solid(2, 2, Color.Red).Save(png, ImageFormat.Png);
		// GetIcon0 returns null for a file that is not an icon and for a missing file instead of
		// throwing.
		Assert.Null(icon.GetIcon0(png, true));
		Assert.Null(icon.GetIcon0(png + ".missing", true));
		// An icon file that another reader holds open is still read.
		using (new FileStream(IconFile, FileMode.Open, FileAccess.Read, FileShare.Read)) icon.Create(IconFile);
		Assert.Equal(16, icon.Width);
	}

	[Fact]
	public void DeviceInfoGivesTheOSAndThePrimaryScreen()
	{
		bDeviceInfo.Class_bDeviceInfo info = new bDeviceInfo.Class_bDeviceInfo();
		Assert.Equal(Environment.OSVersion.ToString(), info.GetOSVersionString());
		Assert.Equal(Screen.PrimaryScreen.Bounds.Width, info.GetDisplayWidth());
		Assert.Equal(Screen.PrimaryScreen.Bounds.Height, info.GetDisplayHeight());
	}
}
