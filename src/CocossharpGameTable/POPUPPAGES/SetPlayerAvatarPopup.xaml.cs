/*
 * Lets the player set an avatar, either by tapping one of the default avatars or by taking or
 * picking a photo that is cropped and uploaded. Each time the page appears, OnAppearing refills
 * the avatar list from AnimationCLS.ObjDefaultAvatar. Camera and gallery taps branch by platform.
 * On iOS the popup is closed before the cropper opens, while on Android the cropper is shown first
 * and the popup is closed afterwards. Every cropper's Success callback passes the cropped file
 * path to UploadPlayerAvatar, which loads the bytes into the shared view model and uploads them on
 * the main thread. Handlers log exceptions through ModCommon.TraceLog instead of rethrowing them.
 */
using System;
using System.Threading.Tasks;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.ViewModels.Profile;
using FenneTra.NativeControls;
using System.Linq;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetPlayerAvatarPopup : PopupPage
    {
        public object objEmoji;
        /// <summary>
        /// This one instance is both the page's binding context and the object that uploads photos
        /// and saves chosen avatars, so everything the page shows and sends goes through the same
        /// view model state.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Within this class the flag is only written in OnDisappearing, where it is reset to
        /// false.
        /// </summary>
        public bool IsPageOpen;

        public SetPlayerAvatarPopup()
        {
            this.BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // ToList builds a fresh list on every appearance, so the list shows the current
            // default avatars and then jumps back to the first item without animation.
            DefaultAvatarList.FlowItemsSource = AnimationCLS.ObjDefaultAvatar.ToList();
            DefaultAvatarList.FlowScrollTo(0, ScrollToPosition.Start, false);
        }
        async void OnCameraIcon(object sender, EventArgs args)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        // On iOS the popup is closed before the camera opens. The using block
                        // disposes the cropper once the ShowCamera task completes.
                        await ClosePopup();
                        using (ImageCropper imgCropper = new ImageCropper())
                        {
                            imgCropper.Success = new Action<string>((string imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnCameraIcon ");
                                UploadPlayerAvatar(imageFile);
                            });
                            await imgCropper.ShowCamera(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon[INNER] " + ex.Message.ToString() + ex.StackTrace);
                    }
                }
                else
                {
                    // Platforms other than iOS and Android fall through and nothing happens.
                    if(Device.RuntimePlatform== "Android")
                    {
                        OpenCameraAndroid();
                    }
                    
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        async void OnGallaryIcon(object sender, EventArgs args)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        await ClosePopup();
                        using (ImageCropper imgCropper = new ImageCropper())
                        {
                            imgCropper.Success = new Action<string>((string imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnGallaryIcon ");
                                UploadPlayerAvatar(imageFile);
                            });
                            await imgCropper.ShowGallary(this);
                        }

                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon[INNER] " + ex.Message.ToString() + ex.StackTrace);
                    }
                }
                else
                {
                    if (Device.RuntimePlatform == "Android")
                    {
                        OpenGalleryAndroid();
                    }

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        async void OpenCameraAndroid()
        {
            try
            {
                // Unlike the iOS path, this cropper is not disposed here.
                ImageCropper imgCropper = new ImageCropper { Success = new Action<string>((string imageFile) =>
                {
                    ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenCameraAndroid ");
                    UploadPlayerAvatar(imageFile);
                })};
                await imgCropper.ShowCamera(this);
                // The popup closes only after ShowCamera's task completes. If that call throws,
                // the catch skips the close and the popup stays open.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenCameraAndroid " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        async void OpenGalleryAndroid()
        {
            try
            {
                ImageCropper imgCropper = new ImageCropper { Success = new Action<string>((string imageFile) =>
                {
                    ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenGalleryAndroid ");
                    UploadPlayerAvatar(imageFile);
                }) };
                await imgCropper.ShowGallary(this);
                // Same ordering as the camera path: close only after the gallery task finishes
                // without throwing.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenGalleryAndroid " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /* image upload function*/
        public void UploadPlayerAvatar(String FileImage)
        {
            try
            {
                // BeginInvokeOnMainThread returns as soon as the work is queued. The outer catch
                // therefore only sees failures in queuing it, while read and upload errors reach
                // the inner catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The whole cropped file is read into memory and staged on the view model
                        // before UploadProfileImage is awaited. A missing or unreadable path
                        // throws here, so nothing is uploaded.
                        vm.ImageArray = File.ReadAllBytes(FileImage);
                        await vm.UploadProfileImage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar[INNER] " + ex.Message.ToString() + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        async void Handle_DefaultAvatarItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The item is read dynamically, so a tapped item without a Key member throws at
                // runtime. That error is logged and the popup stays open.
                dynamic item = e.Item;
                vm.AvatarName = Convert.ToString(item.Key);
                await vm.SavePlayerAvatar();
                // The popup closes only after SavePlayerAvatar completes without throwing.
                await ClosePopup();
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-Handle_DefaultAvatarItemTapped " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public async Task ClosePopup()
        {
            try
            {
                // PopAsync is called only when at least one popup is on the stack. It removes
                // whichever popup is topmost, which is this page only if nothing was pushed after
                // it.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-ClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled here, so it falls through to the
            // default handling.
            return false;
        }
    }
}
