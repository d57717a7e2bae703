using System;
using System.Threading.Tasks;
using Plugin.Media;
using Xamarin.Forms;

namespace FenneTra.UtilityClasses
{
    // Lets the player take a photo or pick one from the gallery and hands its file to Success (the crop keeps the whole photo).
    public class ImageCropper : IDisposable
    {
        public int AspectRatioX { get; set; }
        public int AspectRatioY { get; set; }
        public Action<string> Success { get; set; }

        public async Task Show(Page page, string imageFile)
        {
            await CrossMedia.Current.Initialize();
            var file = imageFile ?? (CrossMedia.Current.IsPickPhotoSupported ? (await CrossMedia.Current.PickPhotoAsync())?.Path : null);
            if (file != null) Success?.Invoke(file);
        }

        public async Task ShowCamera(Page page) => Done(await CrossMedia.Current.TakePhotoAsync());

        public async Task ShowGallary(Page page) => Done(await CrossMedia.Current.PickPhotoAsync());

        void Done(Plugin.Media.Abstractions.MediaFile photo)
        {
            if (photo != null) Success?.Invoke(photo.Path);
        }

        public void Dispose() => Success = null;
    }
}
