// Stand-in for Syncfusion.SfChart.XForms: the chart, its axes, behaviours and column series as
// plain Forms views and objects with the properties that the XAML sets and the code uses. The
// series keeps its ItemsSource; nothing is drawn.
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();
    }

    public class ChartAxis : BindableObject
    {
        public double ZoomPosition { get; set; }
        public double ZoomFactor { get; set; } = 1;
        public double LabelRotationAngle { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
    }

    public enum ZoomMode { X, Y, XY }

    public class ChartBehavior : BindableObject
    {
    }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public bool EnablePanning { get; set; }
        public bool EnableDoubleTap { get; set; }
        public ZoomMode ZoomMode { get; set; }
    }

    public class ChartDataMarker : BindableObject
    {
    }

    public class ChartSeries : BindableObject
    {
        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public bool EnableAnimation { get; set; }
        public bool EnableTooltip { get; set; }
        public Color Color { get; set; }
        public ChartDataMarker DataMarker { get; set; }
    }

    public class ColumnSeries : ChartSeries
    {
        public double Spacing { get; set; }
        public Color StrokeColor { get; set; }
    }
}
