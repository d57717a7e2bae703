using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenneTra.NativeControls
{
    // Takes or picks a photo with the phone's own camera or gallery and hands its file to Success.
    public class ImageCropper : IDisposable
    {
        public Action<string> Success;

        public async Task ShowCamera(Page page) => Done(await MediaPicker.CapturePhotoAsync());

        public async Task ShowGallary(Page page) => Done(await MediaPicker.PickPhotoAsync());

        void Done(FileResult photo)
        {
            if (photo != null) Success?.Invoke(photo.FullPath);
        }

        public void Dispose() => Success = null;
    }
}
