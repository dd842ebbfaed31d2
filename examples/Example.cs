// Uses the two libraries: draws a picture, edits it with ImageLibEx and saves it, then prints what
// bDeviceInfo tells of this machine.
using System;
using System.Drawing;
using bDeviceInfo;
using ImageLibEx;

class Example
{
	static void Main(string[] args)
	{
		string file = args.Length > 0 ? args[0] : "example.png";
		BitmapEx picture = new BitmapEx(120, 80);
		using (Graphics g = Graphics.FromImage(picture.Value))
		{
			g.Clear(Color.White);
			g.DrawRectangle(Pens.Black, 10, 10, 100, 60);
		}
		// Paint the inside of the frame yellow, then blend a blue square over it at 50 percent.
		new FloodFill().Fill(picture.Value, 60, 40, Color.Yellow.ToArgb(), Color.White.ToArgb());
		using (Bitmap square = new Bitmap(40, 40))
		{
			using (Graphics g = Graphics.FromImage(square)) g.Clear(Color.Blue);
			picture.AlphaBlend(square, new Rectangle(0, 0, 40, 40), 50, 40, 20, false, 0);
		}
		picture.RotateLeft();
		picture.Zoom(150);
		picture.SaveImage(file, "p");
		Console.WriteLine("Saved " + file + ", " + picture.Width + " x " + picture.Height);

		Class_bDeviceInfo info = new Class_bDeviceInfo();
		Console.WriteLine("OS: " + info.GetOSVersionString());
		Console.WriteLine("Display: " + info.GetDisplayWidth() + " x " + info.GetDisplayHeight());
	}
}
