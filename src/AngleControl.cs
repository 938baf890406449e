/*
 * Draws and edits the cannon elevation. It paints a small rectangle with a red line rising from
 * its lower-left corner at the current angle, and the angle's number centred on top. The owner
 * places it with SetPosition and SetSize and checks mouse points with IsAngleControlArea. It then
 * passes the same points to AdjustAngle, which turns them into an angle clamped to 0 to 90.
 */
using System;
using System.Drawing;

namespace BattleField
{
/// <summary>
/// This is an angle setter for turret
/// </summary>
	internal class AngleControl
	{
		int px, py;
		int width, height;
		int angle; // cannon elevation, 0~90 in degree
		/// <summary>
		/// Multiplies only the width of the cannon line's pen, not the rectangle or the text.
		/// </summary>
		int scale_factor;
		bool visible;
		
		Font font;
		StringFormat sf;
		
		public AngleControl()
		{
			angle = 45;
			visible = true;
			scale_factor = 1;
			
			font = new Font ( "Tahoma", 8.0f, FontStyle.Bold );
			sf = new StringFormat ( );
			sf.Alignment = StringAlignment.Center;
		}
		
		public void SetScaleFactor ( int s ) { scale_factor = s; }
		
		public int GetAngle() { return angle; }
		public void SetAngle ( int a ) { angle = a; }
		public void SetVisible ( bool v ) { visible = v; }
		public void SetPosition ( Point p )
		{
			px = p.X;
			py = p.Y;
		}
		
		public void SetSize ( Size s )
		{
			width = s.Width;
			height = s.Height;
		}
		
		/// <summary> Redraw control </summary>
		public void Draw ( Graphics g )
		{
			if ( visible == false ) return;
			
			g.DrawRectangle ( Pens.LightGray, px, py, width, height );
			
			// cannon line from lower-left corner
			double rad = (double) angle * Math.PI / 180.0;
			// Screen y grows downward, so the end point is measured up from the bottom edge. At 45
			// degrees in a 64x64 box, the line ends 45 pixels right of and 45 pixels above the
			// corner.
			int ex = px + (int) ( Math.Cos ( rad ) * width );
			int ey = py + height - (int) ( Math.Sin ( rad ) * height );
			using ( Pen pen = new Pen ( Color.Red, 2.0f * scale_factor ) )
				g.DrawLine ( pen, px, py + height, ex, ey );
			
			// draw angle value as text
			string str = angle.ToString ( );
			g.DrawString ( str, font, 
				       Brushes.White, 
				       new Rectangle ( px, py, width, height ),
				       sf );
		}
		
		/// <summary> Is mouse point in control's area? </summary>
		public bool IsAngleControlArea ( Point p )
		{
			// Hidden controls take no clicks. The edges are inclusive, so the hit area is one
			// pixel wider and taller than width and height.
			if ( visible == false ) return false;
			if ( p.X >= px && p.X <= px + width &&
			     p.Y >= py && p.Y <= py + height )
			     return true;
			
			return false;
		}
		
		public void AdjustAngle ( Point p )
		{
			// Atan2 of the point's height above the bottom edge over its distance right of the
			// left edge gives the angle seen from the lower-left corner. A point 40 up and 10
			// right gives 75.96 degrees, which the int cast truncates to 75.
			double d = Math.Atan2 ( (double) ( py + height - p.Y ), (double) ( p.X - px ) ) * 180.0 / Math.PI;
			angle = (int) d;
			
			// fix value with boundery
			if ( angle < 0 ) angle = 0;
			if ( angle > 90 ) angle = 90;
		}
	}
}
