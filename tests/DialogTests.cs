/*
 * Tests for the import and export dialog handlers and small window helpers. Each test fakes a
 * dialog from real windows: its handle is stored at +4 of the dialog object and a child is made
 * per control id. The checks tick a box, call the click handler, and expect both the dialog field
 * and the matching module-wide option to follow the box's state.
 */
using Xunit;

public unsafe class DialogTests
{
    /// <summary>
    /// A dialog window, its window handle at +4 of the dialog object, and a child for each control id.
    /// </summary>
    private static HWND__* NewDialog(byte* dialog, params int[] controlIds)
    {
        // The child windows pass their id in the menu argument, which Win32 uses as a child's
        // control id.
        HWND__* window = Module1.CreateWindowExA(0u, null, null, 0u, 0, 0, 0, 0, null, null, null, null);
        *(HWND__**)(dialog + 4) = window;
        foreach (int id in controlIds)
        {
            Module1.CreateWindowExA(0u, null, null, 0u, 0, 0, 0, 0, window, (void*)id, null, null);
        }

        return window;
    }

    private static void TickAndUntick(HWND__* window, int box, System.Action click, int* field, System.Func<int> option)
    {
        // Ticking then unticking proves that the handler reads the box each time, and does not
        // just toggle or set a value.
        foreach (uint state in new[] { 1u, 0u })
        {
            Module1.CheckDlgButton(window, box, state);
            click();
            Assert.Equal((int)state, *field);
            Assert.Equal((int)state, option());
        }
    }

    [Fact]
    public void TheImportDialogsBoxesSetItsFlagsAndOptionsAndItsProgressBarMoves()
    {
        Catldlg dialog;
        byte* d = (byte*)&dialog;
        // Control 207 is the progress bar. The other ids are the boxes used below.
        HWND__* window = NewDialog(d, 220, 221, 229, 234, 207);
        // The four import flags sit at offsets 32, 36, 40 and 44 of the dialog object.
        TickAndUntick(window, 221, () => Module1.OnPreserveGroupsClicked((Catldlg*)d, 0, 221, null, null), (int*)(d + 32), () => Module1.preservegroups);
        TickAndUntick(window, 229, () => Module1.OnUseMaterialsClicked((Catldlg*)d, 0, 229, null, null), (int*)(d + 36), () => Module1.usematerials);
        TickAndUntick(window, 220, () => Module1.OnAutoFacetClicked((Catldlg*)d, 0, 220, null, null), (int*)(d + 40), () => Module1.nDoAutoFacet);
        TickAndUntick(window, 234, () => Module1.OnDazImportClicked((Catldlg*)d, 0, 234, null, null), (int*)(d + 44), () => Module1.nDazImport);
        Module1.SetImportProgress((Catldlg*)d, 40);
        // The value read back from control 207 must equal the 40 given to SetImportProgress.
        Assert.Equal(40, Module1.SendMessageA(Module1.GetDlgItem(window, 207), 1032u, 0u, 0));
    }

    [Fact]
    public void TheExportDialogsBoxesSetItsFlagsAndOptionsAndItsProgressBarMoves()
    {
        CatlOBJExportdlg dialog;
        byte* d = (byte*)&dialog;
        HWND__* window = NewDialog(d, 235, 236, 237, 207);
        // The three export flags sit at offsets 32, 36 and 40, like the import dialog's first
        // three.
        TickAndUntick(window, 235, () => Module1.OnAlphaExportClicked((CatlOBJExportdlg*)d, 0, 235, null, null), (int*)(d + 32), () => Module1.AlphaExport);
        TickAndUntick(window, 236, () => Module1.OnSelectedAnimExportClicked((CatlOBJExportdlg*)d, 0, 236, null, null), (int*)(d + 36), () => Module1.nSelObjAnimExport);
        TickAndUntick(window, 237, () => Module1.OnUvScaleOffsetClicked((CatlOBJExportdlg*)d, 0, 237, null, null), (int*)(d + 40), () => Module1.nUVScaleOffset);
        Module1.SetExportProgress((CatlOBJExportdlg*)d, 75);
        Assert.Equal(75, Module1.SendMessageA(Module1.GetDlgItem(window, 207), 1032u, 0u, 0));
    }

    [Fact]
    public void WindowHelpersReachTheWindowsTheyName()
    {
        // Eight bytes are enough for the window handle that NewDialog stores at +4, which a
        // CWindow at owner+4 then wraps.
        byte* owner = stackalloc byte[8];
        HWND__* window = NewDialog(owner, 300);
        sbyte* text = stackalloc sbyte[16];
        Assert.Equal(1, Module1.SetItemText((ATL.CWindow*)(owner + 4), 300, Native.Ansi("ready")));
        // GetDlgItemTextA returns 5, the length of "ready".
        Assert.Equal(5u, Module1.GetDlgItemTextA(window, 300, text, 16));
        Assert.Equal("ready", Native.Text(text));
        // No control has id 301, so SetItemText reports 0.
        Assert.Equal(0, Module1.SetItemText((ATL.CWindow*)(owner + 4), 301, Native.Ansi("lost")));
        Assert.Equal(1, Module1.Invalidate((ATL.CWindow*)(owner + 4), 1));
    }
}
