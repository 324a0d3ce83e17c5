/*
 * Tests of the command objects' small COM answers, an exporter's reference-counted release,
 * CComPtr assignment, and the module's exit-handler registration. A fake COM object is built from
 * malloc'd memory, with managed delegates in the AddRef and Release vtable slots that count calls
 * in static fields.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class CommandTests
{
    [Fact]
    public void CommandObjectsReportTheirUndoFlagAndAnswerSOk()
    {
        // The flag starts at 9, so each call's write of 0 or 1 is visible.
        byte flag = 9, handled = 0;
        Assert.Equal(0, Module1.ExportIsUndoable(null, &flag));
        Assert.Equal(1, flag);
        Module1.ToolbarIsUndoable(null, &flag);
        Assert.Equal(0, flag);
        Module1.ConvertIsUndoable(null, &flag);
        Assert.Equal(1, flag);
        Module1.LoadDialogIsUndoable(null, &flag);
        Assert.Equal(0, flag);
        Assert.Equal(0, Module1.ExportHandleConnectorEvent(null, default, &handled));
        Assert.Equal(0, Module1.ConvertHandleConnectorValue(null, default, null, &handled));
    }

    [Fact]
    public void AnExporterHeldTwiceIsFreedOnlyByTheSecondRelease()
    {
        // An odd size that nothing else here asks for, so the heap hands out the freed block next.
        var exporter = (CRcOBJExport*)Module1.malloc(332u);
        *(int*)((byte*)exporter + 8) = 2;
        // The count at offset 8 is set to 2. Release is called through the interface pointer at
        // +4, so it must step back to the object's start.
        Module1.ExportReleaseFromInterface((CRcOBJExport*)((byte*)exporter + 4));
        Assert.Equal(1, *(int*)((byte*)exporter + 8));
        Module1.ExportReleaseFromInterface((CRcOBJExport*)((byte*)exporter + 4));
        // Only the second release frees the block, which the next malloc of the same size hands
        // back.
        Assert.Equal((IntPtr)exporter, (IntPtr)Module1.malloc(332u));
    }

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate uint CountCall(IntPtr self);

    /// <summary>
    /// These counters are shared by every counting object, so each test resets them after setup.
    /// </summary>
    private static int addRefs, releases;
    /// <summary>
    /// The delegates live in static readonly fields, which keeps them alive while native code holds
    /// their function pointers.
    /// </summary>
    private static readonly CountCall AddRef = self => (uint)++addRefs;
    private static readonly CountCall Release = self => (uint)++releases;

    private static IUnknown* NewCountingObject()
    {
        var vtable = (IntPtr*)Module1.malloc(332u);
        // Slots 1 and 2 are the AddRef and Release positions of an IUnknown vtable. Slot 0 is
        // never called here.
        vtable[1] = Marshal.GetFunctionPointerForDelegate(AddRef);
        vtable[2] = Marshal.GetFunctionPointerForDelegate(Release);
        // The 4-byte instance holds only the vtable pointer.
        var instance = (IntPtr*)Module1.malloc(4u);
        *instance = (IntPtr)vtable;
        return (IUnknown*)instance;
    }

    [Fact]
    public void AssigningANewNodeAddRefsItAndReleasesTheOldOneButTheSameNodeIsLeftAlone()
    {
        IUnknown* oldNode = NewCountingObject(), newNode = NewCountingObject();
        ATL.CComPtr_IRsBaseNode ptr, lp;
        *(IUnknown**)&ptr = oldNode;
        *(IUnknown**)&lp = newNode;
        addRefs = releases = 0;
        // Assigning a different node AddRefs the new one, Releases the old one and returns the new
        // pointer.
        Assert.Equal((IntPtr)newNode, (IntPtr)Module1.AssignRsBaseNodePtr(&ptr, &lp));
        Assert.Equal((IntPtr)newNode, *(IntPtr*)&ptr);
        Assert.Equal((1, 1), (addRefs, releases));
        // Assigning the pointer it already holds changes neither count.
        Assert.Equal((IntPtr)newNode, (IntPtr)Module1.AssignRsBaseNodePtr(&ptr, &lp));
        Assert.Equal((1, 1), (addRefs, releases));
    }

    [Fact]
    public void LoadingTheModuleRegistersBothExitHandlers()
    {
        Assert.Contains((IntPtr)(delegate*<void>)&Module1.ImportCleanup, Module1.exitHandlers);
        Assert.Contains((IntPtr)(delegate*<void>)&Module1.ExportCleanup, Module1.exitHandlers);
    }
}
