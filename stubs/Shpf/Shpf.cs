// Stand-in for the .shpf recording format library. The layout is this stand-in's own, little-endian:
//   "SHPF" (4 bytes), int32 version (1), int32 ChannelNum, int32 SampleNumPerFrame, int32 TotalFrames,
//   then per channel: string Name, string InternalName, string Unit, string StartTime (BinaryWriter
//   length-prefixed UTF-8), double PerChannelSampleRate, double RangeMin, double RangeMax,
//   double InternalGain, int32 ChannelWidth, int32 SystemChannelNumber,
//   then TotalFrames frames of SampleNumPerFrame float32 values (a channel of width w fills w slots).
// ShpfWriter writes it and ShpfFile reads it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Shpf.Exceptions;

namespace Shpf
{
    public class ShpfHeader
    {
        public int ChannelNum { get; set; }
        public int SampleNumPerFrame { get; set; }
        public int TotalFrames { get; set; }
    }

    public class ShpfChannelParameter
    {
        public string Name { get; set; }
        public string InternalName { get; set; }
        public string Unit { get; set; }
        public string StartTime { get; set; }
        public double PerChannelSampleRate { get; set; }
        public double RangeMin { get; set; }
        public double RangeMax { get; set; }
        public double InternalGain { get; set; } = 1;
        public int ChannelWidth { get; set; } = 1;
        public int SystemChannelNumber { get; set; }
    }

    public class ShpfFile
    {
        private const string Magic = "SHPF";
        private BinaryReader _Reader;
        private ShpfHeader _Header;
        private List<ShpfChannelParameter> _Parameters;
        private int _FramesRead;

        public int TotalFrames
        {
            get { return _Header == null ? 0 : _Header.TotalFrames; }
        }

        public void LoadShpfFile(Stream stream)
        {
            _Reader = new BinaryReader(stream, Encoding.UTF8, true);
            try
            {
                if (Encoding.ASCII.GetString(_Reader.ReadBytes(4)) != Magic || _Reader.ReadInt32() != 1)
                {
                    throw new ShpfException("Not a shpf file");
                }
                _Header = new ShpfHeader { ChannelNum = _Reader.ReadInt32(), SampleNumPerFrame = _Reader.ReadInt32(), TotalFrames = _Reader.ReadInt32() };
                if (_Header.ChannelNum < 0 || _Header.SampleNumPerFrame < 0 || _Header.TotalFrames < 0)
                {
                    throw new ShpfException("Shpf header invalid");
                }
                _Parameters = new List<ShpfChannelParameter>();
                for (int i = 0; i < _Header.ChannelNum; i++)
                {
                    _Parameters.Add(new ShpfChannelParameter
                    {
                        Name = _Reader.ReadString(),
                        InternalName = _Reader.ReadString(),
                        Unit = _Reader.ReadString(),
                        StartTime = _Reader.ReadString(),
                        PerChannelSampleRate = _Reader.ReadDouble(),
                        RangeMin = _Reader.ReadDouble(),
                        RangeMax = _Reader.ReadDouble(),
                        InternalGain = _Reader.ReadDouble(),
                        ChannelWidth = _Reader.ReadInt32(),
                        SystemChannelNumber = _Reader.ReadInt32()
                    });
                }
            }
            catch (EndOfStreamException)
            {
                throw new ShpfException("Shpf file truncated");
            }
            _FramesRead = 0;
        }

        public ShpfHeader ReadHeader()
        {
            if (_Header == null)
            {
                throw new ShpfException("No shpf file loaded");
            }
            return _Header;
        }

        public List<ShpfChannelParameter> ReadParameterList()
        {
            ReadHeader();
            return new List<ShpfChannelParameter>(_Parameters);
        }

        /// <summary>Reads the next frame: one value for each sample slot.</summary>
        public float[] ReadDataFrame()
        {
            if (ReadHeader().TotalFrames <= _FramesRead)
            {
                throw new ShpfException("No more frames");
            }
            float[] values = new float[_Header.SampleNumPerFrame];
            try
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = _Reader.ReadSingle();
                }
            }
            catch (EndOfStreamException)
            {
                throw new ShpfException("Shpf file truncated");
            }
            _FramesRead++;
            return values;
        }
    }

    /// <summary>Writes a recording: the channel list first, then one frame at a time.</summary>
    public class ShpfWriter : IDisposable
    {
        private readonly BinaryWriter _Writer;
        private readonly long _FrameCountPosition;
        private readonly int _SampleNumPerFrame;
        private int _Frames;

        public ShpfWriter(Stream stream, IList<ShpfChannelParameter> channels)
        {
            _Writer = new BinaryWriter(stream, Encoding.UTF8, false);
            _SampleNumPerFrame = channels.Sum(c => c.ChannelWidth);
            _Writer.Write(Encoding.ASCII.GetBytes("SHPF"));
            _Writer.Write(1);
            _Writer.Write(channels.Count);
            _Writer.Write(_SampleNumPerFrame);
            _FrameCountPosition = stream.Position;
            _Writer.Write(0);
            foreach (ShpfChannelParameter c in channels)
            {
                _Writer.Write(c.Name ?? string.Empty);
                _Writer.Write(c.InternalName ?? string.Empty);
                _Writer.Write(c.Unit ?? string.Empty);
                _Writer.Write(c.StartTime ?? string.Empty);
                _Writer.Write(c.PerChannelSampleRate);
                _Writer.Write(c.RangeMin);
                _Writer.Write(c.RangeMax);
                _Writer.Write(c.InternalGain);
                _Writer.Write(c.ChannelWidth);
                _Writer.Write(c.SystemChannelNumber);
            }
        }

        public void WriteDataFrame(float[] values)
        {
            if (values.Length != _SampleNumPerFrame)
            {
                throw new ShpfException("Frame has " + values.Length + " values, expected " + _SampleNumPerFrame);
            }
            foreach (float v in values)
            {
                _Writer.Write(v);
            }
            _Frames++;
        }

        /// <summary>Writes the frame count into the header and closes the stream.</summary>
        public void Dispose()
        {
            Stream stream = _Writer.BaseStream;
            if (stream.CanSeek)
            {
                long end = stream.Position;
                stream.Position = _FrameCountPosition;
                _Writer.Write(_Frames);
                stream.Position = end;
            }
            _Writer.Dispose();
        }
    }
}

namespace Shpf.Exceptions
{
    public class ShpfException : Exception
    {
        public ShpfException(string message) : base(message)
        {
        }
    }
}
