// Stand-in for the C runtime that the plug-in is linked with: its heap, its checked memory copies, its
// single-byte code page string functions, its invalid-parameter handler, its managed exit list and the
// length error of its standard library. The heap is the process heap, through Marshal.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static readonly List<IntPtr> exitHandlers = new List<IntPtr>();

    internal static unsafe void* malloc(uint size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)size);
    }

    internal static unsafe void free(void* memblock)
    {
        if (memblock != null)
        {
            Marshal.FreeHGlobal((IntPtr)memblock);
        }
    }

    internal static unsafe void delete(void* pointer)
    {
        free(pointer);
    }

    internal static unsafe int memcpy_s(void* dest, uint destSize, void* src, uint count)
    {
        return memmove_s(dest, destSize, src, count);
    }

    internal static unsafe int memmove_s(void* dest, uint destSize, void* src, uint count)
    {
        if (count == 0u)
        {
            return 0;
        }

        // EINVAL
        if (dest == null || src == null)
        {
            return 22;
        }

        // ERANGE
        if (count > destSize)
        {
            return 34;
        }

        // Copied from the far end when the destination lies above the source, so overlapping bytes are
        // read before they are written.
        byte* to = (byte*)dest;
        byte* from = (byte*)src;
        if (to > from)
        {
            for (uint i = count; i-- > 0u;)
            {
                to[i] = from[i];
            }
        }
        else
        {
            for (uint i = 0u; i < count; i++)
            {
                to[i] = from[i];
            }
        }

        return 0;
    }

    internal static unsafe int _mbscmp(byte* string1, byte* string2)
    {
        while (*string1 == *string2 && *string1 != 0)
        {
            string1++;
            string2++;
        }

        return *string1 - *string2;
    }

    internal static unsafe byte* _mbsrchr(byte* str, uint c)
    {
        // The terminator itself is found when c is 0.
        byte* found = null;
        for (;; str++)
        {
            if (*str == c)
            {
                found = str;
            }

            if (*str == 0)
            {
                return found;
            }
        }
    }

    internal static unsafe byte* _mbsinc(byte* current)
    {
        return current + 1;
    }

    internal static int _ismbcspace(uint c)
    {
        return c == 32u || (c >= 9u && c <= 13u) ? 1 : 0;
    }

    internal static void _invalid_parameter_noinfo()
    {
        throw new ArgumentException("Invalid parameter passed to a C runtime function.");
    }

    internal static void ThrowLengthError()
    {
        throw new ArgumentOutOfRangeException("_Count", "vector<T> too long");
    }

    /// <summary>
    /// Adds the handler to the list that runs, last registered first, when the process exits.
    /// </summary>
    internal static unsafe int _atexit_m(delegate*<void> func)
    {
        if (exitHandlers.Count == 0)
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                for (int i = exitHandlers.Count - 1; i >= 0; i--)
                {
                    ((delegate*<void>)exitHandlers[i])();
                }
            };
        }

        exitHandlers.Add((IntPtr)func);
        return 0;
    }
}
