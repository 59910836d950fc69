/*
 * Holds the bar value for one data channel of a bar plot. BarData always holds exactly one point,
 * and both ReadData overloads overwrite that point with the latest sample times GainFactor.
 * BarYvalue is a separate point that the view model collects; only the constructor and Reset
 * replace it. Reset clears the index, mean, peak, offset and queue state, and creates a new
 * BarYvalue at zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NorroVia.ViewModel
{
    public class BarPlotChannel
    {
        #region private members

        private double _Mean;
        private double _Peak;

        private int _QueueSize;
        private float _WindowSec;
        private float _Offset;

        public ObservableCollection<BarPlotDataPoint> BarData;

        #endregion
        #region public members

        private Queue<double> _DataQueue;

        public Guid ChannelID { get; }
        public Guid ParentID { get; }
        public string ChannelName { get; }
        public int Index { get; private set; }
        public float GainFactor { get; }

        

        public double Frequency { get; }

        public double MeanValue
        {
            get => _Mean;
            
        }

        public double PeakValue
        {
            get => _Peak;
            
        }


        private string _ChannelColor;
        public string ChannelColor
        {
            get => _ChannelColor;
            set
            {
                _ChannelColor = value;
                
            }
        }



        private BarPlotDataPoint _BarYValue;

        public BarPlotDataPoint BarYvalue
        {
            get => _BarYValue;
            protected set
            {
                _BarYValue = value;
               
            }
        }

        #endregion
        #region constructor

        public BarPlotChannel(Guid id, Guid parentid, string name, double frequency, float gain, float windowsec)
        {
            Index = 0;
            ChannelID = id;
            ParentID = parentid;
            ChannelName = name;
            Frequency = frequency;
            GainFactor = gain;

            

            _WindowSec = windowsec;

            _DataQueue = new Queue<double>();
            
            // Number of samples in one window, truncated. For example, 2000 Hz over 0.5 s gives
            // 1000.
            _QueueSize = (int)(Frequency * _WindowSec);

            _Mean = 0;
            _Peak = 0;
            _Offset = 0.0f;
            
            
            // Starts at 1.0, whereas Reset creates it at 0.0.
            BarYvalue = new BarPlotDataPoint(ChannelName, 1.0);
            BarData = new ObservableCollection<BarPlotDataPoint>();
            // ReadData writes BarData[0] directly, so this single point must exist before any data
            // arrives.
            BarData.Add(new BarPlotDataPoint(name, 0));
        }



        public void Reset()
        {
            Index = 0;
            _DataQueue = new Queue<double>();
            _Mean = 0;
            _Peak = 0;
            _Offset = 0.0f;
            // Reset sets the size to 0 rather than recomputing frequency times window.
            _QueueSize = 0;          
            BarYvalue = new BarPlotDataPoint(ChannelName, 0.0);
        }

        #endregion

        /// <summary>
        /// Each sample overwrites the same point, so only the last one remains. With gain 2 and
        /// samples 0.1 and 0.4, the bar ends at 0.8. An empty list leaves the bar as it was.
        /// </summary>
        public void ReadData(List<double> data)
        {
            for (int i = 0; i < data.Count; i++)
            {

                BarData[0].YValue = data[i] * GainFactor;
                BarData[0].XValue = ChannelName;
                
            }
           

    
        }

        public void ReadData(double data)
        {
            BarData[0].YValue = data * GainFactor;
            BarData[0].XValue = ChannelName;
        }
    }
}
