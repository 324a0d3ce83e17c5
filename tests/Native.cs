using System;
using System.Runtime.InteropServices;

/// <summary>
/// What the tests build their inputs from: ANSI text, CStringA strings and vectors in native memory.
/// </summary>
internal static unsafe class Native
{
    internal static sbyte* Ansi(string text)
    {
        return (sbyte*)Marshal.StringToHGlobalAnsi(text);
    }

    internal static string Text(sbyte* text)
    {
        return Marshal.PtrToStringAnsi((IntPtr)text);
    }

    internal static ATL.CStringA* NewString(string text)
    {
        var str = (ATL.CStringA*)Module1.malloc(4u);
        *(byte**)str = (byte*)Module1.AllocateStringData(0) + 16;
        Module1.SetString((ATL.CSimpleStringA*)str, Ansi(text));
        return str;
    }

    internal static string Text(ATL.CStringA* str)
    {
        return Text(*(sbyte**)str);
    }

    /// <summary>
    /// A vector of ints holding the values, with no room to spare.
    /// </summary>
    internal static std.vector_int* IntVector(params int[] values)
    {
        var vector = (std.vector_int*)Module1.malloc(24u);
        int* first = (int*)Module1.malloc((uint)values.Length * 4u + 4u);
        Marshal.Copy(values, 0, (IntPtr)first, values.Length);
        *(int**)((byte*)vector + 12) = first;
        *(int**)((byte*)vector + 16) = first + values.Length;
        *(int**)((byte*)vector + 20) = first + values.Length;
        return vector;
    }
}
