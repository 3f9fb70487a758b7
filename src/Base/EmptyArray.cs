/*
 * Shares one zero-length array per element type instead of allocating new ones.
 */
namespace Base
{
    public static class EmptyArray<T>
    {
        public static readonly T[] Instance = new T[0];
    }
}
