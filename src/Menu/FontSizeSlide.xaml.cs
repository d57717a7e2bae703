/*
 * A menu panel for picking one of three font sizes. Each tap makes that size's check marker
 * visible, hides the other two and raises FontSizeCommand with the size name. FontSizeViewLoad
 * sets the markers from a given name without raising the event. Failures are logged through
 * ModCommon.TraceLog rather than thrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.UtilityClasses;

namespace FenneTra.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FontSizeSlide : ContentView
    {
        /// <summary>
        /// Subscribers receive "Small", "Medium" or "Large"; with no subscriber the tap only
        /// updates the markers.
        /// </summary>
        public event FontSizeCommandDelegate FontSizeCommand;
        public FontSizeSlide()
        {
            // This runs first because it creates Chk_Small, Chk_Medium and Chk_Large, which every
            // method below reads.
            InitializeComponent();
        }
        void OnItemSmallClick(object sender, EventArgs args)
        {
            try
            {
                // Opacity 1 shows a marker and 0 hides it, so one of three stays visible. The
                // markers change before the event is raised.
                Chk_Small.Opacity = 1;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 0;
                FontSizeCommand?.Invoke("Small");

            }
            catch (Exception ex)
            {
                // Exceptions, including any thrown by a subscriber, are logged and swallowed.
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemSmallClick " + ex.Message.ToString());
            }
        }
        void OnItemMediumClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 1;
                Chk_Large.Opacity = 0;
                FontSizeCommand?.Invoke("Medium");

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemMediumClick " + ex.Message.ToString());
            }
        }
        void OnItemLargeClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 1;
                FontSizeCommand?.Invoke("Large");

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Only the markers change here; any name other than the three, null included, leaves them
        /// as they were.
        /// </summary>
        public void FontSizeViewLoad(string StrName)
        {
            try
            {
                if (StrName == "Small")
                {
                    Chk_Small.Opacity = 1;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 0;
                }
                else if (StrName == "Medium")
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 1;
                    Chk_Large.Opacity = 0;
                }
                else if (StrName == "Large")
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 1;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + ex.Message.ToString());
            }
        }

    }
    public delegate void FontSizeCommandDelegate(string size);
}
