// Stands in for the Android head's MainActivity and the person holding the phone: starts FenneTra.App on the phone
// stand-in, then reads one touch a line from stdin (show | tap NAME|"text"|FILE [N] | tab TITLE | type NAME TEXT | pick NAME N | swipe up|down|left|right |
// rotate | slide NAME VALUE | back | start | quit); once the app has closed itself, start opens it again.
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
for (string line; (line = Console.ReadLine()) != null;)
{
    var (command, rest) = Word(line);
    var (name, argument) = Word(rest);
    try
    {
        switch (command)
        {
            case "": break;
            case "start": phone.Start(); break;
            case "quit": return;
            case var _ when phone.HasQuit: break;
            case "show": Console.Write(phone.Show()); break;
            case "tap" when int.TryParse(argument, out var nth): phone.Tap(name, nth); break;
            case "tap" when rest != "": phone.Tap(rest); break;
            case "tab" when rest != "": phone.Tab(rest); break;
            case "type" when name != "": phone.Type(name, argument); break;
            case "pick" when int.TryParse(argument, out var index): phone.Pick(name, index); break;
            case "swipe" when Enum.TryParse<Xamarin.Forms.SwipeDirection>(rest, true, out var direction): phone.Swipe(direction); break;
            case "rotate": phone.Rotate(); break;
            case "slide" when float.TryParse(argument, System.Globalization.CultureInfo.InvariantCulture, out var value): phone.Slide(name, value); break;
            case "back": phone.Back(); break;
            default: Console.WriteLine("show | tap NAME|\"text\"|FILE [N] | tab TITLE | type NAME TEXT | pick NAME N | swipe up|down|left|right | rotate | slide NAME VALUE | back | start | quit"); break;
        }
    }
    catch (Exception e) { Console.WriteLine("error: " + e.Message); }
    if (phone.HasQuit) Console.WriteLine("the app has closed: start | quit");
}
