namespace FenneTra.Views.Profile {
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using DLToolkit.Forms.Controls;
    using FenneTra.Views;
    using FenneTra.Views.ActionButton;
    using FenneTra.LanguageHelpers;
    using FenneTra.UtilityClasses;
    
    
    public partial class ThemeSettingPopupPage : PopupPage {
        
        private sealed partial class di {
            
            /// <summary>
            /// Builds one theme cell: a 4x4 grid whose bindings resolve against the item's
            /// BindingContext, so each item must expose FaceCardImage, ImageOpacity2 and
            /// FaceCardDisplayName.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Grid faceCardGrid = new global::Xamarin.Forms.Grid();
                // Rows are absolute device units (2.5 + 10 + 80 + 2.5 = 95 total); all three
                // children sit in row 2, so the picture, marker and name share an 80-unit band.
                faceCardGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(2.5) });
                faceCardGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(10) });
                faceCardGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(80) });
                faceCardGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(2.5) });
                // Star widths 2.5:75:20:2.5 sum to 100, so each is a percentage of the cell width;
                // spanning columns 1 and 2 gives the content 95% with a 2.5% margin on each side.
                faceCardGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });
                faceCardGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(75, global::Xamarin.Forms.GridUnitType.Star) });
                faceCardGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(20, global::Xamarin.Forms.GridUnitType.Star) });
                faceCardGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });
                
                global::Xamarin.Forms.Image faceCardImage = new global::Xamarin.Forms.Image() {
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                    Aspect = global::Xamarin.Forms.Aspect.AspectFit
                };
                faceCardImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "FaceCardImage");
                global::Xamarin.Forms.Grid.SetRow(faceCardImage, 2);
                global::Xamarin.Forms.Grid.SetColumn(faceCardImage, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(faceCardImage, 2);
                faceCardGrid.Children.Add(faceCardImage);
                
                // Added after the face picture in the same cell, so it draws on top of it; moving
                // this Add before the picture would hide the marker underneath.
                global::Xamarin.Forms.Image selectedImage = new global::Xamarin.Forms.Image() {
                    Source = "SelectedFacecard",
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                    Aspect = global::Xamarin.Forms.Aspect.AspectFit
                };
                global::Xamarin.Forms.Grid.SetRow(selectedImage, 2);
                global::Xamarin.Forms.Grid.SetColumn(selectedImage, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(selectedImage, 2);
                // Despite its name, ImageOpacity2 drives IsVisible, so it must be a bool; a
                // non-bool value will not convert and the marker keeps its default visibility.
                selectedImage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "ImageOpacity2");
                faceCardGrid.Children.Add(selectedImage);
                
                global::Xamarin.Forms.Label faceCardLabel = new global::Xamarin.Forms.Label() {
                    // Anchored to the bottom of row 2 while both images are anchored to the top,
                    // so the name overlays the lower part of the picture instead of taking its own
                    // row.
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.End,
                    TextColor = new global::Xamarin.Forms.Color(0.9686274528503418, 0.7764706015586853, 0.2235294133424759, 1),
                    FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
                    FontSize = 13
                };
                global::Xamarin.Forms.Grid.SetRow(faceCardLabel, 2);
                global::Xamarin.Forms.Grid.SetColumn(faceCardLabel, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(faceCardLabel, 2);
                faceCardLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "FaceCardDisplayName");
                faceCardGrid.Children.Add(faceCardLabel);
                return faceCardGrid;
            }
        }
        
        private sealed partial class dj {
            
            internal object[] parentValues;
            
            internal FenneTra.Views.Profile.ThemeSettingPopupPage root;
        }
    }
}
