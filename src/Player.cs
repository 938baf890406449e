/*
 * Holds one player's base: its position, size, hit points, cash, kills, live/dead state and type,
 * and paints it with GDI+ brushes and pens. Draw lays out four corner squares, the base plate, a
 * white frame and a hit-point bar, all placed at base_pos minus drawing_offset, so moving the view
 * only needs a new SetDrawingOffset before the next Draw. A player counts as alive only while its
 * state is not Dead and its type is not None, and Kill changes both.
 */
using System.Drawing;

namespace BattleField
{
	public class Player
	{
		public enum PlayerState {Live, Dead};
		
		private string name;
		
		BattleFieldForm.PlayerType type;
		
		private Point base_pos;
		private Size base_size;

		public int GetHitPoints() { return hit_points; }
		public void SetHitPoints(int hp) { hit_points = hp; }
		
		int hit_points;
		/// <summary>
		/// Full-health value: Reset and SetPlayerState(Live) restore it, and Draw divides by it to
		/// size the hit-point bar.
		/// </summary>
		int max_hit_points = 1500;
		
		PlayerState state;
		
		int cash;
		
		SolidBrush base_color;
		
		Point drawing_offset;
		
		Pen black_pen, white_pen;
		
		int kills;
		
		SolidBrush red_brush = new SolidBrush ( Color.Red );
		SolidBrush green_brush = new SolidBrush ( Color.Green );
		SolidBrush yellow_brush = new SolidBrush ( Color.Yellow );
	
	
		/// <summary>
		/// Reset runs before the brushes and pens exist because it only touches cash, kills and hit
		/// points; state starts as Live, the enum's first member.
		/// </summary>
		public Player() 
		{
			Reset();
			base_color = new SolidBrush ( Color.Red );
			black_pen = new Pen ( Color.Black, 2.0f );
			white_pen = new Pen ( Color.White );
		}
		
		public void Kill()
		{
			state = PlayerState.Dead;
			// Hit points of -1 put the bar fraction below 0.25, so Draw takes the red branch.
			hit_points = -1;
			type = BattleFieldForm.PlayerType.None;
		}
		
		public void SetBaseColor ( Color c )
		{
			// The old brush is disposed before it is replaced so its GDI handle is released.
			base_color.Dispose ( );
			base_color = new SolidBrush ( c );
		}
		
