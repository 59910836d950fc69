/*
 * Plain record of one transform channel's index, rate, label and output flag.
 */
namespace VelleRel.TrignoTransform
{
    public class TransformChannelInfo
    {
        public int Index;
        public double SampleRate;
        public string Label;
        public bool Output = false;
    }
}
