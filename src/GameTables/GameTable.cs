using Microcharts;
using Newtonsoft.Json;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.GameTables;
using FenneTra.Views.CocossharpGame.Scene;
using FenneTra.Views.CocossharpGame.SceneModel.Poker;
using FenneTra.Views.CocossharpGameTable.POPUPPAGES;
using FenneTra.Views.GameTables.SubViews;
using FenneTra.Views.Templates;
using Plugin.Geolocator;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using RoundedBoxView.Forms.Plugin.Abstractions;
using System;
using System.Diagnostics;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Resets the board after a dropped connection. It blanks the five community cards, plus
        /// the run-it-twice row on RIT tables, hides the action and pre-play controls and the bet
        /// bar, and then runs the view model's clear action.
        /// </summary>
        private void ClearTableOnDisconnect()
        {
            try
            {
                TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);

                if (IsRITTable)
                {
                    TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                }

                // The null-conditional calls skip any action handler that has not been created
                // yet.
                objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });

                HideActionControlButtons();
                ShowHideBetBar(false);

                objGameTablesViewModel.SetClearTableAction.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClearTableOnDisconnect : " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Only blind tables, with StakeType "BL", have a bet bar. On other tables this method does
        /// nothing, not even the reset.
        /// </summary>
        private void ShowHideBetBar(bool isShow)
        {
            try
            {
                if (objTable.StakeType == "BL")
                {
                    BetBar.ResetBetbar();

                    if (isShow)
                    {
                        // The visibility change runs as a one-step animation of length 1 that
                        // repeats once, instead of being set directly.
                        BetBar.Animate("BetBarShow", new Animation((d) =>
                        {
                            BetBar.IsVisible = true;
                        }, 1, 0, Easing.Linear), 1, 1, null);
                    }
                    else
                    {
                        BetBar.Animate("BetBarHide", new Animation((d) =>
                        {
                            BetBar.IsVisible = false;
                        }, 1, 0, Easing.Linear), 1, 1, null);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  ShowHideBetBar " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        void TabCardCommand(string TableID)
        {
            try
            {
                MessagingCenter.Send((App)App.Current, "CardTabInfo", TableID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"GameTable - TabCardCommand: {ex.Message} -> {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Handles a seat tap. "SEATONTABLE" tries to reserve that seat, and "EMOJIBOX" opens a
        /// profile popup once the user is seated. Any other case only shows a toast, and no tap
        /// ever throws out of this async void.
        /// </summary>
        async void PlayerControl_OnSeatHereClicked(int SeatNo, string ActionType)
        {
            try
            {
                // A positive SeatNoForReserve means a RESERVE request is already pending. Further
                // taps are dropped, so two reservations are never sent at once.
                if (objGameTablesViewModel.SeatNoForReserve > 0)
                {
                    return;
                }

                // The GPS check applies only to users who are unseated, not play-money users, and
                // on tables where IsGPSEnable is set. If GPS cannot be turned on, the tap ends
                // before any reservation.
                if (!ModCommon.IsPlayMoneyUser)
                {
                    try
                    {
                        if (objGameTablesViewModel.MySeatNo < 0 && ActionType == "SEATONTABLE")
                        {
                            if (objTable.IsGPSEnable && !CrossGeolocator.Current.IsListening)
                            {
                                if (!await SetGPSOn())
                                {
                                    CustomToast.ShortMessage("Please allow GPS permissions!!");
                                    return;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog($"ERROR GameTable PlayerControl_OnSeatHereClicked : {ex.Message} STACK STRACE : {ex.StackTrace} ");
                    }
                }

                // A user who has stood up counts as unseated here, so they can take a seat again
                // even though MySeatNo is still set.
                if (objGameTablesViewModel.MySeatNo < 0 || objGameTablesViewModel.isStandup)
                {
                    if (ActionType == "SEATONTABLE")
                    {
                        // Tournament seats are not reserved from here, so a tap on a tourney table
                        // does nothing.
                        if (!IsTourney)
                        {
                            // The balance is chosen by money type: "R" uses PlayerChip and every
                            // other value uses PlayerPlayChip. With a balance of 500 and a
                            // Min_Limit of "1000", the toast below is shown instead.
                            var BalanceCheck = objGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip;
                            if (BalanceCheck >= Convert.ToDouble(objGameTablesViewModel.Min_Limit))
                            {
                                try
                                {
                                    // The seat is recorded before sending, which blocks repeat
                                    // taps through the check above. If SendCommand is null, the
                                    // value stays set and no request leaves.
                                    objGameTablesViewModel.SeatNoForReserve = SeatNo;
                                    if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                    {
                                        // This is a tab-separated RESERVE line ending in a
                                        // newline. The field order must match the server, and the
                                        // fixed 0 sits between tableid and MoneyType.
                                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"RESERVE\t{App.objMainUserViewModel.UserEmail}\t{SeatNo}\t{objGameTablesViewModel.GameID}\t{objGameTablesViewModel.tableid}\t0\t{objGameTablesViewModel.MoneyType}\t{objGameTablesViewModel.MinStake}\t{objGameTablesViewModel.MaxStake}\t{objGameTablesViewModel.Min_Limit}\n");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog($"ERROR CMD CUSTOMCREDIT : {ex.Message} STACK STRACE : {ex.StackTrace} ");
                                }
                            }
                            else
                            {
                                CustomToast.ShortMessage("Not enough Chips.");
                            }
                        }
                    }
                }
                else if (objGameTablesViewModel.MySeatNo > 0 && ActionType == "EMOJIBOX")
                {
                    // Tapping another player's seat opens their profile, and tapping your own
                    // opens your profile with your emoji and time-bank counts.
                    if (objGameTablesViewModel.MySeatNo != SeatNo)
                    {
                        // IsPageOpen is set before PushAsync, so a second tap cannot stack a
                        // second copy of the popup.
                        if (ModCommon.IsGameTableOpen && !ObjShowOtherProfileData.IsPageOpen)
                        {
                            var PlayerName = GetPlayerComponent(SeatNo).PlayerDisplayName;
                            var PlayerID = GetPlayerComponent(SeatNo).PlayerId;

                            ObjShowOtherProfileData.IsPageOpen = true;
                            ObjShowOtherProfileData.objEmoji = SeatNo;
                            ObjShowOtherProfileData.PlayerID = PlayerID;
                            ObjShowOtherProfileData.PlayerName = PlayerName;
                            ObjShowOtherProfileData.SeatNo = SeatNo;
                            ObjShowOtherProfileData.ProfileURL = GetPlayerComponent(SeatNo).PlayerImageURL;
                            PopupNavigation.Instance.PushAsync(ObjShowOtherProfileData);
                        }
                    }
                    else if (objGameTablesViewModel.MySeatNo == SeatNo)
                    {
                        if (ModCommon.IsGameTableOpen && !ObjShowOwnProfileData.IsPageOpen)
                        {
                            var PlayerName = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerDisplayName;
                            var PlayerID = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerId;
                            var EmojiLeft = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerEmojiCount;
                            var TimeBankLeft = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerTimeBankCount;


                            ObjShowOwnProfileData.IsPageOpen = true;
                            ObjShowOwnProfileData.objEmoji = SeatNo;
                            ObjShowOwnProfileData.PlayerID = PlayerID;
                            ObjShowOwnProfileData.PlayerName = PlayerName;
                            ObjShowOwnProfileData.EmojiLeft = EmojiLeft;
                            ObjShowOwnProfileData.TimeBankLeft = TimeBankLeft;
                            PopupNavigation.Instance.PushAsync(ObjShowOwnProfileData);
                        }
                    }
                }
                else
                {
                    if (!IsTourney)
                    {
                        CustomToast.ShortMessage("You are already on table");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerControl_OnSeatHereClicked " + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
