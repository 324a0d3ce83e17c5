internal partial class Module1
{
    internal static unsafe int* VectorIntAt(std.vector_int* vector, uint _Pos)
    {
        if (_Pos >= GetIntVectorSize(vector))
        {
            _invalid_parameter_noinfo();
        }

        return *(int**)((byte*)vector + 12) + _Pos;
    }

    /// <summary>
    /// Appends a copy of the triangle, moving the triangles to storage half as large again plus one when
    /// the vector is full.
    /// </summary>
    internal static unsafe void VectorTrianglePushBack(std.vector_RtTriangulatorSetTriangle* vector,
        RtTriangulatorSetTriangle* _Val)
    {
        // Copied first, as the value may lie in the storage that growing frees.
        RtTriangulatorSetTriangle value = *_Val;
        byte* first = *(byte**)((byte*)vector + 12);
        byte* last = *(byte**)((byte*)vector + 16);
        if (last == *(byte**)((byte*)vector + 20))
        {
            uint count = (uint)(last - first) / 24u;
            uint capacity = count + count / 2u + 1u;
            byte* buffer = (byte*)malloc(capacity * 24u);
            if (buffer == null)
            {
                ThrowOutOfMemory();
            }

            MoveMemoryChecked(buffer, capacity * 24u, first, count * 24u);
            DeallocateTriangles((std.allocator_RtTriangulatorSetTriangle*)((byte*)vector + 8),
                (RtTriangulatorSetTriangle*)first, count);
            last = buffer + count * 24u;
            *(byte**)((byte*)vector + 12) = buffer;
            *(byte**)((byte*)vector + 20) = buffer + capacity * 24u;
        }

        *(RtTriangulatorSetTriangle*)last = value;
        *(byte**)((byte*)vector + 16) = last + 24;
    }

    internal static unsafe uint* AllocateUInts(std.allocator_uint* allocator, uint count)
    {
        void* block = malloc(count * 4u);
        if (block == null)
        {
            ThrowOutOfMemory();
        }

        return (uint*)block;
    }

    /// <summary>
    /// Doubles the edge array's capacity, from 8 for an empty one, keeping its edges.
    /// </summary>
    internal static unsafe void GrowEdgeArray(EdgeArray* edges)
    {
        int capacity = *(int*)((byte*)edges + 4) == 0 ? 8 : *(int*)((byte*)edges + 4) * 2;
        byte* buffer = (byte*)malloc((uint)capacity * 24u);
        if (buffer == null)
        {
            ThrowOutOfMemory();
        }

        MoveMemoryChecked(buffer, (uint)capacity * 24u, *(void**)edges, (uint)*(int*)((byte*)edges + 8) * 24u);
        free(*(void**)edges);
        *(byte**)edges = buffer;
        *(int*)((byte*)edges + 4) = capacity;
    }
}
