/*
 * Opens the settings form from the menu, sets its controls, closes it, and checks what the program
 * stored. Open presses the settings button and returns the visible form; Close posts the form's
 * Close on its own thread and returns that call, so a test can answer a box raised while the form
 * closes; Closed then collects the call and checks that the form is hidden. Saved reads the stored
 * values in the order of Names, so two moments can be compared whole.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// The same order as the expected arrays below.
	/// </summary>
	static readonly string[] Names = { "Format", "Zoom", "ShotsCount", "Delay", "FileName", "Folder", "PlaySound", "ShowRequests" };

	static string[] Saved()
	{
		return Names.Select(RunningProgram.Setting).ToArray();
	}

	static CEnhancedForm Open(RunningProgram p)
	{
		p.Click("__main_btoptionsmonitor");
		CEnhancedForm settings = p.Control<CEnhancedForm>("__main_fmsettings");
		Assert.True(p.Ui(() => settings.Visible));
		return settings;
	}

	static IAsyncResult Close(RunningProgram p)
	{
		CEnhancedForm settings = p.Control<CEnhancedForm>("__main_fmsettings");
		// BeginInvoke keeps the test thread free when the close handler shows a check message.
		return settings.BeginInvoke((Action)settings.Close);
	}

	static void Closed(RunningProgram p, IAsyncResult close)
	{
		RunningProgram.Finish(p.Control<Form>("__main_fmsettings"), close);
		// The form ends hidden, and Open can show it again later.
		Assert.False(p.Ui(() => p.Control<Form>("__main_fmsettings").Visible));
	}

	// The form opens with the settings, saves the new ones on closing, and opens again with them.
	[Fact]
	public void SettingsFormShowsChecksAndSavesTheSettings()
	{
		// The folder is given with backslashes, the form the program stores folders in.
		string folder = Path.Combine(Path.GetTempPath(), "shots").Replace('/', '\\');
		using (RunningProgram p = RunningProgram.Start())
		{
			Open(p);
			var format = p.Control<ComboBox>("__main_cbformat");
			var zoom = p.Control<ComboBox>("__main_cbzoom");
			var count = p.Control<NumericUpDown>("__main_nudcount");
			var delay = p.Control<NumericUpDown>("__main_nuddelay");
			var name = p.Control<TextBox>("__main_tbname");
			var path = p.Control<TextBox>("__main_tbpath");
			var sound = p.Control<CheckBox>("__main_chbsound");
			var requests = p.Control<CheckBox>("__main_chbquest");
			// The form opens with the first-run defaults; count and delay are decimals because
			// they come from NumericUpDown.Value.
			Assert.Equal(new object[] { "JPEG", "100", 5m, 5m, "ScreenShot", RunningProgram.ProgramDir + "\\Screenshots", true, true },
				p.Ui(() => new object[] { format.Text, zoom.Text, count.Value, delay.Value, name.Text, path.Text, sound.Checked, requests.Checked }));
			p.Ui(() =>
			{
				// Format index 3 is stored as png and zoom index 0 as 50, as the saved values
				// show.
				format.SelectedIndex = 3;
				zoom.SelectedIndex = 0;
				count.Value = 3;
				delay.Value = 0;
				// Spaces around the name and folder are trimmed before saving, and the two check
				// boxes are stored as "0" and "1".
				name.Text = "  Shot {Date} ";
				path.Text = " " + folder;
				sound.Checked = false;
				return requests.Checked = true;
			});
			Closed(p, Close(p));
			Assert.Equal(new[] { "png", "50", "3", "0", "Shot {Date}", folder, "0", "1" }, Saved());
			Assert.Equal("Настройки: PNG, 50%", p.Text("__main_btoptionsmonitor"));
			Assert.Equal("Авто: 3 шт / 0 сек", p.Text("__main_btmultifs"));

			// Changes made while the form is hidden are replaced by the stored values when it
			// opens again.
			p.Ui(() => { name.Text = "other"; return sound.Checked = true; });
			Open(p);
			Assert.Equal(new object[] { "PNG", "50", 3m, 0m, "Shot {Date}", folder, false, true },
				p.Ui(() => new object[] { format.Text, zoom.Text, count.Value, delay.Value, name.Text, path.Text, sound.Checked, requests.Checked }));
			Closed(p, Close(p));
		}
	}

	[Fact]
	public void EachFailedCheckShowsItsMessageAndSavesNothing()
	{
		// Each case is name, folder, count, delay and the message expected on closing: count and
		// delay both 0, an empty or all-space name or folder, then each bad character.
		var cases = new List<Tuple<string, string, string, decimal, string>>
		{
			Tuple.Create("ScreenShot", "shots", "0", 0m, "Заданные количество снимков и задержка равны 0!"),
			Tuple.Create("", "shots", "5", 5m, "Проверьте поле 'Имя файла'!"),
			Tuple.Create("   ", "shots", "5", 5m, "Проверьте поле 'Имя файла'!"),
			Tuple.Create("ScreenShot", "", "5", 5m, "Проверьте поле 'Папка'!"),
			Tuple.Create("ScreenShot", "  ", "5", 5m, "Проверьте поле 'Папка'!"),
		};
		foreach (char c in "*?<>|\"") cases.Add(Tuple.Create("a" + c, "shots", "5", 5m, "Имя файла содержит недопустимые символы!"));
		foreach (char c in "/*?<>|\"") cases.Add(Tuple.Create("ScreenShot", "a" + c, "5", 5m, "Путь содержит недопустимые символы!"));
		using (RunningProgram p = RunningProgram.Start())
		{
			// Every failed check must leave all stored values as they were.
			string[] before = Saved();
			foreach (var c in cases)
			{
				Open(p);
				p.Ui(() =>
				{
					p.Control<TextBox>("__main_tbname").Text = c.Item1;
					p.Control<TextBox>("__main_tbpath").Text = c.Item2;
					p.Control<NumericUpDown>("__main_nudcount").Value = decimal.Parse(c.Item3);
					return p.Control<NumericUpDown>("__main_nuddelay").Value = c.Item4;
				});
				IAsyncResult close = Close(p);
				// The check message appears while closing; after OK the form still ends hidden.
				Assert.Equal("ScreenGrabber: " + c.Item5, RunningProgram.Answer(DialogResult.OK));
				Closed(p, close);
				Assert.Equal(before, Saved());
			}
			// Slash, backslash and colon pass in a name, backslash and colon in a folder; a count of 0
			// with a delay is good.
			Open(p);
			p.Ui(() =>
			{
				p.Control<TextBox>("__main_tbname").Text = "a\\b/c:d";
				p.Control<TextBox>("__main_tbpath").Text = "x:\\y";
				return p.Control<NumericUpDown>("__main_nudcount").Value = 0;
			});
			Closed(p, Close(p));
			// Only the three changed values are checked against what was stored.
			Assert.Equal(new[] { "a\\b/c:d", "x:\\y", "0" }, new[] { "FileName", "Folder", "ShotsCount" }.Select(RunningProgram.Setting));
		}
	}

	// The stored format is found in any letter case of the list; the zoom only as it is written.
	[Fact]
	public void SettingsFormSelectsTheStoredFormatAndZoom()
	{
		using (RunningProgram.Start()) { }
		using (RunningProgram p = RunningProgram.Start(new Dictionary<string, string> { { "Format", "gif" }, { "Zoom", "150" } }, false))
		{
			Open(p);
			// Stored "gif" picks the "GIF" entry, and "150" matches its zoom entry as written.
			Assert.Equal("GIF", p.Text("__main_cbformat"));
			Assert.Equal("150", p.Text("__main_cbzoom"));
			Closed(p, Close(p));
		}
		using (RunningProgram p = RunningProgram.Start(new Dictionary<string, string> { { "Format", "GIF" }, { "Zoom", "75" } }, false))
		{
			Open(p);
			// Stored "GIF" in capitals finds no format entry, so the entries are lowered before
			// the comparison with the stored text, and 75 matches no zoom entry.
			Assert.Equal(-1, p.Control<ComboBox>("__main_cbformat").SelectedIndex);
			Assert.Equal(-1, p.Control<ComboBox>("__main_cbzoom").SelectedIndex);
			// With nothing selected the settings cannot be taken, and that error asks to go on.
			IAsyncResult close = Close(p);
			Assert.StartsWith("Basic4ppc: An error occurred on sub _main_fmsettings_close.", RunningProgram.Answer(DialogResult.Yes));
			Closed(p, close);
		}
	}

	// {Date} and {Time} go in at the caret of the box that had the focus last, once.
	[Fact]
	public void PatternButtonsInsertAtTheCaretOfTheLastFocusedBox()
	{
		using (RunningProgram p = RunningProgram.Start())
		{
			Open(p);
			TextBox name = p.Control<TextBox>("__main_tbname"), path = p.Control<TextBox>("__main_tbpath");
			p.Ui(() => { path.Text = "shots"; name.Focus(); return name.SelectionStart = 2; });
			p.Click("__main_btdate");
			Assert.Equal("Sc{Date}reenShot", p.Text("__main_tbname"));
			// The inserted text is selected: start 2 and length 6, the length of {Date}.
			Assert.Equal(new[] { 2, 6 }, p.Ui(() => new[] { name.SelectionStart, name.SelectionLength }));
			p.Ui(() => name.SelectionStart = 0);
			p.Click("__main_btdate");
			// Pressing Date again, with the caret moved to 0, leaves the name as it was.
			Assert.Equal("Sc{Date}reenShot", p.Text("__main_tbname"));

			p.Ui(() => { path.Focus(); return path.SelectionStart = 5; });
			p.Click("__main_bttime");
			p.Click("__main_btdate");
			// Once the folder box has the focus, Time and then Date both go into it, Date at the
			// caret in front of the inserted {Time}, and the name box is left alone.
			Assert.Equal("shots{Date}{Time}", p.Text("__main_tbpath"));
			Assert.Equal("Sc{Date}reenShot", p.Text("__main_tbname"));
			Closed(p, Close(p));
		}
	}

	// The folder picked in the dialog lands in the folder box; Cancel leaves the box alone.
	[Fact]
	public void FolderChooserFillsTheFolderBox()
	{
		using (RunningProgram p = RunningProgram.Start())
		{
			Open(p);
			TextBox path = p.Control<TextBox>("__main_tbpath");
			foreach (string button in new[] { "cancelButton", "okButton" })
			{
				// The folder dialog is modal, so it is opened through BeginInvoke; WaitFor finds
				// the visible form owned by another thread that holds a TreeView.
				IAsyncResult click = p.Menu.BeginInvoke((Action)(() => p.Click("__main_btpathchoose")));
				Form dialog = RunningProgram.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.InvokeRequired && Find(f, c => c is TreeView) != null));
				TreeView tree = (TreeView)Find(dialog, c => c is TreeView);
				dialog.Invoke((Action)(() =>
				{
					// The Personal node under the first root is selected, then OK or Cancel is
					// pressed according to the loop's button.
					tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
					((Button)Find(dialog, c => c is Button && c.Text == (button == "okButton" ? "OK" : "Cancel"))).PerformClick();
				}));
				RunningProgram.Finish(p.Menu, click);
				// OK puts the Personal folder, with backslashes, in the box; Cancel leaves the
				// default folder there.
				Assert.Equal(button == "okButton" ? Environment.GetFolderPath(Environment.SpecialFolder.Personal).Replace('/', '\\') : RunningProgram.ProgramDir + "\\Screenshots", p.Text("__main_tbpath"));
			}
			Closed(p, Close(p));
		}
	}

	/// <summary>
	/// Depth first, returning the first control at any depth that matches, or null when none does.
	/// </summary>
	static Control Find(Control parent, Func<Control, bool> match)
	{
		foreach (Control c in parent.Controls)
		{
			Control found = match(c) ? c : Find(c, match);
			if (found != null) return found;
		}
		return null;
	}

	// The help button opens Readme.txt beside the program with the desktop's opener.
	[Fact]
	public void HelpOpensTheReadmeBesideTheProgram()
	{
		Assert.True(File.Exists(Path.Combine(RunningProgram.Dir, "Readme.txt")));
		string log = RunningProgram.OpenerLog();
		using (RunningProgram p = RunningProgram.Start())
		{
			Open(p);
			p.Click("__main_bthelp");
			// The opener log receives the readme's path followed by a newline.
			Assert.Equal(Path.Combine(RunningProgram.Dir, "Readme.txt") + "\n", RunningProgram.WaitFor(() => File.ReadAllText(log) == "" ? null : File.ReadAllText(log)));
			Closed(p, Close(p));
		}
	}

	// The hardware keys panel exists only on the device; on the desktop the button does nothing.
	[Fact]
	public void HardKeysDoNothingOnTheDesktop()
	{
		string log = RunningProgram.OpenerLog();
		using (RunningProgram p = RunningProgram.Start())
		{
			Open(p);
			p.Click("__main_bthardkeys");
			// A fixed one-second wait gives the button time to act before the checks that neither
			// the opener nor a message box was used.
			System.Threading.Thread.Sleep(1000);
			Assert.Equal("", File.ReadAllText(log));
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.GetType().Name == "MessageBoxForm");
			Closed(p, Close(p));
		}
	}
}
