/*
 * Tests of the checked memory copy and move, the overflow-checked add, and the chain of safe
 * buffers. Bad input shows up as a COMException whose HResult is the invalid-argument code, or as
 * that code returned.
 */
using System.Runtime.InteropServices;
using Xunit;

public unsafe class MemoryTests
{
    [Fact]
    public void ACountPastTheDestinationRaisesInvalidArgAndOverlappingMovesKeepTheData()
    {
        byte* bytes = stackalloc byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
        // Copying 3 bytes into a 2-byte destination raises the error, not a partial copy.
        var error = Assert.Throws<COMException>(() => Module1.CopyMemoryChecked(bytes, 2u, bytes + 4, 3u));
        Assert.Equal(-2147024809, error.HResult);
        // A null source raises the same error even when the destination has room.
        Assert.Equal(-2147024809, Assert.Throws<COMException>(() => Module1.MoveMemoryChecked(bytes, 8u, null, 1u)).HResult);
        // Five bytes move up by two over themselves, yet they arrive as they were. Byte 7 lies
        // outside the move and stays 8.
        Module1.MoveMemoryChecked(bytes + 2, 6u, bytes, 5u);
        Assert.Equal(new byte[] { 1, 2, 1, 2, 3, 4, 5, 8 }, new[] { bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], bytes[5], bytes[6], bytes[7] });
    }

    [Fact]
    public void ULongAddReportsOverflowAndLeavesTheResult()
    {
        uint result = 7u;
        // uint.MaxValue + 1 overflows, so the call returns the error and leaves result at 7.
        Assert.Equal(-2147024809, Module1.ULongAdd(&result, uint.MaxValue, 1u));
        Assert.Equal(7u, result);
        Assert.Equal(0, Module1.ULongAdd(&result, uint.MaxValue - 1u, 1u));
        Assert.Equal(uint.MaxValue, result);
    }

    [Fact]
    public void SafeBuffersAreChainedFromTheManager()
    {
        var manager = (ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager*)Module1.malloc(4u);
        *(nint*)manager = 0;
        byte* first = (byte*)Module1.AllocateSafeBuffer(manager, 16u);
        byte* second = (byte*)Module1.AllocateSafeBuffer(manager, 16u);
        // Each block's node sits 8 bytes before what the caller gets, and links to the block before it.
        Assert.Equal((nint)(second - 8), *(nint*)manager);
        Assert.Equal((nint)(first - 8), *(nint*)(second - 8));
        Assert.Equal((nint)0, *(nint*)(first - 8));
        // Adding the 8-byte node to this size overflows 32 bits.
        Assert.Equal(-2147024809, Assert.Throws<COMException>(() => Module1.AllocateSafeBuffer(manager, uint.MaxValue - 3u)).HResult);
    }
}
