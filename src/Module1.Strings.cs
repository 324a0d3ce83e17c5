internal partial class Module1
{
    /// <summary>
    /// A new string data block with one reference and room for nLength characters and the terminator,
    /// holding an empty text. The block has no string manager.
    /// </summary>
    internal static unsafe ATL.CStringData* AllocateStringData(int nLength)
    {
        byte* data = (byte*)malloc((uint)nLength + 17u);
        if (data == null)
        {
            ThrowOutOfMemory();
        }

        *(int*)data = 0;
        *(int*)(data + 4) = 0;
        *(int*)(data + 8) = nLength;
        *(int*)(data + 12) = 1;
        data[16] = 0;
        return (ATL.CStringData*)data;
    }

    /// <summary>
    /// A new block of nLength characters holding the text of pData, which must fit in it.
    /// </summary>
    private static unsafe ATL.CStringData* CopyStringData(ATL.CStringData* pData, int nLength)
    {
        ATL.CStringData* copy = AllocateStringData(nLength);
        int dataLength = *(int*)((byte*)pData + 4);
        MoveMemoryChecked((byte*)copy + 16, (uint)nLength + 1u, (byte*)pData + 16, (uint)dataLength + 1u);
        *(int*)((byte*)copy + 4) = dataLength;
        return copy;
    }

    /// <summary>
    /// The block to hand to a copy of a string: the same one with one more reference, or a fresh copy
    /// where the block is locked to its holder (a negative reference count).
    /// </summary>
    internal static unsafe ATL.CStringData* CloneStringData(ATL.CStringData* pData)
    {
        if (*(int*)((byte*)pData + 12) < 0)
        {
            return CopyStringData(pData, *(int*)((byte*)pData + 4));
        }

        *(int*)((byte*)pData + 12) += 1;
        return pData;
    }

    /// <summary>
    /// Drops one reference on the block and frees it when it was the last.
    /// </summary>
    internal static unsafe void ReleaseStringData(ATL.CStringData* pData)
    {
        if (--*(int*)((byte*)pData + 12) <= 0)
        {
            free(pData);
        }
    }

    internal static unsafe void AssignString(ATL.CSimpleStringA* target, ATL.CSimpleStringA* source)
    {
        // The source's block is taken before the target's is released, so assigning a string to
        // itself keeps its text.
        ATL.CStringData* pData = CloneStringData((ATL.CStringData*)(*(byte**)source - 16));
        ReleaseStringData((ATL.CStringData*)(*(byte**)target - 16));
        *(byte**)target = (byte*)pData + 16;
    }

    /// <summary>
    /// The string comes to hold nLength characters of pszSrc, which may lie in its own text.
    /// </summary>
    internal static unsafe void SetString(ATL.CSimpleStringA* str, sbyte* pszSrc, int nLength)
    {
        // A source inside the string's own text stays where it is: a shared block that GetBuffer leaves
        // is kept by its other holders, and a sole owner's block already holds the whole source, so it
        // is not moved. The copy may overlap.
        sbyte* buffer = GetBuffer(str, nLength);
        MoveMemoryChecked(buffer, (uint)*(int*)((byte*)buffer - 8), pszSrc, (uint)nLength);
        SetStringLength(str, nLength);
    }

    /// <summary>
    /// Ends the text at nLength, on a block of the string's own when the one it holds is shared.
    /// </summary>
    internal static unsafe void SetStringLength(ATL.CSimpleStringA* str, int nLength)
    {
        sbyte* buffer = GetBuffer(str, nLength);
        *(int*)((byte*)buffer - 12) = nLength;
        buffer[nLength] = 0;
    }

    /// <summary>
    /// Gives the string a block of its own of nLength characters holding its text, and drops its
    /// reference to the one it held.
    /// </summary>
    internal static unsafe void ForkString(ATL.CSimpleStringA* str, int nLength)
    {
        ATL.CStringData* pData = (ATL.CStringData*)(*(byte**)str - 16);
        *(byte**)str = (byte*)CopyStringData(pData, nLength) + 16;
        ReleaseStringData(pData);
    }

    /// <summary>
    /// Grows the sole owner's block to nLength characters, keeping the text.
    /// </summary>
    internal static unsafe void ReallocateString(ATL.CSimpleStringA* str, int nLength)
    {
        ForkString(str, nLength);
    }

    internal static unsafe void DestroyStrings(ATL.CStringA* _First, ATL.CStringA* _Last,
        std.allocator_CStringA* allocator, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; _First != _Last; _First = (ATL.CStringA*)((byte*)_First + 4))
        {
            ReleaseStringData((ATL.CStringData*)(*(byte**)_First - 16));
        }
    }

    internal static unsafe ATL.CStringA* AllocateStringBlock(std.allocator_CStringA* allocator, uint count)
    {
        return (ATL.CStringA*)AllocateUInts((std.allocator_uint*)allocator, count);
    }

    internal static unsafe sbyte* GetStdStringText(std.basic_string_char* str)
    {
        // The text sits inline at +4 while the capacity at +24 is under 16; beyond that +4 points to it.
        return *(uint*)((byte*)str + 24) < 16u ? (sbyte*)str + 4 : *(sbyte**)((byte*)str + 4);
    }
}
