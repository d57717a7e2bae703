/*
 * Request and reply shapes for uploading a player's KYC details: names, PAN and Aadhaar numbers
 * and the coin type go out, and a status, key and error code come back.
 */
namespace FenneTra.Models.Cashier
{
    public class UploadKYCDocumentRequestModel
    {
        public string NickName { get; set; }
        public string PANCardNumber { get; set; }
        public string PlayerAadharNumber { get; set; }
        public string PlayerFirstName { get; set; }
        public string PlayerLastName { get; set; }
        public string CoinType { get; set; }
    }

    public class UploadKYCDocumentResponseModel
    {
        public string Status { get; set; }
        public string Opkey { get; set; }
        public string ErrorCode { get; set; }
    }
}
