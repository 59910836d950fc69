using System.Threading.Tasks;
using Android.App;
using DelsysAPI.Configurations;
using NorroVia.TrignoInterface;

namespace NorroVia.TrignoActivity
{
    [Activity(Label = "@string/app_name", MainLauncher = true)]
    public class MainActivity : TopActivity
    {
        public IMajorFragment mCurrentMajorFragment;
        private OutputConfig mOutputConfig;

        public override bool IsChangeSettingAllowed { get { return !IsTaskRunning && !IsRecordRunning; } }

        public override void StartTask()
        {
            IsTaskRunning = true;
        }

        public override Task StopTask()
        {
            IsTaskRunning = false;
            return Task.CompletedTask;
        }

        public override void StartRecord()
        {
            IsRecordRunning = true;
        }

        public override void StopRecord()
        {
            IsRecordRunning = false;
        }

        public override OutputConfig GenerateTransforms()
        {
            return mOutputConfig;
        }

        public override void UpdateSensorList()
        {
        }
    }
}
