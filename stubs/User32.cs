// Stand-in for user32. There is no screen here: a window is an entry in a table in memory with a
// parent, a control id, a check state, a text and a progress position, and the calls that the plug-in
// makes act on that table. CreateWindowExA, CheckDlgButton, PBM_GETPOS and GetDlgItemTextA are there
// for the host's part (the example and the tests), which builds the dialogs and reads them back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private sealed class Window
    {
        internal IntPtr Handle;
        internal IntPtr Parent;
        internal int Id;
        internal uint Check;
        internal byte[] Text;
        internal int Position;
    }

    private static readonly Dictionary<IntPtr, Window> windows = new Dictionary<IntPtr, Window>();

    // The buttons of each MB_ type, in order; MB_DEFBUTTON2 and 3 pick the second and third.
    private static readonly int[][] messageBoxButtons =
    {
        new[] { 1 }, new[] { 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 2 }, new[] { 6, 7 }, new[] { 4, 2 },
        new[] { 2, 10, 11 },
    };

    internal static unsafe HWND__* CreateWindowExA(uint dwExStyle, sbyte* lpClassName, sbyte* lpWindowName,
        uint dwStyle, int X, int Y, int nWidth, int nHeight, HWND__* hWndParent, void* hMenu,
        HINSTANCE__* hInstance, void* lpParam)
    {
        // For a child window hMenu is its control id.
        var window = new Window
        {
            Handle = (IntPtr)(0x10000 + windows.Count * 4),
            Parent = (IntPtr)hWndParent,
            Id = (int)hMenu,
            Text = CopyText(lpWindowName),
        };
        windows.Add(window.Handle, window);
        return (HWND__*)window.Handle;
    }

    internal static unsafe HWND__* GetDlgItem(HWND__* hDlg, int nIDDlgItem)
    {
        foreach (Window window in windows.Values)
        {
            if (window.Parent == (IntPtr)hDlg && window.Id == nIDDlgItem)
            {
                return (HWND__*)window.Handle;
            }
        }

        return null;
    }

    internal static unsafe uint IsDlgButtonChecked(HWND__* hDlg, int nIDButton)
    {
        Window window = FindWindow(GetDlgItem(hDlg, nIDButton));
        return window == null ? 0u : window.Check;
    }

    internal static unsafe int CheckDlgButton(HWND__* hDlg, int nIDButton, uint uCheck)
    {
        Window window = FindWindow(GetDlgItem(hDlg, nIDButton));
        if (window == null)
        {
            return 0;
        }

        window.Check = uCheck;
        return 1;
    }

    internal static unsafe int SendMessageA(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        Window window = FindWindow(hWnd);
        if (window == null)
        {
            return 0;
        }

        switch (Msg)
        {
            // PBM_SETPOS answers the old position.
            case 1026u:
                int previous = window.Position;
                window.Position = (int)wParam;
                return previous;
            // PBM_GETPOS
            case 1032u:
                return window.Position;
            default:
                return 0;
        }
    }

    internal static unsafe int SetDlgItemTextA(HWND__* hDlg, int nIDDlgItem, sbyte* lpString)
    {
        Window window = FindWindow(GetDlgItem(hDlg, nIDDlgItem));
        if (window == null)
        {
            return 0;
        }

        window.Text = CopyText(lpString);
        return 1;
    }

    internal static unsafe uint GetDlgItemTextA(HWND__* hDlg, int nIDDlgItem, sbyte* lpString, int cchMax)
    {
        Window window = FindWindow(GetDlgItem(hDlg, nIDDlgItem));
        int length = window == null ? 0 : Math.Min(window.Text.Length, cchMax - 1);
        if (length > 0)
        {
            Marshal.Copy(window.Text, 0, (IntPtr)lpString, length);
        }

        if (cchMax > 0)
        {
            lpString[length] = 0;
        }

        return (uint)length;
    }

    internal static unsafe int InvalidateRect(HWND__* hWnd, void* lpRect, int bErase)
    {
        return FindWindow(hWnd) == null ? 0 : 1;
    }

    internal static unsafe int MessageBoxA(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
    {
        Console.WriteLine("[" + new string(lpCaption) + "] " + new string(lpText));
        if ((uType & 15u) >= messageBoxButtons.Length)
        {
            return 0;
        }

        int[] buttons = messageBoxButtons[uType & 15u];
        return buttons[Math.Min((int)((uType >> 8) & 15u), buttons.Length - 1)];
    }

    private static unsafe Window FindWindow(HWND__* hWnd)
    {
        windows.TryGetValue((IntPtr)hWnd, out Window window);
        return window;
    }

    private static unsafe byte[] CopyText(sbyte* text)
    {
        var copy = new byte[lstrlenA(text)];
        if (copy.Length > 0)
        {
            Marshal.Copy((IntPtr)text, copy, 0, copy.Length);
        }

        return copy;
    }
}
