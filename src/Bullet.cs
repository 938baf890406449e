using System;

namespace BattleField
{
	/// Represent a bullet made by a tank
	internal class Bullet
	{
		double[] trajectory_x;
		double[] trajectory_y;
		int curr_time; // current bullet time(trajectory index) in sequence
		int state; // bullet is flying(1) / not flying(0)
		
		double px, py; // bullet position
		
		double start_px, start_py; // bullet's firing position
		
		int bullet_angle; // for drawing

		public int GetPX() { return (int) px; }
		public int GetPY() { return (int) py; }
		
		/// set value of x-pos.wise vector at x-th index
		public void SetXAt ( int x, double val ) { trajectory_x [ x ] = val; }
		/// set value of y-pos.wise vector at y-th index
		public void SetYAt ( int y, double val ) { trajectory_y [ y ] = val; }
		
		public double GetXAt ( int x )
		{ 
			// An out-of-range index returns -1, the same marker ResetTrajectory puts in unused
			// slots. A negative index still throws.
			if ( x >= trajectory_x.Length ) return -1;
			return trajectory_x [ x ];
		}
		
		public double GetYAt ( int y )
		{ 
			if ( y >= trajectory_y.Length ) return -1;
			return trajectory_y [ y ]; 
		}
		
		public void ResetTrajectory()
		{
			for ( int i = 0; i < trajectory_y.Length; i ++ ){
				trajectory_y [ i ] = -1;
				trajectory_x [ i ] = -1;
			}
			
			// SetState sets this back to 0, so the first advance after it reads index 1.
			curr_time = -1;
		}
		
		public void SetState ( int s ) 
		{ 
			state = s; 
			curr_time = 0;
		}
		
		public int GetState() { return state; }
	
		public int GetCurrTime() { return curr_time; }
		
		public int GetCurrTrajectoryX() { return (int) trajectory_x [ curr_time ]; }
		
		public int GetCurrTrajectoryY() { return (int) trajectory_y [ curr_time ]; }
		
		public void AdvanceBulletFrame()
		{
			// Not flying (0) leaves the position and curr_time unchanged.
			if ( state == 0 ) return;
			
			// 1. advance trajectory
			curr_time ++;
			
			// 1-1. x-vector
			double d1 = trajectory_x [ curr_time ] * SinCosTable.GetInstance ( ).Cos ( bullet_angle );
			// The horizontal distance from trajectory_x is laid out along bullet_angle from the
			// launch point. trajectory_y is not used here.
			px = start_px + d1;
			
			// 1-2. y-vector
			double d2 = trajectory_x [ curr_time ] * SinCosTable.GetInstance ( ).Sin ( bullet_angle ); 
			py = start_py + d2;
		}
		
		
		public Bullet()
		{
			// Each MakeTrajectory pass writes 4000 samples at scale factor 1 (t from 0 to below
			// 1000 in steps of 0.25), so 4001 slots leave one spare.
			trajectory_x = new double [ 4001 ];
			trajectory_y = new double [ 4001 ];
		}
		
		/// <summary>
		/// trajectory calculation routine (orthogonal projection)
		/// </summary>
		public void MakeTrajectory ( Tank tank, int height0 )
		{
			int angle = tank.GetCannonAngle ( );   // turret angle (0~360 in degree)
			// The scale factor cancels out, so power 90 gives 45 at scale 1 (integer division) and
			// 60 at any other scale.
			int initial_v; // initial velocity of turret
			
			// power
			if ( BattleFieldForm.GetInstance ( ).GetScaleFactor ( ) == 1 )
				initial_v = BattleFieldForm.GetInstance( ).GetScaleFactor ( ) * tank.GetPower ( ) / ( 2 * BattleFieldForm.GetInstance ( ).GetScaleFactor ( ) ); 
			else
				initial_v = (int) (BattleFieldForm.GetInstance ( ).GetScaleFactor ( ) * tank.GetPower ( ) / ( 1.5 * BattleFieldForm.GetInstance ( ).GetScaleFactor ( ) )); 
			
			// angle in radian
			double rad = 0.0;

			// angle given by tank
			rad = (double) angle * Math.PI / 180.0;
			
			// initial
			ResetTrajectory ( );
			
			// 운동방정식
			// x = v*t*cos(a)
			// y = v*t*sin(a) - g*t*t*0.5

			int index = 0; // step-wise
			
			int h = BattleFieldForm.GetInstance ( ).GetScaleFactor ( );
			
			// Integer division; the loop step below also shrinks by h, so the sample count stays
			// near 4000.
			int t1 = 1000 / h; // time

			double t, vx, vy;
			// 운동하는 시간의 타입 (how long?)
			for ( t = 0; t < t1; t = t + 0.25 / h )
			{
				vx = initial_v * t * Math.Cos ( rad );
				// Negated because screen y grows downward, so upward flight gives negative values.
				vy = -(initial_v * t * Math.Sin ( rad ) - t * t * 9.81 * 0.5 );

				SetXAt ( index, vx );
				SetYAt ( index, vy );

				index ++;
			}
			
			// save bullet's initial position
			px = tank.GetCannonX ( );
			py = tank.GetCannonY ( );
			
			// Kept so that every frame is offset from the launch point, not from the previous
			// frame.
			start_px = px;
			start_py = py;
			
			// It's not pixel perfect, but enough performance for pixel image
			int x = tank.GetAimX ( );
			int y = tank.GetAimY ( );

			// The aim point must differ from the cannon position, since d is the divisor below.
			double d = Math.Sqrt ( (double)((x - px)*(x - px) +(y - py )*(y - py) ) );

			// Asin only yields -90..90 degrees, so the aim point's side of the cannon picks the
			// branch. Aiming straight right gives 0-90+90 = 0, straight left gives 0+90+90 = 180,
			// and straight down gives 90-90+90 = 90 (screen y grows downward).
			if ( x < px )
			{
				rad = Math.Asin ( (double) ( py - y ) / d );
				bullet_angle = (int) ( rad * 180 / Math.PI );
				bullet_angle += 90;
			}
			else
			{
				rad = Math.Asin ( (double) ( y - py ) / d );
				bullet_angle = (int) ( rad * 180 / Math.PI ) - 90 ;
			}

			bullet_angle += 90;
			
			while ( bullet_angle < 0 )   bullet_angle += 360;
			while ( bullet_angle >= 360 ) bullet_angle -= 360;
			
		}
	}
}
