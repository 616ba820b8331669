// Stand-in for Plugin.Media (Xam.Plugin.Media, not served here): the phone's camera and gallery, over pictures the host puts on the device.
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Medium, MaxWidthHeight }
    public enum CameraDevice { Rear, Front }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
        public int CustomPhotoSize { get; set; } = 100;
        public PhotoSize PhotoSize { get; set; }
        public int? MaxWidthHeight { get; set; }
        public CameraDevice DefaultCamera { get; set; }
        public bool SaveToAlbum { get; set; }
        public bool RotateImage { get; set; } = true;
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public sealed class MediaFile
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Queue<string> photos = new();

        public static IMedia Current { get; } = new Phone();

        // Host: whether the phone has a camera (default true).
        public static bool HasCamera { get; set; } = true;

        // Host: put a picture file on the device; the next TakePhotoAsync or PickPhotoAsync consumes it (first in, first out). With none left, both return null, as when the user cancels.
        public static void PutPhoto(string path) { lock (photos) photos.Enqueue(Path.GetFullPath(path)); }

        static string Next() { lock (photos) return photos.Count > 0 ? photos.Dequeue() : null; }

        sealed class Phone : IMedia
        {
            public bool IsCameraAvailable => HasCamera;
            public bool IsTakePhotoSupported => HasCamera;
            public bool IsPickPhotoSupported => true;

            // The camera stores the shot as <app data>/<Directory>/<Name>, never overwriting an earlier shot.
            // Like the phone's camera screen, it answers later, after the caller's own handler has run on.
            public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default)
            {
                // The token and the PhotoSize, CompressionQuality, CustomPhotoSize, RotateImage
                // and SaveToAlbum options are ignored here, whereas Plugin.Media scales,
                // compresses and rotates the shot by them.
                await Task.Yield();
                var src = HasCamera ? Next() : null;
                if (src == null) return null;
                var dir = Path.Combine(XamStorage.AppData.Dir, options?.Directory ?? "");
                Directory.CreateDirectory(dir);
                var name = options?.Name ?? "IMG_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg";
                var dest = Path.Combine(dir, name);
                for (int n = 1; File.Exists(dest); n++)
                    dest = Path.Combine(dir, Path.GetFileNameWithoutExtension(name) + "_" + n + Path.GetExtension(name));
                File.Copy(src, dest);
                return new MediaFile(dest);
            }

            public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default)
            {
                await Task.Yield();
                var src = Next();
                return src == null ? null : new MediaFile(src);
            }
        }
    }
}
