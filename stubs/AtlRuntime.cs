// Stand-in for the parts of ATL's runtime that the plug-in calls: raising an HRESULT, the conversion
// buffer's allocation, the COM pointer assignment, the ANSI to BSTR conversion (single-byte code page)
// and freeing a window thunk.
using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static void AtlThrow(int hr)
    {
        throw new COMException("ATL raised HRESULT 0x" + hr.ToString("X8") + ".", hr);
    }

    /// <summary>
    /// Points *ppBuff at the fixed buffer when nLength fits in it, else at a heap block of nLength.
    /// </summary>
    internal static unsafe void AtlConvAllocMemory(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer,
        int nFixedBufferLength)
    {
        if (nLength <= nFixedBufferLength)
        {
            *ppBuff = pszFixedBuffer;
            return;
        }

        *ppBuff = (sbyte*)malloc((uint)nLength);
        if (*ppBuff == null)
        {
            ThrowOutOfMemory();
        }
    }

    /// <summary>
    /// AddRefs lp, Releases the pointer held in pp, stores lp there and returns it. AddRef and Release
    /// are the second and third entries of the IUnknown vtable.
    /// </summary>
    internal static unsafe IUnknown* AtlComPtrAssign(IUnknown** pp, IUnknown* lp)
    {
        if (lp != null)
        {
            ((delegate* unmanaged[Stdcall]<IUnknown*, uint>)(*(void***)lp)[1])(lp);
        }

        IUnknown* previous = *pp;
        if (previous != null)
        {
            ((delegate* unmanaged[Stdcall]<IUnknown*, uint>)(*(void***)previous)[2])(previous);
        }

        *pp = lp;
        return lp;
    }

    /// <summary>
    /// A BSTR holding nLen bytes of lp, each widened to a character; -1 takes the text up to its terminator.
    /// </summary>
    internal static unsafe char* A2WBSTR(sbyte* lp, int nLen)
    {
        uint length = (uint)(nLen < 0 ? lstrlenA(lp) : nLen);
        char* bstr = SysAllocStringByteLen(null, length * 2u);
        if (bstr != null)
        {
            for (uint i = 0u; i < length; i++)
            {
                bstr[i] = (char)(byte)lp[i];
            }
        }

        return bstr;
    }

    internal static unsafe void FreeThunk(uint code)
    {
        free((void*)code);
    }
}
