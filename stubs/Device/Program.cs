// Stands in for the Android head's MainActivity and the person holding the phone: starts FenneTra.App on the phone
// stand-in, then reads one touch a line from stdin (show | tap NAME|"text" | type NAME TEXT | pick NAME N | swipe up|down|left|right | back | quit).
using System;
using FenneTra.Device;

// The first word of a line, or its first "quoted text", and the rest.
static (string, string) Word(string s)
{
    s = s.Trim();
    var end = s.StartsWith('"') ? s.IndexOf('"', 1) + 1 : s.IndexOf(' ');
    return end <= 0 ? (s, "") : (s[..end], s[end..].Trim());
}

var phone = Phone.Start(() => new FenneTra.App());
for (string line; !phone.HasQuit && (line = Console.ReadLine()) != null;)
{
    var (command, rest) = Word(line);
    var (name, argument) = Word(rest);
    try
    {
        switch (command)
        {
            case "": break;
            case "show": Console.Write(phone.Show()); break;
            case "tap" when rest != "": phone.Tap(rest); break;
            case "type" when name != "": phone.Type(name, argument); break;
            case "pick" when int.TryParse(argument, out var index): phone.Pick(name, index); break;
            case "swipe" when Enum.TryParse<Xamarin.Forms.SwipeDirection>(rest, true, out var direction): phone.Swipe(direction); break;
            case "back": phone.Back(); break;
            case "quit": return;
            default: Console.WriteLine("show | tap NAME|\"text\" | type NAME TEXT | pick NAME N | swipe up|down|left|right | back | quit"); break;
        }
    }
    catch (Exception e) { Console.WriteLine("error: " + e.Message); }
}
