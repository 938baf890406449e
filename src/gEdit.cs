/*
 * Draws the text box as a dark grey fill with a one-pixel white border; the empty
 * OnPaintBackground skips the default background paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BattleField
{
    class gEdit : TextBox
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            // Color.FromArgb(int) leaves alpha at 0, so the outer call makes the colour opaque.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, Color.FromArgb(0x303030))))
                e.Graphics.FillRectangle(brush, new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height));
            e.Graphics.DrawRectangle(Pens.White, new Rectangle(0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1));
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
