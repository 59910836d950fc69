// Stand-in for android.view.inputmethod (Mono.Android): the app imports the namespace but calls nothing in it.
namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
    }
}
