namespace FenneTra.Views.GlobalTournaments
{
    using System.IO;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class TournamentRegistration : global::Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Builds the registration pop-up: four pay options as paired radio images, with the ticket
        /// picker hidden until shown.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            global::Rg.Plugins.Popup.Animations.ScaleAnimation scaleAnimation;
            global::Xamarin.Forms.Image Icon_PopupBackground;
            global::Xamarin.Forms.Image Icon_PopupHeader;
            this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.CloseWhenBackgroundIsClickedProperty, false);
            this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.HasKeyboardOffsetProperty, false);
            this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.AnimationProperty, scaleAnimation = new global::Rg.Plugins.Popup.Animations.ScaleAnimation() {
                        PositionIn = global::Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                        PositionOut = global::Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                        ScaleIn = 1,
                        ScaleOut = 1,
                        DurationIn = ((uint)(new global::Rg.Plugins.Popup.Converters.TypeConverters.UintTypeConverter().ConvertFromInvariantString("200"))),
                        DurationOut = ((uint)(new global::Rg.Plugins.Popup.Converters.TypeConverters.UintTypeConverter().ConvertFromInvariantString("200"))),
                        EasingIn = ((global::Xamarin.Forms.Easing)(new global::Rg.Plugins.Popup.Converters.TypeConverters.EasingTypeConverter().ConvertFromInvariantString("CubicIn"))),
                        EasingOut = ((global::Xamarin.Forms.Easing)(new global::Rg.Plugins.Popup.Converters.TypeConverters.EasingTypeConverter().ConvertFromInvariantString("SpringOut"))),
                        HasBackgroundAnimation = true,
                    });
            global::Xamarin.Forms.Grid Grid_Ticket;
            global::Xamarin.Forms.RelativeLayout MainLayout;
            MainLayout = new global::Xamarin.Forms.RelativeLayout();
            Grid_Ticket = new global::Xamarin.Forms.Grid();
            Grid_Ticket.RowSpacing = 0;
            Grid_Ticket.ColumnSpacing = 0;
            Grid_Ticket.SetValue(global::Xamarin.Forms.RelativeLayout.HeightConstraintProperty, global::Xamarin.Forms.Constraint.RelativeToParent(parent => parent.Height));
            Grid_Ticket.SetValue(global::Xamarin.Forms.RelativeLayout.WidthConstraintProperty, global::Xamarin.Forms.Constraint.RelativeToParent(parent => parent.Width));
            Grid_Ticket.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("3*")))});
            Grid_Ticket.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("94*")))});
            Grid_Ticket.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("3*")))});
            Grid_Ticket.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20*")))});
            Grid_Ticket.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("60*")))});
            Grid_Ticket.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20*")))});
            global::Xamarin.Forms.Grid Grid_TicketForm;
            Grid_TicketForm = new global::Xamarin.Forms.Grid();
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 0);
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0);
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2*")))});
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("46*")))});
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20*")))});
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30*")))});
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("15*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.Children.Add(Icon_PopupBackground = new global::Xamarin.Forms.Image {
                        Aspect = global::Xamarin.Forms.Aspect.Fill}, 0, 0);
            Icon_PopupBackground.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 9);
            Icon_PopupBackground.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 5);
            Icon_PopupBackground.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding() {
                        Path = ".",
                        Source = FenneTra.UtilityClasses.AnimationCLS.Icon_PopupBackground});
            Grid_TicketForm.Children.Add(Icon_PopupHeader = new global::Xamarin.Forms.Image {
                        Aspect = global::Xamarin.Forms.Aspect.Fill}, 0, 0);
            Icon_PopupHeader.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 5);
            Icon_PopupHeader.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding() {
                        Path = ".",
                        Source = FenneTra.UtilityClasses.AnimationCLS.Icon_PopupHeader});
            Grid_TicketForm.Children.Add(TournamentFeesLbl = new global::Xamarin.Forms.Label  {
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.7254902124404907, 0.7254902124404907, 0.7254902124404907, 1),
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "TournamentFeesLbl"}.ProvideValue(null))),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("17")))}, 1, 0);
            TournamentFeesLbl.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
            Grid_TicketForm.Children.Add(ImgClosePopup = new global::Xamarin.Forms.Image {
                        WidthRequest = 40,
                        HeightRequest = 40,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand,
                        Margin = new global::Xamarin.Forms.Thickness(5, 5, 5, 9)}, 3, 0);
            ImgClosePopup.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            ImgClosePopup.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding() {
                        Path = ".",
                        Source = FenneTra.UtilityClasses.AnimationCLS.Icon_PopupPageClose});
            global::Xamarin.Forms.TapGestureRecognizer TGR_ClosePopup;
            ImgClosePopup.GestureRecognizers.Add(TGR_ClosePopup = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_ClosePopup.Tapped += this.OnBtnClosePopup;
            Grid_TicketForm.Children.Add(lblTbuyIn = new global::Xamarin.Forms.Label {
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = global::Xamarin.Forms.Color.White,
                        Text = "Buy In",
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12")))}, 2, 1);
            Grid_TicketForm.Children.Add(lblTAvailable = new global::Xamarin.Forms.Label {
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = global::Xamarin.Forms.Color.White,
                        Text = "Available",
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12")))}, 3, 1);
            Grid_TicketForm.Children.Add(PopupBG = new global::Xamarin.Forms.Image {
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("TourneyRegistrationBG"))),
                        Aspect = global::Xamarin.Forms.Aspect.Fill,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand}, 1, 2);
            PopupBG.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 4);
            PopupBG.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
            Grid_TicketForm.Children.Add(PayCashBtn1 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn1"))),
                        Opacity = 1,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayCash;
            PayCashBtn1.GestureRecognizers.Add(TGR_OnPayCash = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayCash.Tapped += this.OnPayCash;
            Grid_TicketForm.Children.Add(PayCashBtn2 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn2"))),
                        Opacity = 0,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayCash1;
            PayCashBtn2.GestureRecognizers.Add(TGR_OnPayCash1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayCash1.Tapped += this.OnPayCash;
            Grid_TicketForm.Children.Add(LblPayCash = new global::Xamarin.Forms.Label {
                        IsEnabled = false,
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "LblPayCash"}.ProvideValue(null))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        Margin = new global::Xamarin.Forms.Thickness(35, 0, 0, 0)}, 1, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayCash2;
            LblPayCash.GestureRecognizers.Add(TGR_OnPayCash2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayCash2.Tapped += this.OnPayCash;
            global::Xamarin.Forms.Label lblBuyInValue;
            Grid_TicketForm.Children.Add(lblBuyInValue = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 2, 2);
            lblBuyInValue.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "BuyIn"});
            global::Xamarin.Forms.Label lblPlayerChips;
            Grid_TicketForm.Children.Add(lblPlayerChips = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 3, 2);
            lblPlayerChips.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "PlayerChipDisplay",
                        Source = App.objMainUserViewModel});
            Grid_TicketForm.Children.Add(TourneyChipsBtn1 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn1"))),
                        Opacity = 1,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 3);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayTourneyChips;
            TourneyChipsBtn1.GestureRecognizers.Add(TGR_OnPayTourneyChips = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayTourneyChips.Tapped += this.OnPayTourneyChips;
            Grid_TicketForm.Children.Add(TourneyChipsBtn2 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn2"))),
                        Opacity = 0,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 3);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayTourneyChips1;
            TourneyChipsBtn2.GestureRecognizers.Add(TGR_OnPayTourneyChips1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayTourneyChips1.Tapped += this.OnPayTourneyChips;
            Grid_TicketForm.Children.Add(LblTournyChips = new global::Xamarin.Forms.Label {
                        IsEnabled = false,
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "LblTournyChips"}.ProvideValue(null))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        Margin = new global::Xamarin.Forms.Thickness(35, 0, 0, 0)}, 1, 3);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayTourneyChips2;
            LblTournyChips.GestureRecognizers.Add(TGR_OnPayTourneyChips2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayTourneyChips2.Tapped += this.OnPayTourneyChips;
            global::Xamarin.Forms.Label lblTourneyChipsValue;
            Grid_TicketForm.Children.Add(lblTourneyChipsValue = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 2, 3);
            lblTourneyChipsValue.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "TourneyChips"});
            global::Xamarin.Forms.Label lblPlayerTourneyChips;
            Grid_TicketForm.Children.Add(lblPlayerTourneyChips = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 3, 3);
            lblPlayerTourneyChips.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "PlayerTourneyChips",
                        Source = App.objMainUserViewModel});
            Grid_TicketForm.Children.Add(VIPPointsBtn1 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn1"))),
                        Opacity = 1,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 4);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayVIPPoints;
            VIPPointsBtn1.GestureRecognizers.Add(TGR_OnPayVIPPoints = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayVIPPoints.Tapped += this.OnPayVIPPoints;
            Grid_TicketForm.Children.Add(VIPPointsBtn2 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn2"))),
                        Opacity = 0,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 4);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayVIPPoints1;
            VIPPointsBtn2.GestureRecognizers.Add(TGR_OnPayVIPPoints1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayVIPPoints1.Tapped += this.OnPayVIPPoints;
            Grid_TicketForm.Children.Add(LblVIPPoints = new global::Xamarin.Forms.Label {
                        IsEnabled = false,
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "lblVIPPoints"}.ProvideValue(null))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        Margin = new global::Xamarin.Forms.Thickness(35, 0, 0, 0)}, 1, 4);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayVIPPoints2;
            LblVIPPoints.GestureRecognizers.Add(TGR_OnPayVIPPoints2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayVIPPoints2.Tapped += this.OnPayVIPPoints;
            global::Xamarin.Forms.Label lblVipPointsValue;
            Grid_TicketForm.Children.Add(lblVipPointsValue = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 2, 4);
            lblVipPointsValue.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "VipPoints"});
            global::Xamarin.Forms.Label lblVipChips;
            Grid_TicketForm.Children.Add(lblVipChips = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 3, 4);
            lblVipChips.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "VIPChips",
                        Source = App.objMainUserViewModel});
            Grid_TicketForm.Children.Add(UseTicketsBtn1 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn1"))),
                        Opacity = 1,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 5);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnUseTickets;
            UseTicketsBtn1.GestureRecognizers.Add(TGR_OnUseTickets = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnUseTickets.Tapped += this.OnUseTickets;
            Grid_TicketForm.Children.Add(UseTicketsBtn2 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn2"))),
                        Opacity = 0,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 5);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnUseTickets1;
            UseTicketsBtn2.GestureRecognizers.Add(TGR_OnUseTickets1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnUseTickets1.Tapped += this.OnUseTickets;
            Grid_TicketForm.Children.Add(LblUseTickets = new global::Xamarin.Forms.Label {
                        IsEnabled = false,
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "LblUseTickets"}.ProvideValue(null))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        Margin = new global::Xamarin.Forms.Thickness(35, 0, 0, 0)}, 1, 5);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnUseTickets2;
            LblUseTickets.GestureRecognizers.Add(TGR_OnUseTickets2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnUseTickets2.Tapped += this.OnUseTickets;
            Grid_TicketForm.Children.Add(PicketBtn = new global::Xamarin.Forms.BoxView  {
                        IsVisible = ((bool)(new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"))),
                        WidthRequest = 200,
                        HeightRequest = 28,
                        BackgroundColor = new global::Xamarin.Forms.Color(0.09019608050584793, 0.09019608050584793, 0.09019608050584793, 1),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        Margin = new global::Xamarin.Forms.Thickness(10, 0, 15, 0)}, 2, 5);
            PicketBtn.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnTapSelectTicket;
            PicketBtn.GestureRecognizers.Add(TGR_OnTapSelectTicket = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnTapSelectTicket.Tapped += this.OnTapSelectTicket;
            Grid_TicketForm.Children.Add(LblTicketName = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        Margin = new global::Xamarin.Forms.Thickness(15, 2, 0, 0)}, 2, 5);
            LblTicketName.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "CommonLabelColor");
            LblTicketName.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "TicketName"});
            LblTicketName.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnTapSelectTicket1;
            LblTicketName.GestureRecognizers.Add(TGR_OnTapSelectTicket1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnTapSelectTicket1.Tapped += this.OnTapSelectTicket;
            Grid_TicketForm.Children.Add(IconSort = new global::Xamarin.Forms.Image {
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("icon_sort"))),
                        IsVisible = ((bool)(new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        WidthRequest = 13,
                        HeightRequest = 20,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                        Margin = new global::Xamarin.Forms.Thickness(-15, 0, 15, 0)}, 3, 5);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnTapSelectTicket2;
            IconSort.GestureRecognizers.Add(TGR_OnTapSelectTicket2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnTapSelectTicket2.Tapped += this.OnTapSelectTicket;
            Grid_TicketForm.Children.Add(TicketPicker = new global::Xamarin.Forms.Picker {
                        IsVisible = ((bool)(new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        Title = "Choose Ticket",
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                        Margin = new global::Xamarin.Forms.Thickness(0, 0, 5, 0)}, 2, 3);
            TicketPicker.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 3);
            TicketPicker.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            TicketPicker.SelectedIndexChanged += this.TicketPicker_SelectedIndexChanged;
            Grid_TicketForm.Children.Add(BtnDeposit = new global::FenneTra.Views.ActionButton.SubmitImage {
                        RegularSource = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("Btn_Blank5"))),
                        LabelText = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "lblDeposit"}.ProvideValue(null))),
                        WidthRequest = 100,
                        HeightRequest = 45,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        RegularScale = 1,
                        PressedScale = 0.90000000000000002}, 1, 6);
            BtnDeposit.Completed += this.OnBtnDepositClick;
            Grid_TicketForm.Children.Add(BtnCancel = new global::FenneTra.Views.ActionButton.SubmitImage {
                        RegularSource = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("Btn_Blank6"))),
                        LabelText = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "LblCancel"}.ProvideValue(null))),
                        WidthRequest = 100,
                        HeightRequest = 45,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                        RegularScale = 1,
                        PressedScale = 0.90000000000000002}, 1, 6);
            BtnCancel.Completed += this.OnBtnCancel;
            BtnCancel.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            Grid_TicketForm.Children.Add(BtnOk = new global::FenneTra.Views.ActionButton.SubmitImage {
                        RegularSource = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("Btn_Blank6"))),
                        LabelText = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "lblOK"}.ProvideValue(null))),
                        WidthRequest = 100,
                        HeightRequest = 45,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                        RegularScale = 1,
                        PressedScale = 0.90000000000000002}, 3, 6);
            BtnOk.Completed += this.OnOK;
            Grid_TicketForm.Children.Add(Bx_Note = new global::Xamarin.Forms.BoxView {
                        WidthRequest = 127,
                        HeightRequest = 50,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        BackgroundColor = new global::Xamarin.Forms.Color(0.09019608050584793, 0.09019608050584793, 0.09019608050584793, 1)}, 1, 7);
            Bx_Note.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
            Grid_TicketForm.Children.Add(LblAvailableTicket = new global::Xamarin.Forms.Label {
                        TextColor = new global::Xamarin.Forms.Color(1, 0.8078431487083435, 0, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, 5, 0)}, 1, 7);
            LblAvailableTicket.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
            LblAvailableTicket.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "RegisterTicketNote"});
            Grid_Ticket.Children.Add(Grid_TicketForm);
            MainLayout.Children.Add(Grid_Ticket);
            this.Content = MainLayout;
        }
    }
}
