using System.Runtime.InteropServices;

// The native types that Module1 reaches through pointers and byte offsets. None has members: a Size is
// given where a caller declares one or where its offsets set it, as the comments in Module1 describe.
namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CSimpleStringA { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CStringA { }
    // String manager +0, data length +4, allocated length +8, reference count +12; the text follows.
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CStringData { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComBSTR { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CComVariant { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CWindow { }
    // The thunk at +8, whose code sits at its +12.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CWindowImplBase { }
    internal struct CWindowImplRoot { }
    internal struct CWndProcThunk { }
    internal struct CAtlBaseModule { }
    // A pointer to the text, then a 128-byte inline buffer.
    [StructLayout(LayoutKind.Sequential, Size = 132)] internal struct CA2AEX_128 { }
    internal struct _ATL_CATMAP_ENTRY { }

    namespace _ATL_SAFE_ALLOCA_IMPL
    {
        // The head of the list of blocks; each block's node links to the one before it.
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        internal struct CAtlSafeAllocBufferManager
        {
            [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CAtlSafeAllocBufferNode { }
        }
    }

    // Holders of one interface pointer.
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtr_IRdColor { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtr_IRfEncapsulatorSet { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtr_IRfFileIOHelper { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtr_IRfKernelSet { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtr_IRfTriangulatorSet { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtr_IRpFileIOPck { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtr_IRpMeshModifiers { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtr_IRsBaseNode { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRdColor { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRdMatrixf { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRdMesh { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRdTriangleNeighboursStream { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRfEncapsulatorSet { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRfFileIOHelper { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRfKernelSet { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRfMaterialListSet { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRfMeshSet { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRfTriangulatorSet { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRnEncapsulator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRpFileIOPck { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRpKernel { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRpMeshModifiers { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRsBaseNode { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRsConnector { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRsGenStream { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComPtrBase_IRsNode { }
    internal struct NoAddRefRelease_IRdColor { }
    internal struct NoAddRefRelease_IRdMesh { }
    internal struct NoAddRefRelease_IRdTriangleNeighboursStream { }
    internal struct NoAddRefRelease_IRfEncapsulatorSet { }
    internal struct NoAddRefRelease_IRfFileIOHelper { }
    internal struct NoAddRefRelease_IRfKernelSet { }
    internal struct NoAddRefRelease_IRfMaterialListSet { }
    internal struct NoAddRefRelease_IRfMeshSet { }
    internal struct NoAddRefRelease_IRfTriangulatorSet { }
    internal struct NoAddRefRelease_IRnEncapsulator { }
    internal struct NoAddRefRelease_IRpFileIOPck { }
    internal struct NoAddRefRelease_IRpKernel { }
    internal struct NoAddRefRelease_IRpMeshModifiers { }
    internal struct NoAddRefRelease_IRsBaseNode { }
    internal struct NoAddRefRelease_IRsGenStream { }
    internal struct NoAddRefRelease_IRsNode { }
    // Holders of an interface that nothing here names.
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ad { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ae { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ag { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct cq { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ef { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct eh { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ej { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ek { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct el { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct em { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct en { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ey { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ez { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct fa { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct fc { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct fd { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct fk { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct fl { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct x { }
}

namespace std
{
    // Vectors: allocator +8, first +12, last +16, end of storage +20.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct vector_CComBSTR { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct vector_CStringA { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct vector_RtTriangulatorSetTriangle { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct vector_char { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct vector_int { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct vector_tagRtPoint { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct vector_uint { }
    // The vector's tag at +0 and the element pointer at +4.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct vector_CStringA_iterator { }
    internal struct allocator_CComBSTR { }
    internal struct allocator_CStringA { }
    internal struct allocator_RtTriangulatorSetTriangle { }
    internal struct allocator_int { }
    internal struct allocator_tagRtPoint { }
    internal struct allocator_tagRtPoint2f { }
    internal struct allocator_tagRtUVcoord { }
    internal struct allocator_uint { }
    // Buffers, and gd, hold one pointer to their storage.
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct buffer_CComBSTR { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct buffer_FileData { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct buffer_RtTriangulatorSetTriangle { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct buffer_char { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct buffer_int { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct buffer_tagRtPoint { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct buffer_tagRtPoint2f { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct buffer_tagRtUVcoord { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct buffer_uint { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gd { }
    internal struct forward_iterator_tag { }
    internal struct _Nonscalar_ptr_iterator_tag { }
    internal struct _Range_checked_iterator_tag { }
    // Its message, a std::string, at +12.
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct logic_error { }
    // Text inline at +4 while the capacity at +24 is under 16, else a pointer to it at +4; length at +20.
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct basic_string_char { }
}

// Windows and OLE.
internal struct HWND__ { }
internal struct HINSTANCE__ { }
internal struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _GUID { }
// The type at 0, the value at +8.
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct tagVARIANT { }

// The host's interfaces, opaque to the plug-in.
internal struct IRdColor { }
internal struct IRdMatrixf { }
internal struct IRdMesh { }
internal struct IRdTriangleNeighboursStream { }
internal struct IRfEncapsulatorSet { }
internal struct IRfFileIOHelper { }
internal struct IRfKernelSet { }
internal struct IRfMaterialListSet { }
internal struct IRfMeshSet { }
internal struct IRfTriangulatorSet { }
internal struct IRnEncapsulator { }
internal struct IRpFileIOPck { }
internal struct IRpKernel { }
internal struct IRpMeshModifiers { }
internal struct IRsBaseNode { }
internal struct IRsConnector { }
internal struct IRsDataCache { }
internal struct IRsGenStream { }
internal struct IRsNode { }

// The plug-in's own.
// x, y, z floats.
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct tagRtPoint { }
internal struct tagRtPoint2f { }
internal struct tagRtUVcoord { }
// The three vertex indices at +12, +16 and +20.
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct RtTriangulatorSetTriangle { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct RtEdge { }
// Index, edge and edge-pointer arrays: buffer +0, capacity +4, count +8.
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct IndexArray { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct EdgeArray { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct EdgePointerArray { }
// The import options dialog: window handle +4; groups +32, materials +36, auto facet +40, Daz import +44.
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct Catldlg { }
// The export options dialog: window handle +4; alpha +32, selected animation +36, UV scale/offset +40.
[StructLayout(LayoutKind.Sequential, Size = 44)] internal struct CatlOBJExportdlg { }
// Its first interface at 0, its second at +4, its reference count at +8.
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CRcOBJExport { }
internal struct CRcApOpenToolbar { }
internal struct CRcCvrtToRsObj { }
internal struct CRcLoadOBJDlgCmd { }
