using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.UtilityClasses;
using FenneTra.LanguageHelpers;
using System.Linq;
using System.Collections.ObjectModel;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : PopupPage
    {
        public ThemeSettingPopupPage()
        {
            InitializeComponent();
           
            // Each builder reads its own list from the shared TranslationManager labels, so the
            // order of these three calls does not matter.
            CreateTableColView();
            CreateFaceCardList();
            CreateBackCardList();
        }

        private void CreateTableColView()
        {
            // Table colours show one per row, while both card lists use two columns.
            TableItemList.FlowColumnCount=1;

            int _SelectedIndex = 0;
            ObservableCollection<ThemeModel> _TableColList = null;
            try
            {
              
                // The table colours come from the "Table_Color" entry. If several labels share
                // that key, the last one wins.
                foreach (MultilingualLabel valueLabel in TranslationManager.GetAllMultilingualLablesandButtons)
                {
                    if(valueLabel.ResoureceKey.Equals("Table_Color"))
                        _TableColList= valueLabel._ColorList;
                }

                // Table_theme is the same key btnSave_Clicked writes, so the saved choice is
                // preselected when the popup reopens.
                string _SelectedColor= Plugin.Settings.CrossSettings.Current.GetValueOrDefault("Table_theme", "Classic");

                // Matching is by Name against the saved setting. "Classic" is the fallback when
                // nothing has been saved yet.
                _SelectedIndex = _TableColList.ToList().FindIndex(s => s.Name == _SelectedColor);

            }
            catch (Exception ex)
            {

            }

            TableItemList.ItemsSource = _TableColList;
            TableItemList.FlowItemTappedCommand = new Command<ThemeModel>((_ThemeModel) => {
                
                CalSelectDeselect();
                _ThemeModel.IsSelect = true;

            });
            // SelectedItem is what CalSelectDeselect clears, so it must point at the item restored
            // from settings.
            TableItemList.SelectedItem = _TableColList[_SelectedIndex];
        }


        private void CreateBackCardList()
        {
            BackCardItemList.FlowColumnCount =2;

            int _SelectedIndex = 0;
            ObservableCollection<ThemeModel> _CardList = null;
            try
            {

                foreach (MultilingualLabel valueLabel in TranslationManager.GetAllMultilingualLablesandButtons)
                {
                    if (valueLabel.ResoureceKey.Equals("Back_card"))
                        _CardList = valueLabel._ColorList;
                }

                // BackCard is the key btnSave_Clicked writes. "Blue_Card.png" is used until a back
                // card has been saved.
                string _SelectedCardList = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("BackCard", "Blue_Card.png");

                _SelectedIndex = _CardList.ToList().FindIndex(s => s.Name == _SelectedCardList);

            }
            catch (Exception ex)
            {
              
            }

            BackCardItemList.ItemsSource = _CardList;
            BackCardItemList.FlowItemTappedCommand = new Command<ThemeModel>((_ThemeModel) => {

                CalSelectDeselect();
                _ThemeModel.IsSelect = true;

            });

            BackCardItemList.SelectedItem = _CardList[_SelectedIndex];
        }

        private void CreateFaceCardList()
        {
            FaceCardItemList.FlowColumnCount = 2;

            int _SelectedIndex = 0;
            ObservableCollection<ThemeModel> _CardList = null;
            try
            {

                foreach (MultilingualLabel valueLabel in TranslationManager.GetAllMultilingualLablesandButtons)
                {
                    if (valueLabel.ResoureceKey.Equals("Face_card"))
                        _CardList = valueLabel._ColorList;
                }

                // FaceCard is the key btnSave_Clicked writes. "Type1_Card.png" is used until a
                // face card has been saved.
                string _SelectedCardList = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("FaceCard", "Type1_Card.png");

                _SelectedIndex = _CardList.ToList().FindIndex(s => s.Name == _SelectedCardList);

            }
            catch (Exception ex)
            {

            }

            FaceCardItemList.ItemsSource = _CardList;
            FaceCardItemList.FlowItemTappedCommand = new Command<ThemeModel>((_ThemeModel) => {

                CalSelectDeselect();
                _ThemeModel.IsSelect = true;

            });
            FaceCardItemList.SelectedItem = _CardList[_SelectedIndex];
        }

        void LblBack_Clicked(object sender, System.EventArgs e)
        {
            PopupNavigation.Instance.PopAsync(true);
        }

       
      

        void btnSave_Clicked(object sender, System.EventArgs e)
        {
            try
            {

                ThemeModel _TableColModel = new ThemeModel();
                ThemeModel _FaceCardk = new ThemeModel();
                ThemeModel _BackCardk = new ThemeModel();
                string _TableKey = "";

                // Every label's _ColorList is scanned, not only the three theme keys. Any selected
                // item whose key is neither "Table_Color" nor "Face_card" is stored as the back
                // card. If several items are selected, the last one found for each setting wins.
                foreach (MultilingualLabel valueLabel in TranslationManager.GetAllMultilingualLablesandButtons)
                {
                    foreach (var _local in valueLabel._ColorList)
                    {
                        if (_local.IsSelect.Value == true)
                        {
                            if (valueLabel.ResoureceKey.Equals("Table_Color"))
                            {
                                _TableColModel = _local;
                                _TableKey = _local.Name;
                                // The setting is written before the broadcast below, so anything
                                // reading Table_theme on "UpdateColorTheme" sees the new value.
                                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("Table_theme", _local.Name);
                            }
                            else if (valueLabel.ResoureceKey.Equals("Face_card"))
                            {
                                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("FaceCard", _local.Name);
                                _FaceCardk = _local;
                            }
                            else
                            {
                                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("BackCard", _local.Name);
                                _BackCardk = _local;
                            }
                        }
                    }
                }

                // Subscribers to "UpdateColorTheme" receive the table's BackGroundColor list; if
                // no table item was selected, this comes from a new, empty ThemeModel.
                MessagingCenter.Send<object, List<Color>>(this, "UpdateColorTheme", _TableColModel.BackGroundColor);

                // Hands all three choices to the screen that is currently open so it can redraw
                // without being reloaded.
                Constant.CurrentView.UIUpdatedInThemeSettingPopup(_TableColModel, _FaceCardk, _BackCardk);
            }
            catch 
            {

            }

            // This runs after the catch, so the popup closes even when saving or broadcasting
            // throws.
            PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Clears IsSelect on the item each list holds as SelectedItem. A tap then marks only the
        /// tapped item, which keeps one highlighted choice per list.
        /// </summary>
        void CalSelectDeselect()
        {
            try
            {

    
                if (TableItemList.SelectedItem != null)
                {
                    var _viewModel = (ThemeModel)TableItemList.SelectedItem;
                    _viewModel.IsSelect = false;
                }

                if (FaceCardItemList.SelectedItem != null)
                {
                    var _viewModel = (ThemeModel)FaceCardItemList.SelectedItem;
                    _viewModel.IsSelect = false;
                }

                if (BackCardItemList.SelectedItem != null)
                {
                    var _viewModel = (ThemeModel)BackCardItemList.SelectedItem;
                    _viewModel.IsSelect = false;
                }
            }
            catch
            {

            }
        }
    }
}
