internal partial class Module1
{
    // The import options, which the import dialog's boxes set.
    internal static int preservegroups;
    internal static int usematerials;
    internal static int nDazImport;
    internal static int nDoAutoFacet;

    // The export options, which the export dialog's boxes set.
    internal static int AlphaExport;
    internal static int nSelObjAnimExport;
    internal static int nUVScaleOffset;

    /// <summary>
    /// The module's initialisation hands the exit handlers of its import and export parts to the C runtime.
    /// </summary>
    static Module1()
    {
        RegisterImportCleanup();
        RegisterExportCleanup();
    }

    /// <summary>
    /// The import part's exit handler. The module holds no object of that part for it to tear down, so
    /// it does nothing.
    /// </summary>
    internal static void ImportCleanup()
    {
    }

    /// <summary>
    /// The export part's exit handler, which likewise has nothing to tear down.
    /// </summary>
    internal static void ExportCleanup()
    {
    }

    /// <summary>
    /// Drops one reference on the exporter, whose count sits at +8, and frees it when none is left.
    /// </summary>
    internal static unsafe uint ReleaseExporter(CRcOBJExport* exporter)
    {
        int count = --*(int*)((byte*)exporter + 8);
        if (count == 0)
        {
            delete(exporter);
        }

        return (uint)count;
    }
}
