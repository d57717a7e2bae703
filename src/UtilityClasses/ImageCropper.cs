using System;
using System.Threading.Tasks;
using Plugin.Media;
using Xamarin.Forms;

namespace FenneTra.UtilityClasses
{
    // Lets the player pick a photo from the gallery and hands its file to Success (the crop keeps the whole photo).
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

        public void Dispose() => Success = null;
    }
}
