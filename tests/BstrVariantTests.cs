/*
 * Tests for the BSTR and VARIANT wrappers in Module1, which work on raw stack structs through
 * pointers. Each wrapper is constructed or initialised before use, and the results are read back
 * as text or by peeking at fixed offsets. The tests check three things: that copies of strings and
 * variants own separate buffers, that a failed type change leaves its target alone, and where the
 * conversion buffer keeps its text.
 */
using System;
using Xunit;
using static Native;

public unsafe class BstrVariantTests
{
    [Fact]
    public void BstrsFromAnsiAndWideTextCompareEqualAndNullIsEmpty()
    {
        // The structs start uninitialised, so every one must pass through ConstructBstr before it
        // is read or compared.
        ATL.CComBSTR fromAnsi, fromWide, none, empty;
        Module1.ConstructBstr(&fromAnsi, Ansi("mesh"));
        // The string is pinned only inside the block, so the wide pointer must not be used after
        // it.
        fixed (char* wide = "mesh")
        {
            Module1.ConstructBstr(&fromWide, wide);
        }

        fixed (char* blank = "")
        {
            Module1.ConstructBstr(&empty, blank);
        }

        // With no text, the constructor leaves the BSTR null. The checks below show that a null
        // BSTR and an empty one compare equal.
        Module1.ConstructBstr(&none);
        Assert.Equal("mesh", new string(Module1.GetBstr(&fromAnsi)));
        Assert.True(Module1.BstrEquals(&fromAnsi, &fromWide));
        Assert.True(Module1.IsBstrNull(&none, 0));
        Assert.True(Module1.BstrEquals(&none, &empty));
        Assert.False(Module1.BstrEquals(&none, &fromAnsi));
        Module1.DestroyBstr(&fromAnsi);
    }

    [Fact]
    public void ARangeFilledAndCopiedBothWaysHoldsEqualCopies()
    {
        ATL.CComBSTR value;
        Module1.ConstructBstr(&value, Ansi("uv"));
        ATL.CComBSTR* range = stackalloc ATL.CComBSTR[4];
        for (int i = 0; i < 4; i++)
        {
            Module1.ConstructBstr(range + i);
        }

        // Slots 0 and 1 get copies of value, then those two are copied into slots 2 and 3, so all
        // four read "uv".
        Module1.FillBstrs(range, range + 2, &value);
        Module1.CopyBstrs(range, range + 2, range + 2, default, default, default);
        // Slot 0 is destroyed and rebuilt as "head" so the backward shift below has a distinct
        // first element to carry.
        Module1.DestroyBstr(range);
        Module1.ConstructBstr(range, Ansi("head"));
        // Shifted up by one over itself: the last element first.
        Assert.Equal((IntPtr)(range + 1), (IntPtr)Module1.CopyBstrsBackward(range, range + 3, range + 4, default, default, default));
        // After the shift, slot 1 holds slot 0's "head", and slots 2 and 3 hold the old slots 1
        // and 2.
        string[] texts = { "head", "head", "uv", "uv" };
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(texts[i], new string(Module1.GetBstr(range + i)));
            // Comparing each slot with its neighbour, wrapping at 4, shows every copy got its own
            // buffer, not a shared pointer.
            Assert.NotEqual((IntPtr)Module1.GetBstr(range + (i + 1) % 4), (IntPtr)Module1.GetBstr(range + i));
        }

        Module1.DestroyBstrs(null, range, range + 4);
    }

    [Fact]
    public void VariantsConvertCopyIndependentlyAndReportAFailedConversion()
    {
        ATL.CComVariant number, copy;
        Module1.InitVariant(&number);
        Module1.AssignVariant(&number, 2.5f);
        // The variant's data sits at offset 8. After type 8 it holds a text pointer, read here as
        // "2.5", and after type 4 it holds a float.
        Assert.Equal(0, Module1.ChangeVariantType(&number, 8, null));
        Assert.Equal("2.5", new string(*(char**)((byte*)&number + 8)));
        Module1.InitVariant(&copy);
        // The copy keeps its own text, so turning number back into a float leaves copy's "2.5"
        // intact.
        Module1.AssignVariant(&copy, &number);
        Assert.Equal(0, Module1.ChangeVariantType(&number, 4, null));
        Assert.Equal(2.5f, *(float*)((byte*)&number + 8));
        Assert.Equal("2.5", new string(*(char**)((byte*)&copy + 8)));
        Module1.AssignVariant(&number, &copy);
        // Clearing copy after assigning it to number must not touch number's text, which shows the
        // assignment duplicated the string.
        Module1.ClearVariant(&copy);
        Assert.Equal("2.5", new string(*(char**)((byte*)&number + 8)));
        // The copy's first character is overwritten, making its text "x.5", which cannot be
        // converted to type 3.
        Module1.AssignVariant(&copy, &number);
        *(char*)*(char**)((byte*)&copy + 8) = 'x';
        // DISP_E_TYPEMISMATCH
        Assert.Equal(-2147352571, Module1.ChangeVariantType(&number, 3, (tagVARIANT*)&copy));
        // The failed change leaves number holding its old text.
        Assert.Equal("2.5", new string(*(char**)((byte*)&number + 8)));
    }

    [Fact]
    public void TheConversionBufferHoldsShortTextInlineAndLongTextOnTheHeap()
    {
        ATL.CA2AEX_128 converter;
        // The converter keeps a pointer at offset 0 and an inline buffer from offset 4.
        byte* inline = (byte*)&converter + 4;
        // Short text is copied into the inline buffer, so the pointer aims at the converter
        // itself.
        Module1.InitConversionBuffer(&converter, Ansi("short"));
        Assert.Equal((IntPtr)inline, *(IntPtr*)&converter);
        Assert.Equal("short", Text(*(sbyte**)&converter));
        Module1.FreeConversionBuffer(&converter);
        string text = new string('l', 200);
        // 200 characters do not fit inline, so the pointer moves to a separate allocation.
        Module1.InitConversionBuffer(&converter, Ansi(text));
        Assert.NotEqual((IntPtr)inline, *(IntPtr*)&converter);
        Assert.Equal(text, Text(*(sbyte**)&converter));
        Module1.FreeConversionBuffer(&converter);
        // Null input leaves a null pointer.
        Module1.InitConversionBuffer(&converter, null);
        Assert.Equal(IntPtr.Zero, *(IntPtr*)&converter);
    }
}
