using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace eDrawings
{
    /// <summary>
    /// A number box whose value also changes by dragging the mouse over it: one step per few
    /// pixels, up to increase and down to decrease. A drag that is cut off (the box loses the
    /// mouse) puts back StrOriginalTextValue, the text saved when the drag began.
    /// </summary>
    public class TextBoxWithMouseIncrementing : TextBox
    {
        const double PixelsPerStep = 4.0;

        private Point? mPressedAt;
        private bool mDragging;
        private bool mReleasing;

        public string StrOriginalTextValue { get; set; }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            StrOriginalTextValue = Text;
            mPressedAt = e.GetPosition(this);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            double original;
            if (!mPressedAt.HasValue || e.LeftButton != MouseButtonState.Pressed
                || !double.TryParse(StrOriginalTextValue, NumberStyles.Float, CultureInfo.CurrentCulture, out original))
            {
                return;
            }
            double dy = mPressedAt.Value.Y - e.GetPosition(this).Y;
            if (!mDragging && System.Math.Abs(dy) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            if (!mDragging)
            {
                mDragging = true;
                CaptureMouse();
            }
            Text = (original + (int)(dy / PixelsPerStep)).ToString(CultureInfo.CurrentCulture);
            e.Handled = true;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            if (mDragging)
            {
                mReleasing = true;
                ReleaseMouseCapture();
                mReleasing = false;
                e.Handled = true;
            }
            mDragging = false;
            mPressedAt = null;
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            if (mDragging && !mReleasing)
            {
                Text = StrOriginalTextValue;
                mDragging = false;
                mPressedAt = null;
            }
        }
    }
}
