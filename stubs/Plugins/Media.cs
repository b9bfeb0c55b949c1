// Stand-in for Plugin.Media (Xam.Plugin.Media): the gallery returns the picture named by
// CYVEVEL_PHOTO; without it the pick is cancelled (null), as when the user backs out.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new FileMedia();
    }

    class FileMedia : IMedia
    {
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// The options are ignored and the picture comes back at full size, where the plugin scales
        /// it down for Small, Medium and Large.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var path = Environment.GetEnvironmentVariable("CYVEVEL_PHOTO");
            return Task.FromResult(string.IsNullOrEmpty(path) || !File.Exists(path) ? null : new MediaFile(path));
        }
    }
}
