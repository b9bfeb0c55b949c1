// Stand-in for Android's launcher: starts the app's MainLauncher activity (from the CyveVel.Droid
// assembly, as a phone does from the app's manifest), prints the page that shows, then reads a
// person's commands from the console. An alert, action sheet or prompt is answered by the next
// line.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using CyveVel.Stubs;

const string Help = @"Commands:
  show                    the page in front
  menu                    opens the side menu (the hamburger); menu N picks item N of its list
  tap NAME-OR-TEXT        a button or a tappable element (#N: line N of show)
  type NAME TEXT          types TEXT into an entry, or sets a date picker to TEXT (yyyy-mm-dd)
  enter NAME              the keyboard's done key on an entry
  pick NAME INDEX         picker item INDEX
  select LIST INDEX       list row INDEX
  go [[NAME] URL]         a web view moves to URL, or loads its page
  scroll [NAME]           scrolls to the end
  back                    the back key
  lang en|ar              the menu's language bar
  quit";

Console.OutputEncoding = Encoding.UTF8;
int crashes = 0, opened = 0;

void Print(string text = null)
{
    Console.WriteLine(text ?? Phone.Describe());
    foreach (var crash in Phone.Crashes.Skip(crashes))
        Console.WriteLine("The app stopped: " + crash);
    foreach (var uri in Phone.Opened.Skip(opened))
        Console.WriteLine("Opened outside the app: " + uri);
    crashes = Phone.Crashes.Count;
    opened = Phone.Opened.Count;
    if (Phone.OpenDialog != null)
        Console.WriteLine(Phone.OpenDialog + "\nanswer>");
}

Phone.Start(Assembly.Load("CyveVel.Droid"));
Print("Menu: " + string.Join("  ", Phone.Menu().Select((item, i) => $"[{i}] {item}")) + "\n" + Phone.Describe());
Console.WriteLine("Type help for the commands.");

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (line.Trim() == "quit")
        return;
    if (Phone.OpenDialog is Dialog dialog)
    {
        if (!dialog.Answer(line))
            Console.WriteLine("Answer with one of: " + string.Join(", ", dialog.Buttons));
        Phone.WaitUntilIdle();
        Print();
        continue;
    }
    if (words.Length == 0)
        continue;
    try
    {
        switch (words[0])
        {
            case "show": break;
            case "menu" when words.Length == 1:
                Phone.Run(() => ((Xamarin.Forms.MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).IsPresented = true);
                break;
            case "menu": Phone.PickMenu(int.Parse(words[1])); break;
            case "tap": Phone.Tap(string.Join(" ", words.Skip(1))); break;
            case "type": Phone.Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "enter": Phone.Enter(words[1]); break;
            case "pick": Phone.Pick(words[1], int.Parse(words[2])); break;
            case "select": Phone.Select(words[1], int.Parse(words[2])); break;
            case "go": Phone.Go(words.Length > 2 ? words[2] : words.ElementAtOrDefault(1), words.Length > 2 ? words[1] : null); break;
            case "scroll": Phone.Scroll(words.Length > 1 ? words[1] : null); break;
            case "back":
                // When the app does not handle the back key, this launcher only prints a note and
                // keeps the app running and reading commands, unlike Android, which would leave
                // the app.
                if (!Phone.Back())
                    Console.WriteLine("(the app did not take the back key: Android would leave it)");
                break;
            case "lang": Phone.Language(words[1]); break;
            default:
                Console.WriteLine(Help);
                continue;
        }
    }
    catch (Exception e)
    {
        // What the person asked for is not on the page, or the app failed while doing it.
        Console.WriteLine(e is InvalidOperationException || e is FormatException || e is IndexOutOfRangeException || e is TimeoutException ? e.Message : "The app stopped: " + e);
    }
    Print();
}
