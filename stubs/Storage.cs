// Stands in for the Windows Runtime on machines that have none: the app's local folder is the
// folder LocalState beside the running program, and its files are plain files on disk. Every
// operation completes at once.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Windows.Storage
{
    public interface IStorageItem
    {
        string Path { get; }
    }

    public enum CreationCollisionOption
    {
        ReplaceExisting,
    }

    public enum FileAccessMode
    {
        ReadWrite,
    }

    public sealed class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        public StorageFolder LocalFolder { get; } =
            new StorageFolder(Directory.CreateDirectory(global::System.IO.Path.Combine(AppContext.BaseDirectory, "LocalState")).FullName);
    }

    public sealed class StorageFolder : IStorageItem
    {
        internal StorageFolder(string path) { Path = path; }

        public string Path { get; private set; }

        /// <summary>
        /// The file or folder of that name, or null when nothing is there.
        /// </summary>
        public Task<IStorageItem> TryGetItemAsync(string name)
        {
            var path = global::System.IO.Path.Combine(Path, name);
            IStorageItem item = null;
            if (File.Exists(path)) item = new StorageFile(path);
            else if (Directory.Exists(path)) item = new StorageFolder(path);
            return Task.FromResult(item);
        }

        public Task<StorageFile> CreateFileAsync(string desiredName, CreationCollisionOption options)
        {
            var path = global::System.IO.Path.Combine(Path, desiredName);
            File.Create(path).Dispose();
            return Task.FromResult(new StorageFile(path));
        }
    }

    public sealed class StorageFile : IStorageItem
    {
        internal StorageFile(string path) { Path = path; }

        public string Path { get; private set; }

        public Task MoveAndReplaceAsync(StorageFile fileToReplace)
        {
            File.Move(Path, fileToReplace.Path, true);
            Path = fileToReplace.Path;
            return Task.CompletedTask;
        }

        public Task<FileRandomAccessStream> OpenAsync(FileAccessMode accessMode)
        {
            var stream = new FileStream(Path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            return Task.FromResult(new FileRandomAccessStream(stream));
        }
    }

    public sealed class FileRandomAccessStream
    {
        private readonly Stream _stream;

        internal FileRandomAccessStream(Stream stream) { _stream = stream; }

        public Stream AsStream() { return _stream; }
    }
}
