/*
 * Extends the Syncfusion date-time range navigator so its two selection tooltips show elapsed time
 * instead of absolute dates. A caller stores a reference DateTime with SetOffsetDateTime. Each
 * tooltip draw parses the navigator's text, subtracts that reference and passes the TimeSpan's
 * string to the base drawing.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Com.Syncfusion.Rangenavigator;

namespace NorroVia.TrignoLayout
{
    public class AvantiDateTimeRangeNavigator : SfDateTimeRangeNavigator
    {
        /// <summary>
        /// This reference instant is subtracted from the tooltip dates. It is DateTime.MinValue
        /// until SetOffsetDateTime is called, so the spans then count from year 1.
        /// </summary>
        private DateTime _OffsetDateTime;

        public AvantiDateTimeRangeNavigator(Context context) : base(context)
        {
        }

        public AvantiDateTimeRangeNavigator(Context context, IAttributeSet attribute) : base(context, attribute)
        {
        }

        public AvantiDateTimeRangeNavigator(Context context, IAttributeSet attribute, int defaultStyle) : base(context,
            attribute, defaultStyle)
        {
        }

        public void SetOffsetDateTime(DateTime dt)
        {
            _OffsetDateTime = dt;
        }
        
        protected override void DrawLeftTooltip(Canvas canvas, string text, float posX, float posY)
        {
            // TimeSpan
            DateTime.TryParse(text, out DateTime lefttvalue);
            // If the text does not parse, lefttvalue is DateTime.MinValue and the span is MinValue
            // minus the offset.
            var leftts = lefttvalue - _OffsetDateTime;
            base.DrawLeftTooltip(canvas, leftts.ToString(), posX, posY);
        }
        
        protected override void DrawRightTooltip(Canvas canvas, string text, float posX, float posY)
        {
            DateTime.TryParse(text, out DateTime rightvalue);
            // Same conversion as the left tooltip, applied to the right edge of the selection.
            var rightts = rightvalue - _OffsetDateTime;
            base.DrawRightTooltip(canvas, rightts.ToString(), posX, posY);
        }
    }
}
