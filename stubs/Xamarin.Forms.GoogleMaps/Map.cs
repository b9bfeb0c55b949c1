// Stand-in for Xamarin.Forms.GoogleMaps: the map keeps its pins, style and visible region; no
// map is drawn and no pin is dragged.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMeters(double meters)
        {
            return new Distance(meters);
        }
    }

    public class MapSpan
    {
        MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center, radius);
        }
    }

    public class MapStyle
    {
        MapStyle(string json)
        {
            Json = json;
        }

        public string Json { get; }

        public static MapStyle FromJson(string json)
        {
            return new MapStyle(json);
        }
    }

    public class BitmapDescriptor
    {
        internal BitmapDescriptor(string bundleName, View view)
        {
            BundleName = bundleName;
            View = view;
        }

        public string BundleName { get; }
        public View View { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName)
        {
            return new BitmapDescriptor(bundleName, null);
        }

        public static BitmapDescriptor FromView(View view)
        {
            return new BitmapDescriptor(null, view);
        }
    }

    public enum PinType { Generic, Place, SavedPin, SearchResult }

    public class Pin
    {
        public string Label { get; set; }
        public PinType Type { get; set; }
        public BitmapDescriptor Icon { get; set; }
        public Position Position { get; set; }
        public bool IsDraggable { get; set; }
    }

    public class PinDragEventArgs : EventArgs
    {
        public PinDragEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }
    }

    public class Map : View
    {
        public MapStyle MapStyle { get; set; }
        public bool HasZoomEnabled { get; set; }
        public IList<Pin> Pins { get; } = new List<Pin>();
        public MapSpan VisibleRegion { get; private set; }

        public event EventHandler<PinDragEventArgs> PinDragStart;
        public event EventHandler<PinDragEventArgs> PinDragEnd;

        /// <summary>
        /// The animate argument is ignored and VisibleRegion is set at once, whereas
        /// Xamarin.Forms.GoogleMaps moves the camera, animated when asked, and updates
        /// VisibleRegion only after the camera has moved.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            VisibleRegion = mapSpan;
        }
    }
}
