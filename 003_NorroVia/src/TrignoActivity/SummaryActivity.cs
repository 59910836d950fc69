using Android.App;
using Android.Support.V7.App;

namespace NorroVia.TrignoActivity
{
    [Activity(Label = "SummaryActivity")]
    public class SummaryActivity : AppCompatActivity
    {
    }
}
