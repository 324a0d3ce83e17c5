/*
 * Tests of the mesh helpers. Axes built from a normalised normal must be orthonormal. Remapped
 * triangles are appended to a growing vector. The uint vector and the edge array must keep their
 * contents through fills, overlapping copies and growth. Vectors are laid out by hand, with begin,
 * end and capacity pointers at offsets 12, 16 and 20.
 */
using System;
using Xunit;
using static Native;

public unsafe class MeshTests
{
    private static float Dot(float* a, float* b)
    {
        return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
    }

    [Theory]
    [InlineData(0f, 3f, 4f)]
    [InlineData(4f, 4f, 2f)]
    public void AxesAreUnitLengthAndPerpendicularToTheNormalAndEachOther(float x, float y, float z)
    {
        float* normal = stackalloc[] { x, y, z };
        float* u = stackalloc float[3];
        float* v = stackalloc float[3];
        // Source and destination are the same point, so the normal is normalised in place.
        Module1.Normalize(null, (tagRtPoint*)normal, (tagRtPoint*)normal);
        Module1.ComputePerpendicularAxes(null, (tagRtPoint*)u, (tagRtPoint*)v, (tagRtPoint*)normal);
        // Unit lengths and zero dot products are checked to 5 decimal places.
        Assert.Equal(1f, Dot(u, u), 5);
        Assert.Equal(1f, Dot(v, v), 5);
        Assert.Equal(0f, Dot(u, normal), 5);
        Assert.Equal(0f, Dot(v, normal), 5);
        Assert.Equal(0f, Dot(u, v), 5);
    }

    [Fact]
    public void ARemappedTriangleIsAppendedAndTheVectorGrowsWithItsTrianglesIntact()
    {
        // Each triangle takes 6 ints. Slots 3 to 5 of the source are the values to remap.
        int* source = stackalloc int[6];
        int* target = stackalloc int[6];
        source[3] = 5;
        source[4] = 7;
        source[5] = 9;
        // Fields taken from the target, such as 1234 at slot 0, pass into every appended copy
        // unchanged.
        target[0] = 1234;
        target[4] = 77;
        // 5 appears at positions 0 and 2 of the old list, so it can map to 50 or 55.
        std.vector_int* oldIndices = IntVector(5, 9, 5);
        std.vector_int* newIndices = IntVector(50, 90, 55);
        var triangles = (std.vector_RtTriangulatorSetTriangle*)Module1.malloc(24u);
        // Zeroing the three pointers makes the vector start empty, so the appends must allocate
        // and grow it.
        for (int i = 12; i < 24; i += 4)
        {
            *(int*)((byte*)triangles + i) = 0;
        }

        for (int i = 0; i < 10; i++)
        {
            Module1.RemapTriangle(null, (RtTriangulatorSetTriangle*)source, oldIndices, newIndices,
                (RtTriangulatorSetTriangle*)target, triangles);
        }

        int* first = *(int**)((byte*)triangles + 12);
        // 60 ints is 10 triangles of 6 ints each, one per call.
        Assert.Equal(60, *(int**)((byte*)triangles + 16) - first);
        for (int i = 0; i < 10; i++)
        {
            // A value listed twice takes its last match; 7 has none and keeps the target's 77.
            Assert.Equal(new[] { 1234, 55, 77, 90 }, new[] { first[i * 6], first[i * 6 + 3], first[i * 6 + 4], first[i * 6 + 5] });
        }
    }

    [Fact]
    public void AUIntVectorIsFilledAndCopiedForwardsAndBackwardsOverItself()
    {
        var vector = (std.vector_uint*)Module1.malloc(24u);
        // Asking for 0 elements returns false, and asking for 5 returns true.
        Assert.False(Module1.AllocateUIntVector(vector, 0u));
        Assert.True(Module1.AllocateUIntVector(vector, 5u));
        uint* first = *(uint**)((byte*)vector + 12);
        uint seven = 7u;
        // The fill returns the end of the filled range, first + 5.
        Assert.Equal((IntPtr)(first + 5), (IntPtr)Module1.FillUInts(vector, first, 5u, &seven));
        Assert.Equal(7u, first[4]);
        for (uint i = 0; i < 5; i++)
        {
            first[i] = i + 1;
        }

        // Copying [first, first+4) back to end at first+5 returns the new start, first+1, and
        // shifts everything up by one.
        Assert.Equal((IntPtr)(first + 1), (IntPtr)Module1.CopyUIntsBackward(first, first + 4, first + 5));
        Assert.Equal(new uint[] { 1, 1, 2, 3, 4 }, new[] { first[0], first[1], first[2], first[3], first[4] });
        // The forward copy moves [first+1, first+5) down to first and returns first+4. The last
        // slot keeps its 4.
        Assert.Equal((IntPtr)(first + 4), (IntPtr)Module1.CopyUInts(vector, first + 1, first + 5, first));
        Assert.Equal(new uint[] { 1, 2, 3, 4, 4 }, new[] { first[0], first[1], first[2], first[3], first[4] });
        Module1.TidyUIntVector(vector);
        // Tidying frees the storage and nulls the begin pointer.
        Assert.Equal(IntPtr.Zero, *(IntPtr*)((byte*)vector + 12));
    }

    [Fact]
    public void EdgesAddedPastTheCapacityKeepTheirContents()
    {
        EdgeArray edges;
        Module1.InitEdgeArray(&edges);
        for (int i = 0; i < 20; i++)
        {
            *(int*)Module1.AddEdge(&edges) = i;
        }

        // The count kept at offset 8 reaches 20, and every edge reads back after the array has
        // grown.
        Assert.Equal(20, *(int*)((byte*)&edges + 8));
        for (uint i = 0; i < 20; i++)
        {
            Assert.Equal((int)i, *(int*)Module1.GetEdgeAt(&edges, i));
        }

        Module1.FreeEdgeArray(&edges);
    }
}
