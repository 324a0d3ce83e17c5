/*
 * Acts as the host around the plug-in: it builds the import and export option dialogs as windows
 * in the in-memory window table, ticks some boxes, runs each box's handler and prints the option
 * globals and progress positions. It then queries a conversion command and runs its vector helpers
 * on one triangle. Each dialog's handle slot at +4 is filled before any handler gets the dialog.
 */
using System;

/// <summary>
/// Does the host's part: it makes the options dialogs' windows, ticks boxes and calls their handlers as
/// the dialogs' message maps would, calls a command object's callbacks and runs one mesh conversion step.
/// </summary>
internal static unsafe class Program
{
    /// <summary>
    /// Each child gets the dialog window as its parent and its id as hMenu, which is how GetDlgItem
    /// later finds the control by parent and id.
    /// </summary>
    private static HWND__* NewDialog(byte* dialog, params int[] controlIds)
    {
        HWND__* window = Module1.CreateWindowExA(0u, null, null, 0u, 0, 0, 0, 0, null, null, null, null);
        *(HWND__**)(dialog + 4) = window;
        foreach (int id in controlIds)
        {
            Module1.CreateWindowExA(0u, null, null, 0u, 0, 0, 0, 0, window, (void*)id, null, null);
        }

        return window;
    }

    /// <summary>
    /// Control 207 is the progress bar in both dialogs; with no such control, GetDlgItem gives null
    /// and SendMessageA answers 0.
    /// </summary>
    private static int Progress(HWND__* dialog)
    {
        // PBM_GETPOS
        return Module1.SendMessageA(Module1.GetDlgItem(dialog, 207), 1032u, 0u, 0);
    }

    private static void Main()
    {
        Catldlg import;
        var importDialog = &import;
        HWND__* window = NewDialog((byte*)importDialog, 220, 221, 229, 234, 207);
        // Only 221 and 234 are ticked, while all four handlers run, so 229 and 220 reach their
        // handlers unticked.
        Module1.CheckDlgButton(window, 221, 1u);
        Module1.CheckDlgButton(window, 234, 1u);
        Module1.OnPreserveGroupsClicked(importDialog, 0, 221, Module1.GetDlgItem(window, 221), null);
        Module1.OnUseMaterialsClicked(importDialog, 0, 229, Module1.GetDlgItem(window, 229), null);
        Module1.OnDazImportClicked(importDialog, 0, 234, Module1.GetDlgItem(window, 234), null);
        Module1.OnAutoFacetClicked(importDialog, 0, 220, Module1.GetDlgItem(window, 220), null);
        Module1.SetImportProgress(importDialog, 60);
        Console.WriteLine($"import: preservegroups={Module1.preservegroups} usematerials={Module1.usematerials} " +
            $"nDazImport={Module1.nDazImport} nDoAutoFacet={Module1.nDoAutoFacet} progress={Progress(window)}");

        CatlOBJExportdlg export;
        var exportDialog = &export;
        window = NewDialog((byte*)exportDialog, 235, 236, 237, 207);
        Module1.CheckDlgButton(window, 235, 1u);
        Module1.CheckDlgButton(window, 237, 1u);
        Module1.OnAlphaExportClicked(exportDialog, 0, 235, Module1.GetDlgItem(window, 235), null);
        Module1.OnSelectedAnimExportClicked(exportDialog, 0, 236, Module1.GetDlgItem(window, 236), null);
        Module1.OnUvScaleOffsetClicked(exportDialog, 0, 237, Module1.GetDlgItem(window, 237), null);
        Module1.SetExportProgress(exportDialog, 100);
        Console.WriteLine($"export: AlphaExport={Module1.AlphaExport} nSelObjAnimExport={Module1.nSelObjAnimExport} " +
            $"nUVScaleOffset={Module1.nUVScaleOffset} progress={Progress(window)}");

        CRcCvrtToRsObj convert;
        byte handled = 0, undoable = 0;
        int hr = Module1.ConvertHandleConnectorEvent(&convert, default, &handled);
        Module1.ConvertIsUndoable(&convert, &undoable);
        Console.WriteLine($"conversion command: HandleConnectorEvent=0x{hr:X8} IsUndoable={undoable}");

        // The triangle (0,0,0) (1,0,0) (0,1,1): its normal is the cross product of two of its edges.
        float* normal = stackalloc[] { 0f, -1f, 1f };
        float* u = stackalloc float[3];
        float* v = stackalloc float[3];
        // The same pointer is source and destination, so the vector (0,-1,1), of length √2, is
        // overwritten in place.
        Module1.Normalize(&convert, (tagRtPoint*)normal, (tagRtPoint*)normal);
        Module1.ComputePerpendicularAxes(&convert, (tagRtPoint*)u, (tagRtPoint*)v, (tagRtPoint*)normal);
        Console.WriteLine($"normal ({normal[0]}, {normal[1]}, {normal[2]}): u ({u[0]}, {u[1]}, {u[2]}), v ({v[0]}, {v[1]}, {v[2]})");

        // Its vertices 0, 1, 2 become 10, 11, 12 in the converted mesh.
        int* triangle = stackalloc int[] { 0, 0, 0, 0, 1, 2 };
        int* remapped = stackalloc int[6];
        int* oldIndices = stackalloc[] { 0, 1, 2 };
        int* newIndices = stackalloc[] { 10, 11, 12 };
        std.vector_int oldVector, newVector;
        // Zeroed, so its first, last and end pointers are null: an empty vector with no storage.
        std.vector_RtTriangulatorSetTriangle triangles = default;
        SetVector((byte*)&oldVector, oldIndices, 3);
        SetVector((byte*)&newVector, newIndices, 3);
        Module1.RemapTriangle(&convert, (RtTriangulatorSetTriangle*)triangle, &oldVector, &newVector,
            (RtTriangulatorSetTriangle*)remapped, &triangles);
        // The first element is reached through the vector's first pointer at +12.
        int* appended = *(int**)((byte*)&triangles + 12);
        Console.WriteLine($"triangle (0, 1, 2) remapped: ({appended[3]}, {appended[4]}, {appended[5]})");
    }

    /// <summary>
    /// Last and end both sit at values + count, so the vector holds count elements and no spare
    /// room; the storage stays on the caller's stack.
    /// </summary>
    private static void SetVector(byte* vector, int* values, int count)
    {
        *(int**)(vector + 12) = values;
        *(int**)(vector + 16) = values + count;
        *(int**)(vector + 20) = values + count;
    }
}
