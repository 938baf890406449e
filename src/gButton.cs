/*
 * Owner-drawn push button. It paints a dark fill, then the pressed or normal bitmap stretched over
 * the client area, then centred text (grey when disabled) and a white one-pixel border. Mouse down
 * and mouse up flip the pressed flag and repaint. Changes to the text or the enabled state also
 * repaint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BattleField
{
    class gButton : Control
    {
        private Bitmap pressedBitmap;
        private Bitmap normalBitmap;
        private bool pressed;

        public gButton()
        {
            this.ForeColor = Color.White;
            // With standard double clicks off, two quick clicks are handled as two single clicks
            // instead of a click and a double click.
            SetStyle(ControlStyles.StandardDoubleClick, false);
        }

        public void SetBitmaps(Bitmap pressed, Bitmap normal)
        {
            pressedBitmap = pressed;
            normalBitmap = normal;
            // Repaints at once so new bitmaps show without waiting for a press or another state
            // change.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, Color.FromArgb(0x303030))))
                e.Graphics.FillRectangle(brush, r);

            // Either bitmap may be null, which leaves just the fill under the text.
            Bitmap bmp = pressed ? pressedBitmap : normalBitmap;
            if (bmp != null)
                e.Graphics.DrawImage(bmp, r, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel);

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            Color textColor = this.Enabled ? this.ForeColor : Color.Gray;
            using (SolidBrush brush = new SolidBrush(textColor))
                e.Graphics.DrawString(this.Text, this.Font, brush, r, sf);
            sf.Dispose();

            // Subtracting one from width and height keeps the right and bottom border lines inside
            // the client area.
            e.Graphics.DrawRectangle(Pens.White, new Rectangle(0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1));
        }

        /// <summary>
        /// Left empty so no background erase runs before OnPaint, which fills every pixel itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }
    }
}
