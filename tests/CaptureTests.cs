/*
 * Drives the running program through its capture buttons and checks the pictures it writes to
 * disk. Each test builds a settings dictionary with Settings, starts the program with it, presses
 * buttons by control name, answers any message boxes and waits for the program to end before
 * reading the saved files. A button whose handler shows a modal box is clicked through BeginInvoke
 * on the menu form, so the test thread stays free to answer the box, and Finish then collects that
 * call. Folder gives each test a fresh directory in two spellings: one for file calls here, one
 * with backslashes for the program's settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

public class CaptureTests
{
	/// <summary>
	/// A colour unlikely to appear elsewhere on the screen, so finding it in a saved picture shows
	/// that the marker area was captured.
	/// </summary>
	static readonly Color Pink = Color.FromArgb(200, 40, 90);
	/// <summary>
	/// A saved whole-screen picture is expected to be as wide as the screen and 52 pixels shorter
	/// than it; zoomed sizes are derived from these two, e.g. 50% is ScreenWidth / 2 by
	/// ScreenHeight / 2.
	/// </summary>
	static readonly int ScreenHeight = Screen.PrimaryScreen.Bounds.Height - 52, ScreenWidth = Screen.PrimaryScreen.Bounds.Width;

	/// <summary>
	/// A new folder, and the same folder as the program writes it, with backslashes.
	/// </summary>
	static Tuple<string, string> Folder()
	{
		// Item2 replaces every forward slash, so the program is given the folder in the backslash
		// form it writes, while Item1 stays usable for File and Path calls here.
		string dir = RunningProgram.TempDir();
		return Tuple.Create(dir, dir.Replace('/', '\\'));
	}

	/// <summary>
	/// Every stored key is filled, so each test starts from known values and not from what an
	/// earlier test left; the optional parameters let a test change only the value it checks, e.g.
	/// zoom "50" for half size or requests "1" to turn on the question after a shot.
	/// </summary>
	static Dictionary<string, string> Settings(string folder, string name = "Shot", string format = "png", string zoom = "100", string count = "5", string delay = "5", string sound = "1", string requests = "0")
	{
		return new Dictionary<string, string> { { "Format", format }, { "Zoom", zoom }, { "ShotsCount", count }, { "Delay", delay }, { "FileName", name }, { "Folder", folder }, { "PlaySound", sound }, { "ShowRequests", requests } };
	}

	static string Today()
	{
		// Day, month and year joined by dots is the text the tests expect {Date} to expand to, in
		// folder and file names alike.
		return DateTime.Now.ToString("dd.MM.yyyy");
	}

	static Bitmap Load(string file)
	{
		// The Bitmap is copied from the decoded image, so it stays usable after the stream closes
		// and the file is not held open.
		using (Stream stream = File.OpenRead(file)) return new Bitmap(Image.FromStream(stream));
	}

	// The capture taken at the start is saved, zoomed, under the expanded name and folder.
	[Fact]
	public void WholeScreenSavesTheStartCaptureAndOffersToOpenIt()
	{
		var folder = Folder();
		string log = RunningProgram.OpenerLog();
		// The 80-pixel marker at 600,300 has its centre at 640,340; at 50% zoom that lands at
		// 320,170, the pixel checked below.
		using (new Marker(new Rectangle(600, 300, 80, 80), Pink))
		using (RunningProgram p = RunningProgram.Start(Settings(folder.Item2 + "\\{Date}\\a", "Shot{Date}", zoom: "50", requests: "1")))
		{
			// The handler blocks on the open-picture question, so it runs asynchronously on the UI
			// thread while Answer presses Yes and returns the box's caption and text.
			IAsyncResult click = p.Menu.BeginInvoke((Action)(() => p.Click("__main_btfs")));
			Assert.Equal("ScreenGrabber: Открыть скриншот?", RunningProgram.Answer(DialogResult.Yes));
			RunningProgram.Finish(p.Menu, click);
			Assert.True(p.Ended());
			// Both "{Date}\a" in the folder and "Shot{Date}" in the name expand to today, and the
			// first number is _0001, so the file is folder\date\a\Shotdate_0001.png.
			string file = Path.Combine(folder.Item1, Today(), "a", "Shot" + Today() + "_0001.png");
			// After Yes the saved path reaches the opener log followed by a newline; WaitFor polls
			// until the log is no longer empty.
			Assert.Equal(file + "\n", RunningProgram.WaitFor(() => File.ReadAllText(log) == "" ? null : File.ReadAllText(log)));
			using (Bitmap saved = Load(file))
			{
				Assert.Equal(new Size(ScreenWidth / 2, ScreenHeight / 2), saved.Size);
				Assert.Equal(Pink.ToArgb(), saved.GetPixel(320, 170).ToArgb());
			}
		}
	}

	/// <summary>
	/// Fails if any listed point is pure red; used to show that the guide and an earlier band are
	/// gone from the drawing bitmap.
	/// </summary>
	static void NoRed(Bitmap bmp, params Point[] points)
	{
		foreach (Point point in points) Assert.NotEqual(Color.Red.ToArgb(), bmp.GetPixel(point.X, point.Y).ToArgb());
	}

	// The red guide, the rubber band, OK and Cancel, and the live area saved at its size.
	[Fact]
	public void AreaSavesTheDraggedPartOfTheScreen()
	{
		var folder = Folder();
		using (new Marker(new Rectangle(100, 300, 300, 100), Pink))
		using (RunningProgram p = RunningProgram.Start(Settings(folder.Item2)))
		{
			Control ok = p.Control<Control>("__main_btok"), cancel = p.Control<Control>("__main_btcancel");
			// Entering area mode is expected to draw a red guide that passes through a quarter of
			// the screen's width and height.
			Point guide = new Point(ScreenWidth / 4, ScreenHeight / 4);
			p.Click("__main_btselarea");
			// Area mode hides the menu buttons, seen here as the whole-screen button no longer
			// being visible.
			Assert.False(p.Ui(() => p.Control<Control>("__main_btfs").Visible));
			Assert.Equal(Color.Red.ToArgb(), p.Ui(() => p.Menu.MyBitmap.GetPixel(guide.X, guide.Y).ToArgb()));

			// A drag up and left shows no OK.
			p.Mouse("OnMouseDown", 300, 400);
			p.Mouse("OnMouseMove", 200, 350);
			p.Mouse("OnMouseUp", 200, 350);
			Assert.False(p.Ui(() => ok.Visible || cancel.Visible));

			// A drag down and right draws the band over the clean capture; Cancel wipes it.
			p.Mouse("OnMouseDown", 50, 60);
			p.Mouse("OnMouseMove", 150, 160);
			// With the drag from 50,60 to 150,160 the band's corner is red while the guide and the
			// end of the earlier drag at 200,350 are not, so each band is drawn over a fresh copy
			// of the capture.
			Assert.Equal(Color.Red.ToArgb(), p.Ui(() => p.Menu.MyBitmap.GetPixel(150, 160).ToArgb()));
			p.Ui(() => { NoRed(p.Menu.MyBitmap, guide, new Point(200, 350)); return 0; });
			p.Mouse("OnMouseUp", 150, 160);
			Assert.True(p.Ui(() => ok.Visible && cancel.Visible));
			p.Click("__main_btcancel");
			Assert.True(p.Ui(() => p.Control<Control>("__main_btfs").Visible && !ok.Visible));
			// Cancel brings the menu buttons back, hides OK, and leaves the bitmap without the
			// band.
			p.Ui(() => { NoRed(p.Menu.MyBitmap, guide, new Point(150, 160)); return 0; });

			// Area mode again; the area crosses the marker, the place where OK is drawn and a menu button.
			p.Click("__main_btselarea");
			// A drag from 150,320 to 390,380 gives a 240 by 60 area, all inside the marker's
			// 100..400 by 300..400, so every saved pixel should be pink.
			p.Mouse("OnMouseDown", 150, 320);
			p.Mouse("OnMouseMove", 390, 380);
			p.Mouse("OnMouseUp", 390, 380);
			p.Click("__main_btok");
			Assert.True(p.Ended());
		}
		// The area is saved at its drag size, and the pink corners and centre show that neither OK
		// nor a menu button was drawn into the saved picture.
		using (Bitmap saved = Load(Path.Combine(folder.Item1, "Shot_0001.png")))
		{
			Assert.Equal(new Size(240, 60), saved.Size);
			foreach (Point point in new[] { new Point(0, 0), new Point(120, 30), new Point(239, 59) })
				Assert.Equal(Pink.ToArgb(), saved.GetPixel(point.X, point.Y).ToArgb());
		}
	}

	static string[] Files(string dir)
	{
		// Bare names, sorted, so the asserted order does not depend on the directory listing.
		return Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f).ToArray();
	}

	/// <summary>
	/// Box(60) is called before the time is read, so took spans from the click to its return; the
	/// menu is hidden while the shots are taken, the done message is answered OK and returned for
	/// the caller to check.
	/// </summary>
	static string Auto(Dictionary<string, string> settings, out TimeSpan took)
	{
		using (RunningProgram p = RunningProgram.Start(settings))
		{
			DateTime start = DateTime.Now;
			IAsyncResult click = p.Menu.BeginInvoke((Action)(() => p.Click("__main_btmultifs")));
			RunningProgram.Box(60);
			took = DateTime.Now - start;
			Assert.False(p.Ui(() => p.Menu.Visible));
			string message = RunningProgram.Answer(DialogResult.OK);
			RunningProgram.Finish(p.Menu, click);
			Assert.True(p.Ended());
			return message;
		}
	}

	// Each of the three modes, each run into the next numbered subfolder.
	[Fact]
	public void AutoTakesItsShotsIntoTheNextNumberedFolder()
	{
		var folder = Folder();
		TimeSpan took;
		using (new Marker(new Rectangle(0, 0, 200, 200), Pink))
		{
			// Three shots with no delay go into subfolder 0001 as _0001 to _0003, each the full
			// capture size and showing the marker at 100,100.
			Assert.Equal("ScreenGrabber: Выполнено!\r\nСоздано 3 снимков экрана", Auto(Settings(folder.Item2, count: "3", delay: "0"), out took));
			Assert.Equal(new[] { "Shot_0001.png", "Shot_0002.png", "Shot_0003.png" }, Files(Path.Combine(folder.Item1, "0001")));
			using (Bitmap shot = Load(Path.Combine(folder.Item1, "0001", "Shot_0003.png")))
			{
				Assert.Equal(new Size(ScreenWidth, ScreenHeight), shot.Size);
				Assert.Equal(Pink.ToArgb(), shot.GetPixel(100, 100).ToArgb());
			}

			// With a count of 0 the number of shots is not fixed here, so the message is checked
			// against however many files subfolder 0002 holds, and the run must take between 1 and
			// 10 seconds.
			string message = Auto(Settings(folder.Item2, count: "0", delay: "1", sound: "0"), out took);
			string[] timed = Files(Path.Combine(folder.Item1, "0002"));
			Assert.NotEmpty(timed);
			Assert.Equal("ScreenGrabber: Выполнено!\r\nСоздано " + timed.Length + " снимков экрана", message);
			Assert.InRange(took.TotalSeconds, 1, 10);

			Assert.Equal("ScreenGrabber: Выполнено!\r\nСоздано 2 снимков экрана", Auto(Settings(folder.Item2, count: "2", delay: "1"), out took));
			Assert.Equal(2, Files(Path.Combine(folder.Item1, "0003")).Length);
			// Two shots with a one-second delay take at least two seconds, so the delay is waited
			// once per shot.
			Assert.InRange(took.TotalSeconds, 2, 10);
		}
		// Each run took the next free number, and no other folder was made.
		Assert.Equal(new[] { "0001", "0002", "0003" }, Directory.GetDirectories(folder.Item1).Select(Path.GetFileName).OrderBy(d => d));
	}

	/// <summary>
	/// Settings leaves requests at "0", so the program saves and ends without a box to answer.
	/// </summary>
	static void WholeScreen(Dictionary<string, string> settings)
	{
		using (RunningProgram p = RunningProgram.Start(settings))
		{
			p.Click("__main_btfs");
			Assert.True(p.Ended());
		}
	}

	[Fact]
	public void NamesCountOnFromTheTakenOnesAndLoseBadCharacters()
	{
		var folder = Folder();
		// Two empty files already hold the base name, so the next capture is _0003: numbering
		// continues from the files on disk.
		File.WriteAllText(Path.Combine(folder.Item1, "Shot_0001.png"), "");
		File.WriteAllText(Path.Combine(folder.Item1, "Shot_0002.png"), "");
		WholeScreen(Settings(folder.Item2));
		Assert.Equal("Shot_0003.png", Files(folder.Item1).Last());
		// Backslash, slash and colon in a name each become an underscore, giving a_b_c_d_0001.png;
		// {Time} expands to hours, minutes and seconds joined by hyphens.
		WholeScreen(Settings(folder.Item2, "a\\b/c:d"));
		WholeScreen(Settings(folder.Item2, "t{Time}"));
		string[] files = Files(folder.Item1);
		Assert.Contains("a_b_c_d_0001.png", files);
		Assert.Single(files, f => Regex.IsMatch(f, @"^t\d\d-\d\d-\d\d_0001\.png$"));
	}

	[Fact]
	public void EachFormatIsSavedUnderItsName()
	{
		var folder = Folder();
		// Each key is both the format setting and the file extension, and the saved RawFormat must
		// match it, so a jpeg setting writes JPEG data and not PNG under another name.
		var formats = new Dictionary<string, ImageFormat> { { "bmp", ImageFormat.Bmp }, { "gif", ImageFormat.Gif }, { "jpeg", ImageFormat.Jpeg }, { "png", ImageFormat.Png } };
		foreach (var format in formats)
		{
			// Every format writes Shot_0001, so the numbering counts only files with the same
			// extension.
			WholeScreen(Settings(folder.Item2, format: format.Key));
			using (Stream stream = File.OpenRead(Path.Combine(folder.Item1, "Shot_0001." + format.Key)))
			using (Image saved = Image.FromStream(stream))
				Assert.Equal(format.Value.Guid, saved.RawFormat.Guid);
		}
	}

	// A folder that cannot be made, and a picture that cannot be saved, end with a message.
	[Fact]
	public void FailedFolderOrSaveEndsWithAMessage()
	{
		var folder = Folder();
		// A plain file named file stands where the folder setting needs a directory, so making
		// file\sub fails.
		File.WriteAllText(Path.Combine(folder.Item1, "file"), "");
		using (RunningProgram p = RunningProgram.Start(Settings(folder.Item2 + "\\file\\sub")))
		{
			// Post sends the handler without waiting, leaving the test to answer three boxes in
			// order: the error prompt, answered Yes to go on, the folder message, then the general
			// failure message naming the error.
			p.Post("__main_btfs_click");
			Assert.StartsWith("Basic4ppc: An error occurred on sub _main_forcedirs.", RunningProgram.Answer(DialogResult.Yes));
			Assert.Equal("ScreenGrabber: Не удалось создать указанную папку!", RunningProgram.Answer(DialogResult.OK));
			Assert.Equal("ScreenGrabber: Упс, ошибочка вышла! (Path_5 Error)", RunningProgram.Answer(DialogResult.OK));
			Assert.True(p.Ended());
		}
		// A zoom of 0 makes the picture empty, and saving it fails.
		using (RunningProgram p = RunningProgram.Start(Settings(folder.Item2, zoom: "0")))
		{
			p.Post("__main_btfs_click");
			// Here only the general failure message is shown, with no error name.
			Assert.Equal("ScreenGrabber: Упс, ошибочка вышла!", RunningProgram.Answer(DialogResult.OK));
			Assert.True(p.Ended());
		}
		// Neither failing run left anything behind besides the blocking file.
		Assert.Equal(new[] { "file" }, Files(folder.Item1));
	}
}
