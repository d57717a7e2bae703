using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using FenneTra.ViewModels.Menu;
using FenneTra.ViewModels.Profile;
using FenneTra.UtilityClasses;
using Microsoft.CSharp.RuntimeBinder;

namespace FenneTra.Views.Profile
{
    public partial class ChatSettingPopup : PopupPage
    {
        /// <summary>
        /// The dynamic parameter is bound at runtime, so a value the property can't take throws
        /// here and is caught and logged. Nothing is awaited, so it runs synchronously.
        /// </summary>
        private async void LoadColorSlide1(dynamic objCommandParameter)
        {
            // An exception escaping an async void method would reach no caller, so it is caught
            // here.
            try
            {
                vm.SelectedDealerColor = objCommandParameter;
                // The picker is hidden only after the colour is stored. If the assignment throws,
                // it stays open.
                ColorPickerSlide1.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide1 " + ex.Message.ToString());
            }
        }

        private async void LoadColorSlide2(dynamic objCommandParameter)
        {
            try
            { 
                vm.SelectedPlayerColor = objCommandParameter;
                ColorPickerSlide2.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide2 " + ex.Message.ToString());
            }
        }

        private async void LoadColorSlide3(dynamic objCommandParameter)
        {
            try
            {
                vm.SelectedWinningTextColor = objCommandParameter;
                ColorPickerSlide3.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide3 " + ex.Message.ToString());
            }
        }

        private async void LoadColorSlide4(dynamic objCommandParameter)
        {
            try
            {
                vm.SelectedFontColor = objCommandParameter;
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide4 " + ex.Message.ToString());
            }
        }
    }
}
