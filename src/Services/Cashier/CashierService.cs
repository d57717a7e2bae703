/*
 * Singleton service that posts the player's KYC details to a named server method. The request's
 * NickName is overwritten with the user's e-mail before sending, and the reply is deserialized
 * into the response model. Errors from the call or from the JSON reach the caller.
 */
using System.Threading.Tasks;
using FenneTra.Models.Cashier;
using FenneTra.WebCall;
using Newtonsoft.Json;

namespace FenneTra.Services.Cashier
{
    public class CashierService
    {
        static readonly CashierService instance = new CashierService();
        public static CashierService GetInstance() => instance;

        // Sends the player's KYC details to the server's apiName method.
        public async Task<UploadKYCDocumentResponseModel> KYCSubmitDetails(UploadKYCDocumentRequestModel request, string apiName)
        {
            request.NickName = App.objMainUserViewModel.UserEmail;
            return JsonConvert.DeserializeObject<UploadKYCDocumentResponseModel>(await WebServiceCall.GetDataFromAPI(apiName, request));
        }
    }
}
