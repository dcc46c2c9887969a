using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Input;

namespace SIMULTAN.UI.Win32Interop
{
    /// <summary>
    /// Functions of the Windows user interface library (user32.dll)
    /// </summary>
    public static class User32
    {
        [DllImport("user32.dll", EntryPoint = "ToUnicode")]
        private static extern int NativeToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState,
            [Out, MarshalAs(UnmanagedType.LPWStr, SizeConst = 64)] StringBuilder pwszBuff, int cchBuff, uint wFlags);

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKey(uint uCode, uint uMapType);

        /// <summary>
        /// Moves the mouse cursor
        /// </summary>
        /// <param name="x">The horizontal position on the screen, in pixels</param>
        /// <param name="y">The vertical position on the screen, in pixels</param>
        /// <returns>True when the cursor was moved</returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetCursorPos(int x, int y);

        /// <summary>
        /// Returns the character a key types on the current keyboard layout when no modifier key is held
        /// (for example '/' for <see cref="Key.OemQuestion"/> on an English layout)
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>The character, or '\0' when the key types no single character</returns>
        public static char ToUnicode(Key key)
        {
            int virtualKey = KeyInterop.VirtualKeyFromKey(key);
            uint scanCode = MapVirtualKey((uint)virtualKey, 0);

            byte[] keyState = new byte[256];
            var buffer = new StringBuilder(5);

            int result = NativeToUnicode((uint)virtualKey, scanCode, keyState, buffer, buffer.Capacity, 0);
            if (result == 1)
                return buffer[0];
            return '\0';
        }
    }
}
