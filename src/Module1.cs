internal partial class Module1
{
	internal static int ReturnZeroA(int unused)
	{
		return 0;
	}
	internal static int ReturnZeroB(int unused)
	{
		return 0;
	}
	/// <summary>
	/// Registers ImportCleanup with _atexit_m, so it runs at exit once per registration.
	/// </summary>
	internal unsafe static void RegisterImportCleanup()
	{
		_atexit_m(&ImportCleanup);
	}
	/// <summary>
	/// Reads the dialog's window handle from offset 4 and finds child control 207. It then sends
	/// message 1026 (WM_USER + 2) with Percent as wParam and 0 as lParam. Percent is cast to uint,
	/// so a negative value arrives as a large unsigned number.
	/// </summary>
	internal unsafe static void SetImportProgress(Catldlg* dialog, int Percent)
	{
		SendMessageA(GetDlgItem(*(HWND__**)((byte*)dialog + 4), 207), 1026u, (uint)Percent, 0);
	}
	/// <summary>
	/// Each checkbox handler here reads one button's state, stores it in a dialog field and copies
	/// it into a global, so the two stay equal. This one uses control 221, offset 32 and
	/// preservegroups. The value is what IsDlgButtonChecked returns (0, 1, or 2 for indeterminate),
	/// not a strict boolean. notifyCode, controlId, control and handled are not used, and 0 is
	/// returned.
	/// </summary>
	internal unsafe static int OnPreserveGroupsClicked(Catldlg* dialog, ushort notifyCode, ushort controlId, HWND__* control, int* handled)
	{
		uint isChecked = IsDlgButtonChecked(*(HWND__**)((byte*)dialog + 4), 221);
		*(int*)((byte*)dialog + 32) = (int)isChecked;
		preservegroups = (int)isChecked;
		return 0;
	}
	/// <summary>
	/// Same pattern as OnPreserveGroupsClicked, for control 229, dialog offset 36 and the global
	/// usematerials.
	/// </summary>
	internal unsafe static int OnUseMaterialsClicked(Catldlg* dialog, ushort notifyCode, ushort controlId, HWND__* control, int* handled)
	{
		uint isChecked = IsDlgButtonChecked(*(HWND__**)((byte*)dialog + 4), 229);
		*(int*)((byte*)dialog + 36) = (int)isChecked;
		usematerials = (int)isChecked;
		return 0;
	}
	/// <summary>
	/// Same pattern, for control 234, dialog offset 44 and the global nDazImport.
	/// </summary>
	internal unsafe static int OnDazImportClicked(Catldlg* dialog, ushort notifyCode, ushort controlId, HWND__* control, int* handled)
	{
		uint isChecked = IsDlgButtonChecked(*(HWND__**)((byte*)dialog + 4), 234);
		*(int*)((byte*)dialog + 44) = (int)isChecked;
		nDazImport = (int)isChecked;
		return 0;
	}
	/// <summary>
	/// Same pattern, for control 220, dialog offset 40 and nDoAutoFacet. The four import flags sit
	/// at offsets 32, 36, 40 and 44.
	/// </summary>
	internal unsafe static int OnAutoFacetClicked(Catldlg* dialog, ushort notifyCode, ushort controlId, HWND__* control, int* handled)
	{
		uint isChecked = IsDlgButtonChecked(*(HWND__**)((byte*)dialog + 4), 220);
		*(int*)((byte*)dialog + 40) = (int)isChecked;
		nDoAutoFacet = (int)isChecked;
		return 0;
	}
	/// <summary>
	/// Returns the interface pointer stored in the holder's first field, with no AddRef. The caller
	/// must not Release it.
	/// </summary>
	internal unsafe static IRsNode* GetNode(ATL.CComPtrBase_IRsNode* holder)
	{
		return *(IRsNode**)holder;
	}
	/// <summary>
	/// Returns the same stored pointer as GetNode, typed as the no-AddRef/Release wrapper for
	/// member access through the holder.
	/// </summary>
	internal unsafe static ATL.NoAddRefRelease_IRsNode* AccessNode(ATL.CComPtrBase_IRsNode* holder)
	{
		return *(ATL.NoAddRefRelease_IRsNode**)holder;
	}
	/// <summary>
	/// Writes a 32-bit zero into the holder's first field, leaving an empty pointer. The 4-byte
	/// width matches the 32-bit pointer layout used by all the offsets in this class.
	/// </summary>
	internal unsafe static ATL.ae* InitNullPointer(ATL.ae* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	/// <summary>
	/// Starts the BSTR holder empty by zeroing its pointer field.
	/// </summary>
	internal unsafe static ATL.CComBSTR* ConstructBstr(ATL.CComBSTR* bstr)
	{
		*(int*)bstr = 0;
		return bstr;
	}
	/// <summary>
	/// Frees the held BSTR with SysFreeString. The field keeps its old value, so the holder must
	/// not be used again afterwards.
	/// </summary>
	internal unsafe static void DestroyBstr(ATL.CComBSTR* bstr)
	{
		SysFreeString(*(char**)bstr);
	}
	/// <summary>
	/// Returns null, meaning an empty category map.
	/// </summary>
	internal unsafe static ATL._ATL_CATMAP_ENTRY* GetCategoryMap()
	{
		return null;
	}
	/// <summary>
	/// Registers ExportCleanup with _atexit_m, in the same way as RegisterImportCleanup.
	/// </summary>
	internal unsafe static void RegisterExportCleanup()
	{
		_atexit_m(&ExportCleanup);
	}
	/// <summary>
	/// Same as SetImportProgress: control 207 of the export dialog gets message 1026 with Percent
	/// as wParam.
	/// </summary>
	internal unsafe static void SetExportProgress(CatlOBJExportdlg* dialog, int Percent)
	{
		SendMessageA(GetDlgItem(*(HWND__**)((byte*)dialog + 4), 207), 1026u, (uint)Percent, 0);
	}
	/// <summary>
	/// Export checkbox handler with the same pattern as the import ones: control 235, offset 32,
	/// AlphaExport.
	/// </summary>
	internal unsafe static int OnAlphaExportClicked(CatlOBJExportdlg* dialog, ushort notifyCode, ushort controlId, HWND__* control, int* handled)
	{
		uint isChecked = IsDlgButtonChecked(*(HWND__**)((byte*)dialog + 4), 235);
		*(int*)((byte*)dialog + 32) = (int)isChecked;
		AlphaExport = (int)isChecked;
		return 0;
	}
	/// <summary>
	/// Control 236, offset 36, nSelObjAnimExport.
	/// </summary>
	internal unsafe static int OnSelectedAnimExportClicked(CatlOBJExportdlg* dialog, ushort notifyCode, ushort controlId, HWND__* control, int* handled)
	{
		uint isChecked = IsDlgButtonChecked(*(HWND__**)((byte*)dialog + 4), 236);
		*(int*)((byte*)dialog + 36) = (int)isChecked;
		nSelObjAnimExport = (int)isChecked;
		return 0;
	}
	/// <summary>
	/// Control 237, offset 40, nUVScaleOffset.
	/// </summary>
	internal unsafe static int OnUvScaleOffsetClicked(CatlOBJExportdlg* dialog, ushort notifyCode, ushort controlId, HWND__* control, int* handled)
	{
		uint isChecked = IsDlgButtonChecked(*(HWND__**)((byte*)dialog + 4), 237);
		*(int*)((byte*)dialog + 40) = (int)isChecked;
		nUVScaleOffset = (int)isChecked;
		return 0;
	}
	/// <summary>
	/// Adds other to point in place, one float at a time at offsets 0, 4 and 8, and returns point
	/// so calls can chain. For example, (1,2,3) plus (4,5,6) leaves point at (5,7,9). other is
	/// unchanged unless it is the same point, in which case each component doubles.
	/// </summary>
	internal unsafe static tagRtPoint* AddPoint(tagRtPoint* point, tagRtPoint* other)
	{
		*(float*)point += *(float*)other;
		*(float*)((byte*)point + 4) += *(float*)((byte*)other + 4);
		*(float*)((byte*)point + 8) += *(float*)((byte*)other + 8);
		return point;
	}
	/// <summary>
	/// The export connector callbacks all return 0 (S_OK) and never write pHandled, so its value
	/// stays whatever the caller set.
	/// </summary>
	internal unsafe static int ExportHandleConnectorData(CRcOBJExport* self, _GUID con_id, IRsDataCache* pDataCache, tagVARIANT* pVtData, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ExportQueryConnectorData(CRcOBJExport* self, _GUID con_id, IRsDataCache* pDataCache, tagVARIANT* pvtData, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ExportHandleConnectorValue(CRcOBJExport* self, _GUID con_id, tagVARIANT* pVtData, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ExportHandleConnectorEvent(CRcOBJExport* self, _GUID con_id, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ExportReservedA(CRcOBJExport* self)
	{
		return 0;
	}
	internal unsafe static int ExportReservedB(CRcOBJExport* self)
	{
		return 0;
	}
	internal unsafe static int ExportReservedC(CRcOBJExport* self)
	{
		return 0;
	}
	/// <summary>
	/// Reports the exporter as undoable by writing 1, where the toolbar version writes 0.
	/// </summary>
	internal unsafe static int ExportIsUndoable(CRcOBJExport* self, byte* isUndoable)
	{
		*isUndoable = 1;
		return 0;
	}
	/// <summary>
	/// ReleaseExporter receives the address 4 bytes before self. The pointer passed in must
	/// therefore be the one at that offset inside the exporter, not the exporter's start.
	/// </summary>
	internal unsafe static int ExportReleaseFromInterface(CRcOBJExport* self)
	{
		ReleaseExporter((CRcOBJExport*)((byte*)self - 4));
		return 0;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static ATL.CStringA* CopyConstructString(ATL.CStringA* target, ATL.CStringA* strSrc)
	{
		// The copy shares the source buffer. The header 16 bytes before the text is handed to CloneStringData,
		// and the target points 16 bytes past whatever header comes back.
		ATL.CStringData* pStringData = CloneStringData((ATL.CStringData*)(*(byte**)strSrc - 16));
		*(byte**)target = (byte*)pStringData + 16;
		return target;
	}
	/// <summary>
	/// Forwards to the CSimpleStringA overload and returns target for chaining.
	/// </summary>
	internal unsafe static ATL.CStringA* AssignString(ATL.CStringA* target, ATL.CStringA* strSrc)
	{
		AssignString((ATL.CSimpleStringA*)target, (ATL.CSimpleStringA*)strSrc);
		return target;
	}
	/// <summary>
	/// A null psz raises -2147467259 (E_FAIL) through AtlThrow. Otherwise _mbscmp gives a
	/// multibyte-aware result: negative, zero or positive.
	/// </summary>
	internal unsafe static int CompareToText(ATL.CStringA* str, sbyte* psz)
	{
		if (psz == null)
		{
			AtlThrow(-2147467259);
		}
		return _mbscmp(*(byte**)str, (byte*)psz);
	}
	/// <summary>
	/// _mbsrchr finds the last match, and the result is its byte offset from the start of the
	/// buffer. For example, "a/b/c" searched for '/' gives 3, and no match gives -1.
	/// </summary>
	internal unsafe static int ReverseFind(ATL.CStringA* str, sbyte ch)
	{
		sbyte* found = (sbyte*)_mbsrchr(*(byte**)str, (byte)ch);
		return (found == null) ? (-1) : (int)(found - *(sbyte**)str);
	}
	/// <summary>
	/// Returns the raw character buffer, which stays valid only until the string is next changed.
	/// </summary>
	internal unsafe static sbyte* GetString(ATL.CSimpleStringA* str)
	{
		return *(sbyte**)str;
	}
	/// <summary>
	/// Measures pszSrc up to its terminator, and a null source counts as length 0. For example,
	/// "abc" becomes SetString(str, pszSrc, 3).
	/// </summary>
	internal unsafe static void SetString(ATL.CSimpleStringA* str, sbyte* pszSrc)
	{
		int length = 0;
		if (pszSrc != null)
		{
			while (pszSrc[length] != 0)
			{
				length++;
			}
		}
		SetString(str, pszSrc, length);
	}
	internal unsafe static sbyte* ToCharPointer(ATL.CSimpleStringA* str)
	{
		return *(sbyte**)str;
	}
	internal unsafe static ATL.cq* InitNullPointer(ATL.cq* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	/// <summary>
	/// Returns the address of the held pointer, for use as an out-parameter. Writing through it
	/// replaces the stored pointer directly, with no Release of the old one in this code.
	/// </summary>
	internal unsafe static IRpKernel** GetKernelAddress(ATL.CComPtrBase_IRpKernel* holder)
	{
		return (IRpKernel**)holder;
	}
	internal unsafe static ATL.NoAddRefRelease_IRpKernel* AccessKernel(ATL.CComPtrBase_IRpKernel* holder)
	{
		return *(ATL.NoAddRefRelease_IRpKernel**)holder;
	}
	internal unsafe static ATL.x* InitNullPointer(ATL.x* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static IRsNode** GetNodeAddress(ATL.CComPtrBase_IRsNode* holder)
	{
		return (IRsNode**)holder;
	}
	internal unsafe static ATL.fl* AccessHeldInterface(ATL.fk* holder)
	{
		return *(ATL.fl**)holder;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNull(ATL.fk* holder)
	{
		return *(int*)holder == 0;
	}
	/// <summary>
	/// The array header holds a buffer pointer at 0, an int at 4 and the element count at 8, all
	/// set to zero here. An empty array has a null buffer, so FreeIndexArray can pass it to free.
	/// </summary>
	internal unsafe static IndexArray* InitIndexArray(IndexArray* array)
	{
		*(int*)((byte*)array + 4) = 0;
		*(int*)((byte*)array + 8) = 0;
		*(int*)array = 0;
		return array;
	}
	/// <summary>
	/// Frees only the buffer. The header fields keep their old values, so call InitIndexArray
	/// before any reuse.
	/// </summary>
	internal unsafe static void FreeIndexArray(IndexArray* array)
	{
		free(*(void**)array);
	}
	/// <summary>
	/// Empties the array by zeroing the count at offset 8. The buffer is kept for reuse.
	/// </summary>
	internal unsafe static void ClearIndexArray(IndexArray* array)
	{
		*(int*)((byte*)array + 8) = 0;
	}
	internal unsafe static uint GetIndexCount(IndexArray* array)
	{
		return (uint)(*(int*)((byte*)array + 8));
	}
	/// <summary>
	/// Returns the address of the 4-byte element at index, with no range check against the count.
	/// For example, index 3 is byte 12 of the buffer.
	/// </summary>
	internal unsafe static uint* GetIndexAt(IndexArray* array, uint index)
	{
		return (uint*)(*(byte**)array + index * 4u);
	}
	internal unsafe static IRsBaseNode* GetBaseNode(ATL.CComPtrBase_IRsBaseNode* holder)
	{
		return *(IRsBaseNode**)holder;
	}
	internal unsafe static ATL.NoAddRefRelease_IRsBaseNode* AccessBaseNode(ATL.CComPtrBase_IRsBaseNode* holder)
	{
		return *(ATL.NoAddRefRelease_IRsBaseNode**)holder;
	}
	internal unsafe static ATL.ef* InitNullPointer(ATL.ef* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static IRsConnector** GetConnectorAddress(ATL.CComPtrBase_IRsConnector* holder)
	{
		return (IRsConnector**)holder;
	}
	internal unsafe static ATL.eh* InitNullPointer(ATL.eh* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static ATL.ej* InitNullPointer(ATL.ej* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static ATL.ek* InitNullPointer(ATL.ek* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static ATL.el* InitNullPointer(ATL.el* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static ATL.em* InitNullPointer(ATL.em* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static ATL.en* InitNullPointer(ATL.en* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static IRnEncapsulator* GetEncapsulator(ATL.CComPtrBase_IRnEncapsulator* holder)
	{
		return *(IRnEncapsulator**)holder;
	}
	/// <summary>
	/// The vector keeps its first, last and end pointers at offsets 12, 16 and 20. The count is
	/// (last - first) &gt;&gt; 2, because each CStringA is one 4-byte pointer. For example, first
	/// 0x1000 and last 0x100C give 12 &gt;&gt; 2 = 3.
	/// </summary>
	internal unsafe static uint GetStringCount(std.vector_CStringA* vector)
	{
		return (uint)((*(int*)((byte*)vector + 16) - *(int*)((byte*)vector + 12)) >> 2);
	}
	/// <summary>
	/// An out-of-range _Pos calls _invalid_parameter_noinfo. If that call returns, the address is
	/// still computed and returned.
	/// </summary>
	internal unsafe static ATL.CStringA* GetStringAt(std.vector_CStringA* vector, uint _Pos)
	{
		if (_Pos >= (uint)((*(int*)((byte*)vector + 16) - *(int*)((byte*)vector + 12)) >> 2))
		{
			_invalid_parameter_noinfo();
		}
		return (ATL.CStringA*)(*(byte**)((byte*)vector + 12) + _Pos * 4u);
	}
	internal unsafe static IRdMesh* GetMesh(ATL.CComPtrBase_IRdMesh* holder)
	{
		return *(IRdMesh**)holder;
	}
	internal unsafe static ATL.NoAddRefRelease_IRdMesh* AccessMesh(ATL.CComPtrBase_IRdMesh* holder)
	{
		return *(ATL.NoAddRefRelease_IRdMesh**)holder;
	}
	internal unsafe static IRdMatrixf* GetMatrix(ATL.CComPtrBase_IRdMatrixf* holder)
	{
		return *(IRdMatrixf**)holder;
	}
	internal unsafe static ATL.ey* InitNullPointer(ATL.ey* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static IRfMeshSet** GetMeshSetAddress(ATL.CComPtrBase_IRfMeshSet* holder)
	{
		return (IRfMeshSet**)holder;
	}
	internal unsafe static ATL.NoAddRefRelease_IRfMeshSet* AccessMeshSet(ATL.CComPtrBase_IRfMeshSet* holder)
	{
		return *(ATL.NoAddRefRelease_IRfMeshSet**)holder;
	}
	internal unsafe static ATL.ez* InitNullPointer(ATL.ez* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static IRfMaterialListSet* GetMaterialListSet(ATL.CComPtrBase_IRfMaterialListSet* holder)
	{
		return *(IRfMaterialListSet**)holder;
	}
	internal unsafe static IRfMaterialListSet** GetMaterialListSetAddress(ATL.CComPtrBase_IRfMaterialListSet* holder)
	{
		return (IRfMaterialListSet**)holder;
	}
	internal unsafe static ATL.NoAddRefRelease_IRfMaterialListSet* AccessMaterialListSet(ATL.CComPtrBase_IRfMaterialListSet* holder)
	{
		return *(ATL.NoAddRefRelease_IRfMaterialListSet**)holder;
	}
	internal unsafe static ATL.fa* InitNullPointer(ATL.fa* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static IRdTriangleNeighboursStream* GetNeighboursStream(ATL.CComPtrBase_IRdTriangleNeighboursStream* holder)
	{
		return *(IRdTriangleNeighboursStream**)holder;
	}
	internal unsafe static IRdTriangleNeighboursStream** GetNeighboursStreamAddress(ATL.CComPtrBase_IRdTriangleNeighboursStream* holder)
	{
		return (IRdTriangleNeighboursStream**)holder;
	}
	internal unsafe static ATL.NoAddRefRelease_IRdTriangleNeighboursStream* AccessNeighboursStream(ATL.CComPtrBase_IRdTriangleNeighboursStream* holder)
	{
		return *(ATL.NoAddRefRelease_IRdTriangleNeighboursStream**)holder;
	}
	internal unsafe static ATL.fc* InitNullPointer(ATL.fc* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static IRsGenStream* GetGenStream(ATL.CComPtrBase_IRsGenStream* holder)
	{
		return *(IRsGenStream**)holder;
	}
	internal unsafe static IRsGenStream** GetGenStreamAddress(ATL.CComPtrBase_IRsGenStream* holder)
	{
		return (IRsGenStream**)holder;
	}
	internal unsafe static ATL.NoAddRefRelease_IRsGenStream* AccessGenStream(ATL.CComPtrBase_IRsGenStream* holder)
	{
		return *(ATL.NoAddRefRelease_IRsGenStream**)holder;
	}
	internal unsafe static EdgeArray* InitEdgeArray(EdgeArray* edges)
	{
		*(int*)((byte*)edges + 4) = 0;
		*(int*)((byte*)edges + 8) = 0;
		*(int*)edges = 0;
		return edges;
	}
	internal unsafe static void FreeEdgeArray(EdgeArray* edges)
	{
		free(*(void**)edges);
	}
	/// <summary>
	/// Offset 4 holds the capacity and offset 8 the count. When they are equal, GrowEdgeArray runs
	/// before the count is raised. The return value points at the new last 24-byte element, which
	/// is not initialised here. For example, count 2 becomes 3, giving buffer + 3*24 - 24 = buffer
	/// + 48, which is element 2.
	/// </summary>
	internal unsafe static RtEdge* AddEdge(EdgeArray* edges)
	{
		if (*(int*)((byte*)edges + 4) == *(int*)((byte*)edges + 8))
		{
			GrowEdgeArray(edges);
		}
		*(int*)((byte*)edges + 8) = *(int*)((byte*)edges + 8) + 1;
		uint count = (uint)(*(int*)((byte*)edges + 8));
		return (RtEdge*)(*(byte**)edges + count * 24u - 24);
	}
	/// <summary>
	/// Zeroes the count and keeps the buffer and capacity.
	/// </summary>
	internal unsafe static void ClearEdgeArray(EdgeArray* edges)
	{
		*(int*)((byte*)edges + 8) = 0;
	}
	/// <summary>
	/// Element address at index * 24, with no range check.
	/// </summary>
	internal unsafe static RtEdge* GetEdgeAt(EdgeArray* edges, uint index)
	{
		return (RtEdge*)(*(byte**)edges + index * 24u);
	}
	internal unsafe static EdgePointerArray* InitEdgePointerArray(EdgePointerArray* array)
	{
		*(int*)((byte*)array + 4) = 0;
		*(int*)((byte*)array + 8) = 0;
		*(int*)array = 0;
		return array;
	}
	internal unsafe static void FreeEdgePointerArray(EdgePointerArray* array)
	{
		free(*(void**)array);
	}
	internal unsafe static void ClearEdgePointerArray(EdgePointerArray* array)
	{
		*(int*)((byte*)array + 8) = 0;
	}
	internal unsafe static uint GetEdgePointerCount(EdgePointerArray* array)
	{
		return (uint)(*(int*)((byte*)array + 8));
	}
	/// <summary>
	/// Each element is a 4-byte RtEdge pointer, so index 5 is at byte 20. There is no range check.
	/// </summary>
	internal unsafe static RtEdge** GetEdgePointerAt(EdgePointerArray* array, uint index)
	{
		return (RtEdge**)(*(byte**)array + index * 4u);
	}
	/// <summary>
	/// Deletes the held object. The holder still contains the old address afterwards.
	/// </summary>
	internal unsafe static void DeleteHeldPointer(std.gd* holder)
	{
		delete(*(void**)holder);
	}
	/// <summary>
	/// Same length scan as SetString(str, pszSrc), with a null source treated as empty. Returns
	/// target for chaining.
	/// </summary>
	internal unsafe static ATL.CStringA* AssignString(ATL.CStringA* target, sbyte* pszSrc)
	{
		int length = 0;
		if (pszSrc != null)
		{
			while (pszSrc[length] != 0)
			{
				length++;
			}
		}
		SetString((ATL.CSimpleStringA*)target, pszSrc, length);
		return target;
	}
	internal unsafe static ATL.ag* InitNullPointer(ATL.ag* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	/// <summary>
	/// Starts by zeroing first, last and end, so a capacity of 0 leaves a valid empty vector and
	/// returns false. Otherwise one block is reserved, first and last both point at it (no elements
	/// yet) and end is set to the block plus capacity * 4 bytes. For example, a capacity of 5 puts
	/// end 20 bytes in. No strings are constructed here.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool AllocateStrings(std.vector_CStringA* vector, uint _Capacity)
	{
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
		if (_Capacity == 0u)
		{
			return false;
		}
		// 1073741823 is the largest count whose byte size (count * 4) fits in 32 bits. A larger
		// capacity goes to ThrowLengthError.
		if (1073741823u < _Capacity)
		{
			ThrowLengthError();
		}
		ATL.CStringA* buffer = AllocateStringBlock((std.allocator_CStringA*)((byte*)vector + 8), _Capacity);
		*(ATL.CStringA**)((byte*)vector + 12) = buffer;
		*(ATL.CStringA**)((byte*)vector + 16) = buffer;
		*(ATL.CStringA**)((byte*)vector + 20) = (ATL.CStringA*)((byte*)buffer + _Capacity * 4);
		return true;
	}
	/// <summary>
	/// Destroys the strings in [first, last), deletes the block, then zeroes all three pointers. A
	/// second call then sees a null first and does nothing.
	/// </summary>
	internal unsafe static void ReleaseStrings(std.vector_CStringA* vector)
	{
		ATL.CStringA* first = *(ATL.CStringA**)((byte*)vector + 12);
		if (first != null)
		{
			DestroyStrings(first, *(ATL.CStringA**)((byte*)vector + 16), (std.allocator_CStringA*)((byte*)vector + 8), default);
			delete(first);
		}
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
	}
	internal unsafe static ATL.fd* InitNullPointer(ATL.fd* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static void DestroyStringRange(std.vector_CStringA* vector, ATL.CStringA* _First, ATL.CStringA* _Last)
	{
		DestroyStrings(_First, _Last, (std.allocator_CStringA*)((byte*)vector + 8), default);
	}
	/// <summary>
	/// Deletes the block. The allocator and count are not used.
	/// </summary>
	internal unsafe static void DeallocateStrings(std.allocator_CStringA* allocator, ATL.CStringA* _Ptr, uint count)
	{
		delete(_Ptr);
	}
	/// <summary>
	/// Assigns [_First, _Last) into the range that ends at _Dest, working from the last element
	/// back. A destination that overlaps the source further right is therefore read before it is
	/// overwritten. Destination slots must already hold constructed strings, because AssignString
	/// is used.
	/// </summary>
	internal unsafe static ATL.CStringA* CopyStringsBackward(ATL.CStringA* _First, ATL.CStringA* _Last, ATL.CStringA* _Dest)
	{
		// The return value is the start of the destination range. For example, _First = 100, _Last
		// = 112 and _Dest = 120 give 120 - 12 = 108.
		ATL.CStringA* result = (ATL.CStringA*)((byte*)_Dest - ((((byte*)_Last - (byte*)_First) >> 2) << 2));
		byte* source = (byte*)_Last;
		if (_First != _Last)
		{
			// In that example the offset is 8, so the loop copies 108 to 116, then 104 to 112,
			// then 100 to 108.
			long offset = (byte*)_Dest - (byte*)_Last;
			do
			{
				source -= 4;
				AssignString((ATL.CSimpleStringA*)(source + offset), (ATL.CSimpleStringA*)source);
			}
			while (source != (byte*)_First);
		}
		return result;
	}
	/// <summary>
	/// Copy-constructs at _Ptr by sharing _Val's data, as CopyConstructString does, and a null _Ptr
	/// skips the copy.
	/// </summary>
	internal unsafe static void ConstructStringAt(std.allocator_CStringA* allocator, ATL.CStringA* _Ptr, ATL.CStringA* _Val)
	{
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				ATL.CStringData* pStringData = CloneStringData((ATL.CStringData*)(*(byte**)_Val - 16));
				*(byte**)_Ptr = (byte*)pStringData + 16;
			}
			constructed = true;
		}
		finally
		{
			// When CloneStringData throws, constructed is still false and the matching placement
			// delete runs. That delete has an empty body, so nothing is freed.
			if (!constructed)
			{
				delete(_Ptr, _Ptr);
			}
		}
	}
	internal unsafe static void delete(void* pointer, void* place)
	{
	}
	/// <summary>
	/// Turns the errno result of memcpy_s into an AtlThrow. 0 and 80 (STRUNCATE) pass. 12 (ENOMEM)
	/// becomes E_OUTOFMEMORY, 22 (EINVAL) and 34 (ERANGE) become E_INVALIDARG, and any other value
	/// becomes E_FAIL.
	/// </summary>
	internal unsafe static void CopyMemoryChecked(void* _S1, uint _S1max, void* _S2, uint _N)
	{
		switch (memcpy_s(_S1, _S1max, _S2, _N))
		{
		case 0:
		case 80:
			break;
		case 12:
			AtlThrow(-2147024882);
			break;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			break;
		default:
			AtlThrow(-2147467259);
			break;
		}
	}
	/// <summary>
	/// Same errno-to-HRESULT mapping as CopyMemoryChecked, but memmove_s allows the source and
	/// destination to overlap.
	/// </summary>
	internal unsafe static void MoveMemoryChecked(void* _S1, uint _S1max, void* _S2, uint _N)
	{
		switch (memmove_s(_S1, _S1max, _S2, _N))
		{
		case 0:
		case 80:
			break;
		case 12:
			AtlThrow(-2147024882);
			break;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			break;
		default:
			AtlThrow(-2147467259);
			break;
		}
	}
	/// <summary>
	/// A null rectangle invalidates the whole client area, and a nonzero bErase also asks for the
	/// background to be erased.
	/// </summary>
	internal unsafe static int Invalidate(ATL.CWindow* window, int bErase)
	{
		return InvalidateRect(*(HWND__**)window, null, bErase);
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool BstrEquals(ATL.CComBSTR* bstr, ATL.CComBSTR* bstrSrc)
	{
		return VarBstrCmp(*(char**)bstr, *(char**)bstrSrc, 1024u, 0u) == 1;
	}
	internal static void ThrowOutOfMemory()
	{
		AtlThrow(-2147024882);
	}
	/// <summary>
	/// The CStringData header starts 16 bytes before the text: data length at +4, allocated length
	/// at +8 and reference count at +12. nLength is first raised to at least the current length, so
	/// existing text is never cut off.
	/// </summary>
	internal unsafe static void PrepareWrite(ATL.CSimpleStringA* str, int nLength)
	{
		ATL.CStringData* pStringData = (ATL.CStringData*)(*(byte**)str - 16);
		int dataLength = *(int*)((byte*)pStringData + 4);
		if (dataLength > nLength)
		{
			nLength = dataLength;
		}
		// A count above 1 means the buffer is shared, and ForkString makes a private copy of
		// nLength instead of growing the shared one.
		if (*(int*)((byte*)pStringData + 12) > 1)
		{
			ForkString(str, nLength);
			return;
		}
		// Growth adds 1024 to an allocation above 1024 and doubles a smaller one, then raises the
		// result to nLength if it is still short. For example: 100 with a need of 150 gives 200;
		// 2000 with a need of 2100 gives 3024; 10 with a need of 500 gives 500.
		int allocLength = *(int*)((byte*)pStringData + 8);
		if (allocLength < nLength)
		{
			int newLength = allocLength;
			if (newLength > 1024)
			{
				newLength += 1024;
			}
			else
			{
				newLength <<= 1;
			}
			if (newLength < nLength)
			{
				newLength = nLength;
			}
			ReallocateString(str, newLength);
		}
	}
	internal unsafe static sbyte* GetBuffer(ATL.CSimpleStringA* str, int nMinBufferLength)
	{
		// (1 - refs) is negative when refs > 1, and (alloc - min) is negative when alloc < min.
		// Their OR has its sign bit set when either is negative, so PrepareWrite runs only for a
		// shared or too-small buffer. For example, refs 1, alloc 64 and min 100 give 0 | -36,
		// which is negative.
		ATL.CStringData* pStringData = (ATL.CStringData*)(*(byte**)str - 16);
		if (((1 - *(int*)((byte*)pStringData + 12)) | (*(int*)((byte*)pStringData + 8) - nMinBufferLength)) < 0)
		{
			PrepareWrite(str, nMinBufferLength);
		}
		return *(sbyte**)str;
	}
	/// <summary>
	/// Sets the text of child control nID in the ANSI form and returns the Win32 result.
	/// </summary>
	internal unsafe static int SetItemText(ATL.CWindow* window, int nID, sbyte* lpszString)
	{
		return SetDlgItemTextA(*(HWND__**)window, nID, lpszString);
	}
	internal unsafe static void ClearVariant(ATL.CComVariant* variant)
	{
		VariantClear((tagVARIANT*)variant);
	}
	internal unsafe static ATL.CComVariant* InitVariant(ATL.CComVariant* variant)
	{
		VariantInit((tagVARIANT*)variant);
		return variant;
	}
	/// <summary>
	/// Compares all 16 bytes in order and returns 0 at the first difference, else 1.
	/// </summary>
	internal unsafe static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		byte* first = (byte*)rguid1;
		byte* second = (byte*)rguid2;
		for (int i = 0; i < 16; i++)
		{
			if (first[i] != second[i])
			{
				return 0;
			}
		}
		return 1;
	}
	internal unsafe static char** GetBstrAddress(ATL.CComBSTR* bstr)
	{
		return (char**)bstr;
	}
	internal unsafe static int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
	{
		return MessageBoxA(hWnd, lpText, lpCaption, uType);
	}
	/// <summary>
	/// A null pSrc converts the variant in place. Flags are 0, and the HRESULT is returned rather
	/// than thrown.
	/// </summary>
	internal unsafe static int ChangeVariantType(ATL.CComVariant* variant, ushort vtNew, tagVARIANT* pSrc)
	{
		tagVARIANT* source = pSrc;
		if (pSrc == null)
		{
			source = (tagVARIANT*)variant;
		}
		return VariantChangeType((tagVARIANT*)variant, source, 0, vtNew);
	}
	/// <summary>
	/// The message text is read from the std::string stored 12 bytes into the exception object.
	/// </summary>
	internal unsafe static sbyte* GetErrorMessage(std.logic_error* error)
	{
		return GetStdStringText((std.basic_string_char*)((byte*)error + 12));
	}
	internal unsafe static char* GetBstr(ATL.CComBSTR* bstr)
	{
		return *(char**)bstr;
	}
	internal unsafe static ATL.CComBSTR* ConstructBstr(ATL.CComBSTR* bstr, sbyte* pSrc)
	{
		// A null source leaves a null BSTR. A failed conversion of a non-null source raises
		// E_OUTOFMEMORY, and the code after the raise is reached only if AtlThrow returns.
		if (pSrc != null)
		{
			// A length of -1 has A2WBSTR measure the source up to its terminator.
			char* text = A2WBSTR(pSrc, -1);
			*(char**)bstr = text;
			if (text != null)
			{
				return bstr;
			}
			AtlThrow(-2147024882);
		}
		*(int*)bstr = 0;
		return bstr;
	}
	/// <summary>
	/// The toolbar connector callbacks all return 0 and leave pHandled unwritten.
	/// </summary>
	internal unsafe static int ToolbarHandleConnectorData(CRcApOpenToolbar* self, _GUID con_id, IRsDataCache* pDataCache, tagVARIANT* pVtData, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ToolbarQueryConnectorData(CRcApOpenToolbar* self, _GUID con_id, IRsDataCache* pDataCache, tagVARIANT* pvtData, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ToolbarHandleConnectorValue(CRcApOpenToolbar* self, _GUID con_id, tagVARIANT* pVtData, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ToolbarHandleConnectorEvent(CRcApOpenToolbar* self, _GUID con_id, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ToolbarReservedA(CRcApOpenToolbar* self)
	{
		return 0;
	}
	internal unsafe static int ToolbarReservedB(CRcApOpenToolbar* self)
	{
		return 0;
	}
	internal unsafe static int ToolbarReservedC(CRcApOpenToolbar* self)
	{
		return 0;
	}
	internal unsafe static int ToolbarReservedD(CRcApOpenToolbar* self)
	{
		return 0;
	}
	internal unsafe static int ToolbarReservedE(CRcApOpenToolbar* self)
	{
		return 0;
	}
	/// <summary>
	/// Reports the toolbar as not undoable.
	/// </summary>
	internal unsafe static int ToolbarIsUndoable(CRcApOpenToolbar* self, byte* isUndoable)
	{
		*isUndoable = 0;
		return 0;
	}
	internal unsafe static ATL.ad* InitNullPointer(ATL.ad* holder)
	{
		*(int*)holder = 0;
		return holder;
	}
	internal unsafe static IRnEncapsulator** GetEncapsulatorAddress(ATL.CComPtrBase_IRnEncapsulator* holder)
	{
		return (IRnEncapsulator**)holder;
	}
	internal unsafe static ATL.NoAddRefRelease_IRnEncapsulator* AccessEncapsulator(ATL.CComPtrBase_IRnEncapsulator* holder)
	{
		return *(ATL.NoAddRefRelease_IRnEncapsulator**)holder;
	}
	/// <summary>
	/// A null source gives a null BSTR. On a failed SysAllocString the null result is stored first,
	/// then E_OUTOFMEMORY is raised.
	/// </summary>
	internal unsafe static ATL.CComBSTR* ConstructBstr(ATL.CComBSTR* bstr, char* pSrc)
	{
		if (pSrc == null)
		{
			*(int*)bstr = 0;
			return bstr;
		}
		char* text = SysAllocString(pSrc);
		*(char**)bstr = text;
		if (text == null)
		{
			AtlThrow(-2147024882);
		}
		return bstr;
	}
	/// <summary>
	/// The converter connector callbacks also return 0 without writing pHandled.
	/// </summary>
	internal unsafe static int ConvertHandleConnectorData(CRcCvrtToRsObj* self, _GUID con_id, IRsDataCache* pDataCache, tagVARIANT* pVtData, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ConvertQueryConnectorData(CRcCvrtToRsObj* self, _GUID con_id, IRsDataCache* pDataCache, tagVARIANT* pvtData, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ConvertHandleConnectorValue(CRcCvrtToRsObj* self, _GUID con_id, tagVARIANT* pVtData, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ConvertHandleConnectorEvent(CRcCvrtToRsObj* self, _GUID con_id, byte* pHandled)
	{
		return 0;
	}
	internal unsafe static int ConvertReservedA(CRcCvrtToRsObj* self)
	{
		return 0;
	}
	internal unsafe static int ConvertReservedB(CRcCvrtToRsObj* self)
	{
		return 0;
	}
	internal unsafe static int ConvertReservedC(CRcCvrtToRsObj* self)
	{
		return 0;
	}
	/// <summary>
	/// Divides each component of source by its length and writes the results into result. For
	/// example, (3,0,4) has length 5 and gives (0.6, 0, 0.8). A zero vector divides 0 by 0, which
	/// yields NaN components. result may be the same point as source, because the length is
	/// computed first and each component reads only its own slot.
	/// </summary>
	internal unsafe static void Normalize(CRcCvrtToRsObj* self, tagRtPoint* source, tagRtPoint* result)
	{
		double x = *(float*)source;
		double y = *(float*)((byte*)source + 4);
		double z = *(float*)((byte*)source + 8);
		// The squared sum is summed in double, then narrowed to float before Sqrt and again after.
		float length = (float)System.Math.Sqrt((float)(x * x + y * y + z * z));
		*(float*)result = *(float*)source / length;
		*(float*)((byte*)result + 4) = *(float*)((byte*)source + 4) / length;
		*(float*)((byte*)result + 8) = *(float*)((byte*)source + 8) / length;
	}
}
