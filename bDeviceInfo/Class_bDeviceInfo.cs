/*
 * Reports the OS version and the primary screen's pixel size from a stateless class, so each call
 * reads the current value.
 */
using System;

namespace bDeviceInfo
{
    public class Class_bDeviceInfo : IDisposable
    {
        // Constructor
        public Class_bDeviceInfo()
        {
        }

        /* GetOSVersionString  */
        public string GetOSVersionString()
        {
            return System.Environment.OSVersion.ToString();
        }

        /* GetDisplayHeight  */
        public int GetDisplayHeight()
        {
            // Bounds covers the whole primary screen, taskbar included, unlike WorkingArea.
            return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }

        /* GetDisplayWidth  */
        public int GetDisplayWidth()
        {
            return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
        }

        public void Dispose() { }
    }
}
