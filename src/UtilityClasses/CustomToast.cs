/*
 * Two one-line helpers that show a message as a toast through the shared toast plugin, one with
 * the short duration and one with the long.
 */
using Plugin.Toast;
using Plugin.Toast.Abstractions;

namespace FenneTra.UtilityClasses
{
    public static class CustomToast
    {
        public static void ShortMessage(string message) => CrossToastPopUp.Current.ShowToastMessage(message, ToastLength.Short);
        public static void LongMessage(string message) => CrossToastPopUp.Current.ShowToastMessage(message, ToastLength.Long);
    }
}
