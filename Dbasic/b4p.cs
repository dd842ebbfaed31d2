/*
 * Runs a full-screen screen-capture program built on Windows Forms. The constructor builds every
 * form and control, registers each handler by name in htSubs and sets default values; app_start
 * then sizes the capture area, applies an optional skin, loads settings from the registry,
 * captures the screen into __main_be and paints it as fmScreen's background. Buttons on that form
 * lead to a settings dialog, a single full-screen save, a drag-selected area save or a timed
 * series of shots in a numbered subfolder, and the save actions close the program when they
 * finish. All user state lives in string fields parsed on use, with an empty string read as zero.
 * Errors in a handler go to ShowError, while savescreenshot, loadsettings and savesettings
 * re-enter themselves once through their err_ flags and localVars and return quietly.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Text;
using Dbasic.EnhancedControls;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using System.Globalization;
namespace Dbasic {
/// <summary>
/// Holds every form, control and setting as instance fields, so handlers looked up in htSubs share
/// state only through this one object.
/// </summary>
public class b4p {
public const double fixX = 1d;
public const double fixY = 1d;
/// <summary>
/// Helper objects created in app_start and stored in htControls under their field names; __main_be
/// holds the captured bitmap and __main_rect the capture region, both sized from var__main_fw and
/// var__main_fh.
/// </summary>
private bDeviceInfo.Class_bDeviceInfo __main_dinfo;
private ImageLibEx.BitmapEx __main_be;
private ImageLibEx.RectangleEx __main_rect;
private FormLib.FormLib __main_flib;
/// <summary>
/// __main_de and __main_pe are created by capturearea and draw the selection rectangle onto
/// fmScreen's bitmap; they stay null until that button is pressed, and mousemove returns early
/// while var__main_area is false, so it never reaches them before then.
/// </summary>
private ImageLibEx.DrawerEx __main_de;
private ImageLibEx.PenEx __main_pe;
/// <summary>
/// __main_reg is created by loadsettings and reused by savesettings, which calls RootKey on it
/// without creating it, so loadsettings must run first.
/// </summary>
private Registry.Registry __main_reg;
private dzHW.dzHW __main_dzhw;
/// <summary>
/// The whole program runs inside the constructor, including Application.Run, so Main returns once
/// the constructor does.
/// </summary>
private static void Main(string[] args) {
new b4p(args);
}
/// <summary>
/// Attaches the handler named subName to an event of the object stored in htControls under name:
/// objects implementing IEnhancedControl attach it themselves, any other object goes through
/// CEnhancedObject together with its name.
/// </summary>
private void AddRuntimeEvent(String name, String eventName, String subName) {
if(htControls[name] is IEnhancedControl) {
((IEnhancedControl)htControls[name]).AddRunTimeEvent(eventName, subName);
} else {
CEnhancedObject.AddRunTimeEvent(htControls[name], name, eventName, subName);
}
}
/// <summary>
/// Treats an empty string and "0" as equal in either order, because numeric state is kept as
/// strings and an unset value is "". Example: CompareEqual("", "0") and CompareEqual("0", "") are
/// both true, while CompareEqual("00", "0") is false, since everything else is plain ordinal string
/// equality.
/// </summary>
public bool CompareEqual(string lSide, string rSide) {
if ((lSide == "" && rSide == "0") || (lSide == "0" && rSide == "")) {
return true;
}
return lSide == rSide;
}
/// <summary>
/// One-sided form used throughout this file: only an empty left side matches a right side of "0".
/// So LCompareEqual(var__main_delay, "0") is true for "" or "0", while LCompareEqual("0", "") is
/// false; with any other right side it is plain equality, which is how callers test for "" after
/// createpath or for "false".
/// </summary>
public bool LCompareEqual(string lSide, string rSide) {
if (lSide == "" && rSide == "0") {
return true;
}
return lSide == rSide;
}
/// <summary>
/// Mirror of LCompareEqual: only a left side of "0" matches an empty right side.
/// </summary>
public bool RCompareEqual(string lSide, string rSide) {
if (lSide == "0" && rSide == "") {
return true;
}
return lSide == rSide;
}
/// <summary>
/// Reports an exception from the named handler and returns true when the program is quitting.
/// Timers are switched off while the dialog is open so their handlers cannot fire meanwhile; on No,
/// quitFlag is set and mainForm closed, and on Yes only the timers this call stopped are re-enabled
/// and false is returned.
/// </summary>
public bool ShowError(Exception ex, string subName) {
// Resets any wait cursor left by the failed handler before the dialog appears.
Cursor.Current = Cursors.Default;
// Once quitting has begun, further errors are swallowed without a dialog, so a run of failures
// during shutdown asks the user only once.
if (quitFlag) {
return true;
}
// Only timers that were running are recorded, so timers that were already off stay off after the
// user chooses Yes.
ArrayList stoppedTimers = new ArrayList();
foreach (DictionaryEntry entry in htControls) {
object control = entry.Value;
if (control is System.Windows.Forms.Timer && ((System.Windows.Forms.Timer)control).Enabled) {
((System.Windows.Forms.Timer)control).Enabled = false;
stoppedTimers.Add(control);
}
}
// The first button is the default, so pressing Enter in the dialog continues the program.
if (MessageBox.Show("An error occurred on sub " + subName + ".\r\n\r\n" + ex.Message + "\r\nContinue?", "Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1) == DialogResult.No) {
quitFlag = true;
if (mainForm != null) {
mainForm.Close();
}
return true;
}
foreach (System.Windows.Forms.Timer timer in stoppedTimers) {
timer.Enabled = true;
}
return false;
}
/// <summary>
/// Shuts down when there is no main form to close: marks quitting, drops the shown form and the
/// object-name map, closes each open stream, closes every form other than mainForm, stops timers
/// and disposes every IDisposable entry before clearing htControls. The handlers in this file call
/// it when mainForm is null.
/// </summary>
public void CloseProgram() {
quitFlag = true;
shownForm = null;
if (CEnhancedObject.htObjectNames != null) {
CEnhancedObject.htObjectNames.Clear();
}
// Streams are closed before controls are disposed, and htStreams is emptied so a later call finds
// nothing left to close.
foreach (DictionaryEntry stream in htStreams) {
((IStream)stream.Value).Close();
}
htStreams.Clear();
foreach (DictionaryEntry entry in htControls) {
object control = entry.Value;
if (control is CEnhancedForm && control != mainForm) {
((CEnhancedForm)control).Close();
} else if (control is System.Windows.Forms.Timer) {
((System.Windows.Forms.Timer)control).Enabled = false;
}
// Dispose errors are ignored so one failing control does not stop the rest from being released.
try {
if (control != null && control is IDisposable) {
((IDisposable)control).Dispose();
}
} catch {
}
}
htControls.Clear();
// A forced collection after the tables are cleared lets the removed objects be collected right
// away instead of at the next automatic collection.
GC.Collect();
Cursor.Current = Cursors.Default;
}
/// <summary>
/// Builds the program in a fixed order: runtime helpers and formats, the program folder and
/// platform flag, per-thread data slots, then initialize (handlers and controls), _globals
/// (defaults), app_start (skin, settings, first capture) and finally the message loop. Any
/// exception escaping these steps shows a single load error and the constructor returns.
/// </summary>
public b4p(String[] args ) {
try {
CEnhancedObject = new CEnhancedObject(this);
this.Other = new Other(this);
dateFormat = "MM/dd/yyyy";
timeFormat = "HH:mm";
// tdRunning records the UI thread; the values stored next with Thread.SetData are per-thread, so
// only code running on this same thread can read them.
tdRunning = Thread.CurrentThread;
b4pdir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
cPPC = "true";
// The code base starts with "file:" and a separator ("file:\" on Windows, "file:/" under Mono). "file:"
// is removed, and on Windows the separator too, to leave a plain path. Under Mono the path is then
// written with backslashes, as every path of the program is (MONO_IOMAP maps them). The platform is
// marked as desktop only when that prefix is found on a non-CE system.
if (b4pdir.StartsWith("file:" + Path.DirectorySeparatorChar)) {
b4pdir = b4pdir.Remove(0, Path.DirectorySeparatorChar == '\\' ? 6 : 5).Replace(Path.DirectorySeparatorChar, '\\');
if (Environment.OSVersion.Platform != PlatformID.WinCE) {cPPC = "false";
}}
// cPPC is always the string "true" or "false" here, so Boolean.Parse succeeds; it stays "true" on
// CE or when the file prefix is absent.
Thread.SetData(Thread.GetNamedDataSlot("cPPC"), Boolean.Parse(cPPC));
Thread.SetData(Thread.GetNamedDataSlot("optimized"), true);
Thread.SetData(Thread.GetNamedDataSlot("b4p"), this);
Thread.SetData(Thread.GetNamedDataSlot("version"), 6.9);
var__main_args = args;
// initialize must run before app_start, because app_start reads, styles and positions controls
// that only initialize creates.
initialize();
// _globals runs after initialize, and its defaults are then overwritten by loadsettings inside
// app_start wherever the registry holds a value.
_globals();
__main_app_start();
// The message loop starts only if shownForm has been set by this point; otherwise the constructor
// returns and the program ends.
if(shownForm != null) { Application.Run(shownForm); }
} catch (Exception _ex) {
MessageBox.Show("Error loading program.\n" + _ex.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
}
}
/// <summary>
/// Sets the start-up default of every string field: screenshots go to a Screenshots folder under
/// b4pdir, named ScreenShot, as JPEG at 100 percent, 5 shots or 5 seconds, with sound and the open
/// prompt on. Selection corners and the screen size start at "0". Always returns "".
/// </summary>
private string _globals () {
var__main_badchars = new string[0];
var__main_controls = new string[0];
var__main_badpathchars = new string[0];
var__main_badnamechars = new string[0];
var__main_path2save = b4pdir + "\\Screenshots";
var__main_ascrname = "";
var__main_imagename = "ScreenShot";
var__main_imageformat = "jpeg";
var__main_zoom = "100";
var__main_shotscount = "5";
var__main_delay = "5";
var__main_playsound = "true";
var__main_showrequests = "true";
var__main_tb_fname_selected = "true";
var__main_selstartx = "0";
var__main_selstarty = "0";
var__main_selendx = "0";
var__main_selendy = "0";
var__main_draw = "false";
var__main_area = "false";
var__main_fw = "0";
var__main_fh = "0";
return "";
}
/// <summary>
/// Program-wide tables: htSubs maps each handler name to its delegate (filled by initialize),
/// htControls maps names to forms, controls and helper objects, and htStreams holds open readers by
/// name so CloseProgram can close them.
/// </summary>
public Color transColor = Color.Violet;
public SolidBrush foreBrush = new SolidBrush(Color.Violet);
public Hashtable htSubs = new Hashtable(); 
public CHtControls htControls = new CHtControls(); 
/// <summary>
/// Number conversions in this file pass cul, a fixed en-US culture, so values stored as strings
/// parse the same on any regional setting; for example "5.5" always reads as five and a half.
/// </summary>
public static CultureInfo cul = new CultureInfo("en-US", false);
/// <summary>
/// scaleX and scaleY start at 1, so the 52 times scaleY pixels taken off the screen height in
/// app_start and changetovga come to 52.
/// </summary>
public static double scaleX = 1, scaleY = 1; // scale x and y
public static bool autoScale = false;
public CEnhancedObject CEnhancedObject;
public CaseInsensitiveComparer caseNotCompare = new CaseInsensitiveComparer();
public Comparer caseCompare = new Comparer(cul);
public CCompareNumbers numbersCompare = new CCompareNumbers();
/// <summary>
/// Once quitFlag is true, ShowError returns true at once without showing anything.
/// </summary>
public bool quitFlag = false;
private Other Other;
/// <summary>
/// One shared buffer for the re-entry path of savescreenshot, loadsettings and savesettings: the
/// failing call stores its locals here and the re-entered call reads them back. Each store replaces
/// whatever an earlier failure left.
/// </summary>
private object[] localVars;
Random rnd = new Random();
public ASCIIEncoding ae = new ASCIIEncoding();
public string sender = "";
private fgControls.fgControls.fgDirChooser __main_folderdialog;
/// <summary>
/// dateFormat and timeFormat are set in the constructor; b4pdir is the program folder written with
/// backslash separators.
/// </summary>
public string dateFormat, timeFormat, b4pdir;
public EnhancedControls.CEnhancedForm mainForm, shownForm;
public Hashtable htStreams = new Hashtable();
/// <summary>
/// cPPC is a static string, "true" on CE and "false" on the desktop, compared in lower case by
/// app_start and bthardkeys.
/// </summary>
public static string cPPC;
public Thread tdRunning;
/// <summary>
/// lastError receives the exception swallowed by the re-entry path of the three self-calling
/// methods.
/// </summary>
public Exception lastError;
private String[] var__main_args;
/// <summary>
/// Controls of the settings form and of the capture form, all created in initialize; the image
/// buttons on the capture form get skin bitmaps and colors in app_start.
/// </summary>
private CEnhancedForm __main_fmsettings;
private CEnhancedButton __main_bthardkeys;
private CEnhancedButton __main_bthelp;
private CEnhancedButton __main_bttime;
private CEnhancedButton __main_btdate;
private CEnhancedButton __main_btpathchoose;
private CEnhancedTextBox __main_tbpath;
private CEnhancedLabel __main_lbpath;
private CEnhancedTextBox __main_tbname;
private CEnhancedLabel __main_lbname;
private CEnhancedCheckBox __main_chbquest;
private CEnhancedNumUpDown __main_nudcount;
private CEnhancedLabel __main_lbcount;
private CEnhancedNumUpDown __main_nuddelay;
private CEnhancedLabel __main_lbdelay;
private CEnhancedCheckBox __main_chbsound;
private CEnhancedLabel __main_lbzoom;
private CEnhancedCombo __main_cbzoom;
private CEnhancedCombo __main_cbformat;
private CEnhancedLabel __main_lbformat;
private CEnhancedForm __main_fmscreen;
private CEnhancedImageButton __main_btcancel;
private CEnhancedImageButton __main_btok;
private CEnhancedImageButton __main_btexit;
private CEnhancedImageButton __main_btmultifs;
private CEnhancedImageButton __main_btfs;
private CEnhancedImageButton __main_btselarea;
private CEnhancedImageButton __main_btoptionsmonitor;
private CEnhancedImageButton __main_btcaption;
/// <summary>
/// Program state held as strings, parsed with cul where numbers are needed and treated as 0 when
/// empty: the save folder and name pattern (the folder may hold {Date}, the name {Date} and
/// {Time}), the path of the last saved file without extension, the format, zoom percent, shot
/// count, delay in seconds and "true"/"false" flags.
/// </summary>
private string var__main_path2save = "";
private string var__main_ascrname = "";
private string var__main_imagename = "";
private string var__main_imageformat = "";
private string var__main_zoom = "";
private string var__main_shotscount = "";
private string var__main_delay = "";
private string var__main_playsound = "";
private string var__main_showrequests = "";
private string var__main_tb_fname_selected = "";
/// <summary>
/// Selection corners set by mousedown (start) and mouseup (end); savearea turns them into the
/// capture rectangle.
/// </summary>
private string var__main_selstartx = "";
private string var__main_selstarty = "";
private string var__main_selendx = "";
private string var__main_selendy = "";
/// <summary>
/// var__main_area becomes "true" once capturearea has run and var__main_draw is "true" between
/// mousedown and mouseup; mousemove draws only while both are true.
/// </summary>
private string var__main_draw = "";
private string var__main_area = "";
/// <summary>
/// Character tables that replacebadsymbols, isbadsymbolsinpath and isbadsymbolsinfilename refill on
/// every call; var__main_controls receives the control names gathered by changetovga.
/// </summary>
private string[] var__main_badchars;
private string[] var__main_controls;
private string[] var__main_badpathchars;
private string[] var__main_badnamechars;
/// <summary>
/// Capture width and height in pixels, as strings, set in app_start.
/// </summary>
private string var__main_fw = "";
private string var__main_fh = "";
/// <summary>
/// Re-entry flags: a value above zero means the matching method is being called again from its own
/// catch block, and a value of 1 makes that call reset the flag and return early.
/// </summary>
private int err_main_savescreenshot;
private int err_main_loadsettings;
private int err_main_savesettings;
/// <summary>
/// Delegate shapes for htSubs entries, picked by how many string arguments a handler takes; every
/// handler returns a string.
/// </summary>
public delegate string del0();
public delegate string del1(string a);
public delegate string del2(string a, string b);
public delegate string del3(string a, string b, string c);
/// <summary>
/// Prepares the capture form and takes the first capture: it creates the window and form helpers
/// and switches fmScreen to full screen, works out the capture size, applies the skin if a Skin
/// folder exists in the program folder, loads settings, captures the screen into __main_be and
/// paints it as the background, enlarges the layout on tall screens, centers OK and Cancel and
/// shows the form.
/// </summary>
private string __main_app_start () {
string var__main_skinfolder;
string var__main_s_skinfile;
string var__main_color;
string var__main_red;
string var__main_green;
string var__main_blue;
try  {
// Every helper object follows the same pattern. Any older instance is removed from the name map,
// then the new one is stored in htControls and given a name in htObjectNames, so the two tables
// stay in step.
if(htControls["__main_dzhw"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_dzhw"]);
}
__main_dzhw = new dzHW.dzHW();
htControls["__main_dzhw"] = __main_dzhw;
CEnhancedObject.htObjectNames[__main_dzhw] = "__main_dzhw";
if(htControls["__main_flib"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_flib"]);
}
// FormLib is bound to the fmScreen form, looked up by module and control name, and
// FullScreen(true) is called on it before the capture size is measured.
__main_flib = new FormLib.FormLib((Form)CEnhancedObject.GetControlStringOrRef("main","fmScreen"), this);
htControls["__main_flib"] = __main_flib;
CEnhancedObject.htObjectNames[__main_flib] = "__main_flib";
__main_flib.FullScreen(true);
// On CE the size comes from the device-info helper; on the desktop the primary screen bounds are
// used, with 52 times scaleY pixels taken off the height. Example: a 1024 by 768 screen with
// scaleY 1 gives fw "1024" and fh "716".
if ( cPPC.ToLower(cul) == "true" ) {
if(htControls["__main_dinfo"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_dinfo"]);
}
__main_dinfo = new bDeviceInfo.Class_bDeviceInfo();
htControls["__main_dinfo"] = __main_dinfo;
CEnhancedObject.htObjectNames[__main_dinfo] = "__main_dinfo";
var__main_fw = __main_dinfo.GetDisplayWidth().ToString(cul);
var__main_fh = __main_dinfo.GetDisplayHeight().ToString(cul);
} else {
var__main_fw = Screen.PrimaryScreen.Bounds.Width.ToString(cul);
var__main_fh = (Screen.PrimaryScreen.Bounds.Height - 52 * scaleY).ToString(cul);
}
var__main_skinfolder = "Skin";
// Default font color stored as an ARGB integer string; FontColor.txt may replace it below.
var__main_color = "-16777216";
if(System.IO.Directory.Exists(System.IO.Path.Combine(b4pdir, var__main_skinfolder))) {
// Skin files are given as paths relative to b4pdir; caption.png goes only to the caption button
// and button.png to the seven other image buttons.
var__main_s_skinfile = var__main_skinfolder+"\\caption.png";
if(System.IO.File.Exists(System.IO.Path.Combine(b4pdir, var__main_s_skinfile))) {
__main_btcaption.MyBitmap = Other.GetBitmapFromString(var__main_s_skinfile);
}
var__main_s_skinfile = var__main_skinfolder+"\\button.png";
if(System.IO.File.Exists(System.IO.Path.Combine(b4pdir, var__main_s_skinfile))) {
__main_btoptionsmonitor.MyBitmap = Other.GetBitmapFromString(var__main_s_skinfile);
__main_btselarea.MyBitmap = Other.GetBitmapFromString(var__main_s_skinfile);
__main_btfs.MyBitmap = Other.GetBitmapFromString(var__main_s_skinfile);
__main_btmultifs.MyBitmap = Other.GetBitmapFromString(var__main_s_skinfile);
__main_btexit.MyBitmap = Other.GetBitmapFromString(var__main_s_skinfile);
__main_btok.MyBitmap = Other.GetBitmapFromString(var__main_s_skinfile);
__main_btcancel.MyBitmap = Other.GetBitmapFromString(var__main_s_skinfile);
}
var__main_s_skinfile = var__main_skinfolder+"\\FontColor.txt";
if(System.IO.File.Exists(System.IO.Path.Combine(b4pdir, var__main_s_skinfile))) {
// FontColor.txt is read as three lines, red, green and blue, through htStreams so that
// CloseProgram would close it if an error left it open; the stream is closed and removed right
// after the third line.
htStreams.Add("_main_c1", new CStreamReader(System.IO.Path.Combine(b4pdir, var__main_s_skinfile), Encoding.ASCII));
var__main_red = ((StreamReader)htStreams["_main_c1"]).ReadLine() ?? "@eof@";
var__main_green = ((StreamReader)htStreams["_main_c1"]).ReadLine() ?? "@eof@";
var__main_blue = ((StreamReader)htStreams["_main_c1"]).ReadLine() ?? "@eof@";
if (htStreams.Contains("_main_c1")) {
((IStream)htStreams["_main_c1"]).Close();
htStreams.Remove("_main_c1");
GC.Collect();
}
var__main_color = Color.FromArgb((int)(var__main_red == "" ? 0 : Double.Parse(var__main_red, cul)), (int)(var__main_green == "" ? 0 : Double.Parse(var__main_green, cul)), (int)(var__main_blue == "" ? 0 : Double.Parse(var__main_blue, cul))).ToArgb().ToString(cul);
}
// The same color, parsed back from the string, is applied to all seven non-caption image buttons,
// whether it came from the file or from the default.
__main_btoptionsmonitor.ForeColor = Color.FromArgb((int)(var__main_color == "" ? 0 : Double.Parse(var__main_color, cul)));
__main_btselarea.ForeColor = Color.FromArgb((int)(var__main_color == "" ? 0 : Double.Parse(var__main_color, cul)));
__main_btfs.ForeColor = Color.FromArgb((int)(var__main_color == "" ? 0 : Double.Parse(var__main_color, cul)));
__main_btmultifs.ForeColor = Color.FromArgb((int)(var__main_color == "" ? 0 : Double.Parse(var__main_color, cul)));
__main_btexit.ForeColor = Color.FromArgb((int)(var__main_color == "" ? 0 : Double.Parse(var__main_color, cul)));
__main_btok.ForeColor = Color.FromArgb((int)(var__main_color == "" ? 0 : Double.Parse(var__main_color, cul)));
__main_btcancel.ForeColor = Color.FromArgb((int)(var__main_color == "" ? 0 : Double.Parse(var__main_color, cul)));
} else {
// Without a Skin folder the caption button shows the program name as text and every image button
// is switched to non-transparent and repainted.
__main_btcaption.Text = "ScreenGrabber";
__main_btcaption.Transparent = false;
__main_btcaption.Refresh();
__main_btoptionsmonitor.Transparent = false;
__main_btoptionsmonitor.Refresh();
__main_btselarea.Transparent = false;
__main_btselarea.Refresh();
__main_btfs.Transparent = false;
__main_btfs.Refresh();
__main_btmultifs.Transparent = false;
__main_btmultifs.Refresh();
__main_btexit.Transparent = false;
__main_btexit.Refresh();
__main_btok.Transparent = false;
__main_btok.Refresh();
__main_btcancel.Transparent = false;
__main_btcancel.Refresh();
}
// Settings are loaded here so the options and auto buttons already show the stored values when the
// form appears; loadsettings also writes the settings back, which creates the registry values on a
// first run.
__main_loadsettings();
if(htControls["__main_be"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_be"]);
}
// The bitmap and the capture rectangle both take the full fw by fh size from the top-left corner,
// so the first capture covers the whole area.
__main_be = new ImageLibEx.BitmapEx((int)(var__main_fw == "" ? 0 : Double.Parse(var__main_fw, cul)), (int)(var__main_fh == "" ? 0 : Double.Parse(var__main_fh, cul)));
htControls["__main_be"] = __main_be;
CEnhancedObject.htObjectNames[__main_be] = "__main_be";
if(htControls["__main_rect"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_rect"]);
}
__main_rect = new ImageLibEx.RectangleEx(0, 0, (int)(var__main_fw == "" ? 0 : Double.Parse(var__main_fw, cul)), (int)(var__main_fh == "" ? 0 : Double.Parse(var__main_fh, cul)));
htControls["__main_rect"] = __main_rect;
CEnhancedObject.htObjectNames[__main_rect] = "__main_rect";
// Pending window messages are processed and the thread waits half a second before the screen is
// read, so queued repaints are handled first.
Application.DoEvents();
Thread.Sleep(500);
__main_be.ScreenCapture(__main_rect.Value);
// The capture becomes fmScreen's background; area selection draws over this picture, and cancel,
// mousemove and savearea repaint it from __main_be.
__main_fmscreen.drawImage(__main_fmscreen.graphics, Other.GetBitmapFromString(__main_be.Value), 0, 0);
// A screen taller than 452 pixels (400 after the 52-pixel offset) gets the doubled layout. This
// runs before OK and Cancel are positioned, so the centering below uses the doubled sizes.
if ( Screen.PrimaryScreen.Bounds.Height - 52 * scaleY > 400 ) {
__main_changetovga();
}
// OK is centered on the point at a quarter of the width and half the height, Cancel at three
// quarters of the width. Example: fw 480, fh 588 and doubled 170 by 60 buttons give both Tops
// floor(294 - 30) = 264, OK Left floor(120 - 85) = 35 and Cancel Left floor(240 + 120 - 85) = 275.
__main_btok.Top = (int)Math.Floor((var__main_fh == "" ? 0 : Double.Parse(var__main_fh, cul)) / 2 - __main_btok.Height / 2d);
__main_btok.Left = (int)Math.Floor((var__main_fw == "" ? 0 : Double.Parse(var__main_fw, cul)) / 4 - __main_btok.Width / 2d);
__main_btcancel.Top = (int)Math.Floor((var__main_fh == "" ? 0 : Double.Parse(var__main_fh, cul)) / 2 - __main_btcancel.Height / 2d);
__main_btcancel.Left = (int)Math.Floor((var__main_fw == "" ? 0 : Double.Parse(var__main_fw, cul)) / 2 + (var__main_fw == "" ? 0 : Double.Parse(var__main_fw, cul)) / 4 - __main_btcancel.Width / 2d);
__main_fmscreen.show();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_app_start")) return "";
return "";
}
}
/// <summary>
/// Shows a message box with the program's fixed name and version text and returns.
/// </summary>
private string __main_showinfo () {
try  {
MessageBox.Show("ScreenGrabber v1.3b"+"\r"+"\n"+"Coding by Dallerio"+"\r"+"\n"+"(c)2010", "О программе", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_showinfo")) return "";
return "";
}
}
/// <summary>
/// Takes a series of screenshots into a new numbered subfolder and then closes the program. Three
/// modes follow from the settings: count 0 with a positive delay keeps capturing until the delay
/// has passed; a positive count with delay 0 takes that many shots back to back; a positive count
/// and delay waits the delay before each shot. Any path or save failure shows a message and closes
/// the program at once.
/// </summary>
private string __main_multiplecapture () {
string var__main_windowhandle;
string var__main_s_rootpath;
string var__main_i;
string var__main_s_subfolder;
string var__main_s_folder;
string var__main_s_startticks;
string var__main_s_savedcount;
string var__main_i2;
double var__main_endValue;
double var__main_incValue;
string var__main_i3;
double var__main_lastshot;
double var__main_shot;
try  {
// With neither a count nor a delay there is no mode to run, so the method returns without closing
// the program.
if (LCompareEqual(var__main_shotscount, "0") && LCompareEqual(var__main_delay, "0")) {
return "";
}
// The handle is looked up with "null" and "ScreenGrabber", which is also fmScreen's caption; a
// positive handle is passed to ShowWindow with 0 before any shot is taken, and anything else ends
// the program after a message.
var__main_windowhandle = __main_dzhw.GetWindowHandle("null", "ScreenGrabber").ToString(cul);
if ( (var__main_windowhandle == "" ? 0 : Double.Parse(var__main_windowhandle, cul)) > 0  ) {
__main_dzhw.ShowWindow((int)(var__main_windowhandle == "" ? 0 : Double.Parse(var__main_windowhandle, cul)), 0);
} else {
MessageBox.Show("Упс, ошибочка вышла (HWND_Error)!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
// Half a second of message processing and sleep comes before the first shot, as at start-up.
Application.DoEvents();
Thread.Sleep(500);
// The root folder has {Date} expanded and is created first; an empty result means createpath has
// already reported its failure.
var__main_s_rootpath = __main_createpath(var__main_path2save);
if ( LCompareEqual(var__main_s_rootpath, "") ) {
MessageBox.Show("Упс, ошибочка вышла! (MultiPath Error)", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
// The subfolder is the first four-digit number not yet used under the root. Example: with 0001 and
// 0002 present, i goes 1, 2, 3 and the shots go to root\0003. The folder itself is only created by
// createpath inside the capture loops.
var__main_i = "1";
var__main_s_subfolder = var__main_s_rootpath+"\\"+__main_addzero_2(var__main_i);
while (System.IO.Directory.Exists(System.IO.Path.Combine(b4pdir, var__main_s_subfolder))) {
var__main_i = ((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) + 1).ToString(cul);
var__main_s_subfolder = var__main_s_rootpath+"\\"+__main_addzero_2(var__main_i);
Application.DoEvents();
}
// Mode without a count: keep capturing and saving until the delay has elapsed, counting the saved
// files for the final message.
if ( LCompareEqual(var__main_shotscount, "0") ) {
if ( (var__main_delay == "" ? 0 : Double.Parse(var__main_delay, cul)) > 0  ) {
// The start time is kept as a tick string. With delay 5 the loop runs for just over 5 seconds.
var__main_s_startticks = System.DateTime.Now.Ticks.ToString(cul);
var__main_s_savedcount = "0";
while ((System.DateTime.Now.Ticks - (var__main_s_startticks == "" ? 0 : Double.Parse(var__main_s_startticks, cul))) / TimeSpan.TicksPerSecond <= (var__main_delay == "" ? 0 : Double.Parse(var__main_delay, cul))) {
// Each pass captures the full rect afresh, runs the subfolder through createpath (which returns at
// once once the folder exists) and saves; DoEvents and the 10 ms sleep keep the form responsive
// between shots.
__main_be.ScreenCapture(__main_rect.Value);
var__main_s_folder = __main_createpath(var__main_s_subfolder);
if ( LCompareEqual(var__main_s_folder, "") ) {
MessageBox.Show("Упс, ошибочка вышла! (Path_1 Error)", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
if ( __main_savescreenshot(var__main_s_folder) ) {
var__main_s_savedcount = ((var__main_s_savedcount == "" ? 0 : Double.Parse(var__main_s_savedcount, cul)) + 1).ToString(cul);
} else {
MessageBox.Show("Упс, ошибочка вышла!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
Application.DoEvents();
Thread.Sleep(10);
}
// In this mode the sound plays once after the whole series, whereas the count-and-delay mode plays
// it after every shot.
__main_soundex(b4pdir+"\\capture.wav", var__main_playsound);
MessageBox.Show("Выполнено!"+"\r"+"\n"+"Создано "+var__main_s_savedcount+" снимков экрана", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
}
}
// Mode with a count and no delay: shots 1 to count are taken back to back. Example: count "3" runs
// the loop with incValue 1, 2 and 3 and leaves three files.
if ( (var__main_shotscount == "" ? 0 : Double.Parse(var__main_shotscount, cul)) > 0  && LCompareEqual(var__main_delay, "0") ) {
var__main_i2 = "1";
var__main_endValue = var__main_shotscount == "" ? 0 : Double.Parse(var__main_shotscount, cul);
var__main_incValue = var__main_i2  == "" ? 0 : Double.Parse(var__main_i2, cul);
while (var__main_incValue <= var__main_endValue) {
__main_be.ScreenCapture(__main_rect.Value);
var__main_s_folder = __main_createpath(var__main_s_subfolder);
if ( LCompareEqual(var__main_s_folder, "") ) {
MessageBox.Show("Упс, ошибочка вышла! (Path_2 Error)", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
if ( __main_savescreenshot(var__main_s_folder) ) {
} else {
MessageBox.Show("Упс, ошибочка вышла!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
Application.DoEvents();
Thread.Sleep(10);
var__main_incValue += 1;
var__main_i2 = (var__main_incValue).ToString(cul);
}
__main_soundex(b4pdir+"\\capture.wav", var__main_playsound);
MessageBox.Show("Выполнено!"+"\r"+"\n"+"Создано "+var__main_shotscount+" снимков экрана", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
}
// Mode with both a count and a delay: before each shot the loop waits out the delay with DoEvents,
// so count 3 and delay 5 takes a little over 15 seconds and leaves three files.
if ( (var__main_shotscount == "" ? 0 : Double.Parse(var__main_shotscount, cul)) > 0  ) {
if ( (var__main_delay == "" ? 0 : Double.Parse(var__main_delay, cul)) > 0  ) {
var__main_i3 = "1";
var__main_lastshot = var__main_shotscount == "" ? 0 : Double.Parse(var__main_shotscount, cul);
var__main_shot = var__main_i3  == "" ? 0 : Double.Parse(var__main_i3, cul);
while (var__main_shot <= var__main_lastshot) {
var__main_s_startticks = System.DateTime.Now.Ticks.ToString(cul);
while ((System.DateTime.Now.Ticks - (var__main_s_startticks == "" ? 0 : Double.Parse(var__main_s_startticks, cul))) / TimeSpan.TicksPerSecond <= (var__main_delay == "" ? 0 : Double.Parse(var__main_delay, cul))) {
Application.DoEvents();
Thread.Sleep(10);
}
__main_be.ScreenCapture(__main_rect.Value);
var__main_s_folder = __main_createpath(var__main_s_subfolder);
if ( LCompareEqual(var__main_s_folder, "") ) {
MessageBox.Show("Упс, ошибочка вышла! (Path_3 Error)", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
if ( __main_savescreenshot(var__main_s_folder) ) {
__main_soundex(b4pdir+"\\capture.wav", var__main_playsound);
} else {
MessageBox.Show("Упс, ошибочка вышла!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
var__main_shot += 1;
var__main_i3 = (var__main_shot).ToString(cul);
}
MessageBox.Show("Выполнено!"+"\r"+"\n"+"Создано "+var__main_shotscount+" снимков экрана", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
}
}
// Every mode that runs to its end closes the program here.
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_multiplecapture")) return "";
return "";
}
}
/// <summary>
/// Saves the full-screen image taken at start-up: controls are hidden and the form repainted, but
/// __main_be is not captured again here, so the file holds the screen as app_start read it. After a
/// successful save the sound plays and, if enabled, the user may open the file; the program then
/// closes either way.
/// </summary>
private string __main_capturewholescreen () {
string var__main_s_folder;
try  {
__main_showcontrols("false");
__main_fmscreen.Refresh();
var__main_s_folder = __main_createpath(var__main_path2save);
if ( LCompareEqual(var__main_s_folder, "") ) {
MessageBox.Show("Упс, ошибочка вышла! (Path_5 Error)", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
if ( __main_savescreenshot(var__main_s_folder) ) {
__main_soundex(b4pdir+"\\capture.wav", var__main_playsound);
if ( LCompareEqual(var__main_showrequests, "true") ) {
if (MessageBox.Show("Открыть скриншот?", "ScreenGrabber", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
// var__main_ascrname was set by savescreenshot to the saved path without extension, so adding the
// format gives the file just written.
Other.Shell(var__main_ascrname+"."+var__main_imageformat, "");
}
}
} else {
MessageBox.Show("Упс, ошибочка вышла!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
}
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_capturewholescreen")) return "";
return "";
}
}
/// <summary>
/// Enters selection mode: hides the main buttons, sets var__main_area so the mouse handlers become
/// active, creates a new pen and a drawer over fmScreen's bitmap, and draws a first rectangle with
/// a quarter of the width and height as its position and half of each as its size. Example: fw 480
/// and fh 588 give 120, 147, 240 and 294.
/// </summary>
private string __main_capturearea () {
try  {
__main_showcontrols("false");
var__main_area = "true";
if(htControls["__main_pe"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_pe"]);
}
__main_pe = new ImageLibEx.PenEx(-65536);
htControls["__main_pe"] = __main_pe;
CEnhancedObject.htObjectNames[__main_pe] = "__main_pe";
if(htControls["__main_de"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_de"]);
}
__main_de = new ImageLibEx.DrawerEx(__main_fmscreen.MyBitmap);
htControls["__main_de"] = __main_de;
CEnhancedObject.htObjectNames[__main_de] = "__main_de";
__main_de.DrawRectangle2(__main_pe.Value, (int)Math.Floor((var__main_fw == "" ? 0 : Double.Parse(var__main_fw, cul)) / 4), (int)Math.Floor((var__main_fh == "" ? 0 : Double.Parse(var__main_fh, cul)) / 4), (int)Math.Floor((var__main_fw == "" ? 0 : Double.Parse(var__main_fw, cul)) / 2), (int)Math.Floor((var__main_fh == "" ? 0 : Double.Parse(var__main_fh, cul)) / 2));
__main_fmscreen.Refresh();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_capturearea")) return "";
return "";
}
}
/// <summary>
/// Saves the selected region: hides OK and Cancel, repaints the start-up image over the rectangle,
/// builds a new capture rectangle from the two stored corners, captures that part of the screen
/// into __main_be, then saves it like a full capture and closes the program.
/// </summary>
private string __main_savearea () {
string var__main_s_folder;
try  {
__main_btok.Visible = false;
__main_btcancel.Visible = false;
__main_fmscreen.drawImage(__main_fmscreen.graphics, Other.GetBitmapFromString(__main_be.Value), 0, 0);
__main_de.DrawRectangle2(__main_pe.Value, 0, 0, 0, 0);
__main_fmscreen.Refresh();
if(htControls["__main_rect"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_rect"]);
}
// Position is the start corner and the size is the difference of the corners. Example: start (10,
// 20) and end (110, 70) give x 10, y 20, width 100, height 50. mouseup shows OK only when the end
// lies right of and below the start, so both sizes are positive here.
__main_rect = new ImageLibEx.RectangleEx((int)(var__main_selstartx == "" ? 0 : Double.Parse(var__main_selstartx, cul)), (int)(var__main_selstarty == "" ? 0 : Double.Parse(var__main_selstarty, cul)), (int)(((var__main_selendx == "" ? 0 : Double.Parse(var__main_selendx, cul)) - (var__main_selstartx == "" ? 0 : Double.Parse(var__main_selstartx, cul)))), (int)(((var__main_selendy == "" ? 0 : Double.Parse(var__main_selendy, cul)) - (var__main_selstarty == "" ? 0 : Double.Parse(var__main_selstarty, cul)))));
htControls["__main_rect"] = __main_rect;
CEnhancedObject.htObjectNames[__main_rect] = "__main_rect";
// The region is read from the screen at this moment and replaces the full-screen bitmap in
// __main_be.
__main_be.ScreenCapture(__main_rect.Value);
var__main_s_folder = __main_createpath(var__main_path2save);
if ( LCompareEqual(var__main_s_folder, "") ) {
MessageBox.Show("Упс, ошибочка вышла! (Path_4 Error)", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
if ( __main_savescreenshot(var__main_s_folder) ) {
__main_soundex(b4pdir+"\\capture.wav", var__main_playsound);
if ( LCompareEqual(var__main_showrequests, "true") ) {
if (MessageBox.Show("Открыть скриншот?", "ScreenGrabber", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
Other.Shell(var__main_ascrname+"."+var__main_imageformat, "");
}
}
} else {
MessageBox.Show("Упс, ошибочка вышла!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
}
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_savearea")) return "";
return "";
}
}
/// <summary>
/// Ends the program: closes mainForm when there is one, otherwise runs CloseProgram directly; every
/// exit path in this file uses the same two-way choice.
/// </summary>
private string __main_exitprog () {
try  {
if ( mainForm != null ) {
mainForm.Close();
} else {
CloseProgram();
}
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_exitprog")) return "";
return "";
}
}
/// <summary>
/// Abandons the current selection: hides OK and Cancel, repaints the start-up image over the drawn
/// rectangle and shows the main buttons again. var__main_area stays "true", so a new drag still
/// draws a rectangle.
/// </summary>
private string __main_cancel () {
try  {
__main_btok.Visible = false;
__main_btcancel.Visible = false;
__main_fmscreen.drawImage(__main_fmscreen.graphics, Other.GetBitmapFromString(__main_be.Value), 0, 0);
__main_showcontrols("true");
__main_fmscreen.Refresh();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_cancel")) return "";
return "";
}
}
/// <summary>
/// Sets the visibility of the six main buttons from "true" or "false" in any letter case; any other
/// text makes Boolean.Parse throw, which goes to ShowError. OK and Cancel are left as they are.
/// </summary>
private string __main_showcontrols (string var__main_avisible) {
try  {
__main_btcaption.Visible = Boolean.Parse(var__main_avisible.ToLower(cul));
__main_btselarea.Visible = Boolean.Parse(var__main_avisible.ToLower(cul));
__main_btfs.Visible = Boolean.Parse(var__main_avisible.ToLower(cul));
__main_btmultifs.Visible = Boolean.Parse(var__main_avisible.ToLower(cul));
__main_btoptionsmonitor.Visible = Boolean.Parse(var__main_avisible.ToLower(cul));
__main_btexit.Visible = Boolean.Parse(var__main_avisible.ToLower(cul));
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_showcontrols")) return "";
return "";
}
}
/// <summary>
/// During a drag in selection mode, repaints the start-up image and draws the rectangle from the
/// stored start corner to the pointer. Width and height are the pointer minus the start. Example:
/// start (10, 20) and pointer (60, 45) draw at 10, 20 with a size of 50 by 25.
/// </summary>
private string __main_fmscreen_mousemove (string var__main_x, string var__main_y) {
try  {
if ( LCompareEqual(var__main_draw, "false") || LCompareEqual(var__main_area, "false") ) {
return "";
}
__main_fmscreen.drawImage(__main_fmscreen.graphics, Other.GetBitmapFromString(__main_be.Value), 0, 0);
__main_de.DrawRectangle2(__main_pe.Value, (int)(var__main_selstartx == "" ? 0 : Double.Parse(var__main_selstartx, cul)), (int)(var__main_selstarty == "" ? 0 : Double.Parse(var__main_selstarty, cul)), (int)((var__main_x == "" ? 0 : Double.Parse(var__main_x, cul)) - (var__main_selstartx == "" ? 0 : Double.Parse(var__main_selstartx, cul))), (int)((var__main_y == "" ? 0 : Double.Parse(var__main_y, cul)) - (var__main_selstarty == "" ? 0 : Double.Parse(var__main_selstarty, cul))));
__main_fmscreen.Refresh();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_fmscreen_mousemove")) return "";
return "";
}
}
/// <summary>
/// Ends a drag: stores the end corner and clears var__main_draw, then shows OK and Cancel only when
/// the end is strictly right of and below the start. Example: start (10, 20) and end (110, 70)
/// shows them; end (110, 20) does not, since the height would be zero.
/// </summary>
private string __main_fmscreen_mouseup (string var__main_x, string var__main_y) {
try  {
if ( LCompareEqual(var__main_area, "false") ) {
return "";
}
var__main_draw = "false";
var__main_selendx = var__main_x;
var__main_selendy = var__main_y;
if ( (var__main_selstartx == "" ? 0 : Double.Parse(var__main_selstartx, cul)) >= (var__main_x == "" ? 0 : Double.Parse(var__main_x, cul)) || (var__main_selstarty == "" ? 0 : Double.Parse(var__main_selstarty, cul)) >= (var__main_y == "" ? 0 : Double.Parse(var__main_y, cul))  ) {
return "";
}
__main_btok.Visible = true;
__main_btcancel.Visible = true;
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_fmscreen_mouseup")) return "";
return "";
}
}
/// <summary>
/// Starts a drag in selection mode: records the start corner, sets var__main_draw so mousemove
/// begins drawing, and hides OK and Cancel until the new drag ends with a valid rectangle.
/// </summary>
private string __main_fmscreen_mousedown (string var__main_x, string var__main_y) {
try  {
if ( LCompareEqual(var__main_area, "false") ) {
return "";
}
var__main_draw = "true";
var__main_selstartx = var__main_x;
var__main_selstarty = var__main_y;
__main_btok.Visible = false;
__main_btcancel.Visible = false;
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_fmscreen_mousedown")) return "";
return "";
}
}
/// <summary>
/// Click handlers for the capture form's image buttons; each forwards to one action method inside
/// its own error handler, so the dialog names the button's sub.
/// </summary>
private string __main_btcaption_click () {
try  {
__main_showinfo();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btcaption_click")) return "";
return "";
}
}
private string __main_btoptionsmonitor_click () {
try  {
__main_showsettings();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btoptionsmonitor_click")) return "";
return "";
}
}
private string __main_btselarea_click () {
try  {
__main_capturearea();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btselarea_click")) return "";
return "";
}
}
private string __main_btfs_click () {
try  {
__main_capturewholescreen();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btfs_click")) return "";
return "";
}
}
private string __main_btmultifs_click () {
try  {
__main_multiplecapture();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btmultifs_click")) return "";
return "";
}
}
private string __main_btexit_click () {
try  {
__main_exitprog();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btexit_click")) return "";
return "";
}
}
/// <summary>
/// OK saves the selected area; Cancel returns to the main buttons.
/// </summary>
private string __main_btok_click () {
try  {
__main_savearea();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btok_click")) return "";
return "";
}
}
private string __main_btcancel_click () {
try  {
__main_cancel();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btcancel_click")) return "";
return "";
}
}
/// <summary>
/// Writes the current settings into two button captions: the options button gets the format in
/// upper case and the zoom with a percent sign, the auto button the shot count and delay with their
/// units. Example: "jpeg" and "100" show as JPEG and 100%.
/// </summary>
private string __main_updateoptionsmonitor () {
string var__main_s_monitorstring;
try  {
var__main_s_monitorstring = "Настройки: "+(var__main_imageformat).ToUpper(cul)+", "+var__main_zoom+"%";
__main_btoptionsmonitor.Text = var__main_s_monitorstring;
var__main_s_monitorstring = var__main_shotscount+" шт / "+var__main_delay+" сек";
__main_btmultifs.Text = "Авто: "+var__main_s_monitorstring;
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_updateoptionsmonitor")) return "";
return "";
}
}
/// <summary>
/// Expands {Date} into the current day and month, each padded to two digits by addzero, joined with
/// dots before the year, then makes sure the folder exists with forcedirs. Returns the expanded
/// path, or "" after a message when the folder could not be made; callers test for "" with
/// LCompareEqual.
/// </summary>
private string __main_createpath (string var__main_s_path) {
string var__main_s_date;
try  {
if ( var__main_s_path.IndexOf("{Date}", 0) != -1 ) {
var__main_s_date = __main_addzero(System.DateTime.Now.Day.ToString(cul))+"."+__main_addzero(System.DateTime.Now.Month.ToString(cul))+"."+System.DateTime.Now.Year.ToString(cul);
var__main_s_path = var__main_s_path.Replace("{Date}", var__main_s_date);
}
if (!__main_forcedirs(var__main_s_path)) {
MessageBox.Show("Не удалось создать указанную папку!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
return "";
}
return var__main_s_path;
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_createpath")) return "";
return "";
}
}
/// <summary>
/// Saves the bitmap currently held in __main_be into the folder given by var__main_apath and
/// returns true on success. The file name comes from the configured name pattern, with bad
/// characters replaced, {Date} and {Time} expanded, and a four-digit counter appended. Any
/// exception raised after errorStep is set to 1 (zoom or save) does not show the error dialog.
/// It stores the locals, calls this method again, and that second call returns false at once.
/// </summary>
bool __main_savescreenshot (string var__main_apath) {
string var__main_s_filename = "";
string var__main_s_date = "";
string var__main_s_time = "";
string var__main_s_counter = "";
int errorStep = 0;
try  {
// On the call made from the catch block the locals come back from localVars, and flag 1 makes the
// call return false straight away, so the caller shows its own error message.
if (err_main_savescreenshot > 0) {
var__main_s_counter = (string)localVars[3];
var__main_s_time = (string)localVars[2];
var__main_s_date = (string)localVars[1];
var__main_s_filename = (string)localVars[0];
if(err_main_savescreenshot == 1) {
err_main_savescreenshot = 0;
return false;
}
}
// Bad characters are replaced by an underscore before {Date} and {Time} are expanded, so the dots
// and dashes those produce survive. Example: "Shot:{Time}" becomes "Shot_{Time}" and then "Shot_"
// followed by hour, minute and second joined with dashes.
var__main_s_filename = var__main_imagename;
var__main_s_filename = __main_replacebadsymbols(var__main_s_filename, "_");
if ( var__main_s_filename.IndexOf("{Date}", 0) != -1 ) {
var__main_s_date = __main_addzero(System.DateTime.Now.Day.ToString(cul))+"."+__main_addzero(System.DateTime.Now.Month.ToString(cul))+"."+System.DateTime.Now.Year.ToString(cul);
var__main_s_filename = var__main_s_filename.Replace("{Date}", var__main_s_date);
}
if ( var__main_s_filename.IndexOf("{Time}", 0) != -1 ) {
var__main_s_time = __main_addzero(System.DateTime.Now.Hour.ToString(cul))+"-"+__main_addzero(System.DateTime.Now.Minute.ToString(cul))+"-"+__main_addzero(System.DateTime.Now.Second.ToString(cul));
var__main_s_filename = var__main_s_filename.Replace("{Time}", var__main_s_time);
}
// Finds the first free four-digit suffix. The name is rebuilt before the counter is raised, so
// with _0001 and _0002 present the checks run on 0001, 0001, 0002 and 0003 and the result is
// _0003. Existence is tested through Path.Combine with b4pdir, so relative folders resolve under
// the program folder.
var__main_s_counter = "1";
var__main_ascrname = var__main_apath+"\\"+var__main_s_filename+"_"+__main_addzero_2(var__main_s_counter);
while (System.IO.File.Exists(System.IO.Path.Combine(b4pdir, var__main_ascrname+"."+var__main_imageformat))) {
var__main_ascrname = var__main_apath+"\\"+var__main_s_filename+"_"+__main_addzero_2(var__main_s_counter);
var__main_s_counter = ((var__main_s_counter == "" ? 0 : Double.Parse(var__main_s_counter, cul)) + 1).ToString(cul);
Application.DoEvents();
}
errorStep = 1;
// Zoom is skipped at 100 percent; otherwise __main_be is zoomed by the integer percentage, such as
// 50 for "50", before saving.
if (LCompareEqual(var__main_zoom, "100")) {
} else {
__main_be.Zoom((int)(var__main_zoom == "" ? 0 : Double.Parse(var__main_zoom, cul)));
}
// The lower-case format name picks the one-letter code passed to SaveImage; these four names are
// the ones fmsettings_close can store from the format combo.
if ( var__main_imageformat == "gif" ) {
__main_be.SaveImage(var__main_ascrname+"."+var__main_imageformat, "G");
} else if ( var__main_imageformat == "bmp" ) {
__main_be.SaveImage(var__main_ascrname+"."+var__main_imageformat, "B");
} else if ( var__main_imageformat == "jpeg" ) {
__main_be.SaveImage(var__main_ascrname+"."+var__main_imageformat, "J");
} else if ( var__main_imageformat == "png" ) {
__main_be.SaveImage(var__main_ascrname+"."+var__main_imageformat, "P");
}
return true;
}
catch(Exception _ex) {
    // errorStep is still 0 if the failure happened while the name was being built, and that
    // failure goes to ShowError instead.
    if ( errorStep > 0 ) {
    lastError = _ex;
    err_main_savescreenshot = errorStep;
    // Locals are stored in the order filename, date, time, counter, matching the reads at the top
    // of the method.
    localVars = new object[4] { var__main_s_filename, var__main_s_date, var__main_s_time, var__main_s_counter};
    return __main_savescreenshot(var__main_apath);
    }
if ( ShowError(_ex, "_main_savescreenshot")) return false;
return false;
}
}
    /// <summary>
    /// Pads a number string to four digits for file and folder counters. Examples: "7" gives
    /// "0007", "42" gives "0042", "123" gives "0123", and "1234" or more comes back unchanged. An
    /// empty string counts as 0 and returns "000".
    /// </summary>
    private string __main_addzero_2 (string var__main_anumber) {
try  {
if ( (var__main_anumber == "" ? 0 : Double.Parse(var__main_anumber, cul)) < 10  ) {
return "000"+var__main_anumber;
}
if ( (var__main_anumber == "" ? 0 : Double.Parse(var__main_anumber, cul)) < 100  ) {
return "00"+var__main_anumber;
}
if ( (var__main_anumber == "" ? 0 : Double.Parse(var__main_anumber, cul)) < 1000  ) {
return "0"+var__main_anumber;
}
return var__main_anumber;
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_addzero_2")) return "";
return "";
}
}
/// <summary>
/// Plays the sound file only when the flag reads "true" in any letter case; the path goes through
/// Path.Combine with b4pdir, so a relative name resolves under the program folder.
/// </summary>
private string __main_soundex (string var__main_afile, string var__main_play) {
try  {
if (var__main_play.ToLower(cul) == "true") {
Other.Sound(System.IO.Path.Combine(b4pdir, var__main_afile));
}
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_soundex")) return "";
return "";
}
}
/// <summary>
/// Doubles the layout for large screens: for each main-module control of the listed kinds, Left,
/// Top, Width and Height are doubled and the font grows by one point. Example: btExit at 10, 220
/// with size 220 by 35 becomes 20, 440 with 440 by 70. Afterwards btExit is moved to the bottom of
/// the usable height.
/// </summary>
private string __main_changetovga () {
string var__main_controls_nr;
string var__main_ctlname;
string var__main_ctltype;
double var__main_endValue;
double var__main_incValue;
System.Windows.Forms.Control var__main_ctl;
try  {
var__main_controls = Other.GetControls("main", "");
var__main_controls_nr = "0";
var__main_endValue = var__main_controls.Length - 1;
var__main_incValue = var__main_controls_nr  == "" ? 0 : Double.Parse(var__main_controls_nr, cul);
while (var__main_incValue <= var__main_endValue) {
var__main_ctlname = var__main_controls[(int)(var__main_controls_nr == "" ? 0 : Double.Parse(var__main_controls_nr, cul))];
var__main_ctltype = Other.ControlType("main", var__main_ctlname == null ? "" : var__main_ctlname);
if (var__main_ctltype == "NumUpDown" || var__main_ctltype == "Button" || var__main_ctltype == "TextBox" || var__main_ctltype == "Label" || var__main_ctltype == "ComboBox" || var__main_ctltype == "Panel" || var__main_ctltype == "RadioBtn" || var__main_ctltype == "ImageButton" || var__main_ctltype == "CheckBox") {
// Each control is fetched from htControls by a key built from its name and the module, with a
// leading underscore and in lower case.
var__main_ctl = (System.Windows.Forms.Control)htControls[("_"+Other.FixRuntimeControlName(var__main_ctlname == null ? "" : var__main_ctlname, "main")).ToLower(cul)];
var__main_ctl.Left = 2 * var__main_ctl.Left;
var__main_ctl.Top = 2 * var__main_ctl.Top;
var__main_ctl.Height = 2 * var__main_ctl.Height;
var__main_ctl.Width = 2 * var__main_ctl.Width;
var__main_ctl.Font = new Font(var__main_ctl.Font.Name, var__main_ctl.Font.Size + 1, var__main_ctl.Font.Style);
}
var__main_incValue += 1;
var__main_controls_nr = (var__main_incValue).ToString(cul);
}
// Example: a 768-pixel screen with scaleY 1 puts the doubled btExit at 768 - 52 - 70 = 646.
__main_btexit.Top = (int)(Screen.PrimaryScreen.Bounds.Height - 52 * scaleY - __main_btexit.Height);
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_changetovga")) return "";
return "";
}
}
    /// <summary>
    /// Replaces each of nine characters that cannot appear in a file name with the given string.
    /// Example: "a:b?c/d" with "_" gives "a_b_c_d". The array field is rebuilt on every call.
    /// </summary>
    private string __main_replacebadsymbols (string var__main_s_filename, string var__main_replacetochar) {
string var__main_ctr;
double var__main_endValue;
double var__main_incValue;
try  {
var__main_badchars = new String[] {"\\", "/", ":", "*", "?", "<", ">", "|", "\""};
var__main_ctr = "0";
var__main_endValue = var__main_badchars.Length - 1;
var__main_incValue = var__main_ctr  == "" ? 0 : Double.Parse(var__main_ctr, cul);
while (var__main_incValue <= var__main_endValue) {
var__main_s_filename = var__main_s_filename.Replace(var__main_badchars[(int)(var__main_ctr == "" ? 0 : Double.Parse(var__main_ctr, cul))], var__main_replacetochar);
var__main_incValue += 1;
var__main_ctr = (var__main_incValue).ToString(cul);
}
return var__main_s_filename;
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_replacebadsymbols")) return "";
return "";
}
}
    /// <summary>
    /// Returns true if the path text holds any of seven forbidden characters. Backslash and colon
    /// are not in the list, so drive letters and folder separators pass; "\Shots\{Date}" is
    /// accepted and "Shots?" is rejected.
    /// </summary>
    private bool __main_isbadsymbolsinpath (string var__main_s_filename) {
string var__main_ctr;
double var__main_endValue;
double var__main_incValue;
try  {
var__main_badpathchars = new String[] {"/", "*", "?", "<", ">", "|", "\""};
var__main_ctr = "0";
var__main_endValue = var__main_badpathchars.Length - 1;
var__main_incValue = var__main_ctr  == "" ? 0 : Double.Parse(var__main_ctr, cul);
while (var__main_incValue <= var__main_endValue) {
if (var__main_s_filename.IndexOf(var__main_badpathchars[(int)(var__main_ctr == "" ? 0 : Double.Parse(var__main_ctr, cul))], 0) != -1) {
return true;
}
var__main_incValue += 1;
var__main_ctr = (var__main_incValue).ToString(cul);
}
return false;
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_isbadsymbolsinpath")) return false;
return false;
}
}
    /// <summary>
    /// Same check for the file name with six characters; backslash, slash and colon pass here
    /// because savescreenshot later turns them into an underscore.
    /// </summary>
    private bool __main_isbadsymbolsinfilename (string var__main_s_filename) {
string var__main_ctr;
double var__main_endValue;
double var__main_incValue;
try  {
var__main_badnamechars = new String[] {"*", "?", "<", ">", "|", "\""};
var__main_ctr = "0";
var__main_endValue = var__main_badnamechars.Length - 1;
var__main_incValue = var__main_ctr  == "" ? 0 : Double.Parse(var__main_ctr, cul);
while (var__main_incValue <= var__main_endValue) {
if (var__main_s_filename.IndexOf(var__main_badnamechars[(int)(var__main_ctr == "" ? 0 : Double.Parse(var__main_ctr, cul))], 0) != -1) {
return true;
}
var__main_incValue += 1;
var__main_ctr = (var__main_incValue).ToString(cul);
}
return false;
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_isbadsymbolsinfilename")) return false;
return false;
}
}
/// <summary>
/// Removes leading and then trailing spaces one at a time; only the space character counts, so tabs
/// stay. Example: "  Shot " becomes "Shot". fmsettings_close uses it to reject blank names and
/// folders.
/// </summary>
private string __main_trim (string var__main_s_input) {
try  {
while (Other.SubString(var__main_s_input, 0, 1) == " ") {
var__main_s_input = var__main_s_input.Remove(0, 1);
}
while (Other.SubString(var__main_s_input, var__main_s_input.Length - 1, 1) == " ") {
var__main_s_input = var__main_s_input.Remove(var__main_s_input.Length - 1, 1);
}
return var__main_s_input;
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_trim")) return "";
return "";
}
}
/// <summary>
/// Makes the path end with one backslash: "\Shots" becomes "\Shots\", and "\Shots\" is returned as
/// it is.
/// </summary>
private string __main_addslash (string var__main_s_path) {
try  {
if (Other.SubString(var__main_s_path, var__main_s_path.Length - 1, 1) == "\\") {
return var__main_s_path;
}
return var__main_s_path+"\\";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_addslash")) return "";
return "";
}
}
/// <summary>
/// Removes one trailing backslash if there is one: "\Shots\" becomes "\Shots".
/// </summary>
private string __main_delslash (string var__main_s_path) {
try  {
if (Other.SubString(var__main_s_path, var__main_s_path.Length - 1, 1) == "\\") {
return var__main_s_path.Remove(var__main_s_path.Length - 1, 1);
}
return var__main_s_path;
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_delslash")) return "";
return "";
}
}
    /// <summary>
    /// Creates every missing level of a folder path, outermost first, and returns whether the full
    /// path exists afterwards; a path that already exists returns true at once. Levels are cut at
    /// each backslash after one trailing backslash is added. Example: "\Shots\A" becomes
    /// "\Shots\A\" and builds "\", "\Shots\" and "\Shots\A\" in turn.
    /// </summary>
    private bool __main_forcedirs (string var__main_spath) {
string var__main_remaining;
string var__main_slashpos;
string var__main_s_tobecreated = "";
string var__main_level;
try  {
var__main_remaining = __main_addslash(var__main_spath);
if (System.IO.Directory.Exists(System.IO.Path.Combine(b4pdir, var__main_spath))) {
return true;
}
var__main_slashpos = var__main_remaining.IndexOf("\\", 0).ToString(cul);
while (! LCompareEqual(var__main_slashpos, "-1")) {
var__main_level = Other.SubString(var__main_remaining, 0, (int)((var__main_slashpos == "" ? 0 : Double.Parse(var__main_slashpos, cul)) + 1));
// var__main_s_tobecreated grows by one level on each pass, so every parent is present before its child
// is created.
var__main_s_tobecreated += var__main_level;
var__main_remaining = var__main_remaining.Remove(0, (int)((var__main_slashpos == "" ? 0 : Double.Parse(var__main_slashpos, cul)) + 1));
if (!System.IO.Directory.Exists(System.IO.Path.Combine(b4pdir, var__main_s_tobecreated))) {
System.IO.Directory.CreateDirectory(System.IO.Path.Combine(b4pdir, var__main_s_tobecreated));
}
var__main_slashpos = var__main_remaining.IndexOf("\\", 0).ToString(cul);
Application.DoEvents();
Thread.Sleep(10);
}
// The final test runs on the accumulated path, which ends with a backslash, a form
// Directory.Exists accepts.
return System.IO.Directory.Exists(System.IO.Path.Combine(b4pdir, var__main_s_tobecreated));
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_forcedirs")) return false;
return false;
}
}
/// <summary>
/// Pads a day, month or time part to two digits: "0" gives "00", "5" gives "05", and anything above
/// 9 such as "12" comes back unchanged. An empty string also gives "00", since LCompareEqual
/// matches it with "0".
/// </summary>
private string __main_addzero (string var__main_avalue) {
try  {
if ( LCompareEqual(var__main_avalue, "0") ) {
return "00";
}
if ( (var__main_avalue == "" ? 0 : Double.Parse(var__main_avalue, cul)) > 9  ) {
return var__main_avalue;
}
return "0"+var__main_avalue;
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_addzero")) return "";
return "";
}
}
/// <summary>
/// Opens Readme.txt from the program folder through the shell, only if that file exists.
/// </summary>
private string __main_bthelp_click () {
try  {
if ( System.IO.File.Exists(System.IO.Path.Combine(b4pdir, "Readme.txt")) ) {
Other.Shell("Readme.txt", "");
}
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_bthelp_click")) return "";
return "";
}
}
/// <summary>
/// Only on CE, launches \windows\ctlpnl.exe with the argument string shown; on the desktop the
/// button does nothing.
/// </summary>
private string __main_bthardkeys_click () {
try  {
if ( cPPC.ToLower(cul) == "true" ) {
Other.Shell("\\windows\\ctlpnl.exe", "cplmain,12");
}
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_bthardkeys_click")) return "";
return "";
}
}
/// <summary>
/// Reads eight settings from the registry into the string fields, shows them on the buttons and
/// writes them back with savesettings. PlaySound and ShowRequests are off only when stored as "0".
/// If reading fails once errorStep is 1, the catch re-enters the method, which saves whatever the
/// fields hold then: values read before the failure are kept, the rest keep their _globals
/// defaults, and that mix is written back.
/// </summary>
private string __main_loadsettings () {
string var__main_path = "";
int errorStep = 0;
try  {
// Call made from the catch block: instead of reading again it stores the current values and
// refreshes the captions, then returns.
if (err_main_loadsettings > 0) {
var__main_path = (string)localVars[0];
if(err_main_loadsettings == 1) {
err_main_loadsettings = 0;
__main_savesettings();
__main_updateoptionsmonitor();
return "";
}
}
if(htControls["__main_reg"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_reg"]);
}
__main_reg = new Registry.Registry();
htControls["__main_reg"] = __main_reg;
CEnhancedObject.htObjectNames[__main_reg] = "__main_reg";
// The root key and subkey path are the same ones savesettings writes to.
__main_reg.RootKey(2147483649);
var__main_path = "Software\\ScreenGrabber";
errorStep = 1;
var__main_imageformat = Other.GetStringFromObject(__main_reg.GetValue(var__main_path, "Format"));
var__main_zoom = Other.GetStringFromObject(__main_reg.GetValue(var__main_path, "Zoom"));
var__main_shotscount = Other.GetStringFromObject(__main_reg.GetValue(var__main_path, "ShotsCount"));
var__main_delay = Other.GetStringFromObject(__main_reg.GetValue(var__main_path, "Delay"));
var__main_imagename = Other.GetStringFromObject(__main_reg.GetValue(var__main_path, "FileName"));
var__main_path2save = Other.GetStringFromObject(__main_reg.GetValue(var__main_path, "Folder"));
if (Other.GetStringFromObject(__main_reg.GetValue(var__main_path, "PlaySound")) == "0") {
var__main_playsound = "false";
} else {
var__main_playsound = "true";
}
if (Other.GetStringFromObject(__main_reg.GetValue(var__main_path, "ShowRequests")) == "0") {
var__main_showrequests = "false";
} else {
var__main_showrequests = "true";
}
// The captions are refreshed both before and after savesettings runs.
__main_updateoptionsmonitor();
__main_savesettings();
__main_updateoptionsmonitor();
return "";
}
catch(Exception _ex) {
    if ( errorStep > 0 ) {
    lastError = _ex;
    err_main_loadsettings = errorStep;
    localVars = new object[1] { var__main_path};
    return __main_loadsettings();
    }
if ( ShowError(_ex, "_main_loadsettings")) return "";
return "";
}
}
/// <summary>
/// Writes the eight settings under the same registry path, creating the subkey first. Flags are
/// stored as "0" only when the field is exactly "false", otherwise as "1". A failure once errorStep
/// is 1 re-enters the method, which returns "" without a message, so the user is not told the write
/// failed.
/// </summary>
private string __main_savesettings () {
string var__main_path = "";
int errorStep = 0;
try  {
if (err_main_savesettings > 0) {
var__main_path = (string)localVars[0];
if(err_main_savesettings == 1) {
err_main_savesettings = 0;
return "";
}
}
__main_reg.RootKey(2147483649);
var__main_path = "Software\\ScreenGrabber";
errorStep = 1;
__main_reg.CreateSubKey("", var__main_path);
__main_reg.SetStringValue(var__main_path, "Format", var__main_imageformat);
__main_reg.SetStringValue(var__main_path, "Zoom", var__main_zoom);
__main_reg.SetStringValue(var__main_path, "ShotsCount", var__main_shotscount);
__main_reg.SetStringValue(var__main_path, "Delay", var__main_delay);
__main_reg.SetStringValue(var__main_path, "FileName", var__main_imagename);
__main_reg.SetStringValue(var__main_path, "Folder", var__main_path2save);
if ( LCompareEqual(var__main_playsound, "false") ) {
__main_reg.SetStringValue(var__main_path, "PlaySound", "0");
} else {
__main_reg.SetStringValue(var__main_path, "PlaySound", "1");
}
if ( LCompareEqual(var__main_showrequests, "false") ) {
__main_reg.SetStringValue(var__main_path, "ShowRequests", "0");
} else {
__main_reg.SetStringValue(var__main_path, "ShowRequests", "1");
}
return "";
}
catch(Exception _ex) {
    if ( errorStep > 0 ) {
    lastError = _ex;
    err_main_savesettings = errorStep;
    localVars = new object[1] { var__main_path};
    return __main_savesettings();
    }
if ( ShowError(_ex, "_main_savesettings")) return "";
return "";
}
}
/// <summary>
/// Copies the current settings into the settings form and shows it. The format combo is matched
/// against each item in lower case and the zoom combo by exact text; the first match is selected,
/// and with no match the selection is left as it was. Example: format "png" selects PNG at index 3.
/// </summary>
private string __main_showsettings () {
string var__main_ctr;
double var__main_endValue;
double var__main_incValue;
try  {
var__main_ctr = "0";
var__main_endValue = ((__main_cbformat.Items.Count) - 1);
var__main_incValue = var__main_ctr  == "" ? 0 : Double.Parse(var__main_ctr, cul);
while (var__main_incValue <= var__main_endValue) {
if ( LCompareEqual(var__main_imageformat, __main_cbformat.Items[(int)(var__main_ctr == "" ? 0 : Double.Parse(var__main_ctr, cul))].ToString().ToLower(cul)) ) {
__main_cbformat.SelectedIndex = (int)(var__main_ctr == "" ? 0 : Double.Parse(var__main_ctr, cul));
break;
}
var__main_incValue += 1;
var__main_ctr = (var__main_incValue).ToString(cul);
}
var__main_ctr = "0";
var__main_endValue = ((__main_cbzoom.Items.Count) - 1);
var__main_incValue = var__main_ctr  == "" ? 0 : Double.Parse(var__main_ctr, cul);
while (var__main_incValue <= var__main_endValue) {
if ( LCompareEqual(var__main_zoom, __main_cbzoom.Items[(int)(var__main_ctr == "" ? 0 : Double.Parse(var__main_ctr, cul))].ToString()) ) {
__main_cbzoom.SelectedIndex = (int)(var__main_ctr == "" ? 0 : Double.Parse(var__main_ctr, cul));
break;
}
var__main_incValue += 1;
var__main_ctr = (var__main_incValue).ToString(cul);
}
// Count and delay are parsed with cul and truncated to int; the two flags must read "true" or
// "false" for Boolean.Parse.
__main_nuddelay.Value = (int)(var__main_delay == "" ? 0 : Double.Parse(var__main_delay, cul));
__main_nudcount.Value = (int)(var__main_shotscount == "" ? 0 : Double.Parse(var__main_shotscount, cul));
__main_tbname.Text = var__main_imagename;
__main_tbpath.Text = var__main_path2save;
__main_chbsound.Checked = Boolean.Parse(var__main_playsound.ToLower(cul));
__main_chbquest.Checked = Boolean.Parse(var__main_showrequests.ToLower(cul));
__main_nuddelay.ForeColor = Color.FromArgb(-16777216);
__main_nudcount.ForeColor = Color.FromArgb(-16777216);
__main_fmsettings.show();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_showsettings")) return "";
return "";
}
}
/// <summary>
/// Validates the settings form and, only if every check passes, copies its values into the fields,
/// saves them and refreshes the captions. Checks run in order: count and delay not both zero, count
/// within 0 to 100, delay within 0 to 300, file name free of forbidden characters and not blank,
/// folder likewise. The first failing check shows a message, focuses the box where relevant and
/// returns with the fields unchanged.
/// </summary>
private string __main_fmsettings_close () {
try  {
if ( ( __main_nudcount.Value ).ToString(cul) == ("0")  ) {
if ( ( __main_nuddelay.Value ).ToString(cul) == ("0")  ) {
MessageBox.Show("Заданные количество снимков и задержка равны 0!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
return "";
}
}
if ( ( __main_nudcount.Value ) < 0 || ( __main_nudcount.Value ) > 100  ) {
MessageBox.Show("Количество должно быть в диапазоне 0-100!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
return "";
}
if ( ( __main_nuddelay.Value ) < 0 || ( __main_nuddelay.Value ) > 300  ) {
MessageBox.Show("Задержка должна быть в диапазоне 0-300!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
return "";
}
if (__main_isbadsymbolsinfilename(__main_tbname.Text)) {
MessageBox.Show("Имя файла содержит недопустимые символы!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
__main_tbname.Focus();
return "";
}
if (__main_trim(__main_tbname.Text) == "") {
MessageBox.Show("Проверьте поле 'Имя файла'!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
__main_tbname.Focus();
return "";
}
if (__main_isbadsymbolsinpath(__main_tbpath.Text)) {
MessageBox.Show("Путь содержит недопустимые символы!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
__main_tbpath.Focus();
return "";
}
if (__main_trim(__main_tbpath.Text) == "") {
MessageBox.Show("Проверьте поле 'Папка'!", "ScreenGrabber", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
__main_tbpath.Focus();
return "";
}
// Both combos need a selected item here; showsettings selects one whenever the stored value
// matches an item.
var__main_imageformat = __main_cbformat.Items[__main_cbformat.SelectedIndex].ToString().ToLower(cul);
var__main_zoom = __main_cbzoom.Items[__main_cbzoom.SelectedIndex].ToString();
var__main_delay = ( __main_nuddelay.Value ).ToString(cul);
var__main_shotscount = ( __main_nudcount.Value ).ToString(cul);
// The trimmed text is written back into the boxes before it is stored, so the form shows exactly
// what was saved.
__main_tbname.Text = __main_trim(__main_tbname.Text);
__main_tbpath.Text = __main_trim(__main_tbpath.Text);
var__main_imagename = __main_tbname.Text;
var__main_path2save = __main_tbpath.Text;
// Checked states become "true" or "false", the spelling that Boolean.Parse and savesettings
// expect.
var__main_playsound = __main_chbsound.Checked.ToString(cul).ToLower(cul);
var__main_showrequests = __main_chbquest.Checked.ToString(cul).ToLower(cul);
__main_savesettings();
__main_updateoptionsmonitor();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_fmsettings_close")) return "";
return "";
}
}
/// <summary>
/// Focus tracking for setpattern: whichever of the name and folder boxes last got focus receives
/// the next {Date} or {Time} pattern.
/// </summary>
private string __main_tbname_gotfocus () {
try  {
var__main_tb_fname_selected = "true";
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_tbname_gotfocus")) return "";
return "";
}
}
private string __main_tbpath_gotfocus () {
try  {
var__main_tb_fname_selected = "false";
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_tbpath_gotfocus")) return "";
return "";
}
}
/// <summary>
/// Inserts a pattern into the last focused text box at the caret, selects the inserted text and
/// focuses the box; a pattern already present is not added again. Example: text "Shot" with the
/// caret at 4 and "{Date}" gives "Shot{Date}" with 6 characters selected from position 4.
/// </summary>
private string __main_setpattern (string var__main_pattern) {
string var__main_textbox;
string var__main_caret;
try  {
if ( var__main_tb_fname_selected.ToLower(cul) == "true" ) {
var__main_textbox = "tbName";
} else {
var__main_textbox = "tbPath";
}
// The box is fetched from htControls by the same key rule that changetovga uses.
if ( ((IText)htControls["_"+Other.FixRuntimeControlName(var__main_textbox, "main").ToLower(cul)]).Text.IndexOf(var__main_pattern, 0) > -1 ) {
return "";
}
var__main_caret = (((CEnhancedTextBox)htControls["_"+Other.FixRuntimeControlName(var__main_textbox, "main").ToLower(cul)]).SelectionStart).ToString(cul);
((IText)htControls["_"+Other.FixRuntimeControlName(var__main_textbox, "main").ToLower(cul)]).Text = (((IText)htControls["_"+Other.FixRuntimeControlName(var__main_textbox, "main").ToLower(cul)]).Text).Insert((int)(var__main_caret == "" ? 0 : Double.Parse(var__main_caret, cul)), var__main_pattern);
((CEnhancedTextBox)htControls["_"+Other.FixRuntimeControlName(var__main_textbox, "main").ToLower(cul)]).SelectionStart = (int)(var__main_caret == "" ? 0 : Double.Parse(var__main_caret, cul));
((CEnhancedTextBox)htControls["_"+Other.FixRuntimeControlName(var__main_textbox, "main").ToLower(cul)]).SelectionLength = var__main_pattern.Length;
((Control)htControls["_"+Other.FixRuntimeControlName(var__main_textbox, "main").ToLower(cul)]).Focus();
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_setpattern")) return "";
return "";
}
}
/// <summary>
/// The two pattern buttons differ only in the placeholder they pass; createpath and savescreenshot
/// expand {Date}, and only savescreenshot expands {Time}.
/// </summary>
private string __main_btdate_click () {
try  {
__main_setpattern("{Date}");
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btdate_click")) return "";
return "";
}
}
private string __main_bttime_click () {
try  {
__main_setpattern("{Time}");
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_bttime_click")) return "";
return "";
}
}
/// <summary>
/// Opens a folder chooser starting at the root, replacing any earlier chooser in both tables. A
/// confirmed choice is written only to the folder box and is stored when the settings form passes
/// fmsettings_close.
/// </summary>
private string __main_btpathchoose_click () {
try  {
if(htControls["__main_folderdialog"] != null) {
CEnhancedObject.htObjectNames.Remove(htControls["__main_folderdialog"]);
}
__main_folderdialog = new fgControls.fgControls.fgDirChooser();
htControls["__main_folderdialog"] = __main_folderdialog;
CEnhancedObject.htObjectNames[__main_folderdialog] = "__main_folderdialog";
__main_folderdialog.DialogTitel = "Выбор папки";
__main_folderdialog.mnuCanceltext = "Отмена";
__main_folderdialog.mnuOKtext = "Принять";
if (__main_folderdialog.ShowDialog("\\")) {
__main_tbpath.Text = __main_folderdialog.SelectedDir;
}
return "";
}
catch(Exception _ex) {
if ( ShowError(_ex, "_main_btpathchoose_click")) return "";
return "";
}
}
/// <summary>
/// Registers every handler in htSubs under its name, then builds both forms and their controls with
/// fixed positions, colors and fonts, adding each control to its form and to htControls.
/// Hashtable.Add rejects a key that is already present, so this must run only once.
/// </summary>
private void initialize () {
htSubs.Add("__main_btpathchoose_click", new del0(__main_btpathchoose_click));
htSubs.Add("__main_bttime_click", new del0(__main_bttime_click));
htSubs.Add("__main_btdate_click", new del0(__main_btdate_click));
htSubs.Add("__main_setpattern", new del1(__main_setpattern));
htSubs.Add("__main_tbpath_gotfocus", new del0(__main_tbpath_gotfocus));
htSubs.Add("__main_tbname_gotfocus", new del0(__main_tbname_gotfocus));
htSubs.Add("__main_fmsettings_close", new del0(__main_fmsettings_close));
htSubs.Add("__main_showsettings", new del0(__main_showsettings));
htSubs.Add("__main_savesettings", new del0(__main_savesettings));
htSubs.Add("__main_loadsettings", new del0(__main_loadsettings));
htSubs.Add("__main_bthardkeys_click", new del0(__main_bthardkeys_click));
htSubs.Add("__main_bthelp_click", new del0(__main_bthelp_click));
htSubs.Add("__main_addzero", new del1(__main_addzero));
htSubs.Add("__main_delslash", new del1(__main_delslash));
htSubs.Add("__main_addslash", new del1(__main_addslash));
htSubs.Add("__main_trim", new del1(__main_trim));
htSubs.Add("__main_replacebadsymbols", new del2(__main_replacebadsymbols));
htSubs.Add("__main_changetovga", new del0(__main_changetovga));
htSubs.Add("__main_soundex", new del2(__main_soundex));
htSubs.Add("__main_addzero_2", new del1(__main_addzero_2));
htSubs.Add("__main_createpath", new del1(__main_createpath));
htSubs.Add("__main_updateoptionsmonitor", new del0(__main_updateoptionsmonitor));
htSubs.Add("__main_btcancel_click", new del0(__main_btcancel_click));
htSubs.Add("__main_btok_click", new del0(__main_btok_click));
htSubs.Add("__main_btexit_click", new del0(__main_btexit_click));
htSubs.Add("__main_btmultifs_click", new del0(__main_btmultifs_click));
htSubs.Add("__main_btfs_click", new del0(__main_btfs_click));
htSubs.Add("__main_btselarea_click", new del0(__main_btselarea_click));
htSubs.Add("__main_btoptionsmonitor_click", new del0(__main_btoptionsmonitor_click));
htSubs.Add("__main_btcaption_click", new del0(__main_btcaption_click));
htSubs.Add("__main_fmscreen_mousedown", new del2(__main_fmscreen_mousedown));
htSubs.Add("__main_fmscreen_mouseup", new del2(__main_fmscreen_mouseup));
htSubs.Add("__main_fmscreen_mousemove", new del2(__main_fmscreen_mousemove));
htSubs.Add("__main_showcontrols", new del1(__main_showcontrols));
htSubs.Add("__main_cancel", new del0(__main_cancel));
htSubs.Add("__main_exitprog", new del0(__main_exitprog));
htSubs.Add("__main_savearea", new del0(__main_savearea));
htSubs.Add("__main_capturearea", new del0(__main_capturearea));
htSubs.Add("__main_capturewholescreen", new del0(__main_capturewholescreen));
htSubs.Add("__main_multiplecapture", new del0(__main_multiplecapture));
htSubs.Add("__main_showinfo", new del0(__main_showinfo));
htSubs.Add("__main_app_start", new del0(__main_app_start));
// Settings form: its background is painted into the form's graphics right after creation; each
// control then gets its name, layout and style, its event hookup and its entries in the form and
// in htControls.
__main_fmsettings = new Dbasic.EnhancedControls.CEnhancedForm(this);
__main_fmsettings.name = "__main_fmsettings";
__main_fmsettings.Text = "Settings";
__main_fmsettings.BackColor = Color.FromArgb(-4144960);
__main_fmsettings.graphics.FillRectangle(new SolidBrush(this.__main_fmsettings.BackColor), 0, 0, __main_fmsettings.Width, __main_fmsettings.Height);
__main_fmsettings.AddEvents();
htControls.Add("__main_fmsettings", __main_fmsettings);
__main_bthardkeys = new Dbasic.EnhancedControls.CEnhancedButton(this);
__main_bthardkeys.name = "__main_bthardkeys";
__main_bthardkeys.Left = 178;
__main_bthardkeys.Top = 216;
__main_bthardkeys.Width = 55;
__main_bthardkeys.Height = 20;
__main_bthardkeys.Text = "HKey";
__main_bthardkeys.BackColor = Color.FromArgb(-2830136);
__main_bthardkeys.ForeColor = Color.FromArgb(-16777216);
__main_bthardkeys.Enabled = true;
__main_bthardkeys.Visible = true;
__main_bthardkeys.Font = new System.Drawing.Font(__main_bthardkeys.Font.Name, 8F, __main_bthardkeys.Font.Style);
__main_bthardkeys.AddEvents();
this.__main_fmsettings.Controls.Add(__main_bthardkeys);
htControls.Add("__main_bthardkeys", __main_bthardkeys);
__main_bthelp = new Dbasic.EnhancedControls.CEnhancedButton(this);
__main_bthelp.name = "__main_bthelp";
__main_bthelp.Left = 178;
__main_bthelp.Top = 240;
__main_bthelp.Width = 55;
__main_bthelp.Height = 20;
__main_bthelp.Text = "?";
__main_bthelp.BackColor = Color.FromArgb(-2830136);
__main_bthelp.ForeColor = Color.FromArgb(-16777216);
__main_bthelp.Enabled = true;
__main_bthelp.Visible = true;
__main_bthelp.Font = new System.Drawing.Font(__main_bthelp.Font.Name, 10F, __main_bthelp.Font.Style);
__main_bthelp.AddEvents();
this.__main_fmsettings.Controls.Add(__main_bthelp);
htControls.Add("__main_bthelp", __main_bthelp);
__main_bttime = new Dbasic.EnhancedControls.CEnhancedButton(this);
__main_bttime.name = "__main_bttime";
__main_bttime.Left = 178;
__main_bttime.Top = 150;
__main_bttime.Width = 55;
__main_bttime.Height = 20;
__main_bttime.Text = "{Время}";
__main_bttime.BackColor = Color.FromArgb(-2830136);
__main_bttime.ForeColor = Color.FromArgb(-16777216);
__main_bttime.Enabled = true;
__main_bttime.Visible = true;
__main_bttime.Font = new System.Drawing.Font(__main_bttime.Font.Name, 7F, __main_bttime.Font.Style);
__main_bttime.AddEvents();
this.__main_fmsettings.Controls.Add(__main_bttime);
htControls.Add("__main_bttime", __main_bttime);
__main_btdate = new Dbasic.EnhancedControls.CEnhancedButton(this);
__main_btdate.name = "__main_btdate";
__main_btdate.Left = 121;
__main_btdate.Top = 150;
__main_btdate.Width = 55;
__main_btdate.Height = 20;
__main_btdate.Text = "{Дата}";
__main_btdate.BackColor = Color.FromArgb(-2830136);
__main_btdate.ForeColor = Color.FromArgb(-16777216);
__main_btdate.Enabled = true;
__main_btdate.Visible = true;
__main_btdate.Font = new System.Drawing.Font(__main_btdate.Font.Name, 7F, __main_btdate.Font.Style);
__main_btdate.AddEvents();
this.__main_fmsettings.Controls.Add(__main_btdate);
htControls.Add("__main_btdate", __main_btdate);
__main_btpathchoose = new Dbasic.EnhancedControls.CEnhancedButton(this);
__main_btpathchoose.name = "__main_btpathchoose";
__main_btpathchoose.Left = 210;
__main_btpathchoose.Top = 175;
__main_btpathchoose.Width = 26;
__main_btpathchoose.Height = 22;
__main_btpathchoose.Text = "...";
__main_btpathchoose.BackColor = Color.FromArgb(-2830136);
__main_btpathchoose.ForeColor = Color.FromArgb(-16777216);
__main_btpathchoose.Enabled = true;
__main_btpathchoose.Visible = true;
__main_btpathchoose.Font = new System.Drawing.Font(__main_btpathchoose.Font.Name, 12F, __main_btpathchoose.Font.Style);
__main_btpathchoose.AddEvents();
this.__main_fmsettings.Controls.Add(__main_btpathchoose);
htControls.Add("__main_btpathchoose", __main_btpathchoose);
__main_tbpath = new Dbasic.EnhancedControls.CEnhancedTextBox(this);
__main_tbpath.name = "__main_tbpath";
__main_tbpath.Left = 7;
__main_tbpath.Top = 175;
__main_tbpath.Width = 198;
__main_tbpath.Text = "";
__main_tbpath.BackColor = Color.FromArgb(-1);
__main_tbpath.ForeColor = Color.FromArgb(-16777216);
__main_tbpath.Enabled = true;
__main_tbpath.Visible = true;
__main_tbpath.Height = 22;
__main_tbpath.Font = new System.Drawing.Font(__main_tbpath.Font.Name, 9F, __main_tbpath.Font.Style);
__main_tbpath.multiline = false;
__main_tbpath.AddEvents();
this.__main_fmsettings.Controls.Add(__main_tbpath);
htControls.Add("__main_tbpath", __main_tbpath);
__main_lbpath = new Dbasic.EnhancedControls.CEnhancedLabel(this);
__main_lbpath.name = "__main_lbpath";
__main_lbpath.Left = 7;
__main_lbpath.Top = 155;
__main_lbpath.Width = 50;
__main_lbpath.Height = 20;
__main_lbpath.Text = "Папка:";
__main_lbpath.BackColor = Color.FromArgb(-4144960);
__main_lbpath.ForeColor = Color.FromArgb(-16777216);
__main_lbpath.MyEnabled = true;
__main_lbpath.Visible = true;
__main_lbpath.Transparent = true;
__main_lbpath.Font = new System.Drawing.Font(__main_lbpath.Font.Name, 9F, __main_lbpath.Font.Style);
this.__main_fmsettings.Controls.Add(__main_lbpath);
htControls.Add("__main_lbpath", __main_lbpath);
__main_tbname = new Dbasic.EnhancedControls.CEnhancedTextBox(this);
__main_tbname.name = "__main_tbname";
__main_tbname.Left = 58;
__main_tbname.Top = 123;
__main_tbname.Width = 175;
__main_tbname.Text = "ScreenShot";
__main_tbname.BackColor = Color.FromArgb(-1);
__main_tbname.ForeColor = Color.FromArgb(-16777216);
__main_tbname.Enabled = true;
__main_tbname.Visible = true;
__main_tbname.Height = 22;
__main_tbname.Font = new System.Drawing.Font(__main_tbname.Font.Name, 9F, __main_tbname.Font.Style);
__main_tbname.multiline = false;
__main_tbname.AddEvents();
this.__main_fmsettings.Controls.Add(__main_tbname);
htControls.Add("__main_tbname", __main_tbname);
__main_lbname = new Dbasic.EnhancedControls.CEnhancedLabel(this);
__main_lbname.name = "__main_lbname";
__main_lbname.Left = 8;
__main_lbname.Top = 124;
__main_lbname.Width = 50;
__main_lbname.Height = 20;
__main_lbname.Text = "Файл:";
__main_lbname.BackColor = Color.FromArgb(-4144960);
__main_lbname.ForeColor = Color.FromArgb(-16777216);
__main_lbname.MyEnabled = true;
__main_lbname.Visible = true;
__main_lbname.Transparent = true;
__main_lbname.Font = new System.Drawing.Font(__main_lbname.Font.Name, 9F, __main_lbname.Font.Style);
this.__main_fmsettings.Controls.Add(__main_lbname);
htControls.Add("__main_lbname", __main_lbname);
__main_chbquest = new Dbasic.EnhancedControls.CEnhancedCheckBox(this);
__main_chbquest.name = "__main_chbquest";
__main_chbquest.Left = 6;
__main_chbquest.Top = 220;
__main_chbquest.Width = 160;
__main_chbquest.Height = 20;
__main_chbquest.Text = "Запрос на открытие";
__main_chbquest.BackColor = Color.FromArgb(-4144960);
__main_chbquest.ForeColor = Color.FromArgb(-16777216);
__main_chbquest.Enabled = true;
__main_chbquest.Visible = true;
__main_chbquest.Checked = true;
__main_chbquest.Font = new System.Drawing.Font(__main_chbquest.Font.Name, 9F, __main_chbquest.Font.Style);
__main_chbquest.AddEvents();
this.__main_fmsettings.Controls.Add(__main_chbquest);
htControls.Add("__main_chbquest", __main_chbquest);
// The count and delay spinners have maxima of 100 and 300, the same limits fmsettings_close
// checks.
__main_nudcount = new Dbasic.EnhancedControls.CEnhancedNumUpDown(this);
__main_nudcount.name = "__main_nudcount";
__main_nudcount.Left = 156;
__main_nudcount.Top = 92;
__main_nudcount.Width = 75;
__main_nudcount.Maximum = 100;
__main_nudcount.Value = 0;
__main_nudcount.BackColor = Color.FromArgb(-1);
__main_nudcount.Enabled = true;
__main_nudcount.Visible = true;
__main_nudcount.AddEvents();
this.__main_fmsettings.Controls.Add(__main_nudcount);
htControls.Add("__main_nudcount", __main_nudcount);
__main_lbcount = new Dbasic.EnhancedControls.CEnhancedLabel(this);
__main_lbcount.name = "__main_lbcount";
__main_lbcount.Left = 6;
__main_lbcount.Top = 94;
__main_lbcount.Width = 105;
__main_lbcount.Height = 20;
__main_lbcount.Text = "Количество:";
__main_lbcount.BackColor = Color.FromArgb(-4144960);
__main_lbcount.ForeColor = Color.FromArgb(-16777216);
__main_lbcount.MyEnabled = true;
__main_lbcount.Visible = true;
__main_lbcount.Transparent = true;
__main_lbcount.Font = new System.Drawing.Font(__main_lbcount.Font.Name, 9F, __main_lbcount.Font.Style);
this.__main_fmsettings.Controls.Add(__main_lbcount);
htControls.Add("__main_lbcount", __main_lbcount);
__main_nuddelay = new Dbasic.EnhancedControls.CEnhancedNumUpDown(this);
__main_nuddelay.name = "__main_nuddelay";
__main_nuddelay.Left = 156;
__main_nuddelay.Top = 64;
__main_nuddelay.Width = 75;
__main_nuddelay.Maximum = 300;
__main_nuddelay.Value = 0;
__main_nuddelay.BackColor = Color.FromArgb(-1);
__main_nuddelay.Enabled = true;
__main_nuddelay.Visible = true;
__main_nuddelay.AddEvents();
this.__main_fmsettings.Controls.Add(__main_nuddelay);
htControls.Add("__main_nuddelay", __main_nuddelay);
__main_lbdelay = new Dbasic.EnhancedControls.CEnhancedLabel(this);
__main_lbdelay.name = "__main_lbdelay";
__main_lbdelay.Left = 6;
__main_lbdelay.Top = 66;
__main_lbdelay.Width = 105;
__main_lbdelay.Height = 20;
__main_lbdelay.Text = "Задержка (сек):";
__main_lbdelay.BackColor = Color.FromArgb(-4144960);
__main_lbdelay.ForeColor = Color.FromArgb(-16777216);
__main_lbdelay.MyEnabled = true;
__main_lbdelay.Visible = true;
__main_lbdelay.Transparent = true;
__main_lbdelay.Font = new System.Drawing.Font(__main_lbdelay.Font.Name, 9F, __main_lbdelay.Font.Style);
this.__main_fmsettings.Controls.Add(__main_lbdelay);
htControls.Add("__main_lbdelay", __main_lbdelay);
__main_chbsound = new Dbasic.EnhancedControls.CEnhancedCheckBox(this);
__main_chbsound.name = "__main_chbsound";
__main_chbsound.Left = 6;
__main_chbsound.Top = 200;
__main_chbsound.Width = 160;
__main_chbsound.Height = 20;
__main_chbsound.Text = "Звуковой сигнал";
__main_chbsound.BackColor = Color.FromArgb(-4144960);
__main_chbsound.ForeColor = Color.FromArgb(-16777216);
__main_chbsound.Enabled = true;
__main_chbsound.Visible = true;
__main_chbsound.Checked = true;
__main_chbsound.Font = new System.Drawing.Font(__main_chbsound.Font.Name, 9F, __main_chbsound.Font.Style);
__main_chbsound.AddEvents();
this.__main_fmsettings.Controls.Add(__main_chbsound);
htControls.Add("__main_chbsound", __main_chbsound);
__main_lbzoom = new Dbasic.EnhancedControls.CEnhancedLabel(this);
__main_lbzoom.name = "__main_lbzoom";
__main_lbzoom.Left = 7;
__main_lbzoom.Top = 38;
__main_lbzoom.Width = 105;
__main_lbzoom.Height = 20;
__main_lbzoom.Text = "Масштаб (%):";
__main_lbzoom.BackColor = Color.FromArgb(-4144960);
__main_lbzoom.ForeColor = Color.FromArgb(-16777216);
__main_lbzoom.MyEnabled = true;
__main_lbzoom.Visible = true;
__main_lbzoom.Transparent = true;
__main_lbzoom.Font = new System.Drawing.Font(__main_lbzoom.Font.Name, 9F, __main_lbzoom.Font.Style);
this.__main_fmsettings.Controls.Add(__main_lbzoom);
htControls.Add("__main_lbzoom", __main_lbzoom);
__main_cbzoom = new Dbasic.EnhancedControls.CEnhancedCombo(this);
__main_cbzoom.name = "__main_cbzoom";
__main_cbzoom.Left = 156;
__main_cbzoom.Top = 36;
__main_cbzoom.Width = 75;
__main_cbzoom.Height = 22;
__main_cbzoom.Text = "";
__main_cbzoom.BackColor = Color.FromArgb(-1);
__main_cbzoom.ForeColor = Color.FromArgb(-16777216);
__main_cbzoom.Enabled = true;
__main_cbzoom.Visible = true;
__main_cbzoom.Font = new System.Drawing.Font(__main_cbzoom.Font.Name, 9F, __main_cbzoom.Font.Style);
// Zoom items are the exact strings stored in var__main_zoom and matched by showsettings; the
// format items below are upper case and lowered whenever they are read.
__main_cbzoom.Items.Add("50");
__main_cbzoom.Items.Add("60");
__main_cbzoom.Items.Add("70");
__main_cbzoom.Items.Add("80");
__main_cbzoom.Items.Add("90");
__main_cbzoom.Items.Add("100");
__main_cbzoom.Items.Add("120");
__main_cbzoom.Items.Add("150");
__main_cbzoom.Items.Add("200");
this.__main_fmsettings.Controls.Add(__main_cbzoom);
htControls.Add("__main_cbzoom", __main_cbzoom);
__main_cbzoom.AddEvents();
__main_cbformat = new Dbasic.EnhancedControls.CEnhancedCombo(this);
__main_cbformat.name = "__main_cbformat";
__main_cbformat.Left = 156;
__main_cbformat.Top = 9;
__main_cbformat.Width = 75;
__main_cbformat.Height = 22;
__main_cbformat.Text = "";
__main_cbformat.BackColor = Color.FromArgb(-1);
__main_cbformat.ForeColor = Color.FromArgb(-16777216);
__main_cbformat.Enabled = true;
__main_cbformat.Visible = true;
__main_cbformat.Font = new System.Drawing.Font(__main_cbformat.Font.Name, 9F, __main_cbformat.Font.Style);
__main_cbformat.Items.Add("BMP");
__main_cbformat.Items.Add("JPEG");
__main_cbformat.Items.Add("GIF");
__main_cbformat.Items.Add("PNG");
this.__main_fmsettings.Controls.Add(__main_cbformat);
htControls.Add("__main_cbformat", __main_cbformat);
__main_cbformat.AddEvents();
__main_lbformat = new Dbasic.EnhancedControls.CEnhancedLabel(this);
__main_lbformat.name = "__main_lbformat";
__main_lbformat.Left = 6;
__main_lbformat.Top = 11;
__main_lbformat.Width = 105;
__main_lbformat.Height = 20;
__main_lbformat.Text = "Формат файла:";
__main_lbformat.BackColor = Color.FromArgb(-4144960);
__main_lbformat.ForeColor = Color.FromArgb(-16777216);
__main_lbformat.MyEnabled = true;
__main_lbformat.Visible = true;
__main_lbformat.Transparent = true;
__main_lbformat.Font = new System.Drawing.Font(__main_lbformat.Font.Name, 9F, __main_lbformat.Font.Style);
this.__main_fmsettings.Controls.Add(__main_lbformat);
htControls.Add("__main_lbformat", __main_lbformat);
// Capture form: the image buttons stand in a column from top 20 to 220, and OK and Cancel start
// hidden until a drag ends with a valid rectangle.
__main_fmscreen = new Dbasic.EnhancedControls.CEnhancedForm(this);
__main_fmscreen.name = "__main_fmscreen";
__main_fmscreen.Text = "ScreenGrabber";
__main_fmscreen.BackColor = Color.FromArgb(-2302756);
__main_fmscreen.graphics.FillRectangle(new SolidBrush(this.__main_fmscreen.BackColor), 0, 0, __main_fmscreen.Width, __main_fmscreen.Height);
__main_fmscreen.AddEvents();
htControls.Add("__main_fmscreen", __main_fmscreen);
__main_btcancel = new Dbasic.EnhancedControls.CEnhancedImageButton(this);
__main_btcancel.name = "__main_btcancel";
__main_btcancel.Left = 125;
__main_btcancel.Top = 125;
__main_btcancel.Width = 85;
__main_btcancel.Height = 30;
__main_btcancel.Text = "Отмена";
__main_btcancel.BackColor = Color.FromArgb(-65536);
__main_btcancel.ForeColor = Color.FromArgb(-16777216);
__main_btcancel.imageMode = "cStretchImage";
__main_btcancel.Transparent = true;
__main_btcancel.Enabled = true;
__main_btcancel.Visible = false;
__main_btcancel.Font = new System.Drawing.Font(__main_btcancel.Font.Name, 9F, __main_btcancel.Font.Style);
__main_btcancel.AddEvents();
this.__main_fmscreen.Controls.Add(__main_btcancel);
htControls.Add("__main_btcancel", __main_btcancel);
__main_btok = new Dbasic.EnhancedControls.CEnhancedImageButton(this);
__main_btok.name = "__main_btok";
__main_btok.Left = 25;
__main_btok.Top = 125;
__main_btok.Width = 85;
__main_btok.Height = 30;
__main_btok.Text = "OK";
__main_btok.BackColor = Color.FromArgb(-16744448);
__main_btok.ForeColor = Color.FromArgb(-16777216);
__main_btok.imageMode = "cStretchImage";
__main_btok.Transparent = true;
__main_btok.Enabled = true;
__main_btok.Visible = false;
__main_btok.Font = new System.Drawing.Font(__main_btok.Font.Name, 9F, __main_btok.Font.Style);
__main_btok.AddEvents();
this.__main_fmscreen.Controls.Add(__main_btok);
htControls.Add("__main_btok", __main_btok);
__main_btexit = new Dbasic.EnhancedControls.CEnhancedImageButton(this);
__main_btexit.name = "__main_btexit";
__main_btexit.Left = 10;
__main_btexit.Top = 220;
__main_btexit.Width = 220;
__main_btexit.Height = 35;
__main_btexit.Text = "Выход";
__main_btexit.BackColor = Color.FromArgb(-4144960);
__main_btexit.ForeColor = Color.FromArgb(-16777216);
__main_btexit.imageMode = "cStretchImage";
__main_btexit.Transparent = true;
__main_btexit.Enabled = true;
__main_btexit.Visible = true;
__main_btexit.Font = new System.Drawing.Font(__main_btexit.Font.Name, 10F, __main_btexit.Font.Style);
__main_btexit.AddEvents();
this.__main_fmscreen.Controls.Add(__main_btexit);
htControls.Add("__main_btexit", __main_btexit);
__main_btmultifs = new Dbasic.EnhancedControls.CEnhancedImageButton(this);
__main_btmultifs.name = "__main_btmultifs";
__main_btmultifs.Left = 10;
__main_btmultifs.Top = 180;
__main_btmultifs.Width = 220;
__main_btmultifs.Height = 35;
__main_btmultifs.Text = "Авто";
__main_btmultifs.BackColor = Color.FromArgb(-4144960);
__main_btmultifs.ForeColor = Color.FromArgb(-16777216);
__main_btmultifs.imageMode = "cStretchImage";
__main_btmultifs.Transparent = true;
__main_btmultifs.Enabled = true;
__main_btmultifs.Visible = true;
__main_btmultifs.Font = new System.Drawing.Font(__main_btmultifs.Font.Name, 10F, __main_btmultifs.Font.Style);
__main_btmultifs.AddEvents();
this.__main_fmscreen.Controls.Add(__main_btmultifs);
htControls.Add("__main_btmultifs", __main_btmultifs);
__main_btfs = new Dbasic.EnhancedControls.CEnhancedImageButton(this);
__main_btfs.name = "__main_btfs";
__main_btfs.Left = 10;
__main_btfs.Top = 140;
__main_btfs.Width = 220;
__main_btfs.Height = 35;
__main_btfs.Text = "Весь экран";
__main_btfs.BackColor = Color.FromArgb(-4144960);
__main_btfs.ForeColor = Color.FromArgb(-16777216);
__main_btfs.imageMode = "cStretchImage";
__main_btfs.Transparent = true;
__main_btfs.Enabled = true;
__main_btfs.Visible = true;
__main_btfs.Font = new System.Drawing.Font(__main_btfs.Font.Name, 10F, __main_btfs.Font.Style);
__main_btfs.AddEvents();
this.__main_fmscreen.Controls.Add(__main_btfs);
htControls.Add("__main_btfs", __main_btfs);
__main_btselarea = new Dbasic.EnhancedControls.CEnhancedImageButton(this);
__main_btselarea.name = "__main_btselarea";
__main_btselarea.Left = 10;
__main_btselarea.Top = 100;
__main_btselarea.Width = 220;
__main_btselarea.Height = 35;
__main_btselarea.Text = "Участок экрана";
__main_btselarea.BackColor = Color.FromArgb(-4144960);
__main_btselarea.ForeColor = Color.FromArgb(-16777216);
__main_btselarea.imageMode = "cStretchImage";
__main_btselarea.Transparent = true;
__main_btselarea.Enabled = true;
__main_btselarea.Visible = true;
__main_btselarea.Font = new System.Drawing.Font(__main_btselarea.Font.Name, 10F, __main_btselarea.Font.Style);
__main_btselarea.AddEvents();
this.__main_fmscreen.Controls.Add(__main_btselarea);
htControls.Add("__main_btselarea", __main_btselarea);
__main_btoptionsmonitor = new Dbasic.EnhancedControls.CEnhancedImageButton(this);
__main_btoptionsmonitor.name = "__main_btoptionsmonitor";
__main_btoptionsmonitor.Left = 10;
__main_btoptionsmonitor.Top = 60;
__main_btoptionsmonitor.Width = 220;
__main_btoptionsmonitor.Height = 35;
__main_btoptionsmonitor.Text = "Настройки";
__main_btoptionsmonitor.BackColor = Color.FromArgb(-4144960);
__main_btoptionsmonitor.ForeColor = Color.FromArgb(-16777216);
__main_btoptionsmonitor.imageMode = "cStretchImage";
__main_btoptionsmonitor.Transparent = true;
__main_btoptionsmonitor.Enabled = true;
__main_btoptionsmonitor.Visible = true;
__main_btoptionsmonitor.Font = new System.Drawing.Font(__main_btoptionsmonitor.Font.Name, 10F, __main_btoptionsmonitor.Font.Style);
__main_btoptionsmonitor.AddEvents();
this.__main_fmscreen.Controls.Add(__main_btoptionsmonitor);
htControls.Add("__main_btoptionsmonitor", __main_btoptionsmonitor);
// The caption button starts without text; app_start gives it text only when there is no Skin
// folder.
__main_btcaption = new Dbasic.EnhancedControls.CEnhancedImageButton(this);
__main_btcaption.name = "__main_btcaption";
__main_btcaption.Left = 10;
__main_btcaption.Top = 20;
__main_btcaption.Width = 220;
__main_btcaption.Height = 35;
__main_btcaption.Text = "";
__main_btcaption.BackColor = Color.FromArgb(-4144960);
__main_btcaption.ForeColor = Color.FromArgb(-16777216);
__main_btcaption.imageMode = "cStretchImage";
__main_btcaption.Transparent = true;
__main_btcaption.Enabled = true;
__main_btcaption.Visible = true;
__main_btcaption.Font = new System.Drawing.Font(__main_btcaption.Font.Name, 12F, __main_btcaption.Font.Style);
__main_btcaption.AddEvents();
this.__main_fmscreen.Controls.Add(__main_btcaption);
htControls.Add("__main_btcaption", __main_btcaption);
}}}