		/// <summary>
		/// Each 20x20 corner square is offset by -6 or by size-14, so it sticks 6 pixels past the
		/// plate: for a plate at x=100 with width 40, the left squares span 94..114 and the right
		/// ones 126..146. The plate is filled after the squares, so it covers their inner parts.
		/// </summary>
		public void Draw ( Graphics g )
		{
			// draw 4 feets			
			// upper left
			g.FillRectangle ( base_color , 
					  base_pos.X - drawing_offset.X - 6, 
					  base_pos.Y - drawing_offset.Y - 6, 
					  20, 20 );
					  
			g.DrawRectangle ( black_pen, 
							  base_pos.X - drawing_offset.X - 6, 
							  base_pos.Y - drawing_offset.Y - 6, 
							  20, 20 );
			
			// bottom left
			g.FillRectangle ( base_color , 
					  base_pos.X - drawing_offset.X - 6, 
					  base_pos.Y - drawing_offset.Y +  base_size.Height - 14, 
					  20, 20 );
					  
			g.DrawRectangle ( black_pen, 
							  base_pos.X - drawing_offset.X - 6, 
							  base_pos.Y - drawing_offset.Y +  base_size.Height - 14, 
							  20, 20 );
							  
			// upper right
			g.FillRectangle ( base_color , 
					  base_pos.X - drawing_offset.X + base_size.Width - 14, 
					  base_pos.Y - drawing_offset.Y - 6, 
					  20, 20 );
					  
			g.DrawRectangle ( black_pen, 
							  base_pos.X - drawing_offset.X + base_size.Width - 14, 
							  base_pos.Y - drawing_offset.Y - 6, 
							  20, 20 );
							  
			// bottom right
			g.FillRectangle ( base_color , 
					  base_pos.X - drawing_offset.X + base_size.Width - 14, 
					  base_pos.Y - drawing_offset.Y +  base_size.Height - 14, 
					  20, 20 );
					  
			g.DrawRectangle ( black_pen, 
							  base_pos.X - drawing_offset.X + base_size.Width - 14, 
							  base_pos.Y - drawing_offset.Y + base_size.Height - 14, 
							  20, 20 );
								  
			// base plate
			g.FillRectangle ( base_color , 
					  base_pos.X - drawing_offset.X, 
					  base_pos.Y - drawing_offset.Y, 
					  base_size.Width, base_size.Height );
					  
			g.DrawRectangle ( black_pen, 
							  base_pos.X - drawing_offset.X, 
							  base_pos.Y - drawing_offset.Y, 
							  base_size.Width, base_size.Height );
							  
							  
			
			// The frame starts one base size up and to the left and is three sizes wide and high;
			// a 40x40 base at (100,100) with zero offset gets a frame spanning 60..180 on both
			// axes.
			g.DrawRectangle ( white_pen, 
							  base_pos.X - drawing_offset.X - base_size.Width, 
							  base_pos.Y - drawing_offset.Y - base_size.Height,
							  base_size.Width * 3, base_size.Height * 3 );
							  
							  
		    // hit points bar (upper)
		    
		    double p = (double) hit_points / (double) max_hit_points;
		    
		    // Example: 600 of 1500 hit points gives p = 0.4, a yellow bar 0.4 of the base width.
		    int hp_width = (int) ( p * (double) base_size.Width );
		    
		    // Above half the bar is green, above a quarter it is yellow, and anything else,
		    // including zero and negative hit points, is red.
		    if ( p > 0.5 ) { 
				g.FillRectangle ( green_brush, 
							  new Rectangle
							  ( base_pos.X - drawing_offset.X, 
							    base_pos.Y - drawing_offset.Y - (int) ( base_size.Height / 2.6 ), 
							    hp_width, 
							    base_size.Height / 8 ) );
			}
			else if ( p <= 0.5 && p > 0.25 ) { 
				g.FillRectangle ( yellow_brush, 
							  new Rectangle
							  ( base_pos.X - drawing_offset.X, 
							    base_pos.Y - drawing_offset.Y - (int) ( base_size.Height / 2.6 ), 
							    hp_width, 
							    base_size.Height / 8 ) );
			}
			else      { 
				g.FillRectangle ( red_brush, 
							  new Rectangle
							  ( base_pos.X - drawing_offset.X, 
							    base_pos.Y - drawing_offset.Y - (int) ( base_size.Height / 2.6 ), 
							    hp_width, 
							    base_size.Height / 8 ) );
			}
			
			// The outline always spans the full base width, so the colored fill reads as the share
			// of health left; the bar sits Height/2.6 above the plate and is Height/8 tall.
			g.DrawRectangle ( 	black_pen,
								base_pos.X - drawing_offset.X, 
							    base_pos.Y - drawing_offset.Y - (int) ( base_size.Height / 2.6 ), 
							    base_size.Width, 
							    base_size.Height / 8  );
							  
		}
		
		public void SetDrawingOffset ( int x, int y )
		{
			drawing_offset = new Point ( x, y );
		}
		
		public int GetCash() { return cash; }
		public void SetCash ( int c ) { cash = c; }
		
		/// <summary>
		/// Leaves state and type unchanged, so a killed player stays dead after Reset.
		/// </summary>
		public void Reset()
		{
			cash = 1000;
			kills = 0;
			hit_points = max_hit_points;
		}
		
		public void AddKill() { kills ++; }
		public int GetKills() { return kills; }
		public void SetKills (int k) { kills = k;}
		
		public bool IsPlayerAlive()
		{
			if ( state == PlayerState.Dead ) return false;
			if ( type == BattleFieldForm.PlayerType.None ) return false;
			
			return true;
		}
		
		public void SetPlayerState ( PlayerState s ) 
		{ 
			state = s; 
			// Setting Dead leaves hit points as they are; only Live refills them.
			if ( s == PlayerState.Live ) hit_points = max_hit_points;
		}
		public PlayerState GetPlayerState() { return state; }
		
		public Point GetBasePos() { return base_pos; }
		public void SetBasePos ( Point p )
		{
			base_pos.X = p.X;
			base_pos.Y = p.Y;
		}
		public void SetBaseSize ( Size s )
		{
			base_size.Width = s.Width;
			base_size.Height = s.Height;
		}
		public Size GetBaseSize() { return base_size; }
		
		public void SetName ( string n ){ name = n; }
		public string GetName ( ) { return name; }
		
		/// <summary>
		/// Assigns the same field as SetPlayerType.
		/// </summary>
		public void SetType ( BattleFieldForm.PlayerType t ) { type = t; }
		public BattleFieldForm.PlayerType GetPlayerType() { return type; }
		public void SetPlayerType ( BattleFieldForm.PlayerType pt ){ type = pt; }
	}
}
