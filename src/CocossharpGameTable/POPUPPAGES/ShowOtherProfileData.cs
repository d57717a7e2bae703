using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using FenneTra.UtilityClasses;

using Newtonsoft.Json.Linq;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileData : PopupPage, IDisposable
    {
    }
}
