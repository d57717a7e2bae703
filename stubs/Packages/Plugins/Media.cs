// Stand-in for the Xam.Plugin.Media package, which the registry does not serve: picks a photo from the phone's
// gallery, a folder of image files (Gallery, ~/Pictures); with no picker screen to show, the newest photo there is the
// one picked, and a gallery that is missing or holds none gives the blank placeholder.png kept beside this file (the
// build copies it beside the program).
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

        public bool IsPickPhotoSupported => true;

        public Task<Abstractions.MediaFile> PickPhotoAsync() => Task.FromResult(new Abstractions.MediaFile((Directory.Exists(Gallery) ? new DirectoryInfo(Gallery).GetFiles() : new FileInfo[0])
            .Where(f => new[] { ".jpg", ".jpeg", ".png" }.Contains(f.Extension.ToLowerInvariant()))
            .OrderByDescending(f => f.LastWriteTimeUtc).Select(f => f.FullName).FirstOrDefault() ?? Path.Combine(AppContext.BaseDirectory, "placeholder.png")));

        // There is no camera here: a photo taken is the newest picture put in the gallery folder.
        public Task<Abstractions.MediaFile> TakePhotoAsync() => PickPhotoAsync();
    }
}
