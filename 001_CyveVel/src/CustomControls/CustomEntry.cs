/*
 * Extends the Xamarin.Forms Entry with a settable string TextKey property and adds no behavior of
 * its own.
 */
using Xamarin.Forms;

namespace CyveVel.CustomControls
{
    public class CustomEntry : Entry
    {
        public CustomEntry() : base()
        {

        }

        public string TextKey { get; set; }
    }
}
