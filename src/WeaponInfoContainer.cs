/*
 * Holds a fixed table of five weapons as parallel arrays indexed by weapon number: name, blast
 * radius, damage and price. The constructor fills every array and registers itself as the static
 * instance, so GetInstance returns null until one has been built. The getters index the arrays
 * directly, so any index outside 0..4 throws.
 */
using System.Windows.Forms;

namespace BattleField
{
/// <summary>
/// To avoid duplication of magic numbers, every weapon info is stored here
/// </summary>
	internal class WeaponInfoContainer
	{
		int max_weapon;
		
		string[] name;
		
		int[] radius;
		int[] damage;
		int[] price;
		
		
		static WeaponInfoContainer instance;
		
		public static WeaponInfoContainer GetInstance ( ){ return instance; }
		
		public WeaponInfoContainer()
		{
			instance = this;
			
			// Sizes every array; adding a weapon means raising this and setting each array at the
			// new index.
			max_weapon = 5;
			
			name = new string [ max_weapon ];
			
			name [ 0 ] = "Bullet";
			name [ 1 ] = "Maverick";
			name [ 2 ] = "Napalm";
			name [ 3 ] = "Nuke";
			name [ 4 ] = "X-15";
			
			radius = new int [ max_weapon ];
			
			
			radius [ 0 ] = 20;
			radius [ 1 ] = 60;
			radius [ 2 ] = 45;
			radius [ 3 ] = 130;
			radius [ 4 ] = 70;
			
			damage = new int [ max_weapon ];
			
			damage [ 0 ] = 15;
			damage [ 1 ] = 50;
			damage [ 2 ] = 90;
			damage [ 3 ] = 210;
			damage [ 4 ] = 140;
			
			price = new int [ max_weapon ];
			
			price [ 0 ] = 1;
			price [ 1 ] = 5;
			price [ 2 ] = 8;
			price [ 3 ] = 30;
			price [ 4 ] = 20;
		}
		
		public int GetCount () { return max_weapon; }
		public string GetName ( int i ) { return name [ i ]; }
		public int GetRadius ( int i ){ return radius [ i ]; }
		public int GetPrice ( int i ){ return price [ i ]; }
		public int GetDamage ( int i ) { return damage [ i ]; }
	}
}
