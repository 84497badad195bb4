// Stand-in for Autodesk.Extensions (the maker's own package, not available here): argument checks.
using System;

namespace Autodesk.Extensions
{
    /// <summary>
    /// Argument guards that throw the matching argument exception.
    /// </summary>
    public static class Check
    {
        public static void IsNotNull<T>(T value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void IsPositive(int value, string name)
        {
            if (value <= 0)
            {
                throw new ArgumentOutOfRangeException(name, value, "The value must be positive.");
            }
        }

        public static void IsFalse(bool value, string name)
        {
            if (value)
            {
                throw new ArgumentException("The condition must be false.", name);
            }
        }
    }
}
