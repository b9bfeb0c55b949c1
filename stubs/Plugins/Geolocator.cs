// Stand-in for Plugin.Geolocator (Xam.Plugin.Geolocator): the device position comes from
// CYVEVEL_POSITION ("lat,long"); without it there is no fix and GetPositionAsync gives null.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        Task<Position> GetPositionAsync(int timeoutMilliseconds);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new SettingGeolocator();
    }

    class SettingGeolocator : IGeolocator
    {
        public double DesiredAccuracy { get; set; }

        /// <summary>
        /// The timeout and DesiredAccuracy are ignored and the answer is immediate, where the
        /// plugin waits for a fix up to the timeout.
        /// </summary>
        public Task<Position> GetPositionAsync(int timeoutMilliseconds)
        {
            var parts = (Environment.GetEnvironmentVariable("CYVEVEL_POSITION") ?? "").Split(',');
            if (parts.Length != 2)
                return Task.FromResult<Position>(null);
            return Task.FromResult(new Position
            {
                Latitude = double.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                Longitude = double.Parse(parts[1].Trim(), CultureInfo.InvariantCulture),
            });
        }
    }
}
