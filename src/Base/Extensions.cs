using System.Threading.Tasks;
using Windows.Foundation;

namespace Base {
    public static class Extensions {
        /// <summary>
        /// Extension method to explicitly disregard a task. This is used to suppress compiler warnings when you
        /// call an async function without waiting for it.
        /// </summary>
        public static void Forget(this Task task) { }

        /// <summary>
        /// The task is not observed, so an exception it throws goes unhandled here and is not
        /// rethrown.
        /// </summary>
        public static void Forget<T>(this Task<T> task) { }

        public static void Forget<T>(this IAsyncOperation<T> task) { }
    }
}
