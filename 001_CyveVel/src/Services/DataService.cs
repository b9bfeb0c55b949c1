/*
 * Declares an internal DataService class whose only member is an empty static constructor.
 */
using System.Net.Http;
using Newtonsoft.Json;
using CyveVel.ViewModels;
using System.Net.Http.Headers;

namespace CyveVel.Services
{
    class DataService
    {
        static DataService()
        {

        }
    }
}
