using System;
using FenneTra.LanguageHelpers;
using FenneTra.NativeControls;
using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Profile
{
    public partial class Changepassword : PopupPage
    {
        /// <summary>
        /// Builds the popup in code: rows 1 to 3 hold the three password entries, and row 8 holds
        /// the footer.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);

            GridLength Star(double value) => new GridLength(value, GridUnitType.Star);

            void Place(View view, int row, int column, int columnSpan = 1)
            {
                Grid.SetRow(view, row);
                Grid.SetColumn(view, column);
                if (columnSpan != 1)
                {
                    Grid.SetColumnSpan(view, columnSpan);
                }
            }

            Image BoundImage(ImageSource source)
            {
                var image = new Image();
                image.SetBinding(Image.SourceProperty, new Binding(".", source: source));
                return image;
            }

            Thickness entryMargin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 5) : default(Thickness);
            Color entryTextColor = Color.FromRgb(173, 175, 174);
            Color noteTextColor = Color.FromRgb(169, 169, 169);

            NativeEntry PasswordEntry(string path, string placeholderKey, int row)
            {
                var entry = new NativeEntry
                {
                    IsPassword = true,
                    IsCustomtPassword = true,
                    Placeholder = Translate(placeholderKey),
                    FontSize = 14,
                    TextColor = entryTextColor,
                    IsPlaneTextBG = true,
                    Margin = entryMargin,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                entry.SetBinding(Entry.TextProperty, path);
                entry.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
                Place(entry, row, 1, 3);
                return entry;
            }

            Image EyeImage(string source, double opacity, int row)
            {
                var image = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = source,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    Opacity = opacity,
                    Margin = new Thickness(-5, 0, 5, 0)
                };
                Place(image, row, 3);
                return image;
            }

            BoxView TapArea(int row, EventHandler tapped)
            {
                var area = new BoxView
                {
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(10, 10, 0, 10)
                };
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                area.GestureRecognizers.Add(tap);
                Place(area, row, 3);
                return area;
            }

            Label NoteLabel(string text, int row)
            {
                var label = new Label
                {
                    Text = text,
                    FontSize = 13,
                    TextColor = noteTextColor,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Place(label, row, 1, 3);
                return label;
            }

            SubmitImage FooterButton(string labelKey, int column, int columnSpan, Thickness margin)
            {
                var button = new SubmitImage
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 164,
                    HeightRequest = 40,
                    Margin = margin
                };
                button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
                button.LabelText = Translate(labelKey);
                button.SetValue(SubmitImage.RegularScaleProperty, 1d);
                button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
                Place(button, 8, column, columnSpan);
                return button;
            }

            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(5) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(90) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(5) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = Star(12) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = Star(76) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = Star(12) });

            var popupGrid = new Grid();
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(10) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(40) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(20) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(20) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(10) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = Star(6) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = Star(6) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = Star(6) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = Star(3) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = Star(4) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = Star(4) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = Star(7) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var backgroundImage = BoundImage(AnimationCLS.Icon_PopupBackground);
            Place(backgroundImage, 0, 0, 5);
            Grid.SetRowSpan(backgroundImage, 9);
            backgroundImage.Aspect = Aspect.Fill;
            popupGrid.Children.Add(backgroundImage);

            var headerImage = BoundImage(AnimationCLS.Icon_PopupHeader);
            Place(headerImage, 0, 0, 5);
            headerImage.Aspect = Aspect.Fill;
            popupGrid.Children.Add(headerImage);

            lblChangePass = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = Translate("нууц үг солих"),
                FontSize = 20,
                Margin = new Thickness(0, 0, 0, 5)
            };
            lblChangePass.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            Place(lblChangePass, 0, 0, 5);
            popupGrid.Children.Add(lblChangePass);

            ImgClosePopup = BoundImage(AnimationCLS.Icon_PopupPageClose);
            Place(ImgClosePopup, 0, 1, 4);
            ImgClosePopup.WidthRequest = 40;
            ImgClosePopup.HeightRequest = 40;
            ImgClosePopup.HorizontalOptions = LayoutOptions.End;
            ImgClosePopup.VerticalOptions = LayoutOptions.StartAndExpand;
            ImgClosePopup.Margin = new Thickness(5, 5, 5, 9);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            EntryCurrentPass = PasswordEntry("Obj_CurrentPassword", "Одоо ашиглаж буй нууц үг", 1);
            popupGrid.Children.Add(EntryCurrentPass);
            EyeOn = EyeImage("Eye_On", 1, 1);
            popupGrid.Children.Add(EyeOn);
            EyeOff = EyeImage("Eye_Off", 0, 1);
            popupGrid.Children.Add(EyeOff);
            popupGrid.Children.Add(TapArea(1, OnTapCurrentPass));

            EntryNewpass = PasswordEntry("Obj_NewPassword", "Шинэ нууц үг", 2);
            EntryNewpass.MaxLength = 12;
            EntryNewpass.TextChanged += Newpass_TextChanged;
            popupGrid.Children.Add(EntryNewpass);
            EyeOn1 = EyeImage("Eye_On", 1, 2);
            popupGrid.Children.Add(EyeOn1);
            EyeOff1 = EyeImage("Eye_Off", 0, 2);
            popupGrid.Children.Add(EyeOff1);
            popupGrid.Children.Add(TapArea(2, OnTapNewpass));

            var passwordNoteLabel = new Label
            {
                Text = "Нууц үгийн тэмдэглэл",
                FontSize = 13,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(2, 0, 0, 0)
            };
            passwordNoteLabel.SetBinding(Label.TextColorProperty, "strPasswordColor");
            Place(passwordNoteLabel, 4, 1);
            popupGrid.Children.Add(passwordNoteLabel);

            EntryConpass = PasswordEntry("Obj_ConfirmPassword", "Шинэ нууц үгийг дахин оруулах", 3);
            EntryConpass.MaxLength = 12;
            popupGrid.Children.Add(EntryConpass);
            EyeOn2 = EyeImage("Eye_On", 1, 3);
            popupGrid.Children.Add(EyeOn2);
            EyeOff2 = EyeImage("Eye_Off", 0, 3);
            popupGrid.Children.Add(EyeOff2);
            popupGrid.Children.Add(TapArea(3, OnTapConpass));

            lblchngpassnote1 = NoteLabel(Translate("*Нууц үг нь том жижиг үсэг мэдрэнэ"), 5);
            popupGrid.Children.Add(lblchngpassnote1);

            lblchngpassnote2 = NoteLabel("*6-12 тэмдэгт байх ёстой", 6);
            popupGrid.Children.Add(lblchngpassnote2);

            lblchngpassnote3 = NoteLabel("Том үсэг, жижиг үсэг,тоо оролцсон байх ёстой", 7);
            lblchngpassnote3.IsVisible = false;
            lblchngpassnote3.LineBreakMode = LineBreakMode.CharacterWrap;
            popupGrid.Children.Add(lblchngpassnote3);

            ImgFooterBG = BoundImage(AnimationCLS.Icon_PopupFooter);
            Place(ImgFooterBG, 8, 0, 5);
            ImgFooterBG.Aspect = Aspect.Fill;
            ImgFooterBG.Margin = new Thickness(1);
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = FooterButton("Буцах", 0, 2, new Thickness(10, 0, 5, 0));
            LblBack.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(LblBack);

            lblSaveButton = FooterButton("Хадгалах", 2, 3, new Thickness(5, 0, 10, 0));
            lblSaveButton.Completed += UpdatePassword;
            popupGrid.Children.Add(lblSaveButton);

            outerGrid.Children.Add(popupGrid);

            var relativeLayout = new RelativeLayout();
            relativeLayout.Children.Add(outerGrid, (Constraint)null);

            Content = new ScrollView { Content = relativeLayout };
        }
    }
}
