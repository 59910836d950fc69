/*
 * Collects BarPlotChannel instances under Guid keys and keeps _BarValue as the list of bars shown
 * for them. AddSeries rebuilds that list from each channel's BarYvalue. ReadData passes samples to
 * one channel and then copies every channel's BarYvalue height onto the bar with the same name.
 * Min and Max are stored unscaled and multiplied by the gain when read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace NorroVia.ViewModel
{
    public class BarPlotViewModel
    {
        public Dictionary<Guid, BarPlotChannel> _ChannelDict;
        public ObservableCollection<BarPlotDataPoint> _PeakValue;
        public ObservableCollection<BarPlotDataPoint> _MeanValue;
        public ObservableCollection<BarPlotDataPoint> _BarValue;
        
     

        Guid _SensorID;
       

        Guid _RefID;
        float _Min;
        float _Max;

        float _Gain;
        bool _IsMVC;
        Guid _ID;
        string _Name;
        public string YaxisTitle { get; set; }

        public string ModelName { get { return _Name;} }

       

       public Guid ID { get { return _ID; } }

        /// <summary>
        /// SetMin and SetMax take unscaled values. With min 0.2 and gain 100, Min reads 20.
        /// </summary>
        public float Min { get { return _Min * _Gain; } }
        public float Max { get { return _Max * _Gain; } }

        public void SetMin(float min)
        {
            _Min = min;
        }

        public void SetMax(float max)
        {
            _Max = max;
        }

       

        public float Gain { get => _Gain; }

        public BarPlotViewModel(Guid id, string modelName, float min, float max, float gain, bool ismvc)
        {     
            _ID = id;         
            _Name = modelName;
            _Min = min;
            _Max = max;
            _Gain = gain;
            _IsMVC = ismvc;

            // The axis title is fixed at construction, from the MVC flag.
            YaxisTitle = _IsMVC? "EMG RMS (%MVC)": "EMG RMS (mV)";
            _ChannelDict = new Dictionary<Guid, BarPlotChannel>();
            _PeakValue = new ObservableCollection<BarPlotDataPoint>();
            _MeanValue = new ObservableCollection<BarPlotDataPoint>();
            _BarValue = new ObservableCollection<BarPlotDataPoint>();
        }

        /// <summary>
        /// A duplicate key makes Dictionary.Add throw before Refresh runs. Otherwise the whole bar
        /// list is rebuilt in dictionary order.
        /// </summary>
        public void AddSeries(Guid key, BarPlotChannel value )
        {
           _ChannelDict.Add(key, value);
           Refresh();
        }

        private void Refresh()
        {
            _BarValue.Clear();
            foreach (BarPlotChannel ch in _ChannelDict.Values)
            {
                _BarValue.Add(ch.BarYvalue);
               

            }

        }

       

        /// <summary>
        /// Data for a key that was never added is ignored without error.
        /// </summary>
        public void ReadData(Guid key, List<double> data)
        {
            if(_ChannelDict.ContainsKey(key))
            {
                _ChannelDict[key].ReadData(data);
                Update();
            }
        }

        private void Update()
        {
            
            foreach(BarPlotChannel ch in this._ChannelDict.Values)
            {
                // Bars are matched by name, so channels sharing a ChannelName all write into the
                // first bar carrying that name. This copies the channel's BarYvalue height, not
                // its BarData point.
                BarPlotDataPoint original = this._BarValue.Where(t => t.XValue.Equals(ch.BarYvalue.XValue)).FirstOrDefault();
                original.YValue = ch.BarYvalue.YValue;
            }
        }

        public void Reset()
        {
            // This replaces the collection rather than clearing it, so anything holding the
            // previous instance keeps its bars. The channel dictionary is left intact, and the new
            // collection gets a bar for each of its channels, which ReadData goes on to update.
            _BarValue = new ObservableCollection<BarPlotDataPoint>();
            Refresh();
        }



       

    }
}
