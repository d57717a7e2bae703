/*
 * Serializes an object to JSON, posts it to ModCommon.BaseURL + "/api/" + method, and returns the
 * reply body as text. One HttpClient is shared by every call.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FenneTra.UtilityClasses;
using Newtonsoft.Json;

namespace FenneTra.WebCall
{
    public static class WebServiceCall
    {
        static readonly HttpClient httpClient = new HttpClient();

        public static async Task<string> GetDataFromAPI(string method, object data)
        {
            using (var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"))
            using (var response = await httpClient.PostAsync(ModCommon.BaseURL + "/api/" + method, content))
                return await response.Content.ReadAsStringAsync();
        }
    }
}
