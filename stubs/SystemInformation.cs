// Stand-in for the one Windows Forms class the game reads (Windows Forms does not run on Linux):
// the frame sizes of the game's window as SDL reports them, zero where the window has no frame.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace System.Windows.Forms
{
    public static class SystemInformation
    {
        private const string sdl = "libSDL2-2.0.so.0";

        [DllImport(sdl)]
        private static extern IntPtr SDL_GL_GetCurrentWindow();

        [DllImport(sdl)]
        private static extern int SDL_GetWindowBordersSize(IntPtr window, out int top, out int left, out int bottom, out int right);

        /// <summary>
        /// The left and bottom frame of the window.
        /// </summary>
        public static Size FrameBorderSize
        {
            get
            {
                int top, left, bottom, right;
                getBorders(out top, out left, out bottom, out right);
                return new Size(left, bottom);
            }
        }

        /// <summary>
        /// The part of the top frame above the bottom frame's thickness: the title bar.
        /// </summary>
        public static int CaptionHeight
        {
            get
            {
                int top, left, bottom, right;
                getBorders(out top, out left, out bottom, out right);
                return top - bottom;
            }
        }

        private static void getBorders(out int top, out int left, out int bottom, out int right)
        {
            top = left = bottom = right = 0;
            IntPtr window = SDL_GL_GetCurrentWindow();
            if (window == IntPtr.Zero || SDL_GetWindowBordersSize(window, out top, out left, out bottom, out right) != 0)
                top = left = bottom = right = 0;
        }
    }
}
