/*
 * Project versions with explicit values that are not contiguous after V6. Undefined is zero and
 * the default.
 */
namespace Autodesk.Gateway.Client.Management
{
    public enum ProjectVersion
    {
        Undefined = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6,
        V7 = 13,
        V8 = 14,
        V9 = 15,
        V10 = 16,
        V11 = 17,
        V12 = 23,
        V13 = 24,
        V14 = 25,
        V15 = 26,
        V16 = 27
    }
}
