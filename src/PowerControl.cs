using System.Drawing;

namespace BattleField
{
/// <summary>
/// This is a power setter for turret
/// </summary>
	internal class PowerControl
	{
		int px, py;
		int width, height;
		int power; // power value
		int max_power;
		/// <summary>
		/// Stays 0 until SetMaxLimit is called, and then GetTankPower and the label show 0.
		/// </summary>
		int max_limit; // maximum force of turret
		bool visible;
		
		Font font;
		StringFormat sf;
		
		public PowerControl()
		{
			power = 45;
			visible = true;
			
			max_power = 100; // 100%
			
			font = new Font ( "Tahoma", 8.0f, FontStyle.Bold );
			sf = new StringFormat ( );
			sf.Alignment = StringAlignment.Center;
		}
		
		public void SetMaxPower(int p){ max_power = p; }
		public void SetMaxLimit(int l) { max_limit = l; }
		
		// returns "power level"
		public int GetPower() { return power; }
		
		// returns actual turret power 
		public int GetTankPower()
		{
			// For example, power 45 of max_power 100 with max_limit 800 gives 360.
			return (int) ( ((double) power / (double) max_power) * max_limit );
		}

		public void SetPower ( int p ) { power = p; }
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
			
			int p = (int) ( ( (double) power / (double) max_power ) * width );
			
			// fix value with boundery
			if ( p > width ) p = width;
			// The fill is inset by 1 px so it stays inside the gray outline.
			Rectangle r = new Rectangle ( px + 1, py + 1, p, height - 1 );
			
			// fill control
			g.FillRectangle ( Brushes.Red, r );
			
			// power as actual value
			int power_val = (int) ( ( (double) power / (double) max_power ) * max_limit );
			
			// draw power value as text
			string str = power_val.ToString ( );
			g.DrawString ( str, font, 
				       Brushes.White, 
				       new Rectangle ( px, py, width, height ),
				       sf );
		}
		
		/// <summary> Is mouse point in control's area? </summary>
		public bool IsPowerControlArea ( Point p )
		{
			if ( visible == false ) return false;
			// Edges count as inside.
			if ( p.X >= px && p.X <= px + width &&
			     p.Y >= py && p.Y <= py + height )
			     return true;
			
			return false;
		}
		
		public void AdjustPower ( Point p )
		{
			// Maps the click to a 0–100 scale across the width. A click 30 px into a 120-px
			// control gives 25.
			double d = (double) ( p.X - px ) / (double) width * 100;
			power = (int) d;
		}
	}
}
