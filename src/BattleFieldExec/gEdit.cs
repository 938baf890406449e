using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BattleField
{
    class gEdit : TextBox
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0x303030)), new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height));
            e.Graphics.DrawRectangle(new Pen(Color.White), new Rectangle(0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1));
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
