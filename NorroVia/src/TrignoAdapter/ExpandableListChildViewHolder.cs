/*
 * Holds the widgets of one expandable-list child row: two header and detail text pairs plus info
 * and identify buttons. It derives from Java.Lang.Object, which lets it be set as an Android
 * view's tag.
 */
using Android.Views;
using Android.Widget;
using System;

namespace NorroVia.TrignoAdapter
{
    public class ExpandableListChildViewHolder: Java.Lang.Object
    {
        public TextView SensorHeader1TextView { get; set; }
        public TextView SensorDetail1TextView { get; set; }
        public TextView SensorHeader2TextView { get; set; }
        public TextView SensorDetail2TextView { get; set; }
        public ImageButton InfoButton { get; set; }
        public ImageButton IdentifyButton { get; set; }
    }
}
