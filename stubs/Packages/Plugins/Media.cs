// Stand-in for the Xam.Plugin.Media package, which the registry does not serve: picks a photo from the phone's
// gallery, a folder of image files (Gallery); with no picker screen to show, the newest photo there is the one picked.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path) => Path = path;
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
    }
}

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();
        public string Gallery { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsPickPhotoSupported => Directory.Exists(Gallery);

        public Task<Abstractions.MediaFile> PickPhotoAsync() => Task.FromResult(new DirectoryInfo(Gallery).GetFiles()
            .Where(f => new[] { ".jpg", ".jpeg", ".png" }.Contains(f.Extension.ToLowerInvariant()))
            .OrderByDescending(f => f.LastWriteTimeUtc).Select(f => new Abstractions.MediaFile(f.FullName)).FirstOrDefault());

        // There is no camera here: a photo taken is the newest picture put in the gallery folder.
        public Task<Abstractions.MediaFile> TakePhotoAsync() => PickPhotoAsync();
    }
}
