using FenneTra.Resources;
using Rg.Plugins.Popup.Extensions;
using FenneTra.UtilityClasses;
using static FenneTra.UtilityClasses.CommonFunctions;
using NorriVio.Effects;
using FenneTra.RestAPIs;
using FenneTra.Connection;
using FenneTra.StaticModelClasses;
using FenneTra.LanguageHelpers;
using FenneTra.Models.ProfileDetails;
using FenneTra.Models.CommonLists;
using FenneTra.SearchableDropped;
using FenneTra.PersistentStorage;

namespace FenneTra.Views.Profile
{
    public partial class ThemeSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
    }
}
