/*
 * Holds one header name paired with a string value, both freely settable.
 */
namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    public class TourneyListClass
    {
        public string HeaderName { get; set; }
        public string Value { get; set; }

    }
}
