// Stand-in for DelsysPlot.AndroidPlot.PlotView of the Delsys plotting library: the view that lays out plot models (a renderer is not rebuilt; drawing does nothing).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;

namespace DelsysPlot.AndroidPlot.PlotView
{
    // Holds the models it shows and the visible time range.
    public class PlotViewWrapperContainer : LinearLayout
    {
        public PlotViewWrapperContainer(Context context, Dictionary<Guid, PlotModel> plotModels, float xMin, float xMax,
            ChartType chartType, PlotterTheme theme) : base(context)
        {
            PlotModels = plotModels;
            XMin = xMin;
            XMax = xMax;
            ChartType = chartType;
            Theme = theme;
        }

        public event EventHandler<OnAxisChangeEventArgs> AxisChangeEvent;

        public Dictionary<Guid, PlotModel> PlotModels { get; }
        public ChartType ChartType { get; }
        public PlotterTheme Theme { get; }
        public float XMin { get; private set; }
        public float XMax { get; private set; }
        public float XCurrent { get; private set; }

        public void InvalidatePlotViewWrapperWholeView(float xMin, float xMax)
        {
            XMin = xMin;
            XMax = xMax;
        }

        public void InvalidatePlotViewWrapperOnlyData(float xCurrent)
        {
            XCurrent = xCurrent;
        }

        // What the plot shows: each model's title and the names of its channel lines.
        public override string ToString()
        {
            return string.Join("; ", PlotModels.Values.Select(m => m.Title + ": " + string.Join(", ",
                m.Series.Values.OfType<LineSeries>().Where(l => !l.IsMaxValueSeries).Select(l => l.ParentName + ":" + l.ChannelName))));
        }
    }
}
