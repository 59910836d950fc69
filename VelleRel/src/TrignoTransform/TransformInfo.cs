/*
 * Describes a transform class by its name and Type, with name-to-type maps and lists of input and
 * output channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelleRel.TrignoTransform
{
    public class TransformInfo
    {
        public string ClassName;
        public Type ClassType;
        public override string ToString()
        {
            // Keeps only the text after the last dot, so "A.B.Filter" gives "Filter".
            return ClassName.Split('.').Last();
        }

        public Dictionary<string, Type> ConstructorValues = new Dictionary<string, Type>();
        public Dictionary<string, Type> Fields = new Dictionary<string, Type>();

        public List<TransformChannelInfo> InputChannels = new List<TransformChannelInfo>();
        public List<TransformChannelInfo> OutputChannels = new List<TransformChannelInfo>();
    }
}
