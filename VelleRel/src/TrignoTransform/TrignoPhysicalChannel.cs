/*
 * Describes one physical channel by index, name and channel type; the constructor sets them, and
 * only this class or subclasses can change them.
 */
using VelleRel.TrignoTrigger;

namespace VelleRel.TrignoTransform
{
    public class TrignoPhysicalChannel
    {
        public TransformChannelTypes ChannelType { get; protected set; }
        public int ChannelIndex { get; protected set; }
        public string ChannelName { get; protected set; }

        public TrignoPhysicalChannel(int index, string name, TransformChannelTypes type)
        {
            ChannelIndex = index;
            ChannelName = name;
            ChannelType = type;
        }
    }
}
