using System;

namespace BattleField
{
/// <summary>
/// Precaculated SIN & COS for fast calculation
/// </summary>
	internal class SinCosTable
	{
		static SinCosTable instance;
			
		double[] _sin, _cos;
		
	
		/// <summary>
		/// Constructing registers this as the shared instance. GetInstance returns null before
		/// that, and the last one built wins.
		/// </summary>
		public SinCosTable()
		{
			instance = this;
			_sin = new double [ 360 ];
			_cos = new double [ 360 ];
			
			for ( int i = 0; i < 360; i ++ ){
				double angle = (double) i * System.Math.PI / 180.0;
				_sin [ i ] = System.Math.Sin ( angle );
				_cos [ i ] = System.Math.Cos ( angle );
			}
		}
		
		public static SinCosTable GetInstance() { return instance; }
		
		/// <summary> Precaculated value of Sine ( angle /180 * PI ) </summary>
		public double Sin ( int angle )
		{
			while ( angle < 0 ) angle += 360;
			while ( angle >= 360 ) angle -= 360;
			// The angle is wrapped into 0..359 first, so -90 reads index 270 and 725 reads 5. Only
			// whole degrees are supported.
			return _sin [ angle ];
		}
		
		/// <summary> Precaculated value of Cosine ( angle /180 * PI ) </summary>
		public double Cos ( int angle )
		{
			while ( angle < 0 ) angle += 360;
			while ( angle >= 360 ) angle -= 360;
			return _cos [ angle ];
		}
	}
}
