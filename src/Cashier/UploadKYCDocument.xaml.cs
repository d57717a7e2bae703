/*
 * Builds, in code, a popup form where a player picks two document images from the gallery, types a
 * PAN number, an Aadhar number and a first and last name, and submits them through CashierService.
 * The image handlers store each chosen file path in path1 or path2, the delete icons clear those
 * paths, and OnSubmitButton requires both paths plus valid field text before building the request.
 * The request carries the numbers, names and currency, not the image files. On success every popup
 * is closed, the KYC status is refreshed and PopupClose is raised; ImageSize and ConvertByte offer
 * size-based recompression through a platform service.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Toast;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.Services.Cashier;
using Plugin.Toast.Abstractions;
using FenneTra.Models;
using System.Threading.Tasks;
using FenneTra.Models.Cashier;
using FenneTra.LanguageHelpers;
using FenneTra.NativeControls;
using FenneTra.UtilityClasses;

namespace FenneTra.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadKYCDocument : PopupPage
    {

        /// <summary>
        /// Shared instance from the GetInstance factory; OnSubmitButton makes its network call
        /// through it.
        /// </summary>
        CashierService CashierService = CashierService.GetInstance();

        Grid MainGrid;
        Label lblKycPopup;
        Image ImgClosePopup;
        Image KYCDocument1;
        Image KYCDocument2;
        NativeEntry lblPanNo;
        NativeEntry lblAdharNo;
        NativeEntry txt_FirstName;
        NativeEntry txt_LastName;
        Image SubmitButton;
        Label LblSubmitButton;
        Label KycNote1;
        ActivityIndicator LoginPageLoder;

        /// <summary>
        /// path1 and path2 hold the gallery paths of the first and second images, or null before a
        /// pick or after the matching delete icon; submission is blocked while either is null.
        /// </summary>
        string path1;
        string path2;
        /// <summary>
        /// Awaited after the close icon pops this popup and after a successful submission; it is
        /// null-checked at each use, so having no subscriber is allowed.
        /// </summary>
        public event PopupCloseDelegate PopupClose;

        /// <summary>
        /// The status argument is ignored; this only chains to the parameterless constructor.
        /// </summary>
        public UploadKYCDocument(string KYCStatus) : this() { }

        public UploadKYCDocument()
        {
            InitializeComponent();
            // Replaces the translated title set during layout with a resource format string whose
            // two placeholders both receive the app currency.
            lblKycPopup.Text = string.Format(AppResources.lblKycPopup, AppUtils.Currency, AppUtils.Currency);
        }

        /// <summary>
        /// Centres the popup in a 3x3 star grid (columns 2/96/2, rows 8/84/8) under a 50-unit
        /// header that holds the title and close icon. A ten-row document grid below places the
        /// image pickers with their captions and delete icons, four entries, the submit image with
        /// an overlaid label, and a scrolling note. Children.Add(view, left, right, top, bottom)
        /// uses exclusive end indices, so (KYCDocument1, 0, 2, 0, 1) spans columns 0 and 1 of row
        /// 0. Background taps do not close the popup.
        /// </summary>
        private void InitializeComponent()
        {
            var boolConverter = new InverseBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("ObjBoolConvert", boolConverter);

            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            MainGrid = new Grid { StyleId = "MainGrid", RowSpacing = 0, ColumnSpacing = 0 };
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var popupBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            popupBackground.SetDynamicResource(VisualElement.StyleProperty, "CashierCommonPopupStyle");
            popupBackground.CornerRadius = 5;
            MainGrid.Children.Add(popupBackground, 1, 1);

            var contentGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            contentGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsShowLoadrPage", converter: boolConverter));
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var headerBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#ABAAA9"),
                BorderColor = Color.FromHex("#ABAAA9"),
                BorderThickness = 2,
                CornerRadius = 0,
                Margin = new Thickness(2, 2, 2, 0)
            };
            contentGrid.Children.Add(headerBox, 0, 0);

            lblKycPopup = new Label
            {
                StyleId = "lblKycPopup",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = Translate("lblKycPopup"),
                FontSize = 22
            };
            contentGrid.Children.Add(lblKycPopup, 0, 0);

            ImgClosePopup = new Image
            {
                StyleId = "ImgClosePopup",
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.IconCircle_PopupPageClose));
            AddTapHandler(ImgClosePopup, OnBtnClosePopup);
            contentGrid.Children.Add(ImgClosePopup, 0, 0);

            var documentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(5, 5, 5, 10),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            foreach (var height in new[] { 120, 40, 10, 55, 55, 55, 55, 50, 20, 110 })
            {
                documentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
            }
            foreach (var width in new[] { 30, 20, 30, 20 })
            {
                documentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            }

            KYCDocument1 = new Image
            {
                StyleId = "KYCDocument1",
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(0, 0, 5, 0)
            };
            AddTapHandler(KYCDocument1, OnKYCDocument1);
            documentGrid.Children.Add(KYCDocument1, 0, 2, 0, 1);

            var panCardLabel = new Label
            {
                FontSize = 14,
                Text = "Pan Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            documentGrid.Children.Add(panCardLabel, 0, 2, 1, 2);

            var deleteDocument1 = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            AddTapHandler(deleteDocument1, OnDelete1Click);
            documentGrid.Children.Add(deleteDocument1, 1, 1);

            KYCDocument2 = new Image
            {
                StyleId = "KYCDocument2",
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(5, 0, 0, 0)
            };
            AddTapHandler(KYCDocument2, OnKYCDocument2);
            documentGrid.Children.Add(KYCDocument2, 2, 4, 0, 1);

            var aadharCardLabel = new Label
            {
                FontSize = 14,
                Text = "Aadhar Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            documentGrid.Children.Add(aadharCardLabel, 2, 4, 1, 2);

            var deleteDocument2 = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            AddTapHandler(deleteDocument2, OnDelete2Click);
            documentGrid.Children.Add(deleteDocument2, 3, 1);

            lblPanNo = CreateEntry("lblPanNo", "PANCardNumber", "lblPanNo");
            documentGrid.Children.Add(lblPanNo, 0, 4, 3, 4);

            lblAdharNo = CreateEntry("lblAdharNo", "AdharCardNumber", "lblAdharNo");
            lblAdharNo.SetValue(NativeEntry.IsOnlyNumbersProperty, true);
            documentGrid.Children.Add(lblAdharNo, 0, 4, 4, 5);

            txt_FirstName = CreateEntry("txt_FirstName", "PlayerFirstName", "lblFirstName");
            documentGrid.Children.Add(txt_FirstName, 0, 4, 5, 6);

            txt_LastName = CreateEntry("txt_LastName", "PlayerLastName", "lblLastName");
            documentGrid.Children.Add(txt_LastName, 0, 4, 6, 7);

            SubmitButton = new Image
            {
                StyleId = "SubmitButton",
                Source = "BtnBlankCashier",
                BackgroundColor = Color.Transparent,
                WidthRequest = 164,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            AddTapHandler(SubmitButton, OnSubmitButton);
            documentGrid.Children.Add(SubmitButton, 0, 4, 7, 8);

            LblSubmitButton = new Label
            {
                StyleId = "LblSubmitButton",
                FontSize = 20,
                TextColor = Color.FromHex("#2C2D2E"),
                Text = Translate("LblSubmitButton"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            AddTapHandler(LblSubmitButton, OnSubmitButton);
            documentGrid.Children.Add(LblSubmitButton, 0, 4, 7, 8);

            var noteLabel = new Label
            {
                TextColor = Color.Black,
                Text = "Note:",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(3, 0, 0, 0)
            };
            if (Device.RuntimePlatform == Device.iOS)
            {
                noteLabel.FontSize = 13;
            }
            documentGrid.Children.Add(noteLabel, 0, 4, 8, 9);

            KycNote1 = new Label
            {
                StyleId = "KycNote1",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            KycNote1.SetBinding(Label.TextProperty, "KYCNote");
            if (Device.RuntimePlatform == Device.iOS)
            {
                KycNote1.FontSize = 12;
            }

            var noteScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 5),
                Content = KycNote1
            };
            documentGrid.Children.Add(noteScroll, 0, 4, 9, 10);

            contentGrid.Children.Add(documentGrid, 0, 1);

            LoginPageLoder = new ActivityIndicator
            {
                StyleId = "LoginPageLoder",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.FromHex("#1777CE")
            };
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoadrPage");
            LoginPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoadrPage");
            contentGrid.Children.Add(LoginPageLoder, 0, 1);

            MainGrid.Children.Add(contentGrid, 1, 1);

            var mainLayout = new RelativeLayout();
            mainLayout.Children.Add(MainGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = mainLayout;
        }

        /// <summary>
        /// Binds Text to the given property path and uses a translated resource key as the
        /// placeholder; font, colour, border and margin are set after the dynamic style, so these
        /// local values take precedence over the style's.
        /// </summary>
        NativeEntry CreateEntry(string name, string bindingPath, string placeholderKey)
        {
            var entry = new NativeEntry
            {
                StyleId = name,
                IsShowBGC = true,
                Placeholder = Translate(placeholderKey),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entry.SetBinding(Entry.TextProperty, bindingPath);
            entry.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            entry.FontSize = 16;
            entry.TextColor = Color.Black;
            entry.IsBorderless = true;
            entry.Margin = new Thickness(10, 0, 10, 0);
            return entry;
        }

        static string Translate(string key)
        {
            // Runs the translation markup extension directly, with no service provider, and casts
            // its result to string so code-built views can use it.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        static void AddTapHandler(View view, EventHandler handler)
        {
            // Each call adds its own recognizer; the submit image and its label each get one that
            // calls OnSubmitButton, so tapping either submits.
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the popup stays open until the
        /// close icon or a successful submit dismisses it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        async void OnBtnClosePopup(System.Object sender, System.EventArgs e)
        {
            // Pops only the topmost popup before notifying subscribers.
            await PopupNavigation.Instance.PopAsync();
            if (PopupClose != null) await PopupClose();
        }

        /// <summary>
        /// Receives the path of every picked image that passes the size check; cleared at the start
        /// of each submission.
        /// </summary>
        List<string> TMPImageList = new List<string>();

        /// <summary>
        /// Checks document 1, PAN present, PAN format, document 2, Aadhar present, Aadhar format,
        /// first name and last name, in that order, toasting the first failure and returning; only
        /// when all pass is the service called with the loader shown.
        /// </summary>
        async void OnSubmitButton(object sender, System.EventArgs e)
        {
            TMPImageList.Clear();

            var lblPanNotxt = lblPanNo.Text;
            var lblAdharNotxt = lblAdharNo.Text;
            var txt_fname = txt_FirstName.Text;
            var lastname = txt_LastName.Text;

            // Both formats are evaluated up front, but each result is consulted only after its
            // image and empty-field checks pass.
            var pan_valid = IsValidPAN(lblPanNotxt);

            var adhar_valid = ValidateAadharNumber(lblAdharNotxt);

            if (path1 == null)
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.valid1, ToastLength.Short);
                return;
            }
            else if (string.IsNullOrWhiteSpace(lblPanNotxt))
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.valid4, ToastLength.Long);
                return;
            }
            else if (pan_valid != true)
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.valid12, ToastLength.Long);
                return;
            }
            else if (path2 == null)
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.valid5, ToastLength.Short);
                return;
            }
            else if (string.IsNullOrWhiteSpace(lblAdharNotxt))
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.valid6, ToastLength.Long);
                return;
            }
            else if (adhar_valid != true)
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.valid13, ToastLength.Long);
                return;
            }
            else if (string.IsNullOrWhiteSpace(txt_fname))
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.valid9, ToastLength.Long);
                return;
            }
            else if (string.IsNullOrWhiteSpace(lastname))
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.valid10, ToastLength.Long);
                return;
            }

            try
            {
                // The finally block hides the indicator again whether the call succeeds, returns
                // an error status or throws.
                LoginPageLoder.IsRunning = true;
                LoginPageLoder.IsVisible = true;

                UploadKYCDocumentRequestModel docreq = new UploadKYCDocumentRequestModel()
                {
                    PANCardNumber = lblPanNotxt,
                    PlayerAadharNumber = lblAdharNotxt,
                    PlayerFirstName = txt_fname,
                    PlayerLastName = lastname,
                    CoinType = AppUtils.Currency,
                };

                if (docreq != null)
                {
                    // Any exception from here on, including reading Status from a null response,
                    // reaches the catch and shows the server error toast.
                    var responsedata = await CashierService.KYCSubmitDetails(docreq, "UploadDocumentApi");

                    if (responsedata.Status == "Success")
                    {
                        CrossToastPopUp.Current.ShowToastError(AppResources.valid16, ToastLength.Long);
                        // Closes every popup on the stack, not just this one, before the status
                        // update and the PopupClose notification.
                        await PopupNavigation.Instance.PopAllAsync();
                        // Sets the shared static KYC flag, then refreshes the status using the
                        // Opkey returned by the server.
                        AppUtils.IsKyc_RequiredStatic = "NotVerify";
                        await AppUtils.KYC_STATUS_REQD(responsedata.Opkey);
                        if (PopupClose != null) await PopupClose();
                        CrossToastPopUp.Current.ShowToastError(AppResources.valid14, ToastLength.Long);

                    }
                    else
                    {
                        // On any status other than "Success", the server's ErrorCode text is shown
                        // and the popup stays open for another attempt.
                        CrossToastPopUp.Current.ShowToastError(responsedata.ErrorCode, ToastLength.Long);
                    }
                }
                else
                {
                    CrossToastPopUp.Current.ShowToastError(AppResources.SomethingWentWrong, ToastLength.Long);
                }

            }
            catch (Exception ex)
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.ServerErrorMsg, ToastLength.Short);
            }
            finally
            {
                LoginPageLoder.IsRunning = false;
                LoginPageLoder.IsVisible = false;
            }
        }

        /// <summary>
        /// Returns true only for 12 digits whose first digit is 2 to 9 and whose checksum loop ends
        /// at 0; "123456789012" fails the pattern because it starts with 1, and null or an 11-digit
        /// string fails the length test.
        /// </summary>
        public bool ValidateAadharNumber(string aadharNumber)
        {

            if (aadharNumber == null || aadharNumber.Length != 12)
            {
                return false;
            }

            string spattern = "^[2-9]{1}[0-9]{3}[0-9]{4}[0-9]{4}$";
            if (Regex.IsMatch(aadharNumber, spattern) == false)
            {
                return false;
            }

            int[,] multiplicationTable = new int[,] {
            {0, 1, 2, 3, 4, 5, 6, 7, 8, 9},
            {1, 2, 3, 4, 0, 6, 7, 8, 9, 5},
            {2, 3, 4, 0, 1, 7, 8, 9, 5, 6},
            {3, 4, 0, 1, 2, 8, 9, 5, 6, 7},
            {4, 0, 1, 2, 3, 9, 5, 6, 7, 8},
            {5, 9, 8, 7, 6, 0, 4, 3, 2, 1},
            {6, 5, 9, 8, 7, 1, 0, 4, 3, 2},
            {7, 6, 5, 9, 8, 2, 1, 0, 4, 3},
            {8, 7, 6, 5, 9, 3, 2, 1, 0, 4},
            {9, 8, 7, 6, 5, 4, 3, 2, 1, 0}
        };

            int[,] permutationTable = new int[,] {
            {0, 1, 2, 3, 4, 5, 6, 7, 8, 9},
            {1, 5, 7, 6, 2, 8, 3, 0, 9, 4},
            {5, 8, 0, 3, 7, 9, 6, 1, 4, 2},
            {8, 9, 1, 6, 0, 4, 3, 5, 2, 7},
            {9, 4, 5, 3, 1, 2, 6, 8, 7, 0},
            {4, 2, 8, 6, 5, 7, 3, 9, 0, 1},
            {2, 7, 9, 3, 8, 0, 6, 4, 1, 5},
            {7, 0, 4, 6, 9, 1, 3, 2, 5, 8}
        };

            // Digits are processed from the rightmost one, so i counts positions from the end of
            // the number.
            string reversedAadharNumber = String.Join("", aadharNumber.Reverse());

            int check = 0;
            for (int i = 0; i < reversedAadharNumber.Length; i++)
            {
                int t = int.Parse(reversedAadharNumber[i].ToString());
                // Digit t at reversed position i is first mapped through permutation row i % 8,
                // then combined with the running check through the multiplication table; position
                // 8 reuses row 0, position 9 row 1. int.Parse cannot fail because the pattern
                // already allowed only digits.
                check = multiplicationTable[check, permutationTable[(i % 8), t]];
            }

            return check == 0;

        }


        /// <summary>
        /// Null returns false before the regex runs; "ABCD12345F" fails because its fifth character
        /// is a digit.
        /// </summary>
        bool IsValidPAN(string strPan)
        {
            if (strPan == null)
            {
                return false;
            }

            // Five letters, four digits and one letter, nothing around them. Case is not restricted.
            Regex regex = new Regex("^([a-zA-Z]){5}([0-9]){4}([a-zA-Z]){1}$");
            return regex.IsMatch(strPan);
        }

        /// <summary>
        /// If SelectImageFromGal returns a path, the image replaces the add placeholder, switches
        /// to AspectFit so the whole picture shows, and the path goes into path1; a cancel keeps
        /// the previous choice.
        /// </summary>
        public async void OnKYCDocument1(System.Object sender, System.EventArgs e)
        {
            try
            {
                var image = await SelectImageFromGal();

                if (image != null && !string.IsNullOrWhiteSpace(image))
                {
                    KYCDocument1.Source = image;
                    path1 = image;
                    KYCDocument1.Aspect = Aspect.AspectFit;
                }
            }
            catch (Exception)
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.SomethingWentWrong, ToastLength.Long);
            }
        }

        /// <summary>
        /// Same flow as OnKYCDocument1 for the second image, recording path2.
        /// </summary>
        public async void OnKYCDocument2(System.Object sender, System.EventArgs e)
        {
            try
            {
                var image = await SelectImageFromGal();

                if (image != null && !string.IsNullOrWhiteSpace(image))
                {
                    KYCDocument2.Source = image;
                    path2 = image;
                    KYCDocument2.Aspect = Aspect.AspectFit;
                }
            }
            catch (Exception)
            {
                CrossToastPopUp.Current.ShowToastError(AppResources.SomethingWentWrong, ToastLength.Long);
            }
        }

        /// <summary>
        /// Returns the picked file's path, or null when the plugin is unavailable, picking is
        /// unsupported, the user cancels, or CheckImageSize rejects the file; only the unsupported
        /// and too-large cases show a toast.
        /// </summary>
        public async Task<string> SelectImageFromGal()
        {
            await CrossMedia.Current.Initialize();

            if (CrossMedia.Current == null)
            {
                return null;
            }

            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();

                if (file != null)
                {
                    string imageFilePath = file.Path;

                    // Reads the whole picked stream into a byte array just to measure its length.
                    if (CheckImageSize(file.GetStream()._GetBytes()))
                    {
                        TMPImageList.Add(imageFilePath);
                        return imageFilePath;
                    }
                    else
                    {
                        CrossToastPopUp.Current.ShowToastMessage(AppResources.FileError, ToastLength.Long);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                CrossToastPopUp.Current.ShowToastMessage(AppResources.FileError, ToastLength.Long);
                return null;
            }
        }

        /// <summary>
        /// Rejects a file in the MB range when its size, rounded to one decimal, is 2.0 MB or more;
        /// files under 1 MB pass. For example 3,145,728 bytes gives 3072 KB, then "3.0 MB", floored
        /// to 3, so false; about 1.96 MB formats as "2.0 MB" and is rejected too.
        /// </summary>
        private bool CheckImageSize(byte[] fileData)
        {
            string strSize;
            var size = fileData.LongLength / 1024.0;

            if (size >= 1024)
            {
                size /= 1024.0;

                if (size >= 1024)
                {
                    size /= 1024.0;
                    strSize = size.ToString("0.0 GB");
                }
                else
                {
                    strSize = size.ToString("0.0 MB");
                }
            }
            else
            {
                strSize = size.ToString("0 KB"); //Size may be 0 for any file less than 1kb (Jpg, jpeg, png, etc)
            }

            if (strSize.Contains("MB"))
            {
                // The unit is stripped and the text parsed back with the same current culture that
                // formatted it, so the decimal separator matches.
                int fsize = Convert.ToInt32(Math.Floor(Convert.ToDouble(strSize.Replace("MB", ""))));
                
                if(fsize >= 2)
                {
                    return false;
                }
            }           

            return true;
        }

        /// <summary>
        /// Restores the placeholder and fill mode and clears path1, so submission again requires a
        /// first document.
        /// </summary>
        async void OnDelete1Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                KYCDocument1.Source = "AddFiles.png";
                KYCDocument1.Aspect = Aspect.AspectFill;
                path1 = null;
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Same as OnDelete1Click for the second image and path2.
        /// </summary>
        async void OnDelete2Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                KYCDocument2.Source = "AddFiles.png";
                KYCDocument2.Aspect = Aspect.AspectFill;
                path2 = null;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Formats the length as KB, MB or GB like CheckImageSize, then in each branch compares the
        /// floored displayed value with the floored raw value and, when it is not smaller, passes
        /// the data to ConvertByte; otherwise the input array is returned unchanged.
        /// </summary>
        public byte[] ImageSize(byte[] fileData)
        {
            double kb = 0;
            double mb = 0;
            double gb = 0;
            string size;
            var KB = fileData.LongLength / 1024.0;
            if (KB >= 1024)
            {
                mb = KB / 1024.0;
                if (mb >= 1024)
                {
                    gb = mb / 1024.0;
                    size = gb.ToString("0.0 GB");
                    kb = KB;
                }
                else
                {
                    size = mb.ToString("0.0 MB");
                    kb = KB;
                }

            }
            else
            {
                size = KB.ToString("0 KB"); //Size may be 0 for any file less than 1kb (Jpg, jpeg, png, etc)
            }
            if (size.Contains("GB"))
            {
                double gb1 = Math.Floor(gb);


                int gb2 = Convert.ToInt32(gb1);

                // gb2 is the whole number of gigabytes; kbfsize, gb2 * 1024 * 1024, is the value
                // handed to ConvertByte.
                int fsize = gb2 * 1024;
                int kbfsize = fsize * 1024;

                long isKB = Convert.ToInt64(Math.Floor(Convert.ToDouble(size.Replace("GB", ""))));

                if (isKB >= gb2)
                {
                    fileData = ConvertByte(fileData, kbfsize);
                }



            }
            else if (size.Contains("MB"))
            {
                double mb1 = Math.Floor(mb);
                int mb2 = Convert.ToInt32(mb1);

                // For 3.4 MB: mb2 = 3, kbfsize = 3072, fsize = 3,145,728; "3.4 MB" floors to 3, so
                // 3 >= 3 and ConvertByte receives fsize.
                int kbfsize = mb2 * 1024;
                int fsize = kbfsize * 1024;

                int isKB = Convert.ToInt32(Math.Floor(Convert.ToDouble(size.Replace("MB", ""))));



                if (isKB >= mb2)
                {
                    fileData = ConvertByte(fileData, fsize);
                }


            }
            else
            {
                // For 500.6 KB: kb2 = 500 and the display rounds to "501 KB", so 501 >= 500 and
                // ConvertByte receives 500.
                double kb1 = Math.Floor(KB);
                int kb2 = Convert.ToInt32(kb1);

                int isKB = Convert.ToInt32(size.Replace("KB", ""));

                if (isKB >= kb2)
                {
                    fileData = ConvertByte(fileData, kb2);
                }

            }

            return fileData;
        }

        /// <summary>
        /// Picks one of seven qualities, 20 to 50 in steps of 5, at random and returns what the
        /// ImageUtlInterface implementation registered with DependencyService produces from
        /// fileData at that quality.
        /// </summary>
        public byte[] ConvertByte(byte[] fileData, int size)
        {
            List<int> qualities = new List<int> { 20, 25, 30, 35, 40, 45, 50 };

            int listCount = qualities.Count();

            Random rnd = new Random();
            int randomIndex = rnd.Next(listCount);
            int quality = qualities[randomIndex];

            fileData = DependencyService.Get<ImageUtlInterface>().CompressImage(fileData, quality);

            return fileData;
        }
    }
}
