using System;

namespace bDeviceInfo
{
    /// <summary>
    /// Dispose holds no resources, so callers may omit it.
    /// </summary>
    public class Class_bDeviceInfo : IDisposable
    {
        // Constructor
        public Class_bDeviceInfo()
        {
        }

        /* GetOSVersionString  */
        public string GetOSVersionString()
        {
            string strReturn = System.Environment.OSVersion.ToString();
            return strReturn;
        }

        /* GetDisplayHeight  */
        public int GetDisplayHeight()
        {
            // Bounds covers the whole primary display in pixels, including the taskbar area; use
            // WorkingArea instead if only the usable desktop region is wanted.
            int intReturn = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            return intReturn;
        }

        /* GetDisplayWidth  */
        public int GetDisplayWidth()
        {
            int intReturn = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            return intReturn;
        }

        public void Dispose() { }
    }
}
