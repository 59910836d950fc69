// Stand-in for android.widget TextView and its subclasses (Mono.Android). Setting Text (by code or a
// host typing) raises TextChanged as a TextWatcher would;
// setting Checked to a new value raises CheckedChange; PerformClick on a CompoundButton toggles it.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string _text = "";

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public virtual string Text
        {
            get => _text;
            set
            {
                string old = _text;
                string text = value ?? "";
                _text = text;
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, old.Length, text.Length));
            }
        }

        public string Hint { get; set; }
        /// <summary>
        /// Fixed at black; on Android the default comes from the theme's text appearance.
        /// </summary>
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public float TextSize { get; set; } = 14f;
        public ComplexUnitType TextSizeUnit { get; private set; } = ComplexUnitType.Sp;
        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;
        public Typeface Typeface { get; private set; } = Typeface.Default;
        public bool AllCaps { get; private set; }
        public int MaxLines { get; private set; } = int.MaxValue;
        public int TextAppearance { get; private set; }

        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        public void SetText(char[] text, int start, int len)
        {
            Text = new string(text, start, len);
        }

        public void SetText(int resid, BufferType type)
        {
            Text = Context.GetString(resid);
        }

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSizeUnit = unit;
            TextSize = size;
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = Typeface.Create(tf ?? Typeface.Default, style);
        }

        public void SetAllCaps(bool allCaps)
        {
            AllCaps = allCaps;
        }

        public void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
        }

        public void SetTextAppearance(int resId)
        {
            // Only the id is recorded; Android applies the style's color, size and typeface to the
            // view, which this leaves unchanged.
            TextAppearance = resId;
        }

        public enum BufferType
        {
            /// <summary>
            /// Only Normal exists; Android's BufferType also has Spannable and Editable.
            /// </summary>
            Normal
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            InitEditText();
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitEditText();
        }

        private void InitEditText()
        {
            Focusable = true;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            InitButton();
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitButton();
        }

        // Android buttons come with their theme's background drawable and centred text.
        private void InitButton()
        {
            Background = new ColorDrawable(Color.LightGray);
            Gravity = GravityFlags.Center;
            Clickable = true;
            Focusable = true;
        }
    }

    public abstract class CompoundButton : Button
    {
        private bool _checked;

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

    }
}
