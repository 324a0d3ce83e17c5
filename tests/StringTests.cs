/*
 * Tests of the CStringA copy-on-write buffer and of vectors of CStringA. A string points at its
 * text, and a header just before the text holds the reference count at -4 and the allocated length
 * at -8. Copies share one buffer until a holder writes or trims, so several tests check both
 * holders afterwards. Vectors are allocated, filled by hand and then read, shifted and released
 * through the module's helpers.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using static Native;

public unsafe class StringTests
{
    private static int References(ATL.CStringA* str)
    {
        // The reference count is the int just before the first character.
        return *(int*)(*(byte**)str - 4);
    }

    [Fact]
    public void ACopySharesTheTextUntilOneHolderWrites()
    {
        ATL.CStringA* source = NewString("hello");
        var copy = (ATL.CStringA*)Module1.malloc(4u);
        // The copy takes the same buffer and raises its count to 2.
        Module1.CopyConstructString(copy, source);
        Assert.Equal(*(IntPtr*)source, *(IntPtr*)copy);
        Assert.Equal(2, References(source));
        // GetBuffer on a shared buffer first gives copy its own data, so source keeps "hello" and
        // its count falls to 1.
        Module1.GetBuffer((ATL.CSimpleStringA*)copy, 5)[0] = (sbyte)'J';
        Assert.Equal("hello", Text(source));
        Assert.Equal("Jello", Text(copy));
        Assert.Equal(1, References(source));
        // Assigning one string to another shares the buffer again.
        Module1.AssignString(copy, source);
        Assert.Equal(*(IntPtr*)source, *(IntPtr*)copy);
        // Assigning raw text gives copy fresh data and leaves source alone.
        Module1.AssignString(copy, Ansi("other"));
        Assert.Equal("hello", Text(source));
        Assert.Equal("other", Text(copy));
    }

    [Fact]
    public void SetStringTakesTextFromItsOwnBufferAndGetBufferGrows()
    {
        ATL.CStringA* str = NewString("hello world");
        // The source text lies inside the string's own buffer, offset 6 of "hello world", and 3
        // characters give "wor".
        Module1.SetString((ATL.CSimpleStringA*)str, *(sbyte**)str + 6, 3);
        Assert.Equal("wor", Text(str));
        Module1.GetBuffer((ATL.CSimpleStringA*)str, 600);
        Module1.GetBuffer((ATL.CSimpleStringA*)str, 601);
        // Allocated length at -8: doubled up to 1024, then grown by 1024.
        Assert.Equal(1200, *(int*)(*(byte**)str - 8));
        // 1201 exceeds the 1200 allocated, so the buffer grows by 1024 to 2224. The text survives
        // the move.
        Module1.GetBuffer((ATL.CSimpleStringA*)str, 1201);
        Assert.Equal(2224, *(int*)(*(byte**)str - 8));
        Assert.Equal("wor", Text(str));
        // A null pointer with length 0 empties the string.
        Module1.SetString((ATL.CSimpleStringA*)str, null, 0);
        Assert.Equal("", Text(str));
    }

    [Fact]
    public void TrimRightCutsOnlyTheTrailingRunAndLeavesOtherHoldersTheirText()
    {
        // Only the trailing spaces and tab go, so the inner space stays. An all-blank string ends
        // up empty.
        Assert.Equal("a b", Text(Module1.TrimRight(NewString("a b \t "))));
        Assert.Equal("", Text(Module1.TrimRight(NewString("   "))));
        ATL.CStringA* shared = NewString("x  ");
        var other = (ATL.CStringA*)Module1.malloc(4u);
        Module1.CopyConstructString(other, shared);
        // Trimming a shared string detaches it first, so other keeps its trailing spaces.
        Module1.TrimRight(shared);
        Assert.Equal("x", Text(shared));
        Assert.Equal("x  ", Text(other));
    }

    [Fact]
    public void ComparisonsRaiseEFailForANullComparand()
    {
        ATL.CStringA* str = NewString("abc");
        // "abc" sorts before "abd", so the comparison is negative.
        Assert.True(Module1.CompareToText(str, Ansi("abd")) < 0);
        Assert.False(Module1.StringNotEquals(str, Ansi("abc")));
        Assert.True(Module1.StringNotEquals(str, Ansi("ab")));
        // A null comparand raises COMException with the E_FAIL code named in the test.
        Assert.Equal(-2147467259, Assert.Throws<COMException>(() => Module1.CompareToText(str, null)).HResult);
        Assert.Equal(-2147467259, Assert.Throws<COMException>(() => Module1.StringNotEquals(str, null)).HResult);
    }

    [Fact]
    public void ReverseFindGivesTheLastOffsetOrMinusOne()
    {
        ATL.CStringA* str = NewString("a/b/c");
        // The last '/' in "a/b/c" is at offset 3. A missing character gives -1.
        Assert.Equal(3, Module1.ReverseFind(str, (sbyte)'/'));
        Assert.Equal(-1, Module1.ReverseFind(str, (sbyte)'x'));
    }

    [Fact]
    public void AStringVectorIsFilledReadCopiedBackwardsOverItselfAndReleased()
    {
        var vector = (std.vector_CStringA*)Module1.malloc(24u);
        // The vector reserves room for 4 strings but constructs none, so each slot is built in
        // place below.
        Assert.True(Module1.AllocateStrings(vector, 4u));
        var allocator = (std.allocator_CStringA*)((byte*)vector + 8);
        var first = *(ATL.CStringA**)((byte*)vector + 12);
        string[] texts = { "zero", "one", "two", "three" };
        for (int i = 0; i < 4; i++)
        {
            Module1.ConstructStringAt(allocator, first + i, NewString(texts[i]));
        }

        *(ATL.CStringA**)((byte*)vector + 16) = first + 4;
        Assert.Equal(4u, Module1.GetStringCount(vector));
        Assert.Equal("two", Text(Module1.GetStringAt(vector, 2u)));
        Assert.Equal((IntPtr)(first + 1), (IntPtr)Module1.CopyStringsBackward(first, first + 3, first + 4));
        Assert.Equal(new[] { "zero", "zero", "one", "two" }, new[] { Text(first), Text(first + 1), Text(first + 2), Text(first + 3) });
        Assert.Equal(*(IntPtr*)first, *(IntPtr*)(first + 1));
        // Copying slots 2 and 3 down to 0 and 1 makes slot 0 "one".
        Module1.CopyStrings(first + 2, first + 4, first);
        Assert.Equal("one", Text(first));
        std.vector_CStringA_iterator end;
        Module1.EndStringVector(vector, &end);
        // The iterator's pointer sits at +4, and the end iterator points at first + 4.
        Assert.Equal((IntPtr)(first + 4), *(IntPtr*)((byte*)&end + 4));
        // Releasing destroys the strings, frees the storage and nulls the pointers, so the count
        // reads 0.
        Module1.ReleaseStrings(vector);
        Assert.Equal(0u, Module1.GetStringCount(vector));
        Assert.Equal(IntPtr.Zero, *(IntPtr*)((byte*)vector + 12));
    }

    [Fact]
    public void APositionPastTheEndAndAnOversizedCapacityRaiseTheirErrors()
    {
        var vector = (std.vector_CStringA*)Module1.malloc(24u);
        Module1.AllocateStrings(vector, 1u);
        // Allocating sets no elements, so even position 0 is past the end.
        Assert.Throws<ArgumentException>(() => Module1.GetStringAt(vector, 0u));
        // At 4 bytes each, 1073741824 strings would need 2^32 bytes, and the call raises
        // ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.AllocateStrings(vector, 1073741824u));
    }

    [Fact]
    public void GetErrorMessageReadsAShortAndALongMessage()
    {
        std.logic_error error;
        // The message string starts at +12 of the error, with its text or text pointer at +4 and
        // its capacity at +24.
        byte* message = (byte*)&error + 12;
        *(int*)(message + 24) = 15;
        Marshal.Copy(new byte[] { (byte)'s', (byte)'h', (byte)'o', (byte)'r', (byte)'t', 0 }, 0, (IntPtr)(message + 4), 6);
        // A capacity of 15 fits the 16-byte inline buffer, so the text is read in place.
        Assert.Equal("short", Text(Module1.GetErrorMessage(&error)));
        *(int*)(message + 24) = 31;
        *(sbyte**)(message + 4) = Ansi("a message longer than sixteen bytes");
        // A capacity of 31 makes the same spot hold a pointer to the text.
        Assert.Equal("a message longer than sixteen bytes", Text(Module1.GetErrorMessage(&error)));
    }
}
