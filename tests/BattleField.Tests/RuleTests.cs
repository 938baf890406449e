/*
 * Tests the rules behind the jobs: player count, turn order and pay, purchase and repair limits,
 * one action of each kind per tank per turn, move range, explosion damage falloff, base
 * destruction, refused saves and loads, the demo minute countdown and terrain sizes. Most tests
 * start a game through the Game helper, set cash, hit points or positions directly, and check the
 * status message, private fields or the registry. A few build a Tank or a Terrain on its own after
 * opening a form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BattleField.Tests
{
	/// <summary>
	/// The rules, branches and error paths that the jobs rest on.
	/// </summary>
	public class RuleTests
	{
		/// <summary>
		/// Straight-line distance between two map points, used to check how far a cut move reaches.
		/// </summary>
		static double Distance(int x1, int y1, int x2, int y2)
		{
			return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
		}

		[Fact]
		public void NewGameNeedsTwoPlayers()
		{
			BattleFieldForm f = Game.Open();
			// Emptying slots 1 and 2 leaves a single player, so the start is refused with a
			// message box and the settings remain.
			f.btn1Click(null, EventArgs.Empty);
			f.btn2Click(null, EventArgs.Empty);
			Game.Answer("OK");
			f.startBtnClick(null, EventArgs.Empty);
			Assert.Equal(new[] { "You need to have at least 2 players to start game" }, Game.Seen);
			Assert.Equal("MainMenu", Game.State(f));
		}

		[Fact]
		public void TheFirstTurnGoesToTheFirstPlayerAndACpuPlaysIt()
		{
			BattleFieldForm f = Game.Open();
			// Two clicks empty slot 0, so the first turn goes to the Cpu in slot 1. It has already
			// bought a tank when the start returns, and its turn ends on its own with player 2.
			f.btn0Click(null, EventArgs.Empty);
			f.btn0Click(null, EventArgs.Empty);
			f.startBtnClick(null, EventArgs.Empty);
			Assert.Equal(1, Game.CurrPlayer(f));
			Assert.Contains(Game.Tanks(f), t => t.GetOwner() == 1);
			Game.Frames(f, () => Game.CurrPlayer(f) == 2, 20000);
		}

		[Fact]
		public void BuyingWithoutTheCashAddsNoTank()
		{
			BattleFieldForm f = Game.Started();
			// 450 is below the type 2 price. The Buy button shows the refusal, no tank is added
			// and no cash is taken, and NewTank returns -1.
			f.players[0].SetCash(450);
			Game.Menu(f, "Buy tank").PerformClick();
			BuyTankDlg dlg = Game.OpenForm<BuyTankDlg>();
			try
			{
				Game.Get<ListBox>(dlg, "tankList").SelectedIndex = 2;
				Assert.Equal("Not enough\ncash", Game.Get<gButton>(dlg, "buyBtn").Text);
				dlg.buyBtnClick(null, EventArgs.Empty);
				Assert.Empty(Game.Tanks(f));
				Assert.Equal(450, f.GetPlayerCash());
				Assert.Equal(-1, f.NewTank(2));
			}
			finally { dlg.Close(); }
		}

		[Fact]
		public void MoveIsCutToTheMoveRange()
		{
			Game.Open();
			// A bare Tank is tested after a form is open. SetDestPos keeps a point within range as
			// it is and pulls a farther one back along the same direction.
			Tank t = new Tank();
			t.SetMoveRange(60);
			t.SetPos(300, 300);
			t.SetDestPos(300, 330);
			Assert.Equal(new Point(300, 330), new Point(t.GetDestX(), t.GetDestY()));

			t.SetPos(300, 300);
			// The target is about 316 pixels away, so the destination is cut to about 60 from the
			// start, still down and right. The 57 to 60.5 range allows for whole-pixel rounding.
			t.SetDestPos(600, 400);
			Assert.InRange(Distance(300, 300, t.GetDestX(), t.GetDestY()), 57, 60.5);
			Assert.True(t.GetDestX() > 300 && t.GetDestY() > 300);
		}

		[Fact]
		public void EachTankMovesDigsRepairsAndShootsOnceATurnAndADiggedTankStays()
		{
			BattleFieldForm f = Game.Started();
			f.NewTank(1);
			f.NewTank(1);
			Tank t = Game.Tanks(f)[0], digged = Game.Tanks(f)[1];
			t.SetPos(350, 350);
			digged.SetPos(330, 330);
			f.CenterMapOnPoint(350, 350);
			Point vp = f.GetTerrainVP();

			f.SelectTank(0);
			// The first click moves the tank to 360, 360. The second is refused, and the
			// destination stays at 360.
			Game.Click(f, 360 - vp.X, 360 - vp.Y);
			Game.Click(f, 340 - vp.X, 340 - vp.Y);
			Assert.Equal("You can move tank only once in turn", Game.Message(f));
			Assert.Equal(360, t.GetDestX());
			// Digging after the move is refused with the one-move message.
			f.digClick(null, EventArgs.Empty);
			Assert.Equal("You can do only one move per turn", Game.Message(f));
			Assert.False(t.GetDigged());

			// Repair is allowed once a turn alongside the move: 50 plus a quarter of 200 gives
			// 100, and the second try is refused.
			t.SetHitPoints(50);
			f.repairClick(null, EventArgs.Empty);
			f.repairClick(null, EventArgs.Empty);
			Assert.Equal("This tank was repaired in this turn", Game.Message(f));
			Assert.Equal(100, t.GetHitPoints());

			t.SetAimPoint(400, 350);
			f.shootBtnClick(null, EventArgs.Empty);
			f.fireBtnClick(null, EventArgs.Empty);
			// Cash is read after the first shot, so the refused second shot must leave it
			// unchanged.
			int cash = f.GetPlayerCash();
			f.fireBtnClick(null, EventArgs.Empty);
			Assert.Equal("You can shot only once in turn", Game.Message(f));
			Assert.Equal(cash, f.GetPlayerCash());
			f.closeAimBtnClick(null, EventArgs.Empty);

			// Once the second tank is digged, a click refuses to move it, and its destination
			// stays at its own x of 330.
			f.SelectTank(1);
			f.digClick(null, EventArgs.Empty);
			Game.Click(f, 300 - vp.X, 300 - vp.Y);
			Assert.Equal("You cannot move digged tank!", Game.Message(f));
			Assert.Equal(330, digged.GetDestX());
		}

		[Fact]
		public void RepairIsCappedAndRefusedWhenFullPoorOrUnselected()
		{
			BattleFieldForm f = Game.Started();
			// With no tank selected, the selection check answers before any other check.
			f.repairClick(null, EventArgs.Empty);
			Assert.Equal("Select tank first", Game.Message(f));

			f.NewTank(1);
			Tank t = Game.Tanks(f)[0];
			f.SelectTank(0);
			f.repairClick(null, EventArgs.Empty);
			Assert.Equal("Tank is fully repaired", Game.Message(f));
			Assert.Equal(800, f.GetPlayerCash());

			// At 190 the repair adds only 10, capped at 200, yet it still costs the full 20.
			t.SetHitPoints(190);
			f.repairClick(null, EventArgs.Empty);
			Assert.Equal(200, t.GetHitPoints());
			Assert.Equal(780, f.GetPlayerCash());

			// Clearing the repair mark lets the cash check be reached; 19 is one under the 20
			// price.
			t.SetRepaired(false);
			t.SetHitPoints(100);
			f.players[0].SetCash(19);
			f.repairClick(null, EventArgs.Empty);
			Assert.Equal("Not enough money for repair this tank", Game.Message(f));
			Assert.Equal(100, t.GetHitPoints());
		}

		[Fact]
		public void ExplosionDamageFallsWithDistanceAndKillsAtZero()
		{
			BattleFieldForm f = Game.Started();
			// Tanks sit 0, 20, 24 and 40 pixels from the blast at 350, 350. Damage shrinks with
			// distance, and the tank at the centre, starting at 50, reads -1 and counts as a kill
			// for player 0.
			int[] distances = { 0, 20, 24, 40 };
			for (int i = 0; i < distances.Length; i++)
			{
				f.NewTank(0);
				Game.Tanks(f)[i].SetPos(350 + distances[i], 350);
			}
			Game.Tanks(f)[0].SetHitPoints(50);
			Game.Tanks(f)[3].SetAimPoint(500, 500);
			WeaponsControl weapons = Game.Get<WeaponsControl>(f, "weaponControl");
			weapons.nextClicked(null, EventArgs.Empty);
			Game.Explode(f, 350, 350);

			Assert.Equal(-1, Game.Tanks(f)[0].GetHitPoints());
			Assert.Equal(1, f.players[0].GetKills());
			Assert.Equal(65, Game.Tanks(f)[1].GetHitPoints());
			Assert.Equal(78, Game.Tanks(f)[2].GetHitPoints());
			Assert.Equal(90, Game.Tanks(f)[3].GetHitPoints());
			Assert.Equal(500, Game.Tanks(f)[3].GetAimX());

			// the napalm's second and third blasts land around the first, not on it
			f.players[0].SetCash(500);
			// Cash is reset so a type 2 tank can be bought far from the first blast. After one
			// more weapon step, two explosions at its position must leave it alive.
			f.NewTank(2);
			Game.Tanks(f)[4].SetPos(700, 700);
			weapons.nextClicked(null, EventArgs.Empty);
			Game.Explode(f, 700, 700);
			Game.Explode(f, 700, 700);
			Assert.True(Game.Tanks(f)[4].GetHitPoints() > 0);
		}

		[Fact]
		public void DestroyedBaseKillsItsPlayerAndTheirTanks()
		{
			BattleFieldForm f = Game.Started();
			// Passing the turn to player 1, a Cpu, gives it tanks. They are moved 200 pixels from
			// its base so that the blast is far from them.
			f.EndTurn();
			Assert.Equal(1, Game.CurrPlayer(f));
			Assert.Contains(Game.Tanks(f), t => t.GetOwner() == 1);
			Point b = f.players[1].GetBasePos();
			Size s = f.players[1].GetBaseSize();
			System.Collections.Generic.List<Tank> theirs = Game.Tanks(f).FindAll(t => t.GetOwner() == 1);
			foreach (Tank t in theirs) t.SetPos(b.X + 200, b.Y + 200);
			f.players[1].SetHitPoints(10);
			Game.Explode(f, b.X + s.Width / 2, b.Y + s.Height / 2);

			Assert.False(f.players[1].IsPlayerAlive());
			Assert.All(theirs, t => Assert.Equal(-1, t.GetHitPoints()));
			// With player 1 dead during its own turn, the turn moves on to player 2.
			Assert.Equal(2, Game.CurrPlayer(f));
		}

		[Fact]
		public void EndTurnPaysTheDigBonus()
		{
			BattleFieldForm f = Game.Started();
			f.players[0].SetCash(3000);
			// Twenty type 0 tanks take 3000 down to 1000, so each costs 100. The dig bonus is
			// parsed from the end of the message and must be a positive multiple of 10.
			for (int i = 0; i < 20; i++)
			{
				f.NewTank(0);
				f.SelectTank(i);
				f.digClick(null, EventArgs.Empty);
			}
			f.endTurnClick(null, EventArgs.Empty);
			string said = "Player 1: Cash + $400, + for digged tanks: $";
			Assert.StartsWith(said, Game.Message(f));
			int bonus = int.Parse(Game.Message(f).Substring(said.Length));
			Assert.True(bonus > 0 && bonus % 10 == 0);
			Assert.Equal(1000 + 400 + bonus, f.players[0].GetCash());
		}

		[Fact]
		public void EndTurnPaysACpuMoreAndPassesOverDeadAndEmptySlots()
		{
			BattleFieldForm f = Game.Open();
			f.btn0Click(null, EventArgs.Empty);
			f.btn1Click(null, EventArgs.Empty);
			f.btn3Click(null, EventArgs.Empty);
			f.startBtnClick(null, EventArgs.Empty);
			// Slot 0 is now a Cpu, slot 1 empty and slot 3 a Human. With player 2 killed, the turn
			// goes from 0 past 1 and 2 to 3. A Cpu is paid 600 at the end of its turn, where a
			// human gets 400.
			f.players[2].Kill();
			int cash = f.players[0].GetCash();

			f.EndTurn();
			Assert.Equal(cash + 600, f.players[0].GetCash());
			Assert.Equal(3, Game.CurrPlayer(f));
			f.endTurnClick(null, EventArgs.Empty);
			Assert.Equal(1400, f.players[3].GetCash());
			Assert.Equal(0, Game.CurrPlayer(f));
		}

		[Fact]
		public void SaveAndLoadSayWhyTheyCannot()
		{
			BattleFieldForm f = Game.Started();
			// Without the map file, the load is refused.
			File.Delete(f.GetDataFolder() + "save_map.sv");
			Game.Answer("OK");
			f.LoadGame();
			Assert.Equal(new[] { "There is no saved game" }, Game.Seen);

			f.EndTurn();
			// On player 1's turn, saving is refused and no map file is written.
			Game.Answer("OK");
			f.SaveGame();
			Assert.Equal(new[] { "You cannot save game when it is not your turn" }, Game.Seen);
			Assert.False(File.Exists(f.GetDataFolder() + "save_map.sv"));
		}

		[Fact]
		public void DemoMinutesAreReadCountedDownAndSpent()
		{
			object kept = Game.Registry("minutesLeft");
			try
			{
				// CheckExpirationTime reads the stored minutes on every call. One tick writes 7
				// less 1 back, and -1 is returned as it is.
				ExpirationManager em = Game.Open().GetExpirationManager();
				Game.SetRegistry("minutesLeft", 7);
				Assert.Equal(7, em.CheckExpirationTime());
				em.expTimer_Tick(Game.Get<Timer>(em, "expTimer"), EventArgs.Empty);
				Assert.Equal(6, Game.Registry("minutesLeft"));
				Assert.Equal(6, em.CheckExpirationTime());

				Game.SetRegistry("minutesLeft", -1);
				Assert.Equal(-1, em.CheckExpirationTime());

				// With 0 minutes stored, opening shows the about screen and then the main form
				// closes itself.
				Game.SetRegistry("minutesLeft", 0);
				BattleFieldForm f = Game.Open();
				Assert.Equal(new[] { "AboutForm" }, Game.Seen);
				Assert.True(f.IsDisposed);
			}
			finally { Game.SetRegistry("minutesLeft", kept); }
		}

		[Fact]
		public void TerrainSizeFollowsTheMapSizeAndExplosionsLowerIt()
		{
			Game.Open();
			Terrain terrain = new Terrain();
			terrain.SetScaleFactor(1);
			// At scale 1, size 0 gives a 600-pixel map and size 2 a 900-pixel one.
			terrain.SetSize(0);
			terrain.Generate();
			Assert.Equal(600, terrain.GetWidth());
			terrain.SetSize(2);
			terrain.Generate();
			Assert.Equal(900, terrain.GetHeight());

			int before = 0, after = 0;
			// Sums a 5x5 patch of terrain values around 450, 450 before and after MakeHole there
			// with 40; the sum must drop.
			for (int x = 448; x <= 452; x++) for (int y = 448; y <= 452; y++) before += terrain.GetValue(x, y);
			terrain.MakeHole(450, 450, 40);
			for (int x = 448; x <= 452; x++) for (int y = 448; y <= 452; y++) after += terrain.GetValue(x, y);
			Assert.True(after < before, before + " -> " + after);
		}
	}
}
