// Stand-in for OLE Automation's BSTR and VARIANT functions. A BSTR is a 4-byte byte length, the text and
// a 2-byte terminator, on the C runtime stand-in's heap. VariantChangeType converts between VT_EMPTY,
// VT_I4, VT_R4, VT_R8, VT_BOOL and VT_BSTR, with text in the invariant culture.
using System;
using System.Globalization;

internal partial class Module1
{
    internal static unsafe char* SysAllocString(char* psz)
    {
        if (psz == null)
        {
            return null;
        }

        uint length = 0u;
        while (psz[length] != '\0')
        {
            length++;
        }

        return SysAllocStringByteLen((sbyte*)psz, length * 2u);
    }

    internal static unsafe char* SysAllocStringByteLen(sbyte* psz, uint len)
    {
        byte* block = (byte*)malloc(len + 6u);
        if (block == null)
        {
            return null;
        }

        *(uint*)block = len;
        if (psz != null)
        {
            Buffer.MemoryCopy(psz, block + 4, len, len);
        }

        block[len + 4u] = 0;
        block[len + 5u] = 0;
        return (char*)(block + 4);
    }

    internal static unsafe uint SysStringByteLen(char* bstr)
    {
        return bstr == null ? 0u : *(uint*)((byte*)bstr - 4);
    }

    internal static unsafe void SysFreeString(char* bstrString)
    {
        if (bstrString != null)
        {
            free((byte*)bstrString - 4);
        }
    }

    /// <summary>
    /// Compares two BSTRs by their characters: 0 when the left is less, 1 when equal, 2 when greater.
    /// A null BSTR is the empty string.
    /// </summary>
    internal static unsafe int VarBstrCmp(char* bstrLeft, char* bstrRight, uint lcid, uint dwFlags)
    {
        // The comparison is ordinal and ignores lcid and dwFlags, unlike OLE Automation's
        // VarBstrCmp, which compares by the locale that lcid names and applies flags such as
        // NORM_IGNORECASE.
        int order = string.CompareOrdinal(BstrToString(bstrLeft), BstrToString(bstrRight));
        return order < 0 ? 0 : order == 0 ? 1 : 2;
    }

    internal static unsafe void VariantInit(tagVARIANT* pvarg)
    {
        *(ushort*)pvarg = 0;
    }

    internal static unsafe int VariantClear(tagVARIANT* pvarg)
    {
        // VT_BSTR
        if (*(ushort*)pvarg == 8)
        {
            SysFreeString(*(char**)((byte*)pvarg + 8));
        }

        *(ushort*)pvarg = 0;
        return 0;
    }

    internal static unsafe int VariantCopy(tagVARIANT* pvargDest, tagVARIANT* pvargSrc)
    {
        if (pvargDest == pvargSrc)
        {
            return 0;
        }

        VariantClear(pvargDest);
        *pvargDest = *pvargSrc;
        if (*(ushort*)pvargSrc == 8)
        {
            char* text = *(char**)((byte*)pvargSrc + 8);
            char* copy = text == null ? null : SysAllocStringByteLen((sbyte*)text, SysStringByteLen(text));
            *(char**)((byte*)pvargDest + 8) = copy;
            if (text != null && copy == null)
            {
                *(ushort*)pvargDest = 0;
                // E_OUTOFMEMORY
                return -2147024882;
            }
        }

        return 0;
    }

    internal static unsafe int VariantChangeType(tagVARIANT* pvargDest, tagVARIANT* pvarSrc, ushort wFlags, ushort vt)
    {
        // wFlags is ignored here, whereas OLE Automation's VariantChangeType reads flags such as
        // VARIANT_ALPHABOOL and VARIANT_NOVALUEPROP that change how a value is converted.
        ushort from = *(ushort*)pvarSrc;
        byte* value = (byte*)pvarSrc + 8;
        double number = 0d;
        if (from == 8 && vt == 8)
        {
            return VariantCopy(pvargDest, pvarSrc);
        }

        // DISP_E_TYPEMISMATCH where either type is not one of the six, or the text is not a number.
        if (Array.IndexOf(new[] { 0, 3, 4, 5, 8, 11 }, (int)vt) < 0 || (from == 8 &&
            !double.TryParse(BstrToString(*(char**)value), NumberStyles.Float, CultureInfo.InvariantCulture,
                out number)))
        {
            return -2147352571;
        }

        switch (from)
        {
            case 0:
            case 8:
                break;
            case 3:
                number = *(int*)value;
                break;
            case 4:
                number = *(float*)value;
                break;
            case 5:
                number = *(double*)value;
                break;
            case 11:
                number = *(short*)value;
                break;
            default:
                return -2147352571;
        }

        if (vt == 3 && Math.Abs(Math.Round(number)) > int.MaxValue)
        {
            // DISP_E_OVERFLOW
            return -2147352566;
        }

        VariantClear(pvargDest);
        byte* result = (byte*)pvargDest + 8;
        switch (vt)
        {
            case 3:
                *(int*)result = (int)Math.Round(number);
                break;
            case 4:
                *(float*)result = (float)number;
                break;
            case 5:
                *(double*)result = number;
                break;
            case 11:
                // VARIANT_TRUE is -1.
                *(short*)result = (short)(number != 0d ? -1 : 0);
                break;
            case 8:
                string text = from == 0 ? "" : from == 4 ? ((float)number).ToString("R", CultureInfo.InvariantCulture)
                    : number.ToString("R", CultureInfo.InvariantCulture);
                fixed (char* chars = text)
                {
                    *(char**)result = SysAllocString(chars);
                }

                break;
        }

        *(ushort*)pvargDest = vt;
        return 0;
    }

    private static unsafe string BstrToString(char* bstr)
    {
        return bstr == null ? "" : new string(bstr, 0, (int)(SysStringByteLen(bstr) / 2u));
    }
}
