using System;
using System.Threading.Tasks;
using FenneTra.WebCall;
using Newtonsoft.Json.Linq;

namespace FenneTra.ViewModels.Profile
{
    // The player's own profile: the picture, one of the app's avatars or an uploaded photo, kept by the server.
    public class ProfilePageViewModel
    {
        public string AvatarName { get; set; }
        public byte[] ImageArray { get; set; }

        public Task SavePlayerAvatar() => SaveProfileImage("SavePlayerAvatar", new { App.objMainUserViewModel.UserId, AvatarName });

        public Task UploadProfileImage() => SaveProfileImage("UploadProfileImage", new { App.objMainUserViewModel.UserId, Image = Convert.ToBase64String(ImageArray) });

        async Task SaveProfileImage(string method, object data)
        {
            var reply = JObject.Parse(await WebServiceCall.GetDataFromAPI(method, data));
            if ((bool?)reply["Status"] == true) App.objMainUserViewModel.ProfileImageSource = (string)reply["ProfileImage"];
        }
    }
}
