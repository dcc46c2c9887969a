/*
 * Converts a WPF key press into the character the current keyboard layout produces, using the
 * Win32 ToUnicode call. Convert maps the WPF Key to a virtual-key code and a scan code. It then
 * builds a key-state table in which only Alt, Ctrl and Shift can be marked as pressed. It returns
 * the one character produced, or '\0'.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Input;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// Enables conversion from a <see cref="KeyEventArgs"/> to a unicode character
    /// </summary>
    public static class WPFInputKeyToUnicode
    {
        [DllImport("user32.dll")]
        private static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState,
           [Out, MarshalAs(UnmanagedType.LPWStr, SizeConst = 64)]
        StringBuilder pwszBuff, int cchBuff, uint wFlags);

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int VK_SHIFT = 0x10;
        private const int VK_CONTROL = 0x11;
        private const int VK_MENU = 0x12;

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKey(uint uCode, uint uMapType);

        /// <summary>
        /// Converts the given <see cref="KeyEventArgs"/> to a unicode <see cref="char"/>
        /// </summary>
        /// <param name="args"></param>
        /// <returns>The unicode representation of <paramref name="args"/></returns>
        public static char Convert(KeyEventArgs args)
        {
            int virtualKeyCode = KeyInterop.VirtualKeyFromKey(args.Key);
            // Map type 0 translates a virtual-key code into a scan code.
            uint scanCode = MapVirtualKey((uint)virtualKeyCode, 0);
            
            // There is one byte per virtual key, and the high bit 0x80 marks a key as down. All
            // other entries stay zero, so lock-key toggles such as Caps Lock are not applied.
            byte[] keyState = new byte[256];

            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) keyState[VK_MENU] = 0x80;
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) keyState[VK_CONTROL] = 0x80;
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) keyState[VK_SHIFT] = 0x80;

            StringBuilder sb = new StringBuilder(5); // Buffer for the ToUnicode method

            int retVal = ToUnicode((uint)virtualKeyCode, scanCode, keyState, sb, sb.Capacity, 0);
            // Only a result of exactly one character is returned. Zero, negative results for dead
            // keys and multi-character results all fall through to '\0'.
            if (retVal == 1) return sb[0];

            return '\0';
        }
    }
}
