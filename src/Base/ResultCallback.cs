/*
 * Callback signatures that hand back one result, or an array of results.
 */
namespace Base {
    public delegate void ResultCallback(Result result);
    public delegate void ResultCallback<T>(Result<T> result);

    public delegate void ResultListCallback(Result[] result);
    public delegate void ResultListCallback<T>(Result<T>[] result);
}
