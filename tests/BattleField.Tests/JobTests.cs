/*
 * Tests each player-facing job through the real main window. The jobs covered are the start-up
 * about screen, slot and map setup, starting a game, buying, moving, digging, repairing and firing
 * tanks, ending turns, game over, saving and loading, menus and sound. Each test opens a fresh
 * form through the Game helper, then calls the same handlers that the controls and timers call.
 * Private state is read by reflection. Modal windows are answered by Game.Answer before the call
 * that opens them, and Game.Seen afterwards lists what each one showed. Tests that change the demo
 * minutes in the registry put the old value back in finally; a kept null deletes the value again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BattleField.Tests
{
	/// <summary>
	/// One test for each job of the game, through the main window as Main opens it.
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void StartShowsAboutWithTheMinutesLeftThenSettings()
		{
			// Keeps the stored minutes so finally can restore them after the test sets its own
			// value.
			object kept = Game.Registry("minutesLeft");
			Game.SetRegistry("minutesLeft", 5);
			try
			{
				// With 5 minutes left the demo runs normally: start-up shows only the about
				// screen, then the settings, with the medium map as default.
				BattleFieldForm f = Game.Open();
				Assert.Equal(new[] { "AboutForm" }, Game.Seen);
				Assert.Equal(5, f.GetExpirationManager().GetMinutesLeft());
				Assert.False(f.IsDisposed);
				Assert.Equal("MainMenu", Game.State(f));
				foreach (gButton slot in Game.Get<gButton[]>(f, "playerTypeBtn")) Assert.True(slot.Visible);
				Assert.Equal("Map: Medium", Game.Get<gButton>(f, "mapSizeBtn").Text);
				Assert.True(Game.Get<gButton>(f, "startBtn").Visible);
			}
			finally { Game.SetRegistry("minutesLeft", kept); }
		}

		[Fact]
		public void SpentDemoMinutesEndTheProgramInTheMiddleOfAGame()
		{
			object kept = Game.Registry("minutesLeft");
			Game.SetRegistry("minutesLeft", 1);
			try
			{
				BattleFieldForm f = Game.Open();
				f.startBtnClick(null, EventArgs.Empty);
				ExpirationManager em = f.GetExpirationManager();
				Timer minute = Game.Get<Timer>(em, "expTimer");
				// The first tick spends the last minute and writes 0 to the registry, yet the
				// program stays open.
				em.expTimer_Tick(minute, EventArgs.Empty);
				Assert.Equal(0, Game.Registry("minutesLeft"));
				Assert.False(f.IsDisposed);

				// The second tick finds no minutes left. It shows the about screen again, closed
				// through its menu, then asks whether to save; after the answer No, the main form
				// is disposed.
				Game.Answer(null, "No");
				em.expTimer_Tick(minute, EventArgs.Empty);
				Assert.Equal(new[] { "AboutForm", "Do you want save current game?" }, Game.Seen);
				Assert.True(f.IsDisposed);
			}
			finally { Game.SetRegistry("minutesLeft", kept); }
		}

		[Fact]
		public void PlayerSlotsAndMapSizeCycleAndNamesAreTaken()
		{
			BattleFieldForm f = Game.Open();
			gButton slot = Game.Get<gButton[]>(f, "playerTypeBtn")[0];
			// A slot cycles Human, Cpu, None and back to Human, and its button's bitmap changes
			// with the type. Three clicks return slot 0 to where it began.
			f.btn0Click(null, EventArgs.Empty);
			Assert.Equal(BattleFieldForm.PlayerType.Cpu, f.menuPlayerTypes[0]);
			Assert.Same(Game.Get<Bitmap>(f, "gCpuBmp"), Game.Get<Bitmap>(slot, "normalBitmap"));
			f.btn0Click(null, EventArgs.Empty);
			Assert.Equal(BattleFieldForm.PlayerType.None, f.menuPlayerTypes[0]);
			f.btn0Click(null, EventArgs.Empty);
			Assert.Equal(BattleFieldForm.PlayerType.Human, f.menuPlayerTypes[0]);

			gButton map = Game.Get<gButton>(f, "mapSizeBtn");
			// The map size cycles Medium, Big, Small and back to Medium.
			f.mapSizeBtnClick(null, EventArgs.Empty);
			Assert.Equal("Map: Big", map.Text);
			f.mapSizeBtnClick(null, EventArgs.Empty);
			Assert.Equal("Map: Small", map.Text);
			f.mapSizeBtnClick(null, EventArgs.Empty);
			Assert.Equal("Map: Medium", map.Text);

			// Names typed into the edits are read when the game starts.
			Game.Get<gEdit[]>(f, "playerNamesEdit")[1].Text = "Ann";
			f.startBtnClick(null, EventArgs.Empty);
			Assert.Equal("Ann", f.players[1].GetName());
		}

		[Fact]
		public void StartGeneratesTheMapAndPlacesTheBasesApart()
		{
			// With the default slots, three players are alive and slot 3 is not in the game.
			BattleFieldForm f = Game.Started();
			Assert.Equal("Game", Game.State(f));
			Terrain terrain = Game.Get<Terrain>(f, "terrain");
			// The medium map is 700 pixels wide before scaling.
			Assert.Equal(700 * f.GetScaleFactor(), terrain.GetWidth());
			for (int i = 0; i < 3; i++)
			{
				Assert.True(f.players[i].IsPlayerAlive());
				for (int j = i + 1; j < 3; j++)
				{
					Point a = f.players[i].GetBasePos(), b = f.players[j].GetBasePos();
					// Every pair of the three bases must be at least a third of the map width
					// apart.
					Assert.True(Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y)) >= terrain.GetWidth() / 3);
				}
			}
			Assert.False(f.players[3].IsPlayerAlive());
			Assert.Equal(0, Game.CurrPlayer(f));
			Assert.True(Game.Get<gButton>(f, "endTurnBtn").Visible);
			// The End turn button must fit inside the client area, not sit below its bottom.
			Assert.True(Game.Get<gButton>(f, "endTurnBtn").Bottom <= f.ClientSize.Height);
		}

		[Fact]
		public void BuyTankDialogPlacesATankNearTheBaseForItsPrice()
		{
			BattleFieldForm f = Game.Started();
			Game.Menu(f, "Buy tank").PerformClick();
			BuyTankDlg dlg = Game.OpenForm<BuyTankDlg>();
			try
			{
				ListBox list = Game.Get<ListBox>(dlg, "tankList");
				// The dialog lists four tank types. Type 1 costs 200, taking the 1000 starting
				// cash down to 800, and starts with 200 hit points.
				Assert.Equal(4, list.Items.Count);
				list.SelectedIndex = 1;
				dlg.buyBtnClick(null, EventArgs.Empty);

				Assert.Equal(800, f.GetPlayerCash());
				Tank t = Assert.Single(Game.Tanks(f));
				Assert.Equal(1, t.GetTankType());
				Assert.Equal(200, t.GetHitPoints());
				Assert.Equal(0, t.GetOwner());
				Point b = f.players[0].GetBasePos();
				// A new tank lands within one and a half base widths of its base's position on
				// each axis.
				int reach = f.players[0].GetBaseSize().Width * 3 / 2;
				Assert.InRange(t.GetPX(), b.X - reach, b.X + reach);
				Assert.InRange(t.GetPY(), b.Y - reach, b.Y + reach);
			}
			finally { dlg.Close(); }
		}

		[Fact]
		public void ClickingOwnTankSelectsItAndClickingTheMapDrivesIt()
		{
			BattleFieldForm f = Game.Started();
			f.NewTank(1);
			Tank t = Game.Tanks(f)[0];
			t.SetPos(350, 350);
			// After centring on the tank, a screen point is the map point minus the view origin;
			// every click below is converted this way.
			f.CenterMapOnPoint(350, 350);
			Point vp = f.GetTerrainVP();

			// The first click selects the tank and the second sets its destination. Frames then
			// run until it stops exactly on the clicked point.
			Game.Click(f, 350 - vp.X, 350 - vp.Y);
			Assert.Equal(0, t.IsSelected());
			Game.Click(f, 380 - vp.X, 370 - vp.Y);
			Game.Frames(f, () => !t.IsMoving(), 1000);
			Assert.Equal(380, t.GetPX());
			Assert.Equal(370, t.GetPY());
		}

		[Fact]
		public void DigTogglesTheTankInAndOut()
		{
			BattleFieldForm f = Game.Open();
			// Two clicks turn slot 1 from its default Cpu into a Human, and one click empties slot
			// 2. That leaves two humans, so two End turn clicks bring the turn back to player 0.
			f.btn1Click(null, EventArgs.Empty);
			f.btn1Click(null, EventArgs.Empty);
			f.btn2Click(null, EventArgs.Empty);
			f.startBtnClick(null, EventArgs.Empty);
			f.NewTank(0);
			Tank t = Game.Tanks(f)[0];
			f.SelectTank(0);
			f.digClick(null, EventArgs.Empty);
			Assert.True(t.GetDigged());
			Assert.Equal("Tank digged", Game.Message(f));

			// Undigging needs a later turn of the same player, since the dig used this tank's move
			// for the current turn.
			f.endTurnClick(null, EventArgs.Empty);
			f.endTurnClick(null, EventArgs.Empty);
			f.SelectTank(0);
			f.digClick(null, EventArgs.Empty);
			Assert.False(t.GetDigged());
			Assert.Equal("Tank undigged", Game.Message(f));
		}

		[Fact]
		public void RepairCostsATenthOfThePriceAndRestoresAQuarter()
		{
			BattleFieldForm f = Game.Started();
			f.NewTank(1);
			Tank t = Game.Tanks(f)[0];
			f.SelectTank(0);
			// At 100 of 200 hit points, a repair costs 20, a tenth of the 200 price, and adds 50,
			// a quarter of full health.
			t.SetHitPoints(100);
			f.repairClick(null, EventArgs.Empty);
			Assert.Equal(780, f.GetPlayerCash());
			Assert.Equal(150, t.GetHitPoints());
			Assert.Equal("Tank repaired", Game.Message(f));
		}

		[Fact]
		public void ShotAimsFiresAndTheShellDigsACraterForTheWeaponsPrice()
		{
			BattleFieldForm f = Game.Started();
			f.NewTank(2);
			Tank t = Game.Tanks(f)[0];
			t.SetPos(350, 350);
			f.SelectTank(0);
			f.CenterMapOnPoint(350, 350);
			// Shoot mode takes the next map click as the aim point.
			f.shootBtnClick(null, EventArgs.Empty);
			Point vp = f.GetTerrainVP();
			Game.Click(f, 410 - vp.X, 350 - vp.Y);
			Assert.Equal(410, t.GetAimX());
			Assert.True(Game.Get<gButton>(f, "closeAimBtn").Bottom <= f.ClientSize.Height);

			f.Refresh();
			AngleControl angle = Game.Get<AngleControl>(f, "angleControl");
			// The angle control's bottom is worked out from the Fire button's top. A move to x 10,
			// 40 pixels above that bottom, sets the angle to 75.
			int bottom = Game.Get<gButton>(f, "fireBtn").Top - 4 - 64 + 63;
			Game.Mouse(f, "BattleFieldForm_MouseMove", 10, bottom - 40, MouseButtons.Left);
			Assert.Equal(75, angle.GetAngle());
			// Steps the weapon choice once. The tank and the shot together take 505 of the
			// starting 1000.
			Game.Get<WeaponsControl>(f, "weaponControl").nextClicked(null, EventArgs.Empty);

			Terrain terrain = Game.Get<Terrain>(f, "terrain");
			Bitmap before = (Bitmap)terrain.GetTerrainBitmap().Clone();
			f.fireBtnClick(null, EventArgs.Empty);
			Assert.Equal(75, t.GetCannonAngle());
			Assert.Equal(495, f.GetPlayerCash());
			Bullet bullet = Game.Get<Bullet>(f, "bullet");
			// Frames run until the shell's state is back to 0 after landing. At least one pixel
			// within 5 of the impact must then differ from the copy taken before firing.
			Game.Frames(f, () => bullet.GetState() == 0, 2000);

			int changed = 0;
			for (int x = bullet.GetPX() - 5; x <= bullet.GetPX() + 5; x++)
				for (int y = bullet.GetPY() - 5; y <= bullet.GetPY() + 5; y++)
					if (terrain.GetTerrainBitmap().GetPixel(x, y) != before.GetPixel(x, y)) changed++;
			Assert.True(changed > 0);

			// A Fire press during player 1's turn leaves that turn in place.
			f.EndTurn();
			f.fireBtnClick(null, EventArgs.Empty);
			Assert.Equal(1, Game.CurrPlayer(f));
		}

		[Fact]
		public void EndTurnPaysAndTheCpuPlaysItsTurnBackToTheHuman()
		{
			BattleFieldForm f = Game.Started();
			gButton endTurn = Game.Get<gButton>(f, "endTurnBtn");
			f.endTurnClick(null, EventArgs.Empty);
			// Ending the turn pays 400, so the 1000 start becomes 1400. Control passes to the Cpu
			// in slot 1, and End turn stays disabled until the turn comes back.
			Assert.Equal(1400, f.players[0].GetCash());
			Assert.Equal(1, Game.CurrPlayer(f));
			Assert.False(endTurn.Enabled);

			// Up to 20000 frames give both Cpu players time to buy tanks and pass the turn back to
			// player 0.
			Game.Frames(f, () => Game.CurrPlayer(f) == 0, 20000);
			Assert.Contains(Game.Tanks(f), t => t.GetOwner() == 1);
			Assert.Contains(Game.Tanks(f), t => t.GetOwner() == 2);
			Assert.True(endTurn.Enabled);
		}

		[Fact]
		public void LastBaseStandingEndsInTheGameOverDialogAndBackToSettings()
		{
			BattleFieldForm f = Game.Started();
			// Each opponent's base is left with 1 hit point and shelled at its centre, so player 0
			// is the last one standing.
			for (int p = 1; p < 3; p++)
			{
				Point b = f.players[p].GetBasePos();
				Size s = f.players[p].GetBaseSize();
				f.players[p].SetHitPoints(1);
				Game.Explode(f, b.X + s.Width / 2, b.Y + s.Height / 2);
			}
			// The next frame notices the end of the game. It shows the game-over dialog, which
			// Answer closes through its menu, and returns to the settings, from which a new game
			// can start at once.
			Game.Answer(null);
			f.frameTimerTick(Game.Get<Timer>(f, "frameTimer"), EventArgs.Empty);
			Assert.Equal(new[] { "EndGameDlg" }, Game.Seen);
			Assert.True(f.players[0].IsPlayerAlive());
			Assert.Equal("MainMenu", Game.State(f));
			Assert.True(Game.Get<gButton>(f, "startBtn").Visible);

			f.startBtnClick(null, EventArgs.Empty);
			Assert.Equal("Game", Game.State(f));
		}

		[Fact]
		public void SavedGameLoadsBackMapPlayersTanksAndTurn()
		{
			BattleFieldForm f = Game.Started();
			f.NewTank(1);
			Tank t = Game.Tanks(f)[0];
			// The tank is moved before saving so that its loaded position shows it came from the
			// file.
			t.SetPos(123, 234);
			int width = Game.Get<Terrain>(f, "terrain").GetWidth();
			Game.Menu(f, "Save game").PerformClick();
			Assert.True(File.Exists(f.GetDataFolder() + "save.sv"));
			Assert.True(File.Exists(f.GetDataFolder() + "save_map.sv"));

			// A second tank and a passed turn are changes that the load has to undo.
			f.NewTank(0);
			f.endTurnClick(null, EventArgs.Empty);
			Game.Menu(f, "Load game").PerformClick();

			Assert.Equal(0, Game.CurrPlayer(f));
			// Cash 800 and a single tank with 200 hit points are the state at save time.
			Assert.Equal(800, f.GetPlayerCash());
			Tank loaded = Assert.Single(Game.Tanks(f));
			Assert.Equal(123, loaded.GetPX());
			Assert.Equal(234, loaded.GetPY());
			Assert.Equal(200, loaded.GetHitPoints());
			Assert.Equal(width, Game.Get<Terrain>(f, "terrain").GetWidth());
			Assert.Equal(BattleFieldForm.PlayerType.Cpu, f.players[2].GetPlayerType());

			// Loading while tank 1 is selected, then clicking the map, must still leave only the
			// single loaded tank.
			f.NewTank(0);
			f.SelectTank(1);
			Game.Menu(f, "Load game").PerformClick();
			Game.Click(f, 100, 100);
			Assert.Single(Game.Tanks(f));
		}

		[Fact]
		public void ExitToMenuAsksToSaveAndExitAsksToConfirmThenToSave()
		{
			BattleFieldForm f = Game.Started();
			// Exit to menu asks once whether to save; the answer No returns to the settings.
			Game.Answer("No");
			Game.Menu(f, "Exit to menu").PerformClick();
			Assert.Equal(new[] { "Save current game?" }, Game.Seen);
			Assert.Equal("MainMenu", Game.State(f));
			Assert.True(Game.Get<gButton>(f, "startBtn").Visible);

			f.startBtnClick(null, EventArgs.Empty);
			// The old save is deleted so the file found afterwards was written by the Yes to
			// saving.
			File.Delete(f.GetDataFolder() + "save.sv");
			Game.Answer("Yes", "Yes");
			Game.Menu(f, "Exit").PerformClick();
			Assert.Equal(new[] { "Do you want exit game?", "Do you want save current game?" }, Game.Seen);
			Assert.True(File.Exists(f.GetDataFolder() + "save.sv"));
			Assert.True(f.IsDisposed);
		}

		[Fact]
		public void DraggingPansTheMapAndTouchingTheMinimapMovesTheView()
		{
			BattleFieldForm f = Game.Open();
			// One map size click picks the big map.
			f.mapSizeBtnClick(null, EventArgs.Empty);
			f.startBtnClick(null, EventArgs.Empty);
			f.CenterMapOnPoint(450, 450);
			f.Refresh();
			Point vp = f.GetTerrainVP();
			// Moving with no button held leaves the view alone. With the left button held after a
			// press at 100, 100, a move to 60, 70 shifts the view origin by 40 and 30, the
			// opposite way to the drag.
			Game.Mouse(f, "BattleFieldForm_MouseMove", 60, 70, MouseButtons.None);
			Assert.Equal(vp, f.GetTerrainVP());
			Game.Mouse(f, "BattleFieldForm_MouseDown", 100, 100, MouseButtons.Left);
			Game.Mouse(f, "BattleFieldForm_MouseMove", 60, 70, MouseButtons.Left);
			Assert.Equal(new Point(vp.X + 40, vp.Y + 30), f.GetTerrainVP());

			int mini = Game.Get<Terrain>(f, "terrain").GetMiniMapBitmap().Height;
			// The minimap's top sits 5 pixels plus its height above the form's bottom. A point 2
			// pixels inside its top-left corner moves the view to the map origin.
			Game.Mouse(f, "BattleFieldForm_MouseMove", 7, f.Height - 5 - mini + 2, MouseButtons.Left);
			Assert.Equal(new Point(0, 0), f.GetTerrainVP());
		}

		[Fact]
		public void HowToPlayPagesGoBothWaysAndClose()
		{
			BattleFieldForm f = Game.Open();
			Game.Menu(f, "How to play").PerformClick();
			HowToPlay h = Game.OpenForm<HowToPlay>();
			gButton next = Game.Get<gButton>(h, "nextBtn"), prev = Game.Get<gButton>(h, "prevBtn");
			Assert.False(prev.Visible);
			// Five Next clicks reach fragment 5, where Next hides. Prev is hidden on the first
			// fragment.
			for (int i = 0; i < 5; i++) h.nextBtnClicked(null, EventArgs.Empty);
			Assert.Equal(5, Game.Get<int>(h, "currFragment"));
			Assert.False(next.Visible);
			h.prevBtnClicked(null, EventArgs.Empty);
			Assert.Equal(4, Game.Get<int>(h, "currFragment"));
			Assert.True(next.Visible && prev.Visible);
			Game.Menu(h, "Close").PerformClick();
			Assert.True(h.IsDisposed);
		}

		[Fact]
		public void AboutMenuShowsTheAboutForm()
		{
			BattleFieldForm f = Game.Open();
			Game.Answer(null);
			Game.Menu(f, "About").PerformClick();
			Assert.Equal(new[] { "AboutForm" }, Game.Seen);
			// Once the about screen has closed, the flag it sets while open is 0 again.
			Assert.Equal(0, f.aboutShown);
			Assert.False(f.IsDisposed);
		}

		[Fact]
		public void EnableSoundTogglesAndIsKeptAcrossARestart()
		{
			BattleFieldForm f = Game.Open();
			MenuItem sound = Game.Menu(f, "Enable sound");
			bool was = sound.Checked;
			sound.PerformClick();
			Assert.Equal(!was, sound.Checked);
			// The checked state is stored as 1 or 0. Play is then called with sound both on and
			// off.
			Assert.Equal(was ? 0 : 1, Game.Registry("sound_enabled"));
			f.Play(f.GetDataFolder() + "shoot.wav");

			// A fresh form reads the stored setting back, as a restart would. The click after it
			// toggles the setting back to its value before the test.
			f = Game.Open();
			sound = Game.Menu(f, "Enable sound");
			Assert.Equal(!was, sound.Checked);
			sound.PerformClick();
			f.Play(f.GetDataFolder() + "shoot.wav");
		}
	}
}
