/*
 * Checks start-up and menu navigation. One test logs in, restarts and expects the login and device
 * id to persist; the other expects a menu pick to replace the detail with a fresh stack.
 */
using CyveVel.Helpers;
using CyveVel.Pages;
using CyveVel.Stubs;
using Xamarin.Forms;
using Xunit;

namespace CyveVel.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void StartShowsMenuAndHomeAndKeepsTheLoginAcrossARestart()
        {
            Start();
            Assert.IsType<MenuPage>(Root.Master);
            Assert.IsType<HomePage>(Current);
            Assert.Equal("Login", ClsCommon.loginLabel.Text);

            LogIn("ahmed.k", "Ahm@d#2026");
            Assert.IsType<MyPofilePage>(Current);
            // Captured after login so the id read after the restart can be compared with it.
            var device = App.CurrentDeviceId;

            Start();
            Assert.Matches("^[0-9a-f]{16}$", device);
            // The tuple comparison asserts in one step that the id is unchanged and equals the
            // device token.
            Assert.Equal((device, device), (App.CurrentDeviceId, ClsCommon.Devicetoken));
            Assert.IsType<HomePage>(Current);
            Assert.Equal("2000000101", ClsCommon.PersonId);
            Assert.Equal("Logout", ClsCommon.loginLabel.Text);
        }

        [Fact]
        public void MenuItemShowsItsPageAsTheNewDetailStack()
        {
            Start();
            var home = Root.Detail;

            PickMenu("News");

            Assert.NotSame(home, Root.Detail);
            var news = Assert.IsType<News>(Current);
            // A single entry means the page became a new root instead of being pushed onto the old
            // stack.
            Assert.Single(((NavigationPage)Root.Detail).Navigation.NavigationStack);
            Assert.False(Root.IsPresented);
        }
    }
}
