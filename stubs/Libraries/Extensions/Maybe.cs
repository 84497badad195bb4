// Stand-in for Autodesk.Extensions (the maker's own package, not available here): optional value.
namespace Autodesk.Extensions
{
    /// <summary>
    /// A value that may be absent; null converts to an empty one, whose Value is default(T).
    /// </summary>
    public readonly struct Maybe<T>
    {
        private readonly T _value;
        private readonly bool _hasValue;

        private Maybe(T value)
        {
            _value = value;
            _hasValue = value != null;
        }

        /// <summary>
        /// True for an empty one, including default(Maybe).
        /// </summary>
        public bool HasNoValue => !_hasValue;

        public T Value => _value;

        public static implicit operator Maybe<T>(T value)
        {
            return new Maybe<T>(value);
        }
    }
}
