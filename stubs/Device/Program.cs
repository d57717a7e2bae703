// Stands in for the Android head's MainActivity and the person holding the phone: starts FenneTra.App on the phone
// stand-in, then reads one touch a line from stdin (show | tap NAME|"text" | type NAME TEXT | pick NAME N | back | quit).
using System;
using FenneTra.Device;

var phone = Phone.Start(() => new FenneTra.App());
for (string line; !phone.HasQuit && (line = Console.ReadLine()) != null;)
{
    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    var rest = line.Trim().Substring(words[0].Length).Trim();
    try
    {
        switch (words[0])
        {
            case "show": Console.Write(phone.Show()); break;
            case "tap": phone.Tap(rest); break;
            case "type" when words.Length > 1: phone.Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "pick" when words.Length > 2 && int.TryParse(words[2], out var index): phone.Pick(words[1], index); break;
            case "back": phone.Back(); break;
            case "quit": return;
            default: Console.WriteLine("show | tap NAME|\"text\" | type NAME TEXT | pick NAME N | back | quit"); break;
        }
    }
    catch (Exception e) { Console.WriteLine("error: " + e.Message); }
}
