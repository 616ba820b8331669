// Stand-in for XamStorage (PCLStorage-style file access, not served here): real folders and files under the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IOPath = System.IO.Path;

namespace XamStorage
{
    public enum FileAccess { Read, ReadAndWrite }
    /// <summary>
    /// Only two collision options exist here, while PCLStorage also has GenerateUniqueName and
    /// FailIfExists.
    /// </summary>
    public enum CreationCollisionOption { ReplaceExisting, OpenIfExists }
    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default);
    }

    public interface IFolder
    {
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default);
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);
    }

    public interface IFile : IDisposable
    {
        string Name { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new Fs();

        sealed class Fs : IFileSystem
        {
            public IFolder LocalStorage => new Folder(AppData.Dir);
            // Relative paths (as the app passes) are taken inside the app's data folder.
            public Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default) =>
                Task.FromResult<IFolder>(new Folder(IOPath.Combine(AppData.Dir, path ?? "")));
        }

        sealed class Folder : IFolder
        {
            readonly string dir;
            public Folder(string dir) { this.dir = dir; }
            string At(string name) => IOPath.Combine(dir, name);

            public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
            {
                var p = At(desiredName);
                Directory.CreateDirectory(IOPath.GetDirectoryName(p));
                if (option == CreationCollisionOption.ReplaceExisting || !File.Exists(p)) File.WriteAllBytes(p, Array.Empty<byte>());
                return Task.FromResult<IFile>(new FileItem(p));
            }

            public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default) =>
                File.Exists(At(name)) ? Task.FromResult<IFile>(new FileItem(At(name))) : throw new FileNotFoundException("File not found", At(name));

            public Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default) =>
                Task.FromResult<IList<IFile>>(Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => (IFile)new FileItem(f)).ToList());

            public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
            {
                var p = At(desiredName);
                if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(p)) Directory.Delete(p, true);
                Directory.CreateDirectory(p);
                return Task.FromResult<IFolder>(new Folder(p));
            }

            public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default) =>
                Task.FromResult(File.Exists(At(name)) ? ExistenceCheckResult.FileExists
                    : Directory.Exists(At(name)) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        sealed class FileItem : IFile
        {
            readonly string path;
            public FileItem(string path) { this.path = path; }
            public string Name => IOPath.GetFileName(path);
            public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default) =>
                Task.FromResult<Stream>(fileAccess == FileAccess.Read ? File.OpenRead(path)
                    : new FileStream(path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, FileShare.ReadWrite));
            public Task DeleteAsync(CancellationToken cancellationToken = default) { File.Delete(path); return Task.CompletedTask; }
            public void Dispose() { }
        }
    }

    // The app's data folder, read each time so a test can point XDG_DATA_HOME elsewhere.
    static class AppData
    {
        internal static string Dir => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
    }
}

namespace XamStorage.Abstractions { internal static class Placeholder { } }
