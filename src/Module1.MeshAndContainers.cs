using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Builds two vectors perpendicular to the normal and to each other by zeroing one component of
    /// the first axis and taking the second as the cross product normal × first axis. The branch is
    /// chosen by |n.z|: above the threshold, the y,z part of the normal is used; otherwise the x,y
    /// part is used. The squared length of the part in use is normalised, so with a unit normal it
    /// stays well away from zero. Example n=(0,0,1): inverseLength=1, u=(0,-1,0), v=(1,0,0);
    /// n=(1,0,0) gives u=(0,1,0), v=(0,0,1).
    /// </summary>
    internal static unsafe void ComputePerpendicularAxes(CRcCvrtToRsObj* self, tagRtPoint* axisU, tagRtPoint* axisV,
        tagRtPoint* normal)
    {
        // The three points are read as three consecutive floats (x, y, z).
        float* u = (float*)axisU;
        float* v = (float*)axisV;
        float* n = (float*)normal;
        if (Math.Abs(n[2]) > 0.7071678)
        {
            double y = n[1], z = n[2];
            float lengthSquared = (float)(y * y + z * z);
            float inverseLength = (float)(1d / (float)Math.Sqrt(lengthSquared));
            u[0] = 0f;
            u[1] = (float)(-n[2] * (double)inverseLength);
            u[2] = (float)(n[1] * (double)inverseLength);
            // The first component of n × u simplifies to (y²+z²)·inverseLength, so it is written
            // directly instead of being computed from u.
            v[0] = (float)((double)inverseLength * lengthSquared);
            v[1] = (float)(-n[0] * (double)u[2]);
            v[2] = (float)((double)u[1] * n[0]);
        }
        else
        {
            double y = n[1], x = n[0];
            float lengthSquared = (float)(y * y + x * x);
            float inverseLength = (float)(1d / (float)Math.Sqrt(lengthSquared));
            u[0] = (float)(-n[1] * (double)inverseLength);
            u[1] = (float)(n[0] * (double)inverseLength);
            u[2] = 0f;
            v[0] = (float)(-n[2] * (double)u[1]);
            v[1] = (float)((double)u[0] * n[2]);
            // As in the other branch, the cross-product component that collapses to
            // (x²+y²)·inverseLength is written directly.
            v[2] = (float)((double)inverseLength * lengthSquared);
        }
    }

    /// <summary>
    /// Uses the whole old-index vector as the lookup table, so oldIndices and newIndices must be at
    /// least that long and must be paired by position.
    /// </summary>
    internal static unsafe void RemapTriangle(CRcCvrtToRsObj* self, RtTriangulatorSetTriangle* source,
        std.vector_int* oldIndices, std.vector_int* newIndices, RtTriangulatorSetTriangle* target,
        std.vector_RtTriangulatorSetTriangle* triangles)
    {
        RemapTriangleWithCount(self, GetIntVectorSize(oldIndices), source, oldIndices, newIndices, target,
            triangles);
    }

    /// <summary>
    /// Rewrites each of the three corner indices of the source triangle through a parallel old→new
    /// table and appends the result to the triangle vector. The scan does not stop at the first
    /// match, so with duplicate old indices the last pair wins. A corner with no match keeps
    /// whatever the target already held. Example: corners (5,7,9), old {7,9}, new {0,1} → target
    /// corners (unchanged,0,1).
    /// </summary>
    internal static unsafe void RemapTriangleWithCount(CRcCvrtToRsObj* self, uint count,
        RtTriangulatorSetTriangle* source, std.vector_int* oldIndices, std.vector_int* newIndices,
        RtTriangulatorSetTriangle* target, std.vector_RtTriangulatorSetTriangle* triangles)
    {
        // The three vertex indices sit at byte offset 12 in a triangle record; the first 12 bytes
        // are not copied from source to target.
        int* sourceVertices = (int*)((nint)source + 12);
        int* targetVertices = (int*)((nint)target + 12);
        for (int corner = 0; corner < 3; corner++)
        {
            int vertex = sourceVertices[corner];
            for (uint i = 0u; i < count; i++)
            {
                if (*VectorIntAt(oldIndices, i) == vertex)
                {
                    targetVertices[corner] = *VectorIntAt(newIndices, i);
                }
            }
        }

        // The target is pushed even if no corner matched.
        VectorTrianglePushBack(triangles, target);
    }

    /// <summary>
    /// Reports the conversion command as undoable and returns 0 (S_OK).
    /// </summary>
    internal static unsafe int ConvertIsUndoable(CRcCvrtToRsObj* self, byte* isUndoable)
    {
        *isUndoable = 1;
        return 0;
    }

    /// <summary>
    /// Returns true when the CStringA's buffer and the C string differ under _mbscmp's multibyte
    /// comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringNotEquals(ATL.CStringA* str1, sbyte* psz2)
    {
        // A null right-hand string is not compared; AtlThrow is called with an HRESULT instead.
        if (psz2 == null)
        {
            AtlThrow(-2147467259);
        }

        return _mbscmp(*(byte**)str1, (byte*)psz2) != 0;
    }

    /// <summary>
    /// Assigns one COM smart pointer to another, going through AtlComPtrAssign only when the stored
    /// pointers differ. That call moves the references (AddRef on the new pointer, Release on the
    /// old one). Self-assignment therefore returns the current pointer with no reference-count
    /// change.
    /// </summary>
    internal static unsafe IRsBaseNode* AssignRsBaseNodePtr(ATL.CComPtr_IRsBaseNode* ptr,
        ATL.CComPtr_IRsBaseNode* lp)
    {
        IRsBaseNode* source = *(IRsBaseNode**)lp;
        IRsBaseNode* current = *(IRsBaseNode**)ptr;
        if (current != source)
        {
            return (IRsBaseNode*)AtlComPtrAssign((IUnknown**)ptr, (IUnknown*)source);
        }

        return current;
    }

    internal static unsafe uint GetPointVectorSize(std.vector_tagRtPoint* vector)
    {
        // Offsets 12 and 16 hold the first and last element pointers. The byte gap is divided by
        // 12 because a point is three floats. Example: a gap of 36 bytes gives 3 points.
        return (uint)((*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12)) / 12);
    }

    internal static unsafe uint GetIntVectorSize(std.vector_int* vector)
    {
        // The byte gap shifted right by 2 gives the number of 4-byte ints. Example: a gap of 32
        // bytes gives 8.
        return (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 2);
    }

    /// <summary>
    /// Clears the stored interface pointer so the smart pointer starts empty; nNull is not read.
    /// The other Init*Ptr helpers below follow the same pattern.
    /// </summary>
    internal static unsafe ATL.CComPtr_IRfTriangulatorSet* InitTriangulatorSetPtr(
        ATL.CComPtr_IRfTriangulatorSet* ptr, int nNull)
    {
        *(int*)ptr = 0;
        return ptr;
    }

    /// <summary>
    /// Returns the address of the stored pointer so a callee can fill it as an out parameter. The
    /// pointer is not released first, so it should be empty at that point.
    /// </summary>
    internal static unsafe IRfTriangulatorSet** GetTriangulatorSetAddress(ATL.CComPtrBase_IRfTriangulatorSet* ptr)
    {
        return (IRfTriangulatorSet**)ptr;
    }

    /// <summary>
    /// Returns the raw stored interface pointer without any reference-count change. The other
    /// Get*Member helpers behave the same way.
    /// </summary>
    internal static unsafe ATL.NoAddRefRelease_IRfTriangulatorSet* GetTriangulatorSetMember(
        ATL.CComPtrBase_IRfTriangulatorSet* ptr)
    {
        return *(ATL.NoAddRefRelease_IRfTriangulatorSet**)ptr;
    }

    internal static unsafe ATL.CComPtr_IRpMeshModifiers* InitMeshModifiersPtr(ATL.CComPtr_IRpMeshModifiers* ptr)
    {
        *(int*)ptr = 0;
        return ptr;
    }

    internal static unsafe IRpMeshModifiers** GetMeshModifiersAddress(ATL.CComPtrBase_IRpMeshModifiers* ptr)
    {
        return (IRpMeshModifiers**)ptr;
    }

    internal static unsafe ATL.NoAddRefRelease_IRpMeshModifiers* GetMeshModifiersMember(
        ATL.CComPtrBase_IRpMeshModifiers* ptr)
    {
        return *(ATL.NoAddRefRelease_IRpMeshModifiers**)ptr;
    }

    internal static unsafe IRsConnector* GetConnector(ATL.CComPtrBase_IRsConnector* ptr)
    {
        return *(IRsConnector**)ptr;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConnectorNotEquals(ATL.CComPtrBase_IRsConnector* ptr, IRsConnector* pT)
    {
        // Compares only the raw stored pointer with pT; no QueryInterface-based identity check is
        // made.
        return *(IRsConnector**)ptr != pT;
    }

    internal static unsafe ATL.CComPtr_IRpFileIOPck* InitFileIOPckPtr(ATL.CComPtr_IRpFileIOPck* ptr)
    {
        *(int*)ptr = 0;
        return ptr;
    }

    internal static unsafe IRpFileIOPck** GetFileIOPckAddress(ATL.CComPtrBase_IRpFileIOPck* ptr)
    {
        return (IRpFileIOPck**)ptr;
    }

    internal static unsafe ATL.NoAddRefRelease_IRpFileIOPck* GetFileIOPckMember(ATL.CComPtrBase_IRpFileIOPck* ptr)
    {
        return *(ATL.NoAddRefRelease_IRpFileIOPck**)ptr;
    }

    internal static unsafe ATL.CComPtr_IRfFileIOHelper* InitFileIOHelperPtr(ATL.CComPtr_IRfFileIOHelper* ptr)
    {
        *(int*)ptr = 0;
        return ptr;
    }

    internal static unsafe IRfFileIOHelper** GetFileIOHelperAddress(ATL.CComPtrBase_IRfFileIOHelper* ptr)
    {
        return (IRfFileIOHelper**)ptr;
    }

    internal static unsafe ATL.NoAddRefRelease_IRfFileIOHelper* GetFileIOHelperMember(
        ATL.CComPtrBase_IRfFileIOHelper* ptr)
    {
        return *(ATL.NoAddRefRelease_IRfFileIOHelper**)ptr;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FileIOHelperEquals(ATL.CComPtrBase_IRfFileIOHelper* ptr, IRfFileIOHelper* pT)
    {
        return *(IRfFileIOHelper**)ptr == pT;
    }

    internal static unsafe ATL.CComPtr_IRdColor* InitColorPtr(ATL.CComPtr_IRdColor* ptr)
    {
        *(int*)ptr = 0;
        return ptr;
    }

    internal static unsafe IRdColor* GetColor(ATL.CComPtrBase_IRdColor* ptr)
    {
        return *(IRdColor**)ptr;
    }

    internal static unsafe IRdColor** GetColorAddress(ATL.CComPtrBase_IRdColor* ptr)
    {
        return (IRdColor**)ptr;
    }

    internal static unsafe ATL.NoAddRefRelease_IRdColor* GetColorMember(ATL.CComPtrBase_IRdColor* ptr)
    {
        return *(ATL.NoAddRefRelease_IRdColor**)ptr;
    }

    internal static unsafe ATL.CComPtr_IRfEncapsulatorSet* InitEncapsulatorSetPtr(
        ATL.CComPtr_IRfEncapsulatorSet* ptr)
    {
        *(int*)ptr = 0;
        return ptr;
    }

    internal static unsafe IRfEncapsulatorSet** GetEncapsulatorSetAddress(ATL.CComPtrBase_IRfEncapsulatorSet* ptr)
    {
        return (IRfEncapsulatorSet**)ptr;
    }

    internal static unsafe ATL.NoAddRefRelease_IRfEncapsulatorSet* GetEncapsulatorSetMember(
        ATL.CComPtrBase_IRfEncapsulatorSet* ptr)
    {
        return *(ATL.NoAddRefRelease_IRfEncapsulatorSet**)ptr;
    }

    /// <summary>
    /// Each CComBSTR element holds one 4-byte pointer, so the count is the byte gap shifted right
    /// by 2.
    /// </summary>
    internal static unsafe uint GetBstrVectorSize(std.vector_CComBSTR* vector)
    {
        return (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 2);
    }

    internal static unsafe ATL.CComBSTR* GetBstrVectorItem(std.vector_CComBSTR* vector, uint _Pos)
    {
        // An index at or past the element count goes to _invalid_parameter_noinfo before any
        // element address is formed.
        if (_Pos >= (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 2))
        {
            _invalid_parameter_noinfo();
        }

        // Pointer arithmetic on CComBSTR* steps by whole elements, so _Pos indexes from the first
        // element at offset 12.
        return *(ATL.CComBSTR**)((nint)vector + 12) + _Pos;
    }

    internal static unsafe ATL.CComPtr_IRfKernelSet* InitKernelSetPtr(ATL.CComPtr_IRfKernelSet* ptr)
    {
        *(int*)ptr = 0;
        return ptr;
    }

    internal static unsafe IRfKernelSet** GetKernelSetAddress(ATL.CComPtrBase_IRfKernelSet* ptr)
    {
        return (IRfKernelSet**)ptr;
    }

    internal static unsafe ATL.NoAddRefRelease_IRfKernelSet* GetKernelSetMember(ATL.CComPtrBase_IRfKernelSet* ptr)
    {
        return *(ATL.NoAddRefRelease_IRfKernelSet**)ptr;
    }

    internal static unsafe void FreePointBuffer(std.buffer_tagRtPoint* buffer)
    {
        // Each buffer's first field is its storage pointer; only that allocation is freed. The
        // other Free*Buffer helpers are identical.
        delete(*(void**)buffer);
    }

    internal static unsafe void FreeUVcoordBuffer(std.buffer_tagRtUVcoord* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static unsafe void FreeTriangleBuffer(std.buffer_RtTriangulatorSetTriangle* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static unsafe void FreeUIntBuffer(std.buffer_uint* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static unsafe void FreeIntBuffer(std.buffer_int* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static unsafe void FreePoint2fBuffer(std.buffer_tagRtPoint2f* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static unsafe void FreeFileDataBuffer(std.buffer_FileData* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static unsafe void FreeBstrBuffer(std.buffer_CComBSTR* buffer)
    {
        delete(*(void**)buffer);
    }

    /// <summary>
    /// Walks the string one multibyte character at a time with _mbsinc and remembers where the
    /// latest run of whitespace began. Any non-space character resets that mark, so at the end it
    /// marks only trailing whitespace. Example: "ab  " marks offset 2 and the length is set to 2;
    /// "a b" ends with the mark cleared and is left as is.
    /// </summary>
    internal static unsafe ATL.CStringA* TrimRight(ATL.CStringA* str)
    {
        sbyte* trailingStart = null;
        sbyte* current = *(sbyte**)str;
        sbyte c = *current;
        // An empty string skips the scan and is returned unchanged.
        if (c != 0)
        {
            do
            {
                if (_ismbcspace((uint)c) != 0)
                {
                    if (trailingStart == null)
                    {
                        trailingStart = current;
                    }
                }
                else
                {
                    trailingStart = null;
                }

                current = (sbyte*)_mbsinc((byte*)current);
                c = *current;
            } while (c != 0);

            if (trailingStart != null)
            {
                // The new length is the byte distance from the buffer start to the first trailing
                // space.
                SetStringLength((ATL.CSimpleStringA*)str, (int)((nint)trailingStart - (nint)(*(sbyte**)str)));
            }
        }

        return str;
    }

    /// <summary>
    /// The three pointers (first, last, end of capacity) are zeroed before any checks, so a zero
    /// capacity leaves a valid empty vector and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateUIntVector(std.vector_uint* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }

        // 1073741823 is the largest count whose size in bytes (count × 4) still fits in 32 bits;
        // larger requests raise a length error.
        if (1073741823u < _Capacity)
        {
            ThrowLengthError();
        }

        // The allocator lives at offset 8. Example: capacity 10 sets first = last = buffer and
        // end-of-capacity = buffer + 10 elements (40 bytes on).
        uint* buffer = AllocateUInts((std.allocator_uint*)((nint)vector + 8), _Capacity);
        *(uint**)((nint)vector + 12) = buffer;
        *(uint**)((nint)vector + 16) = buffer;
        *(uint**)((nint)vector + 20) = buffer + _Capacity;
        return true;
    }

    /// <summary>
    /// Frees the storage and zeroes all three pointers, so a second call finds null and does
    /// nothing more.
    /// </summary>
    internal static unsafe void TidyUIntVector(std.vector_uint* vector)
    {
        uint* buffer = *(uint**)((nint)vector + 12);
        if (buffer != null)
        {
            delete(buffer);
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    /// <summary>
    /// Writes *_Val into _Count consecutive slots and returns one past the last slot written; a
    /// zero count returns _Ptr unchanged. The vector argument is not used, and FillInts and
    /// FillChars work the same way.
    /// </summary>
    internal static unsafe uint* FillUInts(std.vector_uint* vector, uint* _Ptr, uint _Count, uint* _Val)
    {
        uint* current = _Ptr;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }

        return _Ptr + _Count;
    }

    internal static unsafe int* FillInts(std.vector_int* vector, int* _Ptr, uint _Count, int* _Val)
    {
        int* current = _Ptr;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }

        return _Ptr + _Count;
    }

    /// <summary>
    /// Builds an iterator whose first word is copied from the vector's first word and whose second
    /// word is the first-element pointer. A vector whose first pointer lies past its last pointer
    /// is reported through _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe std.vector_CStringA_iterator* BeginStringVector(std.vector_CStringA* vector,
        std.vector_CStringA_iterator* result)
    {
        ATL.CStringA* first = *(ATL.CStringA**)((nint)vector + 12);
        *(int*)result = 0;
        if ((nuint)first > (nuint)(*(ATL.CStringA**)((nint)vector + 16)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)result = *(int*)vector;
        *(ATL.CStringA**)((nint)result + 4) = first;
        return result;
    }

    /// <summary>
    /// Same construction as BeginStringVector, but the iterator holds the last pointer, so it marks
    /// one past the final string.
    /// </summary>
    internal static unsafe std.vector_CStringA_iterator* EndStringVector(std.vector_CStringA* vector,
        std.vector_CStringA_iterator* result)
    {
        ATL.CStringA* last = *(ATL.CStringA**)((nint)vector + 16);
        *(int*)result = 0;
        if ((nuint)(*(ATL.CStringA**)((nint)vector + 12)) > (nuint)last)
        {
            _invalid_parameter_noinfo();
        }

        *(int*)result = *(int*)vector;
        *(ATL.CStringA**)((nint)result + 4) = last;
        return result;
    }

    internal static unsafe sbyte* FillChars(std.vector_char* vector, sbyte* _Ptr, uint _Count, sbyte* _Val)
    {
        sbyte* current = _Ptr;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }

        return _Ptr + _Count;
    }

    internal static unsafe void FreeCharBuffer(std.buffer_char* buffer)
    {
        delete(*(void**)buffer);
    }

    /// <summary>
    /// Frees every BSTR from first to last at a 4-byte stride, then the array itself, then zeroes
    /// the three pointers. A vector with no storage only gets its pointers zeroed.
    /// </summary>
    internal static unsafe void TidyBstrVector(std.vector_CComBSTR* vector)
    {
        ATL.CComBSTR* first = *(ATL.CComBSTR**)((nint)vector + 12);
        if (first != null)
        {
            ATL.CComBSTR* last = *(ATL.CComBSTR**)((nint)vector + 16);
            for (ATL.CComBSTR* current = first; current != last; current = (ATL.CComBSTR*)((nint)current + 4))
            {
                SysFreeString(*(char**)current);
            }

            delete(first);
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    /// <summary>
    /// The count is ignored; the block is freed whole. The other Deallocate* helpers behave the
    /// same way.
    /// </summary>
    internal static unsafe void DeallocatePoints(std.allocator_tagRtPoint* allocator, tagRtPoint* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void DeallocateUVcoords(std.allocator_tagRtUVcoord* allocator, tagRtUVcoord* _Ptr,
        uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void DeallocateTriangles(std.allocator_RtTriangulatorSetTriangle* allocator,
        RtTriangulatorSetTriangle* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void DeallocateUInts(std.allocator_uint* allocator, uint* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void DeallocateInts(std.allocator_int* allocator, int* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void DeallocatePoint2fs(std.allocator_tagRtPoint2f* allocator, tagRtPoint2f* _Ptr,
        uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Frees each string in [_First, _Last) but leaves the freed pointers in their slots. Those
    /// slots must be overwritten or discarded before they are read again.
    /// </summary>
    internal static unsafe void DestroyBstrs(std.vector_CComBSTR* vector, ATL.CComBSTR* _First, ATL.CComBSTR* _Last)
    {
        for (ATL.CComBSTR* current = _First; current != _Last; current = (ATL.CComBSTR*)((nint)current + 4))
        {
            SysFreeString(*(char**)current);
        }
    }

    internal static unsafe void DeallocateBstrs(std.allocator_CComBSTR* allocator, ATL.CComBSTR* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Copy-assigns each string into the slot at the same distance from _Dest, going forward. The
    /// returned end is _Dest plus the element count × 4 bytes. Example: 3 strings give _Dest + 12
    /// bytes.
    /// </summary>
    internal static unsafe ATL.CStringA* CopyStrings(ATL.CStringA* _First, ATL.CStringA* _Last, ATL.CStringA* _Dest)
    {
        ATL.CStringA* end = (ATL.CStringA*)((((nint)_Last - (nint)_First) >> 2) * 4 + (nint)_Dest);
        nint offset = (nint)_Dest - (nint)_First;
        for (ATL.CStringA* current = _First; current != _Last; current = (ATL.CStringA*)((nint)current + 4))
        {
            AssignString((ATL.CSimpleStringA*)((nint)current + offset), (ATL.CSimpleStringA*)current);
        }

        return end;
    }

    /// <summary>
    /// Uses memmove_s, so source and destination may overlap, and the call is skipped for an empty
    /// range. Returns one past the last element written. Example: a 5-element range returns _Ptr +
    /// 20 bytes.
    /// </summary>
    internal static unsafe uint* CopyUInts(std.vector_uint* vector, uint* _First, uint* _Last, uint* _Ptr)
    {
        uint count = (uint)(((nint)_Last - (nint)_First) >> 2);
        int byteCount = (int)count * 4;
        nint end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }

        return (uint*)end;
    }

    /// <summary>
    /// Here _Dest is the end of the destination range; the block is placed so it ends there, and
    /// its start is returned. Example: 5 elements put the start at _Dest − 20 bytes.
    /// </summary>
    internal static unsafe uint* CopyUIntsBackward(uint* _First, uint* _Last, uint* _Dest)
    {
        int count = (int)(((nint)_Last - (nint)_First) >> 2);
        int byteCount = count * 4;
        uint* start = (uint*)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }

        return start;
    }

    internal static unsafe int* CopyInts(std.vector_int* vector, int* _First, int* _Last, int* _Ptr)
    {
        uint count = (uint)(((nint)_Last - (nint)_First) >> 2);
        int byteCount = (int)count * 4;
        nint end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }

        return (int*)end;
    }

    internal static unsafe int* CopyIntsBackward(int* _First, int* _Last, int* _Dest)
    {
        int count = (int)(((nint)_Last - (nint)_First) >> 2);
        int byteCount = count * 4;
        int* start = (int*)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }

        return start;
    }

    /// <summary>
    /// The count is in bytes because elements are single chars; the result is one past the last
    /// char written.
    /// </summary>
    internal static unsafe sbyte* CopyChars(std.vector_char* vector, sbyte* _First, sbyte* _Last, sbyte* _Ptr)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First);
        nint end = (int)count + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, count, _First, count);
        }

        return (sbyte*)end;
    }

    /// <summary>
    /// Mirrors CopyUIntsBackward for single bytes: the copy ends at _Dest and its start is
    /// returned.
    /// </summary>
    internal static unsafe sbyte* CopyCharsBackward(sbyte* _First, sbyte* _Last, sbyte* _Dest)
    {
        int count = (int)((nint)_Last - (nint)_First);
        sbyte* start = (sbyte*)((nint)_Dest - count);
        if (count > 0)
        {
            memmove_s(start, (uint)count, _First, (uint)count);
        }

        return start;
    }

    /// <summary>
    /// Makes target hold its own copy of source's BSTR. When both already hold the same pointer,
    /// including both null, nothing is done. Otherwise the old string is freed and the source is
    /// duplicated by byte length, so embedded nulls and odd byte counts are kept. Returns false
    /// only when the source was non-null and the copy came back null, which leaves the target null.
    /// </summary>
    private static unsafe bool CopyBstrInto(ATL.CComBSTR* target, ATL.CComBSTR* source)
    {
        char* current = *(char**)target;
        if (current == *(char**)source)
        {
            return true;
        }

        SysFreeString(current);
        char* value = *(char**)source;
        char* copy = value == null ? null : SysAllocStringByteLen((sbyte*)value, SysStringByteLen(value));
        *(char**)target = copy;
        return *(char**)source == null || copy != null;
    }

    /// <summary>
    /// Assigns a separate copy of *_Val to each slot in order; a failed copy raises E_OUTOFMEMORY
    /// at that slot, and earlier slots keep their copies.
    /// </summary>
    internal static unsafe void FillBstrs(ATL.CComBSTR* _First, ATL.CComBSTR* _Last, ATL.CComBSTR* _Val)
    {
        for (; _First != _Last; _First = (ATL.CComBSTR*)((nint)_First + 4))
        {
            if (!CopyBstrInto(_First, _Val))
            {
                // E_OUTOFMEMORY
                AtlThrow(-2147024882);
                return;
            }
        }
    }

    /// <summary>
    /// A null _Ptr skips construction but still counts as success. If CopyConstructBstr throws, the
    /// finally block calls the two-argument delete on _Ptr before the exception continues.
    /// </summary>
    internal static unsafe void ConstructBstr(std.allocator_CComBSTR* allocator, ATL.CComBSTR* _Ptr,
        ATL.CComBSTR* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                CopyConstructBstr(_Ptr, _Val);
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(_Ptr, _Ptr);
            }
        }
    }

    /// <summary>
    /// Copies forward, slot by slot, and returns the position after the last slot written. The
    /// three tag parameters only select this overload and are not read.
    /// </summary>
    internal static unsafe ATL.CComBSTR* CopyBstrs(ATL.CComBSTR* _First, ATL.CComBSTR* _Last, ATL.CComBSTR* _Dest,
        std.forward_iterator_tag category, std._Nonscalar_ptr_iterator_tag pointerCategory,
        std._Range_checked_iterator_tag checkedCategory)
    {
        while (_First != _Last)
        {
            if (!CopyBstrInto(_Dest, _First))
            {
                // E_OUTOFMEMORY
                AtlThrow(-2147024882);
                return _Dest;
            }

            _Dest = (ATL.CComBSTR*)((nint)_Dest + 4);
            _First = (ATL.CComBSTR*)((nint)_First + 4);
        }

        return _Dest;
    }

    /// <summary>
    /// Copies from the back, ending at _Dest, so a destination that overlaps the source further
    /// along is not overwritten before it is read. Returns the lowest slot written.
    /// </summary>
    internal static unsafe ATL.CComBSTR* CopyBstrsBackward(ATL.CComBSTR* _First, ATL.CComBSTR* _Last,
        ATL.CComBSTR* _Dest, std.forward_iterator_tag category, std._Nonscalar_ptr_iterator_tag pointerCategory,
        std._Range_checked_iterator_tag checkedCategory)
    {
        while (_First != _Last)
        {
            _Last = (ATL.CComBSTR*)((nint)_Last - 4);
            _Dest = (ATL.CComBSTR*)((nint)_Dest - 4);
            if (!CopyBstrInto(_Dest, _Last))
            {
                // E_OUTOFMEMORY
                AtlThrow(-2147024882);
                return _Dest;
            }
        }

        return _Dest;
    }

    /// <summary>
    /// Treats the target as uninitialised: its old contents are overwritten without being freed.
    /// Duplication fails only when the source is non-null and allocation returns null, and that
    /// raises E_OUTOFMEMORY.
    /// </summary>
    internal static unsafe ATL.CComBSTR* CopyConstructBstr(ATL.CComBSTR* target, ATL.CComBSTR* src)
    {
        char* value = *(char**)src;
        char* copy = value == null ? null : SysAllocStringByteLen((sbyte*)value, SysStringByteLen(value));
        *(char**)target = copy;
        if (*(char**)src != null && copy == null)
        {
            // E_OUTOFMEMORY
            AtlThrow(-2147024882);
        }

        return target;
    }

    /// <summary>
    /// nNull is not read; only a null BSTR pointer counts as null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBstrNull(ATL.CComBSTR* bstr, int nNull)
    {
        return *(char**)bstr == null;
    }

    /// <summary>
    /// The overflow test is done before adding. Example: tLeft 0xFFFFFFF0 and tRight 0x20 leave a
    /// headroom of 15, which is below 32, so E_INVALIDARG is returned and *ptResult is not written.
    /// </summary>
    internal static unsafe int ULongAdd(uint* ptResult, uint tLeft, uint tRight)
    {
        if (uint.MaxValue - tLeft < tRight)
        {
            // E_INVALIDARG
            return -2147024809;
        }

        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// Each block carries an 8-byte header that links it to the manager's list. Example: a request
    /// for 100 bytes mallocs 108 and returns the node address + 8. A request within 8 of
    /// uint.MaxValue throws E_INVALIDARG.
    /// </summary>
    internal static unsafe void* AllocateSafeBuffer(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager* manager,
        uint nRequestedSize)
    {
        uint size = 0u;
        if (uint.MaxValue - nRequestedSize >= 8u)
        {
            size = nRequestedSize + 8u;
        }
        else
        {
            // E_INVALIDARG
            AtlThrow(-2147024809);
        }

        ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode* node =
            (ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode*)malloc(size);
        // On malloc failure null is returned and the manager's list is left unchanged.
        if (node == null)
        {
            return null;
        }

        *(void**)node = *(void**)manager;
        *(void**)manager = node;
        return (void*)((nint)node + 8);
    }

    /// <summary>
    /// Stores the float in the value field at offset 8 and tags it as VT_R4; nothing previously in
    /// the variant is cleared.
    /// </summary>
    internal static unsafe ATL.CComVariant* AssignVariant(ATL.CComVariant* variant, float fltSrc)
    {
        // VT_R4
        *(short*)variant = 4;
        *(float*)((nint)variant + 8) = fltSrc;
        return variant;
    }

    /// <summary>
    /// The destination is tagged VT_EMPTY before VariantCopy, so the copy treats it as holding
    /// nothing.
    /// </summary>
    internal static unsafe ATL.CComVariant* AssignVariant(ATL.CComVariant* variant, ATL.CComVariant* varSrc)
    {
        // VT_EMPTY
        *(short*)variant = 0;
        int hr = VariantCopy((tagVARIANT*)variant, (tagVARIANT*)varSrc);
        // On failure the variant is left as VT_ERROR carrying the HRESULT, and then the HRESULT is
        // thrown.
        if (hr < 0)
        {
            // VT_ERROR
            *(short*)variant = 10;
            *(int*)((nint)variant + 8) = hr;
            AtlThrow(hr);
        }

        return variant;
    }

    internal static unsafe HINSTANCE__* GetModuleInstance(ATL.CAtlBaseModule* module)
    {
        // The module instance handle is read from offset 8 of the module object.
        return *(HINSTANCE__**)((nint)module + 8);
    }

    /// <summary>
    /// The window-procedure thunk sits at offset 8 of the window and its code pointer at offset 12
    /// of the thunk. A zero code means no thunk was allocated, so FreeThunk is called only when it
    /// is nonzero.
    /// </summary>
    internal static unsafe void TermThunk(ATL.CWindowImplBase* window)
    {
        ATL.CWndProcThunk* thunk = (ATL.CWndProcThunk*)((nint)window + 8);
        uint code = *(uint*)((nint)thunk + 12);
        if (code != 0u)
        {
            FreeThunk(code);
        }
    }

    /// <summary>
    /// Returns S_OK without writing pHandled, and the other connector handlers below do the same,
    /// so whatever the caller put in pHandled stays there.
    /// </summary>
    internal static unsafe int LoadDialogHandleConnectorData(
        CRcLoadOBJDlgCmd* self, _GUID con_id,
        IRsDataCache* pDataCache, tagVARIANT* pVtData, byte* pHandled)
    {
        return 0;
    }

    internal static unsafe int LoadDialogQueryConnectorData(CRcLoadOBJDlgCmd* self,
        _GUID con_id, IRsDataCache* pDataCache,
        tagVARIANT* pvtData, byte* pHandled)
    {
        return 0;
    }

    internal static unsafe int LoadDialogHandleConnectorValue(CRcLoadOBJDlgCmd* self, _GUID con_id,
        tagVARIANT* pVtData, byte* pHandled)
    {
        return 0;
    }

    internal static unsafe int LoadDialogHandleConnectorEvent(CRcLoadOBJDlgCmd* self, _GUID con_id,
        byte* pHandled)
    {
        return 0;
    }

    /// <summary>
    /// Reserved slots A to E each return 0 and do nothing else.
    /// </summary>
    internal static unsafe int LoadDialogReservedA(CRcLoadOBJDlgCmd* self)
    {
        return 0;
    }

    internal static unsafe int LoadDialogReservedB(CRcLoadOBJDlgCmd* self)
    {
        return 0;
    }

    internal static unsafe int LoadDialogReservedC(CRcLoadOBJDlgCmd* self)
    {
        return 0;
    }

    internal static unsafe int LoadDialogReservedD(CRcLoadOBJDlgCmd* self)
    {
        return 0;
    }

    internal static unsafe int LoadDialogReservedE(CRcLoadOBJDlgCmd* self)
    {
        return 0;
    }

    /// <summary>
    /// Unlike ConvertIsUndoable, the load-dialog command reports itself as not undoable.
    /// </summary>
    internal static unsafe int LoadDialogIsUndoable(CRcLoadOBJDlgCmd* self,
        byte* isUndoable)
    {
        *isUndoable = 0;
        return 0;
    }

    /// <summary>
    /// The converter's buffer pointer is at offset 0 and its inline storage starts at offset 4.
    /// Only a buffer that points elsewhere was heap-allocated, so only that one is freed.
    /// </summary>
    internal static unsafe void FreeConversionBuffer(ATL.CA2AEX_128* converter)
    {
        sbyte* buffer = *(sbyte**)converter;
        if ((nint)buffer != (nint)converter + 4)
        {
            free(buffer);
        }
    }

    /// <summary>
    /// A null source leaves the buffer pointer null. Otherwise AtlConvAllocMemory uses the 128-byte
    /// inline storage when the string fits and the heap when it does not. Example: "abc" needs 4
    /// bytes including the terminator and stays inline.
    /// </summary>
    internal static unsafe void InitConversionBuffer(ATL.CA2AEX_128* converter, sbyte* psz)
    {
        if (psz == null)
        {
            *(int*)converter = 0;
            return;
        }

        // The length includes the terminating null, so the copy carries the terminator.
        int length = lstrlenA(psz) + 1;
        AtlConvAllocMemory((sbyte**)converter, length, (sbyte*)((nint)converter + 4), 128);
        int error = memcpy_s(*(void**)converter, (uint)length, psz, (uint)length);

        // 0 and STRUNCATE succeed
        if (error == 0 || error == 80)
        {
            return;
        }

        // ENOMEM
        if (error == 12)
        {
            AtlThrow(-2147024882);
        }

        // ENOMEM, EINVAL, ERANGE
        if (error == 12 || error == 22 || error == 34)
        {
            AtlThrow(-2147024809);
        }

        // Any memcpy_s error not handled above raises the general failure HRESULT.
        AtlThrow(-2147467259);
    }

    /// <summary>
    /// Does nothing when the window receives its final message, so the window object is not
    /// destroyed here.
    /// </summary>
    internal static unsafe void OnFinalMessage(ATL.CWindowImplRoot* window, HWND__* hWnd)
    {
    }
}
