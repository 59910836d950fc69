/*
 * Event argument types for app-level events. Task start and complete, scan-complete and
 * drawer-close carry no data; the event itself is the signal. The others each hold values fixed at
 * construction: a fragment to hide or show, a pair of fragment tags for a switch, a saved flag,
 * and a list position with an audio state.
 */
using NorroVia.TrignoInterface;
using System;

namespace NorroVia.TrignoEvent
{
    /// <summary>
    /// Has no fields; a handler learns nothing beyond the fact that the event fired.
    /// </summary>
    public class TaskStartEventArgs : EventArgs
    {
        public TaskStartEventArgs()
        {
        }
    }

    public class TaskCompleteEventArgs : EventArgs
    {
        public TaskCompleteEventArgs()
        {
        }
    }

    public class OnHideFragmentEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only through HideMajorFragment; it may be
        /// null if the caller passes null.
        /// </summary>
        private IMajorFragment currentFragment;
        public OnHideFragmentEventArgs(IMajorFragment frag) : base()
        {
            this.currentFragment = frag;
        }

        public IMajorFragment HideMajorFragment
        {
            get { return this.currentFragment; }
        }
    }

    public class OnShowFragmentEventArgs : EventArgs
    {
        private IMajorFragment currentFragment;
        public OnShowFragmentEventArgs(IMajorFragment frag) : base()
        {
            this.currentFragment = frag;
        }

        public IMajorFragment ShowMajorFragment
        {
            get { return this.currentFragment; }
        }
    }
    /// <summary>
    /// Carries both ends of a switch so a handler can act on the fragment being left as well as the
    /// one being shown.
    /// </summary>
    public class OnSwitchFragmentEventArgs : EventArgs
    {
        private string destinationTag;
        private string sourceTag;
        // This stores the tag of the fragment being added to the mainview.

        public OnSwitchFragmentEventArgs(string source,string dest) : base()
        {
            this.sourceTag = source;
            this.destinationTag = dest;
        }
        public string SourceFragmentTag
        {
            get { return this.sourceTag; }

        }
        public string DestinationFragmentTag
        {
            get { return this.destinationTag; }

        }
    }

    public class OnSensorScanCompleteEventArgs : EventArgs
    {
        public OnSensorScanCompleteEventArgs()
        {
        }
    }

    public class OnDrawerCloseEventArgs : EventArgs
    {
        public OnDrawerCloseEventArgs() { }
    }
    public class OnSaveDataChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Exposed read-only through IsDataSaved; false when the caller passes false, with no other
        /// default.
        /// </summary>
        private bool mIsDataSaved;
        public OnSaveDataChangeEventArgs(bool isSave)
        {
            mIsDataSaved = isSave;
        }
        public bool IsDataSaved
        {
            get { return mIsDataSaved; }
        }
    }

    public class OnAudioButtonPressedEventArgs: EventArgs
    {
        /// <summary>
        /// List position of the row whose audio button was pressed, paired with the audio state at
        /// that moment.
        /// </summary>
        public int Position { get; private set; }
        public bool IsAudioOn { get; private set; }
        public OnAudioButtonPressedEventArgs(int position, bool isAudioOn)
        {
            this.Position = position;
            this.IsAudioOn = isAudioOn;
        }
    }
    
}
