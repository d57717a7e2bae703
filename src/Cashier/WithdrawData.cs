/*
 * Holds one label and value pair as plain settable strings, without validation or logic.
 */
namespace FenneTra.Views.Cashier
{    
    public class WithdrawData
    {        
        public string DisplayKey { get; set; }         
        public string DisplayValue { get; set; }         
    }
}
