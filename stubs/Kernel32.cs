// Stand-in for the one kernel32 function that the plug-in calls.
internal partial class Module1
{
    internal static unsafe int lstrlenA(sbyte* lpString)
    {
        int length = 0;
        if (lpString != null)
        {
            while (lpString[length] != 0)
            {
                length++;
            }
        }

        return length;
    }
}
