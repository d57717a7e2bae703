using System.Threading.Tasks;
using FenneTra.WebCall;
using Newtonsoft.Json.Linq;

namespace FenneTra.UtilityClasses
{
    public static class AppUtils
    {
        public static string Currency = "MNT";
        public static string IsKyc_RequiredStatic;

        // Reads the KYC status the server holds for a submission (its Opkey).
        public static async Task KYC_STATUS_REQD(string opkey) =>
            IsKyc_RequiredStatic = (string)JObject.Parse(await WebServiceCall.GetDataFromAPI("KYCStatus", new { Opkey = opkey }))["KYCStatus"];
    }
}
