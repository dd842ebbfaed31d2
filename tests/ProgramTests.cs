/*
 * Starts the whole program and checks its first-run defaults, menu, error prompts, helper subs,
 * layout and skin. RunningProgram.Start with no arguments is a first run that writes the defaults;
 * tests that need other stored values first run it once that way, then start again with a
 * dictionary of overrides and false as the second argument. Button captions are read with Text,
 * controls are found by name with Control, and anything that must run on the UI thread goes
 * through Ui.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

public class ProgramTests
{
	// A first run writes the defaults, captures the screen and shows the menu over it.
	[Fact]
	public void StartWritesTheDefaultsAndShowsTheMenuOverTheCapture()
	{
		// The 80-pixel marker at 600,300 has its centre at 640,340, which the menu's own bitmap
		// must show, so the menu is drawn over the capture taken at start.
		using (new Marker(new Rectangle(600, 300, 80, 80), Color.FromArgb(200, 40, 90)))
		using (RunningProgram p = RunningProgram.Start())
		{
			Assert.Equal("false", b4p.cPPC);
			Assert.Equal("jpeg", RunningProgram.Setting("Format"));
			Assert.Equal("100", RunningProgram.Setting("Zoom"));
			Assert.Equal("5", RunningProgram.Setting("ShotsCount"));
			Assert.Equal("5", RunningProgram.Setting("Delay"));
			Assert.Equal("ScreenShot", RunningProgram.Setting("FileName"));
			Assert.Equal(RunningProgram.ProgramDir + "\\Screenshots", RunningProgram.Setting("Folder"));
			Assert.Equal("1", RunningProgram.Setting("PlaySound"));
			Assert.Equal("1", RunningProgram.Setting("ShowRequests"));

			// The captions come from the settings: the format in capitals with the zoom and a
			// percent sign, and the shot count with the delay.
			Assert.Equal("Настройки: JPEG, 100%", p.Text("__main_btoptionsmonitor"));
			Assert.Equal("Авто: 5 шт / 5 сек", p.Text("__main_btmultifs"));
			Assert.Equal("ScreenGrabber", p.Text("__main_btcaption"));
			Assert.Same(p.Menu, p.Program.mainForm);
			Assert.Equal(Screen.PrimaryScreen.Bounds, p.Ui(() => p.Menu.Bounds));
			Assert.Equal(FormBorderStyle.None, p.Ui(() => p.Menu.FormBorderStyle));
			Assert.True(p.Ui(() => p.Menu.TopMost));
			Assert.Equal(Color.FromArgb(200, 40, 90).ToArgb(), p.Ui(() => p.Menu.MyBitmap.GetPixel(640, 340).ToArgb()));
		}
	}

	[Fact]
	public void CaptionButtonShowsTheVersion()
	{
		using (RunningProgram p = RunningProgram.Start())
		{
			IAsyncResult click = p.Menu.BeginInvoke((Action)(() => p.Click("__main_btcaption")));
			Assert.Equal("О программе: ScreenGrabber v1.3b\r\nCoding by Dallerio\r\n(c)2010", RunningProgram.Answer(DialogResult.OK));
			RunningProgram.Finish(p.Menu, click);
		}
	}

	// The Exit button ends the message loop, and with it the program.
	[Fact]
	public void ExitEndsTheProgram()
	{
		using (RunningProgram p = RunningProgram.Start())
		{
			p.Click("__main_btexit");
			Assert.True(p.Ended());
			// After exit the quit flag is set and the control table is empty.
			Assert.True(p.Program.quitFlag);
			Assert.Empty(p.Program.htControls);
		}
	}

	// A failing sub asks whether to go on; Yes keeps the program, No ends it.
	[Fact]
	public void FailingSubAsksToContinueOrQuit()
	{
		// A stored delay above the box's maximum makes the settings sub fail.
		using (RunningProgram.Start()) { }
		// The empty run above writes the defaults, so this start only overwrites the delay.
		using (RunningProgram p = RunningProgram.Start(new Dictionary<string, string> { { "Delay", "999" } }, false))
		{
			p.Post("__main_btoptionsmonitor_click");
			Assert.StartsWith("Basic4ppc: An error occurred on sub _main_showsettings.", RunningProgram.Answer(DialogResult.Yes));
			// After Yes the program keeps running, and the auto caption still shows the stored
			// 999.
			Assert.False(p.Ended(1));
			Assert.Equal("Авто: 5 шт / 999 сек", p.Text("__main_btmultifs"));
			p.Post("__main_btoptionsmonitor_click");
			// The same failure answered No ends the program.
			RunningProgram.Answer(DialogResult.No);
			Assert.True(p.Ended());
		}
	}

	[Fact]
	public void TrimAndSlashesTakeEmptyStringsAndEdges()
	{
		using (RunningProgram p = RunningProgram.Start())
		{
			// Trim removes spaces only: an all-space or empty string gives empty, spaces go from
			// both ends, and a leading tab stays.
			Assert.Equal("", p.Run("__main_trim", "   "));
			Assert.Equal("", p.Run("__main_trim", ""));
			Assert.Equal("a b", p.Run("__main_trim", "  a b  "));
			Assert.Equal("\ta", p.Run("__main_trim", "\ta "));
			// addslash appends a backslash only when there is none, even to an empty string;
			// delslash removes a trailing backslash and leaves other strings, empty included, as
			// they are.
			Assert.Equal("\\", p.Run("__main_addslash", ""));
			Assert.Equal("A\\B\\", p.Run("__main_addslash", "A\\B"));
			Assert.Equal("A\\B\\", p.Run("__main_addslash", "A\\B\\"));
			Assert.Equal("", p.Run("__main_delslash", ""));
			Assert.Equal("A\\B", p.Run("__main_delslash", "A\\B\\"));
			Assert.Equal("A\\B", p.Run("__main_delslash", "A\\B"));
		}
	}

	// The Xvfb screen is 768 high, so __main_changetovga doubles every control of both forms.
	[Fact]
	public void ControlsAreDoubledOnATallScreen()
	{
		using (RunningProgram p = RunningProgram.Start())
		{
			Control caption = p.Control<Control>("__main_btcaption");
			// Each doubled control is checked at its bounds; the exit button's top is the screen
			// height less 52 and its own 70, so its bottom sits 52 pixels above the screen's edge.
			Assert.Equal(new Rectangle(20, 40, 440, 70), p.Ui(() => caption.Bounds));
			Assert.Equal(13f, p.Ui(() => caption.Font.Size));
			Control exit = p.Control<Control>("__main_btexit");
			Assert.Equal(new Rectangle(20, Screen.PrimaryScreen.Bounds.Height - 52 - 70, 440, 70), p.Ui(() => exit.Bounds));
			Assert.Equal(new Point(312, 184), p.Ui(() => p.Control<Control>("__main_nudcount").Location));
			Assert.Equal(new Rectangle(14, 76, 210, 40), p.Ui(() => p.Control<Control>("__main_lbzoom").Bounds));
			Assert.Equal(new Point(312, 72), p.Ui(() => p.Control<Control>("__main_cbzoom").Location));
			Assert.Equal(150, p.Ui(() => p.Control<Control>("__main_cbzoom").Width));
			Assert.Equal(Screen.PrimaryScreen.Bounds.Size, p.Ui(() => p.Control<Form>("__main_fmsettings").Size));
		}
	}

	[Fact]
	public void SettingsAreReadBackAfterARestart()
	{
		using (RunningProgram.Start()) { }
		RunningProgram p = RunningProgram.Start(new Dictionary<string, string> { { "Format", "png" }, { "ShotsCount", "0" }, { "PlaySound", "yes" }, { "ShowRequests", "0" } }, false);
		using (p)
		{
			Assert.Equal("Настройки: PNG, 100%", p.Text("__main_btoptionsmonitor"));
			Assert.Equal("Авто: 0 шт / 5 сек", p.Text("__main_btmultifs"));
			// Only "0" turns a flag off; the flags are written back as "0" or "1".
			Assert.Equal("1", RunningProgram.Setting("PlaySound"));
			Assert.Equal("0", RunningProgram.Setting("ShowRequests"));
		}
	}

	// A Skin folder beside the program gives the buttons their images and text colour.
	[Fact]
	public void SkinFolderDressesTheButtons()
	{
		// The finally block deletes the Skin folder, so later tests start with the plain buttons.
		string skin = Path.Combine(RunningProgram.Dir, "Skin");
		Directory.CreateDirectory(skin);
		try
		{
			using (Bitmap button = new Bitmap(4, 2))
			{
				button.SetPixel(0, 0, Color.Violet);
				button.Save(Path.Combine(skin, "button.png"));
				button.Save(Path.Combine(skin, "caption.png"));
			}
			// The three lines give the red, green and blue of the text colour.
			File.WriteAllText(Path.Combine(skin, "FontColor.txt"), "255\r\n128\r\n0\r\n");
			using (RunningProgram p = RunningProgram.Start())
			{
				CEnhancedImageButton exit = p.Control<CEnhancedImageButton>("__main_btexit");
				// Skinned buttons take the skin image at its own size and become transparent, and
				// the caption button shows its image with no text.
				Assert.Equal(new Size(4, 2), p.Ui(() => exit.MyBitmap.Size));
				Assert.True(exit.Transparent);
				Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), p.Ui(() => exit.ForeColor.ToArgb()));
				Assert.NotNull(p.Ui(() => p.Control<CEnhancedImageButton>("__main_btcaption").MyBitmap));
				Assert.Equal("", p.Text("__main_btcaption"));
			}
		}
		finally
		{
			Directory.Delete(skin, true);
		}
	}
}
