using CyveVel;
using System.Net.Http;
using Xamarin.Forms;

namespace CyveVel
{
}
