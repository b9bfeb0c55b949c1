using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CyveVel.Droid;
using CyveVel.Server;
using CyveVel.Stubs;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms' Application, MessagingCenter and DependencyService are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyveVel.Tests
{
    /// <summary>
    /// Each test gets the stand-in server with its seed data, on the one port the app's view
    /// models were pointed at, and a new settings file (a newly installed app). Dialogs are
    /// answered with their first button unless the test says otherwise.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        static readonly int port = FreePort();
        readonly WebApplication server;
        readonly string settingsFile = Path.Combine(Path.GetTempPath(), "cyvevel-" + Guid.NewGuid() + ".json");
        readonly string photoFile = Path.Combine(Path.GetTempPath(), "cyvevel-" + Guid.NewGuid() + ".jpg");

        protected AppTest()
        {
            server = CyveVel.Server.Program.Build(new[] { "--urls", "http://127.0.0.1:" + port });
            server.StartAsync().Wait();
            Environment.SetEnvironmentVariable("CYVEVEL_SERVER", "http://127.0.0.1:" + port);
            Environment.SetEnvironmentVariable("CYVEVEL_HOSTS", "www.google.com=127.0.0.1:" + port);
            Environment.SetEnvironmentVariable("CYVEVEL_SETTINGS", settingsFile);
            Environment.SetEnvironmentVariable("CYVEVEL_POSITION", null);
            Environment.SetEnvironmentVariable("CYVEVEL_PHOTO", null);
            Phone.Dialogs.Clear();
            Phone.Crashes.Clear();
            Phone.Opened.Clear();
            Phone.Answerer = dialog => dialog.Buttons.First(b => b != null);
        }

        protected static Store Data => Store.Current;

        protected static RootPage Root => (RootPage)Application.Current.MainPage;

        /// <summary>The page on top of the detail's stack.</summary>
        protected static Page Current => Phone.Run(() => ((NavigationPage)Root.Detail).CurrentPage);

        /// <summary>Android starts the activity marked MainLauncher; starting again is a restart.</summary>
        protected static void Start()
        {
            Phone.Start(typeof(MainActivity).Assembly);
        }

        /// <summary>Picks the side menu's item with this title.</summary>
        protected static void PickMenu(string title)
        {
            Phone.PickMenu(Phone.Menu().ToList().IndexOf(title));
        }

        protected static string Text(string label) => Phone.Find<Label>(label).Text;

        /// <summary>The picture that the gallery gives: a file with these bytes.</summary>
        protected void GalleryPhoto(byte[] bytes)
        {
            File.WriteAllBytes(photoFile, bytes);
            Environment.SetEnvironmentVariable("CYVEVEL_PHOTO", photoFile);
        }

        /// <summary>Logs in from Home's profile tile with the login page's fields.</summary>
        protected static void LogIn(string userName, string password)
        {
            Phone.Tap("billHistoryViewEn");
            Phone.Type("userNameEntry", userName);
            Phone.Type("passwordEntry", password);
            Phone.Tap("loginButtonEn");
        }

        /// <summary>The last alert's message (or title, where the app leaves the message empty).</summary>
        protected static string LastAlert
        {
            get
            {
                var dialog = Phone.Dialogs.Last();
                return string.IsNullOrWhiteSpace(dialog.Message) ? dialog.Title : dialog.Message;
            }
        }

        public void Dispose()
        {
            server.StopAsync().Wait();
            File.Delete(settingsFile);
            File.Delete(photoFile);
            Assert.Empty(Phone.Crashes);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var free = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return free;
        }
    }
}
