// Stand-in for Syncfusion Essential JS 1 (not served here): the chart settings the site builds.
using System.Collections.Generic;

namespace Syncfusion.JavaScript.DataVisualization
{
    /// <summary>
    /// This stub lists only Column, Bar, Pie and Scatter; Syncfusion's SeriesType has more, such as
    /// Line and Area.
    /// </summary>
    public enum SeriesType { Column, Bar, Pie, Scatter }
}

namespace Syncfusion.JavaScript.DataVisualization.Models
{
    public class ChartsProperties
    {
        public ChartsProperties()
        {
            PrimaryXAxis = new Axis();
            PrimaryYAxis = new Axis();
            CommonSeriesOptions = new Series();
            Series = new List<Series>();
        }

        public Axis PrimaryXAxis { get; set; }
        public Axis PrimaryYAxis { get; set; }
        /// <summary>
        /// What every series takes where it sets nothing itself.
        /// </summary>
        public Series CommonSeriesOptions { get; set; }
        public List<Series> Series { get; set; }
        public bool CanResize { get; set; }
        public string SeriesRendering { get; set; }
    }

    public class Axis
    {
        public Axis()
        {
            Title = new AxisTitle();
            Range = new AxisRange();
        }

        public AxisTitle Title { get; set; }
        public string LabelFormat { get; set; }
        public AxisRange Range { get; set; }
    }

    public class AxisTitle
    {
        public string Text { get; set; }
    }

    public class AxisRange
    {
        public object Min { get; set; }
        public object Max { get; set; }
        public object Interval { get; set; }
    }

    /// <summary>
    /// A series: its points are the DataSource items' XName and YName members.
    /// </summary>
    public class Series
    {
        public Series()
        {
            Marker = new Marker();
            Border = new Border();
            Tooltip = new Tooltip();
        }

        public object DataSource { get; set; }
        public string Name { get; set; }
        public string Fill { get; set; }
        public string XName { get; set; }
        public string YName { get; set; }
        public SeriesType? Type { get; set; }
        public bool EnableAnimation { get; set; }
        public double Opacity { get; set; }
        public Marker Marker { get; set; }
        public Border Border { get; set; }
        public Tooltip Tooltip { get; set; }
    }

    public class Marker
    {
        public Marker()
        {
            Size = new MarkerSize();
        }

        public MarkerSize Size { get; set; }
    }

    public class MarkerSize
    {
        public double Height { get; set; }
        public double Width { get; set; }
    }

    public class Border
    {
        public double Width { get; set; }
    }

    public class Tooltip
    {
        public string Format { get; set; }
    }
}
