/*
 * Image encodings the code distinguishes, with Unknown as the default value.
 */
namespace Base {
    public enum ImageFormat {
        Unknown,
        Jpeg,
        Png,
        Gif,
    }
}
