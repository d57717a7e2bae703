/*
 * A popup chat window with two lists: player chat in MessagesListView and game and copied player
 * lines in AdminChatListView, switched by two tab handlers. Typed text leaves through
 * OnMessageSend, which raises ChatCommand with a SENDCHAT command. ReceiveChat adds an incoming
 * line to Messages and also raises ChatMsgUpdate, and AddMessagesToChat colours game text and
 * raises the same event. ChatBox_ChatMsgUpdate handles that event by appending to AdminMessages
 * and capping its length. On Android, change handlers scroll each list to its newest item on the
 * main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Chat;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Chat
{
    /// <summary>
    /// Subscribers get a command array; OnMessageSend always sends two elements, the word SENDCHAT
    /// and the trimmed text.
    /// </summary>
    public delegate void ChatCommandDelegate(string[] command);
    /// <summary>
    /// ChatBox_ChatMsgUpdate returns an already completed task, and callers here invoke the event
    /// without awaiting it.
    /// </summary>
    public delegate Task ChatAddDelegate(Models.AdminMessage message);

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBox : PopupPage, IDisposable
    {
        /// <summary>
        /// Created with the page and used as the binding context, so Messages, AdminMessages and
        /// OutGoingText are shared between the XAML and this code.
        /// </summary>
        MainChatViewModel vm = new MainChatViewModel();
        string outgoingText = string.Empty;

        /// <summary>
        /// Cleared in OnDisappearing; no code here sets it true.
        /// </summary>
        public bool IsPageOpen;
        double MaxScreenHeight;
        /// <summary>
        /// Zero means no cap, which is the value everywhere except Android.
        /// </summary>
        int MaxMsgCount;

        public event ChatCommandDelegate ChatCommand;
        public event ChatAddDelegate ChatMsgUpdate;

        public ChatBox()
        {
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.PlayerChatColor = SettingsImplementationChanges.PColor;
            BindingContext = vm;
            // Subscribed before InitializeComponent, so any later call to ReceiveChat or
            // AddMessagesToChat reaches AdminMessages through this handler.
            ChatMsgUpdate += ChatBox_ChatMsgUpdate;
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                vm.Messages.CollectionChanged += (sender, e) =>
                {
                    // The collection may change off the UI thread, so ScrollTo is queued on the
                    // main thread; errors are logged, not rethrown.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // LastOrDefault gives null when the list has just been emptied instead
                            // of throwing.
                            var lastItem = vm.Messages.LastOrDefault();
                            MessagesListView.ScrollTo(lastItem, ScrollToPosition.MakeVisible, false);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error Messages CollectionChanged " + ex.Message.ToString() + ex.StackTrace);
                        }
                    });
                };

                vm.AdminMessages.CollectionChanged += (s, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            var lastItem1 = vm.AdminMessages.LastOrDefault();
                            AdminChatListView.ScrollTo(lastItem1, ScrollToPosition.MakeVisible, false);

                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error ChatBox CollectionChanged " + ex.Message.ToString() + ex.StackTrace);
                        }
                    });
                };

                MaxScreenHeight = (App.DisplayScreenHeight / App.DSF);
                // The count is the screen height divided by DSF, then divided by 20 and doubled.
                // The int cast truncates before the doubling, so a 1920 height with DSF 3 gives
                // 640, then 32, then 64 messages. This only runs on Android. On other platforms
                // MaxMsgCount stays 0, and ChatBox_ChatMsgUpdate then never trims.
                MaxMsgCount = (int)(MaxScreenHeight / 20) * 2;

            }
        }

        /// <summary>
        /// Adds first and then removes only the oldest item, so once full the count stays at the
        /// cap; with a cap of 64, the 65th message drops the first one.
        /// </summary>
        Task ChatBox_ChatMsgUpdate(Models.AdminMessage aMessage)
        {
            try
            {
                vm.AdminMessages.Add(aMessage);
                try
                {
                    if (MaxMsgCount > 0 && (vm.AdminMessages.Count > MaxMsgCount))
                    {
                        vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                    }
                }
                catch (Exception Ex)
                {
                    ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate[INNER] " + Ex.Message.ToString() + Ex.StackTrace);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate " + ex.Message.ToString() + ex.StackTrace);
            }
            // All work is synchronous, so a completed task is returned even when an exception was
            // logged.
            return Task.CompletedTask;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Opening the popup always resets to the player tab if the other tab was
                    // showing, then scrolls both lists to their last item, each guarded against an
                    // empty list.
                    if (ImgDealerChatTabBG.Opacity == 1)
                    {
                        ImgPlayerChatTabBG.Opacity = 1;
                        ImgDealerChatTabBG.Opacity = 0;
                        MessagesListView.IsVisible = true;
                        AdminChatListView.IsVisible = false;
                    }
                    if (vm.Messages.Count > 0)
                    {
                        var lastItem = vm.Messages[vm.Messages.Count - 1];
                        MessagesListView.ScrollTo(lastItem, ScrollToPosition.MakeVisible, false);
                    }
                    if (vm.AdminMessages.Count > 0)
                    {
                        var lastItem1 = vm.AdminMessages[vm.AdminMessages.Count - 1];
                        AdminChatListView.ScrollTo(lastItem1, ScrollToPosition.MakeVisible, false);
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error Chatbox OnAppearing " + ex.Message.ToString() + ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Whitespace-only text is not sent, and newlines become the literal two characters "//n"
        /// before trimming; "hi\nthere" is sent as "hi//nthere". A null OutGoingText throws on
        /// ToString and is logged.
        /// </summary>
        public void OnMessageSend(object sender, EventArgs args)
        {
            try
            {
                if (!string.IsNullOrEmpty(vm.OutGoingText.ToString().Trim()))
                {
                    if (vm.OutGoingText.Contains("\n"))
                    {
                        vm.OutGoingText = vm.OutGoingText.Replace("\n", "//n");
                    }
                    string[] cmdChat = new string[2] { "SENDCHAT", vm.OutGoingText.ToString().Trim() };
                    ChatCommand?.Invoke(cmdChat);
                }
                // Runs whether or not anything was sent, so whitespace-only input is also cleared.
                vm.OutGoingText = string.Empty;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnMessageSend " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects cmdArray as sender, text, avatar; fewer than three elements throws before
        /// anything is added, and the error is logged.
        /// </summary>
        public void ReceiveChat(string[] cmdArray)
        {  
            try
            {
                {
                    bool incomingMessage = false;
                    string strTime = "";
                    // A sender equal to the user's own email marks the message as outgoing and
                    // shows only the time.
                    if(App.objMainUserViewModel.UserEmail == cmdArray[0].ToString().Trim())
                    {
                        incomingMessage = false;
                        strTime = string.Format("{0:HH:mm}", DateTime.Now);
                    }
                    else
                    {
                        incomingMessage = true;
                        // For others the sender is appended after three spaces, for example "14:05
                        // name".
                        strTime = string.Format("{0:HH:mm}   {1}", DateTime.Now, cmdArray[0].Trim());
                    }

                    Models.Message message = new Models.Message { Text = cmdArray[1].ToString(), IsIncoming = incomingMessage, TimeNPlayerName = strTime ,PlayerAvatar = cmdArray[2] ,ChatFontSize = SettingsImplementationChanges.ChatFontSize,PlayerChatColor = SettingsImplementationChanges.PColor};
                    vm.Messages.Add(message);

                    // The same line is copied to the second list as "sender : text", marked as not
                    // an admin message and coloured with PColor.
                    Models.AdminMessage adminMsg = new Models.AdminMessage { TimeNPlayerName = cmdArray[0].Trim(), Text = cmdArray[0].Trim() + " : " + cmdArray[1].ToString(), IsAdminMessage = false, MessageColor = SettingsImplementationChanges.PColor, AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize };
                    ChatMsgUpdate?.Invoke(adminMsg);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-ReceiveChat " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Colour rules are checked in order and are case-sensitive: text containing "Dealing"
        /// without '*' or containing "shows" gets DColor; otherwise "win" or "won" gets WColor;
        /// anything else PColor. "Dealing cards" gets DColor, while "Dealing *, Player won" falls
        /// through to WColor.
        /// </summary>
        public void AddMessagesToChat(string message)
        {
            try
            {
                Models.AdminMessage adminMsg = new Models.AdminMessage();
                if((message.Contains("Dealing") && !message.Contains('*')) || (message.Contains("shows")))
                    adminMsg.MessageColor = SettingsImplementationChanges.DColor;
                else if( message.Contains("win") || message.Contains("won"))
                    adminMsg.MessageColor = SettingsImplementationChanges.WColor;
                else
                    adminMsg.MessageColor = SettingsImplementationChanges.PColor;
                    
                adminMsg.AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize;
                adminMsg.AdminText = message;
                adminMsg.Text = message;
                adminMsg.IsAdminMessage = true;
                ChatMsgUpdate?.Invoke(adminMsg);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-AddMessagesToChat " + ex.Message.ToString());
            }
        }
        void RemoveExtraMessages()
        {
            try
            {
                var MaxScreenHeight = (App.DisplayScreenHeight / App.DSF);
                // Integer division gives visible rows times two; a 640 height with RowHeight 40
                // keeps 32. Like ChatBox_ChatMsgUpdate, it removes at most one message per call.
                int iToRemove = (int)MaxScreenHeight / AdminChatListView.RowHeight * 2;

                // If RowHeight is left at -1 the result is negative and nothing is removed; a
                // RowHeight of 0 throws on the division and is logged.
                if (iToRemove > 0 && (vm.AdminMessages.Count > iToRemove))
                {
                    vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-RemoveExtraMessages " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pops only when a popup is on the stack; the returned task is not awaited.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// Shows the player list and its tab background, hiding the other; exceptions are swallowed
        /// silently.
        /// </summary>
        void PlayerChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgPlayerChatTabBG.Opacity = 1;
                ImgDealerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = true;
                AdminChatListView.IsVisible = false;
            }
            catch(System.Exception)
            {

            }
        }

        /// <summary>
        /// Mirror of PlayerChat_Clicked, showing AdminChatListView instead.
        /// </summary>
        void AdminChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgDealerChatTabBG.Opacity = 1;
                ImgPlayerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = false;
                AdminChatListView.IsVisible = true;
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Length is tested on the new text but cut on vm.OutGoingText; once the value is 65
        /// characters or fewer the test no longer passes, so the cut happens once. If the bound
        /// text is still shorter than 65, Remove throws and the error is logged.
        /// </summary>
        void TxtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null && e.NewTextValue.Length > (65))
                {
                    vm.OutGoingText = vm.OutGoingText.Remove(65);
                }
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-TxtMessage_TextChanged " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // False tells the framework the back press was not handled here.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        #region IDisposable Support
        private bool disposed;
        /// <summary>
        /// The finalizer routes to Dispose, which only sets the disposed flag; repeated calls
        /// return early at that check.
        /// </summary>
        ~ChatBox()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
        }
        #endregion

    }
}
