using System;
using Newtonsoft.Json;
using FenneTra.Models;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlayerHandHistory : PopupPage, IDisposable
	{
	}
}
