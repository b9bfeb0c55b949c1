/*
 * Drives the app through a switch to Arabic and back. It checks that the home page stays current
 * and its label follows the language, that Arabic survives a second Start, and that switching to
 * English on the outlets page redraws its list.
 */
using System;
using CyveVel.Stubs;
using Xamarin.Forms;
using Xunit;

namespace CyveVel.Tests
{
    public class LanguageTests : AppTest
    {
        [Fact]
        public void MenuBarSwitchesHomeAndTheListsToArabicKeepsItAcrossARestartAndBack()
        {
            Environment.SetEnvironmentVariable("CYVEVEL_POSITION", "25.35,55.42");
            Start();
            Phone.Tap("contactView");
            Phone.Back();

            Phone.Language("ar");
            Assert.IsType<HomePage>(Current);
            Assert.Equal("الاستعلام عن الفاتورة", Phone.Find<Label>("enquireLabel").Text);

            // Restarting without a Language call shows that Arabic was stored, not just applied to
            // the open pages.
            Start();
            Assert.Equal("الاستعلام عن الفاتورة", Phone.Find<Label>("enquireLabel").Text);
            PickMenu("منافذ الدفع");
            Assert.NotNull(Phone.Find("مراكز إسعاد المتعاملين  (3)"));

            Phone.Language("en");
            Assert.IsType<PaymentOutlets>(Current);
            Assert.NotNull(Phone.Find("Customer Happiness Centres  (3)"));
        }
    }
}
