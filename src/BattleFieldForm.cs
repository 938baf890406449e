/*
 * Runs a turn-based artillery game in one Windows Forms window: a menu screen where each of six
 * slots is set to human, CPU or none, and a game screen where players buy tanks, move, dig, repair
 * and fire shells across generated terrain. A 40 ms timer drives play: it moves the current
 * player's tanks, advances the shell, tests it against a terrain profile that GenerateHeightData
 * samples along the aim line, calls MakeExplosion on impact, and steps a CPU turn through
 * CheckAIMove one phase per tick. Mouse handlers pan the map, select and order tanks, and set aim
 * points, while EndTurn pays out cash, removes dead tanks and passes the turn. Nearly every method
 * reads or changes the shared fields players, tankList, currPlayer, currTank and isAiming, and
 * painting goes through a back buffer that OnResize recreates. SaveGame and LoadGame keep the
 * state in three files in the data folder, written and read in one fixed field order.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BattleField
{
	public class BattleFieldForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// Off-screen buffer that OnPaint draws into before copying it to the window in one call.
		/// OnResize creates it, so OnPaint draws nothing until the first resize has happened.
		/// </summary>
		Bitmap m_backBitmap;
		/// <summary>
		/// Passed to ExpirationManager in the constructor; frameTimerTick shows the about dialog
		/// once when the manager reports demo mode.
		/// </summary>
		bool demoVersion=true;
		
		System.ComponentModel.IContainer components;
		System.Windows.Forms.MainMenu mainMenu1;
		System.Windows.Forms.MenuItem menuBuyTank;
		System.Windows.Forms.MenuItem menuItem2;
		System.Windows.Forms.MenuItem menuExit;
		System.Windows.Forms.MenuItem menuAbout;
		System.Windows.Forms.MenuItem menuExitToMenu;
		System.Windows.Forms.MenuItem menuItem3;
		System.Windows.Forms.MenuItem menuItem1;
		System.Windows.Forms.MenuItem menuHowToPlay;

		/// <summary>
		/// Images for the three slot types on the menu buttons, loaded once from the data folder by
		/// LoadBitmaps.
		/// </summary>
		Bitmap gHumanBmp;
		Bitmap gCpuBmp;
		Bitmap gNoneBmp;
		Bitmap menuBackBitmap;
		/// <summary>
		/// Side view of the terrain along the aim line, 64 pixels tall and as wide as the client
		/// area. OnResize recreates it at the new width and GenerateHeightData paints it.
		/// </summary>
		Bitmap heightDataBmp;
		
		string strAppDir;
		string strDataDir;
		
		Font smallFont;
		Font mediumFont;
		Font bigFont;
		Font infoFont;

		StringFormat strCenter;

		/// <summary>
		/// Set by OnResize when the client area is wider than tall; selects the menu layout and
		/// where DrawMainMenu puts the title.
		/// </summary>
		bool m_isLandscape;
		/// <summary>
		/// Either 1 or 2. It multiplies base sizes, crater radii, button sizes, tap tolerance and
		/// CPU move offsets, so every size rule in this class depends on it.
		/// </summary>
		int m_scaleFactor=1;
		GameState gameState;

		Timer frameTimer;
		/// <summary>
		/// None slots are set Dead by NewGame and are skipped by EndTurn when it passes the turn.
		/// </summary>
		public enum PlayerType { Human, Cpu, None};
		
		/// <summary>
		/// Only MainMenu and Game are painted, and frameTimerTick does game work only in Game;
		/// EndGame and Exiting therefore freeze play.
		/// </summary>
		enum GameState { MainMenu, Game, Exiting, EndGame };
		/// <summary>
		/// Phases of a CPU turn, advanced by CheckAIMove: Digging, Moving, Aiming, then NextShot
		/// and Shoting alternating once per CPU tank, then Repairing. None and Digging are the only
		/// values set from outside that method.
		/// </summary>
		enum AIMoveStep { None,Digging, Moving, Shoting, NextShot, Repairing, Aiming }

		/// <summary>
		/// The three newest status lines, index 0 newest. AddMessage shifts older lines down and
		/// DrawInfo prints them above the bottom panel.
		/// </summary>
		string[] messages;

		/// <summary>
		/// Index into tankList of the selected tank, or -1 for none. Many handlers index tankList
		/// with it directly, so it must be reset whenever the list is cleared or shortened.
		/// </summary>
		int currTank=-1;
		/// <summary>
		/// Terrain heights sampled at up to 1024 unit steps from the cannon toward the aim point.
		/// Index 0 is the ground under the cannon and is the reference level for the trajectory,
		/// the impact test and the drawn flight path.
		/// </summary>
		int[] heightData;
		/// <summary>
		/// Set when a human orders a move or an aim so frameTimerTick can stop the sound once none
		/// of the current player's tanks reports movement.
		/// </summary>
		bool movingSoundPlaying;
		/// <summary>
		/// True only while NewGame generates terrain, so DrawMainMenu shows a wait message instead
		/// of the menu.
		/// </summary>
		bool generating_terrain;

		/// <summary>
		/// Slot types picked on the menu; the btnNClick handlers cycle them and NewGame copies them
		/// into players.
		/// </summary>
		public PlayerType[] menuPlayerTypes;
		/// <summary>
		/// Index 0 to 5 of the player whose turn it is.
		/// </summary>
		int currPlayer;


		gButton[] playerTypeBtn;
		gEdit[] playerNamesEdit;

		AngleControl angleControl;
		PowerControl powerControl;
		WeaponsControl weaponControl;
		Bullet bullet;

		SolidBrush red_brush;
		SolidBrush blue_brush;
		SolidBrush dark_green_brush;
		SolidBrush yellow_brush;
		SolidBrush violet_brush;
		SolidBrush gray_brush;
		SolidBrush black_brush;
		SolidBrush dark_gray_brush;
		SolidBrush wheat_brush;

		gButton startBtn;
		gButton mapSizeBtn;
		gButton nextUnitBtn;
		gButton prevUnitBtn;
		gButton endTurnBtn;
		gButton shootBtn;
		gButton repairBtn;
		gButton digBtn;
		gButton closeAimBtn;
		gButton aimBtn;
		gButton fireBtn;
		
		TankInfoContainer tankInfoContainer = new TankInfoContainer();
		WeaponInfoContainer weaponInfoContainer = new WeaponInfoContainer();

		/// <summary>
		/// Six fixed slots; a slot's index is also the owner number stored in its tanks and picks
		/// the shared color order.
		/// </summary>
		public Player[] players;

		Terrain terrain;
		/// <summary>
		/// True while the aiming panel is open for currTank. It turns a tap on the map from
		/// select-or-move into setting the aim point and changes how DrawPanel draws and sizes the
		/// panel.
		/// </summary>
		bool isAiming;
		/// <summary>
		/// Position in tankList where the CPU resumes its search for the next tank to fire.
		/// </summary>
		int currShotingTank;
		AIMoveStep aiMoveStep;

		/// <summary>
		/// Tanks of all players in one list, each carrying its owner index. Killed tanks stay here
		/// until EndTurn removes them, so indices held in currTank stay valid within a turn.
		/// </summary>
		System.Collections.Generic.List<Tank> tankList = new System.Collections.Generic.List<Tank>(); 
		ExpirationManager expirationManager;


		/// <summary>
		/// Together with donotshowabout, makes frameTimerTick show the startup about dialog only
		/// once.
		/// </summary>
		public int aboutShown=0;

		/// <summary>
		/// Set by the constructor so other classes can reach the form through GetInstance; it holds
		/// the last form built.
		/// </summary>
		static BattleFieldForm instance;
		int donotshowabout=0;

		/// <summary>
		/// Makes a CPU turn call EndTurn only once even though CheckAIMove keeps running each tick;
		/// MakeAIMove clears it.
		/// </summary>
		bool ai_turn_done=false;

		/// <summary>
		/// Height of the bottom panel in pixels. DrawMiniMap and DrawPanel recompute it while
		/// painting, and viewport clamping, panning and tap tests use it to keep the map area above
		/// the panel.
		/// </summary>
		int panelHeight;
		
		[Flags]
		public enum SoundFlags
		{
			SND_SYNC = 0x0000,  /* play synchronously (default) */
			SND_ASYNC = 0x0001,  /* play asynchronously */
			SND_NODEFAULT = 0x0002,  /* silence (!default) if sound not found */
			SND_MEMORY = 0x0004,  /* pszSound points to a memory file */
			SND_LOOP = 0x0008,  /* loop the sound until next sndPlaySound */
			SND_NOSTOP = 0x0010,  /* don't stop any currently playing sound */
			SND_NOWAIT = 0x00002000, /* don't wait if the driver is busy */
			SND_ALIAS = 0x00010000, /* name is a registry alias name */
			SND_ALIAS_ID = 0x00110000, /* alias is a WIN32 predefined sound   */
			SND_FILENAME = 0x00020000,  /* name is file name */
			SND_RESOURCE = 0x00040004, /* name is resource name or atom   */
		}
		
		
		/// <summary>
		/// Native sound call from coredll.dll. Play passes SND_ASYNC with SND_FILENAME so the call
		/// returns at once, and a null name stops the sound that is playing.
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern bool PlaySound(string pszSound, IntPtr hMod, SoundFlags sf);

		public ExpirationManager GetExpirationManager()
		{
			return this.expirationManager;
		}

		public bool IsDemoVersion()
		{
			return demoVersion;
		}

		private System.Windows.Forms.MenuItem menuSaveGame;
		private System.Windows.Forms.MenuItem menuLoadGame;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuEnableSound;
		
		/// <summary>
		/// Pointer position at the last drag step; MouseMove pans by the difference and then stores
		/// the new position, so panning is incremental.
		/// </summary>
		private int m_startPanningX;
		private int m_startPanningY;

		/// <summary>
		/// Hides Form.Width and Form.Height so all layout, viewport and drawing math in this class
		/// uses the client area, without the menu or borders.
		/// </summary>
		public new int Width
		{
			get { return ClientSize.Width; }
		}
		public new int Height
		{
			get { return ClientSize.Height; }
		}

		public int GetScreenX()
		{
			return this.Width;
		}
		public int GetScreenY()
		{
			return this.Height;
		}

		/// <summary>
		/// Buys tank type i for currPlayer when cash covers its price and returns 0; otherwise
		/// returns -1 and nothing changes. Stats come from the shared TankInfoContainer arrays at
		/// index i, and the tank starts at full hit points. The spawn point is random within about
		/// 1.5 base widths of the base's top-left corner: with the base at (100,200) and 40 wide,
		/// r.Next(120)-60 gives x from 40 to 159 and y from 140 to 259.
		/// </summary>
		public int NewTank(int i)
		{
			TankInfoContainer ics = TankInfoContainer.GetInstance();

			if (players[currPlayer].GetCash()>=ics.price[i])
			{
				Random r=new Random();
				players[currPlayer].SetCash(players[currPlayer].GetCash()-ics.price[i]);

				Tank t=new Tank();
				t.SetTankType(i);
				t.SetScaleFactor(m_scaleFactor);
				
				int spX, spY, ss;

				spX=players[currPlayer].GetBasePos().X;
				spY=players[currPlayer].GetBasePos().Y;
				ss=players[currPlayer].GetBaseSize().Width;

				t.SetPos(spX+ r.Next(ss*3)-(int)(ss*1.5), spY+r.Next(ss*3)-(int)(ss*1.5)); 
				t.SetMaxHitPoints(ics.hit_points[i]);
				t.SetMoveRange(ics.move_range[i]);
				t.SetShotRange(ics.shot_range[i]);
				t.SetHitPoints(ics.hit_points[i]);

				t.SetOwner(currPlayer);
				t.SetPrice(ics.price[i]);

				// Owner index picks the same color order the constructor gives the bases, so tanks
				// match their base.
				if (currPlayer==0)
				{
					t.SetColor(Color.Red);
				} else if (currPlayer==1)
				{
					t.SetColor(Color.Blue);
				} else if (currPlayer==2)
				{
					t.SetColor(Color.DarkGreen);
				} else if (currPlayer==3)
				{
					t.SetColor(Color.Yellow);
				} else if (currPlayer==4)
				{
					t.SetColor(Color.Violet);
				} else if (currPlayer==5)
				{
					t.SetColor(Color.Gray);
				} else {
					t.SetColor(Color.Black);
				}

				tankList.Add(t);

				return 0;
			}

			return -1;
		}
		
		public int GetPlayerCash()
		{
			return players[currPlayer].GetCash();
		}

		public static BattleFieldForm GetInstance()
		{
			return instance;
		}

		public string GetDataFolder()
		{
			return strDataDir;
		}

		/// <summary>
		/// Puts the viewport's top-left corner so world point (x,y) lands mid-screen, shifted down
		/// by panelHeight, then clamps it into the terrain. With Width 240 and x 100, vpX is -20
		/// and becomes 0; with a terrain 800 wide and x 780, vpX 660 is cut to 560.
		/// </summary>
		public void CenterMapOnPoint(int x, int y)
		{
			int vpX=x-Width/2;
			int vpY=y-Height/2+panelHeight;

			if (vpX<0)
			{
				vpX=0;
			}
			if (vpY<0)
			{
				vpY=0;
			}

			if (vpX>=terrain.GetWidth()-Width)
			{
				vpX=terrain.GetWidth()-Width;
			}
			// The lower limit lets the viewport run panelHeight past the terrain's bottom edge, so
			// the last rows can scroll up above the panel.
			if (vpY>=terrain.GetHeight()-Height+panelHeight)
			{
				vpY=terrain.GetHeight()-Height+panelHeight;
			}

			terrain.SetVP(vpX, vpY);
		}
		/// <summary>
		/// Centers on the middle of the current player's base square, not its top-left corner.
		/// </summary>
		public void CenterMapOnPlayer()
		{
			CenterMapOnPoint(players[currPlayer].GetBasePos().X+players[currPlayer].GetBaseSize().Width/2,
				players[currPlayer].GetBasePos().Y+players[currPlayer].GetBaseSize().Height/2);
		}

		/// <summary>
		/// Used by Fire to compute CPU shot power from the cannon angle.
		/// </summary>
		SinCosTable sinCosTable=new SinCosTable();

		bool soundEnabled=true;

		
		/// <summary>
		/// The order of steps matters. InitializeComponent creates the menu items that ShowUI and
		/// the sound setting use; instance is set before other classes can ask for it; strDataDir
		/// must exist before LoadBitmaps; and InitUI must run before ShowUI, which hides and shows
		/// the controls it creates.
		/// </summary>
		public BattleFieldForm()
		{
			
			InitializeComponent();

			BattleFieldForm.instance=this;
			expirationManager=new ExpirationManager(demoVersion);
			
			// The data folder is a data subfolder beside the running module, kept with a trailing
			// separator so file names can be appended directly.
			strAppDir=System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
			strDataDir=strAppDir + System.IO.Path.DirectorySeparatorChar + "data" + System.IO.Path.DirectorySeparatorChar;
			heightData=new int[1024];

			m_scaleFactor=1;
			// The scale is chosen once, from the client size at this point, and is passed to the
			// terrain, new tanks and the angle control.
			if (Width>400 || Height>400)
			{
				m_scaleFactor=2;
			}


			gameState=GameState.MainMenu;
			
			// 40 ms gives about 25 ticks a second. The timer starts here and keeps running, but
			// frameTimerTick only does game work in the Game state.
			frameTimer=new Timer();
			frameTimer.Interval=40;
			frameTimer.Enabled=true;
			frameTimer.Tick+=new EventHandler(frameTimerTick);
			
			LoadBitmaps();
			
			menuPlayerTypes=new PlayerType[6];
			menuPlayerTypes[0]=PlayerType.Human;
			menuPlayerTypes[1]=PlayerType.Cpu;
			menuPlayerTypes[2]=PlayerType.Cpu;
			menuPlayerTypes[3]=PlayerType.None;
			menuPlayerTypes[4]=PlayerType.None;
			menuPlayerTypes[5]=PlayerType.None;
			
			terrain=new Terrain();
			terrain.SetScaleFactor(m_scaleFactor);
			
			smallFont=new Font("Tahoma", 7, FontStyle.Bold);
			infoFont=new Font("Tahoma", 10, FontStyle.Bold);
			mediumFont=new Font("Tahoma", 11, FontStyle.Bold);
			bigFont=new Font("Tahoma", 24, FontStyle.Bold);
			strCenter=new StringFormat();
			strCenter.Alignment=StringAlignment.Center;

			
			InitUI();
			ShowUI(0);
			
			// All six players exist even for None slots, so loops over players never meet null.
			players=new Player[6];
			for (int i=0;i<6;i++)
			{
				players[i]=new Player();
			}

			players[0].SetBaseColor(Color.Red);
			players[1].SetBaseColor(Color.Blue);
			players[2].SetBaseColor(Color.DarkGreen);
			players[3].SetBaseColor(Color.Yellow);
			players[4].SetBaseColor(Color.Violet);
			players[5].SetBaseColor(Color.Gray);

			messages=new string[3];
			messages[0]=null;
			messages[1]=null;
			messages[2]=null;

			bullet=new Bullet();
			red_brush=new SolidBrush(Color.Red);
			blue_brush=new SolidBrush(Color.Blue);
			dark_green_brush=new SolidBrush(Color.DarkGreen);
			yellow_brush=new SolidBrush(Color.Yellow);
			violet_brush=new SolidBrush(Color.Violet);
			gray_brush=new SolidBrush(Color.Gray);
			black_brush=new SolidBrush(Color.Black);
			dark_gray_brush=new SolidBrush(Color.FromArgb(255,Color.FromArgb(0x202020)));
			wheat_brush=new SolidBrush(Color.Wheat);

			// Loads the saved sound choice, or creates it set to on, and then mirrors it in the
			// menu check mark.
			ReadSoundSettings();
			if (soundEnabled)
			{
				menuEnableSound.Checked=true;
			} else {
				menuEnableSound.Checked=false;
			}
		}
		
		/// <summary>
		/// Pushes m to the front of the three-line history and drops the oldest. After adding A, B
		/// and C, messages holds C, B, A, and a fourth message D gives D, C, B.
		/// </summary>
		public void AddMessage(string m)
		{
			if (messages[0]==null)
			{
				messages[0]=m;
			} else if (messages[1]==null)
			{
				messages[1]=messages[0];
				messages[0]=m;
			} else {
				messages[2]=messages[1];
				messages[1]=messages[0];
				messages[0]=m;
			}
		}

		/// <summary>
		/// Does nothing when sound is off; a null wav stops the sound that is playing, which
		/// frameTimerTick and CheckAIMove use.
		/// </summary>
		public void Play(string wav)
		{
			if (soundEnabled)
			{
				PlaySound(wav,IntPtr.Zero,SoundFlags.SND_ASYNC|SoundFlags.SND_FILENAME);
			}
		}

		/// <summary>
		/// Applies the impact of the shell at the bullet's current point. Weapon index 2 repeats
		/// the blast three times, the second and third offset randomly by up to the weapon radius.
		/// Each blast digs a crater, damages tanks and bases within half the radius, kills what
		/// drops too low, reselects currTank, may end the turn or the game, and finally rebuilds
		/// the height profile.
		/// </summary>
		public void MakeExplosion()
		{
			int ex=bullet.GetPX();
			int ey=bullet.GetPY();
			Random r=new Random();

			int times=1;
			
			if (weaponControl.GetIndex()==2)
			{
				times=3;
			}

			Play(strDataDir+"explosion.wav");

			// Radius of the selected weapon; it is multiplied by the scale factor only when the
			// crater is dug.
			int ez=weaponInfoContainer.GetRadius(weaponControl.GetIndex());

			for (int shot=0;shot<times;shot++)
			{
				int offset_x=0;
				int offset_y=0;

				if (shot>0)
				{
					// r.Next(ez*2)-ez gives an offset from -ez to ez-1; the first blast always
					// hits the exact impact point.
					offset_x=r.Next(ez*2)-ez;
					offset_y=r.Next(ez*2)-ez;
				}

				terrain.MakeHole(ex+offset_x,ey+offset_y, ez*m_scaleFactor);

				// Check if current tanks got damaged
				for (int k=0;k<tankList.Count;k++)
				{
					double distance;
                           
					distance=(tankList[k].GetPX()-ex-offset_x)*(tankList[k].GetPX()-ex-offset_x);
					distance+=(tankList[k].GetPY()-ey-offset_y)*(tankList[k].GetPY()-ey-offset_y);
					double d=Math.Sqrt(distance);
					// Damage falls off linearly: power is (ez/2)/d - 1, capped at 1. With ez 20
					// the limit is 10, so d 4 gives 1.5, capped to full damage; d 8 gives 0.25, a
					// quarter; d 10 or more gives no hit. A direct hit at d 0 takes the else
					// branch to avoid dividing by zero.
					if (d<ez/2)
					{
						double power=0;
						int damage=weaponInfoContainer.GetDamage(weaponControl.GetIndex());
						
						if (d>0)
						{
							power=(ez/2)/d;
							power--;
							if (power>1)
							{
								power=1;
							}
						}
						else
						{
							power=1;
						}

						tankList[k].SetHitPoints(tankList[k].GetHitPoints()-(int)(power*damage));
					}
				}
                     
				// Check if any of player's tank is died
				for (int i=0;i<tankList.Count;i++)
				{
					// Tanks at zero or below are marked killed and credited to the shooter. Only
					// the tank being aimed is removed at once, so the aiming panel closes with it;
					// the rest wait for EndTurn.
					if (tankList[i].GetHitPoints()<=0)
					{
						tankList[i].Kill();
						players[currPlayer].AddKill();

						if (players[currPlayer].GetPlayerType()==PlayerType.Cpu)
						{
							// Re-aims the CPU's tanks so its later shots in this turn pick a new
							// target after a kill.
							AIAimTanks();
						}

						if (i==currTank && isAiming==true)
						{
							tankList.Remove(tankList[i]);
							isAiming=false;
							ShowUI(1);
						}
					}
				}

				// Update currently selected tank

				currTank=-1;
				// currTank is found again from the selection flags, because removing a tank above
				// shifts the indices after it.
				for (int i=0;i<tankList.Count;i++)
				{
					if (tankList[i].IsSelected()>=0)
					{
						currTank=i;
						break;
					}
				}

				// Check if bases got damaged

				for (int p=0;p<6;p++)
				{
					if (players[p].IsPlayerAlive())
					{
						double distance;
						
						distance=(players[p].GetBasePos().X+players[p].GetBaseSize().Width/2-ex-offset_x)*(players[p].GetBasePos().X+players[p].GetBaseSize().Width/2-ex-offset_x);
						distance+=(players[p].GetBasePos().Y+players[p].GetBaseSize().Height/2-ey-offset_y)*(players[p].GetBasePos().Y+players[p].GetBaseSize().Height/2-ey-offset_y);
						
						double d=Math.Sqrt(distance);
						
						// Bases use the same half-radius falloff, measured to the base's center.
						if (d<ez/2)
						{
							double power=0;
							int damage=weaponInfoContainer.GetDamage(weaponControl.GetIndex());
							
							if (d>0)
							{
								power=(ez/2)/d;
								power--;
								if (power>1)
								{
									power=1;
								}
							}
							else
							{
								power=1;
							}
							
							int playersLeft=0;

							players[p].SetHitPoints(players[p].GetHitPoints()-(int)(power*damage));
							
							// A base dies only once its hit points are below zero; then all of
							// that player's tanks die with it and the shooter gets a kill for
							// each.
							if (players[p].GetHitPoints()<0)
							{
								players[p].Kill();

								if (players[currPlayer].GetPlayerType()==PlayerType.Cpu)
								{
									AIAimTanks();
								}

								// Counts players still above zero hit points, the dead one now
								// excluded, to decide between passing the turn and ending the
								// game.
								for (int i=0;i<6;i++)
								{
									if (players[i].GetHitPoints()>0)
									{
										playersLeft++;
									}
								}

								for (int k=0;k<tankList.Count;k++)
								{
									if (tankList[k].GetOwner()==p)
									{
										tankList[k].Kill();
                                        players[currPlayer].AddKill();
									}
								}

								if (playersLeft>1)
								{
									EndTurn();
								} else
								{
									EndGame();
								}
							}
						}
					}
				}

				// The crater changed the terrain, so the profile for currTank is sampled again.
				GenerateHeightData();
			}
		}
		/// <summary>
		/// Acts only in the Game state and switches state first, so further calls from the timer or
		/// the CPU paths while the modal dialog is open do nothing. On Cancel the state is set to
		/// MainMenu before ExitToMenu, so that method skips its save prompt.
		/// </summary>
		public void EndGame()
		{
			if (gameState==GameState.Game)
			{
				gameState=GameState.EndGame;
				EndGameDlg dlg=new EndGameDlg();
				dlg.SetBackBitmap(this.menuBackBitmap);
				if(dlg.ShowDialog()==DialogResult.Cancel)
				{
					this.gameState=GameState.MainMenu;
					ExitToMenu();
				}
			}
		}
		public void LoadBitmaps()
		{
			gHumanBmp=new Bitmap(strDataDir+"human.png");
			gCpuBmp=new Bitmap(strDataDir+"cpu.png");
			gNoneBmp=new Bitmap(strDataDir+"none.png");
			menuBackBitmap=new Bitmap(strDataDir+"menuback.png");
		}
		/// <summary>
		/// One frame of play. In order: the one-time about dialog, moving the current player's
		/// tanks, stopping the move sound, the shell's impact test and camera follow, advancing the
		/// shell, ending the game when fewer than two players live, one CPU step, and a repaint.
		/// </summary>
		public void frameTimerTick(Object sender, System.EventArgs e)
		{
			if (sender==frameTimer)
			{
				// If the about dialog is cancelled and CheckExpirationTime returns zero or less,
				// ForceExit closes the form.
				if (expirationManager.IsDemoVersion()==true && aboutShown==0
					&& donotshowabout==0)
				{
					aboutShown=1;
					donotshowabout=1;

					AboutForm aboutForm=new AboutForm();
                              
					int d=expirationManager.CheckExpirationTime();

					if (aboutForm.ShowDialog()==DialogResult.Cancel)
					{
						if (d<=0)
						{
							ForceExit();
						}
					}
				}

				if (gameState==GameState.Game)
				{
					// ORed Move results of the current player's tanks; nonzero while any of them
					// is still moving or turning. CheckAIMove and the sound stop below wait for it
					// to be zero.
					int moved=0;
					for (int i=0;i<tankList.Count;i++)
					{
						if (currPlayer==tankList[i].GetOwner())
						{
							moved|=tankList[i].Move();
						}
					}
					
					if (movingSoundPlaying==true)
					{
						if (moved==0)
						{
							Play(null);
							movingSoundPlaying=false;
						}
					}

					if (tankList!=null && currTank>=0 && currTank<tankList.Count && tankList[currTank]!=null)
					{

						if (bullet.GetState()!=0)
						{

							// y1 reduces to heightData[0] minus the bullet's YAt value at its
							// current step, and the shell explodes once y1 is below the ground
							// height at that same step. For example with heightData[0] 30, ground
							// 40 and YAt -5, y1 is 35, below 40, so it explodes.
							int y=heightData[bullet.GetCurrTime()];
							int yg=heightData[bullet.GetCurrTime()]-heightData[0];
							int y1=-(int)bullet.GetYAt(bullet.GetCurrTime())+heightData[bullet.GetCurrTime()]-yg;

							if (y1<y)
							{
								bullet.SetState(0);

								MakeExplosion();
							}
							
							// While the shell flies, the view follows it.
							CenterMapOnPoint(bullet.GetPX(), bullet.GetPY());
						}
						
						// The shell advances scale+1 frames per tick, so it moves faster on the
						// larger scale.
						for (int i=0;i<m_scaleFactor+1;i++)
						{
							bullet.AdvanceBulletFrame();
						}
					}



					int playersleft=0;
					for (int i=0;i<6;i++)
					{
						// A player counts only with hit points above zero and the Live state,
						// which excludes None slots that NewGame set Dead.
						if (players[i].GetHitPoints()>0 && players[i].GetPlayerState()==Player.PlayerState.Live)
						{
							playersleft++;
						}
					}

					if (playersleft<2 && gameState==GameState.Game)
					{
						EndGame();
						return;
					}

					CheckAIMove(moved);

					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Runs one step of a CPU turn per timer tick and returns right after most phase changes,
		/// so phases spread over many ticks. Moving and Aiming wait until moved is zero, Shoting
		/// waits until the shell has landed, and NextShot falls straight through to Repairing in
		/// the same tick once no CPU tank is left to fire. After Repairing, the turn ends once.
		/// </summary>
		public void CheckAIMove(int moved)
		{
			if (players[currPlayer].GetPlayerType()!=PlayerType.Cpu)
			{
				return;
			}
			
			int playersleft=0;
			for (int i=0;i<6;i++)
			{
				if (players[i].GetHitPoints()>0  && players[i].GetPlayerState()==Player.PlayerState.Live)
				{
					playersleft++;
				}
			}
			
			if (playersleft<2)
			{
				EndGame();
				return;
			}
			
			// Each CPU tank is made currTank in turn because AIDigTanks and DigTank work on
			// currTank; destinations are then set for all tanks and moving starts.
			if (aiMoveStep==AIMoveStep.Digging)
			{
				for (int i=0;i<tankList.Count;i++)
				{
					if (tankList[i].GetOwner()==currPlayer)
					{
						currTank=i;
						AIDigTanks();
					}
				}
				aiMoveStep=AIMoveStep.Moving;
				AddMessage(players[currPlayer].GetName()+": Moving tanks");

					// Set destinations
				AISetDestTankPos();

				Play(strDataDir+"tankmove.wav");
				return;
			} else if (aiMoveStep==AIMoveStep.Moving)
			{
				if (moved!=0)
				{
					return;
				}
				else
				{
					Play(null);
				}

				// stopped moving
				AddMessage(players[currPlayer].GetName()+": Shoting");
					
					// Set aim points
				AIAimTanks();
					
				aiMoveStep=AIMoveStep.Aiming;

				Play(strDataDir+"turrent.wav");
				return;
			} else if (aiMoveStep==AIMoveStep.Aiming)
			{
				// Aiming waits for the turrets to stop turning, which Move also reports, before
				// any shot.
				if (moved!=0)
				{
					return;
				}
				else
				{
					Play(null);
				}

				// Stopped aiming
				aiMoveStep=AIMoveStep.NextShot;
				// Shooting starts from the first tank in the list.
				currShotingTank=0;
				return;
			}
			else if (aiMoveStep==AIMoveStep.NextShot)
			{
				// Finds the next CPU tank at or after currShotingTank, samples the profile it
				// needs for its trajectory, centers on it and fires. Fire may refuse the shot, for
				// example out of range or without cash, and the Shoting phase then finishes on the
				// next tick because no shell is flying.
				int createdTask=0;

				// Get shot from next tank

				for (int i=currShotingTank;i<tankList.Count;i++)
				{
					if (tankList[i].GetOwner()==currPlayer)
					{
						currShotingTank=i;
						currTank=i;

						GenerateHeightData();

						aiMoveStep=AIMoveStep.Shoting;

						CenterMapOnPoint(tankList[i].GetPX(), tankList[i].GetPY());
						this.Invalidate();

						Fire();
						createdTask=1;
						return;
					}
				}

				if (createdTask==0)
				{
					aiMoveStep=AIMoveStep.Repairing;
				}
			}
			
			if (aiMoveStep==AIMoveStep.Shoting)
			{
				if (bullet.GetState()!=0)
				{
					return;
				}

				// The shell has landed, so the search moves on past the tank that just fired.
				aiMoveStep=AIMoveStep.NextShot;
				currShotingTank++;
				return;
			}
			
			if (aiMoveStep==AIMoveStep.Repairing)
			{
				// Repair tanks

				for (int i=0;i<tankList.Count;i++)
				{
					if (tankList[i].GetOwner()==currPlayer)
					{
						currTank=i;
						AIRepairTank();
					}
				}
			}
			
			// currTank is cleared so no CPU tank stays selected; EndTurn runs once, and only when
			// nothing is still moving.
			currTank=-1;

			if (ai_turn_done==false && moved==0)
			{
				ai_turn_done=true;
				EndTurn();
			}
		}
		/// <summary>
		/// Creates all controls once: six slot buttons with name boxes, the start and map-size
		/// buttons, the turn buttons, the aiming buttons and the weapon list. Everything is added
		/// to Controls but ShowUI decides what is visible. The angle and power controls are not
		/// added; DrawPanel paints them and MouseMove hit-tests them.
		/// </summary>
		public void InitUI()
		{
			playerTypeBtn=new gButton[6];
			playerNamesEdit=new gEdit[6];
			
			int i;
			
			for (i=0;i<6;i++)
			{
				playerTypeBtn[i]=new gButton();
				this.Controls.Add(playerTypeBtn[i]);
				playerNamesEdit[i]=new gEdit();
				playerNamesEdit[i].Text="Player "+(i+1).ToString();
				this.Controls.Add(playerNamesEdit[i]);
			}
			
			// One handler per slot, because each handler hard-codes the slot it changes.
			playerTypeBtn[0].Click+=new EventHandler(btn0Click);
			playerTypeBtn[1].Click+=new EventHandler(btn1Click);
			playerTypeBtn[2].Click+=new EventHandler(btn2Click);
			playerTypeBtn[3].Click+=new EventHandler(btn3Click);
			playerTypeBtn[4].Click+=new EventHandler(btn4Click);
			playerTypeBtn[5].Click+=new EventHandler(btn5Click);
			
			startBtn=new gButton();
			startBtn.Text="Start";
			startBtn.Click+=new EventHandler(startBtnClick);

			mapSizeBtn=new gButton();
			mapSizeBtn.Text="Map: Medium";
			mapSizeBtn.Click+=new EventHandler(mapSizeBtnClick);

			
			this.Controls.Add(startBtn);
			this.Controls.Add(mapSizeBtn);

			// day-to-day buttons

			nextUnitBtn=new gButton();
			nextUnitBtn.Text=">>";
			nextUnitBtn.Click+=new EventHandler(nextUnitClick);

			prevUnitBtn=new gButton();
			prevUnitBtn.Text="<<";
			prevUnitBtn.Click+=new EventHandler(prevUnitClick);

			endTurnBtn=new gButton();
			endTurnBtn.Text="End turn";
			endTurnBtn.Click+=new EventHandler(endTurnClick);

			shootBtn=new gButton();
			shootBtn.Text="Shot";
			shootBtn.Click+=new EventHandler(shootBtnClick);
			
			repairBtn=new gButton();
			repairBtn.Text="Repair";
			repairBtn.Click+=new EventHandler(repairClick);

			digBtn=new gButton();
			digBtn.Text="Dig";
			digBtn.Click+=new EventHandler(digClick);

			this.Controls.Add(nextUnitBtn);
			this.Controls.Add(prevUnitBtn);
			this.Controls.Add(digBtn);
			this.Controls.Add(repairBtn);
			this.Controls.Add(endTurnBtn);
			this.Controls.Add(shootBtn);
			
			// aiming buttons

			aimBtn=new gButton();
			aimBtn.Text="Aim";
			aimBtn.Click+=new EventHandler(aimBtnClick);

			closeAimBtn=new gButton();
			closeAimBtn.Text="Close";
			closeAimBtn.Click+=new EventHandler(closeAimBtnClick);

			fireBtn=new gButton();
			fireBtn.Text="Fire";
			fireBtn.Click+=new EventHandler(fireBtnClick);
			fireBtn.ForeColor=Color.Red;

			this.Controls.Add(aimBtn);
			this.Controls.Add(closeAimBtn);
			this.Controls.Add(fireBtn);


			powerControl=new PowerControl();
			
			angleControl=new AngleControl();
			angleControl.SetScaleFactor(m_scaleFactor);

			weaponControl=new WeaponsControl();

			// Weapons are added in container order, so weaponControl.GetIndex can be used directly
			// to look up name, damage, price and radius.
			for (i=0;i<weaponInfoContainer.GetCount();i++)
			{
				string s=weaponInfoContainer.GetName(i);
				weaponControl.AddWeapon(s);
			}

			this.Controls.Add(weaponControl);
		}
		/// <summary>
		/// Cycles slot 0 through Human, Cpu, None and back to Human, showing the new type on the
		/// button; the next five handlers do the same for their own slot.
		/// </summary>
		public void btn0Click(object sender, EventArgs e)
		{
			if (menuPlayerTypes[0]==PlayerType.Human)
			{
				menuPlayerTypes[0]=PlayerType.Cpu;
				playerTypeBtn[0].SetBitmaps(this.gCpuBmp, gCpuBmp);
			}
			else if (menuPlayerTypes[0]==PlayerType.Cpu)
			{
				menuPlayerTypes[0]=PlayerType.None;
				playerTypeBtn[0].SetBitmaps(this.gNoneBmp, gNoneBmp);
			}
			else if (menuPlayerTypes[0]==PlayerType.None)
			{
				menuPlayerTypes[0]=PlayerType.Human;
				playerTypeBtn[0].SetBitmaps(this.gHumanBmp, gHumanBmp);
			}
		}
		public void btn1Click(object sender, EventArgs e)
		{
			if (menuPlayerTypes[1]==PlayerType.Human)
			{
				menuPlayerTypes[1]=PlayerType.Cpu;
				playerTypeBtn[1].SetBitmaps(this.gCpuBmp, gCpuBmp);
			}
			else if (menuPlayerTypes[1]==PlayerType.Cpu)
			{
				menuPlayerTypes[1]=PlayerType.None;
				playerTypeBtn[1].SetBitmaps(this.gNoneBmp, gNoneBmp);
			}
			else if (menuPlayerTypes[1]==PlayerType.None)
			{
				menuPlayerTypes[1]=PlayerType.Human;
				playerTypeBtn[1].SetBitmaps(this.gHumanBmp, gHumanBmp);
			}
		}
		public void btn2Click(object sender, EventArgs e)
		{
			if (menuPlayerTypes[2]==PlayerType.Human)
			{
				menuPlayerTypes[2]=PlayerType.Cpu;
				playerTypeBtn[2].SetBitmaps(this.gCpuBmp, gCpuBmp);
			}
			else if (menuPlayerTypes[2]==PlayerType.Cpu)
			{
				menuPlayerTypes[2]=PlayerType.None;
				playerTypeBtn[2].SetBitmaps(this.gNoneBmp, gNoneBmp);
			}
			else if (menuPlayerTypes[2]==PlayerType.None)
			{
				menuPlayerTypes[2]=PlayerType.Human;
				playerTypeBtn[2].SetBitmaps(this.gHumanBmp, gHumanBmp);
			}
		}
		public void btn3Click(object sender, EventArgs e)
		{
			if (menuPlayerTypes[3]==PlayerType.Human)
			{
				menuPlayerTypes[3]=PlayerType.Cpu;
				playerTypeBtn[3].SetBitmaps(this.gCpuBmp, gCpuBmp);
			}
			else if (menuPlayerTypes[3]==PlayerType.Cpu)
			{
				menuPlayerTypes[3]=PlayerType.None;
				playerTypeBtn[3].SetBitmaps(this.gNoneBmp, gNoneBmp);
			}
			else if (menuPlayerTypes[3]==PlayerType.None)
			{
				menuPlayerTypes[3]=PlayerType.Human;
				playerTypeBtn[3].SetBitmaps(this.gHumanBmp, gHumanBmp);
			}
		}
		public void btn4Click(object sender, EventArgs e)
		{
			if (menuPlayerTypes[4]==PlayerType.Human)
			{
				menuPlayerTypes[4]=PlayerType.Cpu;
				playerTypeBtn[4].SetBitmaps(this.gCpuBmp, gCpuBmp);
			}
			else if (menuPlayerTypes[4]==PlayerType.Cpu)
			{
				menuPlayerTypes[4]=PlayerType.None;
				playerTypeBtn[4].SetBitmaps(this.gNoneBmp, gNoneBmp);
			}
			else if (menuPlayerTypes[4]==PlayerType.None)
			{
				menuPlayerTypes[4]=PlayerType.Human;
				playerTypeBtn[4].SetBitmaps(this.gHumanBmp, gHumanBmp);
			}
		}
		public void btn5Click(object sender, EventArgs e)
		{
			if (menuPlayerTypes[5]==PlayerType.Human)
			{
				menuPlayerTypes[5]=PlayerType.Cpu;
				playerTypeBtn[5].SetBitmaps(this.gCpuBmp, gCpuBmp);
			}
			else if (menuPlayerTypes[5]==PlayerType.Cpu)
			{
				menuPlayerTypes[5]=PlayerType.None;
				playerTypeBtn[5].SetBitmaps(this.gNoneBmp, gNoneBmp);
			}
			else if (menuPlayerTypes[5]==PlayerType.None)
			{
				menuPlayerTypes[5]=PlayerType.Human;
				playerTypeBtn[5].SetBitmaps(this.gHumanBmp, gHumanBmp);
			}
		}
		

		/// <summary>
		/// Selects the current player's next tank after currTank, wrapping to the start of the
		/// list; with only one such tank it stays selected. Owners [0,1,0,0] with player 0 and
		/// currTank 3 find nothing ahead, so the wrap picks 0. With currTank -1 the forward search
		/// starts at index 0.
		/// </summary>
		public void nextUnitClick(object sender, EventArgs e)
		{
			bool found=false;
			int prevTank=currTank;

			for (int i=currTank+1;i<tankList.Count;i++)
			{
				if (tankList[i].GetOwner()==currPlayer)
				{
					SelectTank(i);
					found=true;
					break;
				}
			}
			if (!found)
			{
				for (int i=0;i<currTank;i++)
				{
					if (tankList[i].GetOwner()==currPlayer)
					{
						SelectTank(i);
						found=true;
						break;
					}
				}
			}

			if (currTank>=0)
			{
				CenterMapOnPoint(tankList[currTank].GetPX(), tankList[currTank].GetPY());
			}
			
			// While aiming, the newly selected tank's stored power and angle are loaded into the
			// controls, its profile is sampled and the aiming flag moves to it.
			if (isAiming==true)
			{
				this.powerControl.SetPower(tankList[currTank].GetPower());
				this.angleControl.SetAngle(tankList[currTank].GetCannonAngle());
				GenerateHeightData();

				tankList[prevTank].SetAiming(false);
				tankList[currTank].SetAiming(true);
			}

			if (currTank>=0)
			{
				this.powerControl.SetMaxLimit(tankList[currTank].GetShotRange());
			}
		}
		/// <summary>
		/// Mirror of nextUnitClick: searches backward from currTank, then from the end of the list
		/// down to currTank. The i&gt;=0 test covers currTank -1, where the second loop would
		/// otherwise reach index -1.
		/// </summary>
		public void prevUnitClick(object sender, EventArgs e)
		{
			bool found=false;
			int prevTank=currTank;

			for (int i=currTank-1;i>=0;i--)
			{
				if (tankList[i].GetOwner()==currPlayer)
				{
					SelectTank(i);
					found=true;
					break;
				}
			}
			if (!found)
			{
				for (int i=tankList.Count-1;i>=currTank;i--)
				{
					if (i>=0 && tankList[i].GetOwner()==currPlayer)
					{
						SelectTank(i);
						found=true;
						break;
					}
				}
			}

			if (currTank>=0)
			{
				CenterMapOnPoint(tankList[currTank].GetPX(), tankList[currTank].GetPY());
			}

			if (isAiming==true)
			{
				this.powerControl.SetPower(tankList[currTank].GetPower());
				this.angleControl.SetAngle(tankList[currTank].GetCannonAngle());
				GenerateHeightData();

				tankList[prevTank].SetAiming(false);
				tankList[currTank].SetAiming(true);
			}

			if (currTank>=0)
			{
				this.powerControl.SetMaxLimit(tankList[currTank].GetShotRange());
			}
		}
		/// <summary>
		/// Only humans can end a turn by button; CPU turns end from CheckAIMove.
		/// </summary>
		public void endTurnClick(object sender, EventArgs e)
		{
			if (players[currPlayer].GetPlayerType()==PlayerType.Human)
			{
				EndTurn();
			}
		}
		public void digClick(object sender, EventArgs e)
		{
			DigTank();
		}
		/// <summary>
		/// Toggles the dug state of currTank and uses up its one action for the turn, the same flag
		/// a move sets. Messages appear only for human players because the CPU also calls this
		/// through AIDigTanks.
		/// </summary>
		public void DigTank()
		{
			// Check if player has tank selected

			if (currTank>=0)
			{
				if (tankList[currTank].GetMoved()==false)
				{
					if (tankList[currTank].GetDigged()==true)
					{
						tankList[currTank].SetDigged(false);
						
						if (players[currPlayer].GetPlayerType()==PlayerType.Human)
						{
							AddMessage("Tank undigged");
						}

					} else {
						tankList[currTank].SetDigged(true);
						
						if (players[currPlayer].GetPlayerType()==PlayerType.Human)
						{
							AddMessage("Tank digged");
						}
					}
					tankList[currTank].SetMoved(true);
				} else {
					if (players[currPlayer].GetPlayerType()==PlayerType.Human)
					{
						AddMessage("You can do only one move per turn");
					}
				}
			} else {
				if (players[currPlayer].GetPlayerType()==PlayerType.Human)
				{
					AddMessage("You need to select tank first");
				}
			}
		}
		

		/// <summary>
		/// Repair costs a tenth of the tank's price and restores a quarter of its maximum hit
		/// points, capped at the maximum. Price 500, maximum 100 and 90 hit points cost 50 and give
		/// 115, cut to 100. A tank already at full health costs nothing. Humans can repair each
		/// tank once per turn; the CPU branch skips that check and all messages.
		/// </summary>
		public void RepairTank()
		{
			// Check if current player is human

			if (players[currPlayer].GetPlayerType()==PlayerType.Human)
			{
				// Human move

				// Check if player has tank selected
				if (currTank>=0)
				{
					if (tankList[currTank].GetRepaired()==false)
					{
						if (players[currPlayer].GetCash()>=tankList[currTank].GetPrice()/10)
						{
							int hp=tankList[currTank].GetHitPoints();
							int max_hp=tankList[currTank].GetMaxHitPoints();
							if (hp==max_hp)
							{
								AddMessage("Tank is fully repaired");
								return;
							} 

							players[currPlayer].SetCash(players[currPlayer].GetCash()-tankList[currTank].GetPrice()/10);

							hp+=max_hp/4;
							if (hp>max_hp)
							{
								hp=max_hp;
							}	
							tankList[currTank].SetHitPoints(hp);

							AddMessage("Tank repaired");

							tankList[currTank].SetRepaired(true);
						} else
						{
							AddMessage("Not enough money for repair this tank");
						}
					} else {
						AddMessage("This tank was repaired in this turn");
					}
				} else {
					AddMessage("Select tank first");
				}
				
			} else {
				// AI move

				if (currTank>=0)
				{
					if (players[currPlayer].GetCash()>=tankList[currTank].GetPrice()/10)
					{
						int hp=tankList[currTank].GetHitPoints();
						int max_hp=tankList[currTank].GetMaxHitPoints();

						if (hp==max_hp)
						{
							return;
						} 

						players[currPlayer].SetCash(players[currPlayer].GetCash()
							-tankList[currTank].GetPrice()/10);

						hp+=max_hp/4;
						if (hp>max_hp)
						{
							hp=max_hp;
						}	
						tankList[currTank].SetHitPoints(hp);
						
						tankList[currTank].SetRepaired(true);
					}
				}
			}
		}
		public void repairClick(object sender, EventArgs e)
		{
			RepairTank();
		}
		/// <summary>
		/// Opens the aiming panel for currTank, loading its stored angle and power. The panel
		/// height set here holds until DrawPanel recomputes it on the next paint.
		/// </summary>
		public void shootBtnClick(object sender, EventArgs e)
		{
			if (currTank<0)
			{
				AddMessage("You need select tank first");
				return;
			}

			if (tankList[currTank].IsMoving()==true)
			{
				AddMessage("Wait for finish moving and try again");
				return;
			}


			isAiming=true;

			this.angleControl.SetAngle(tankList[currTank].GetCannonAngle());
			this.powerControl.SetPower(tankList[currTank].GetPower());
			
			ShowUI(2);
			tankList[currTank].SetAiming(true);

			panelHeight=32*3;

			this.powerControl.SetMaxLimit(tankList[currTank].GetShotRange());
		}
		public void startBtnClick(object sender, EventArgs e)
		{
			NewGame();
		}

		/// <summary>
		/// Starts a game from the menu choices: needs at least two non-None slots, generates
		/// terrain, resets players, places bases apart, clears tanks, and lets a CPU first player
		/// start buying.
		/// </summary>
		public void NewGame()
		{
			isAiming=false;
			
			int playersNum=0;
			// Set up players

			for (int i=0;i<6;i++)
			{
				players[i].SetType(menuPlayerTypes[i]);
				if (players[i].GetPlayerType()!=PlayerType.None)
				{
					playersNum++;
				}
			}

			if (playersNum<2)
			{
				MessageBox.Show("You need to have at least 2 players to start game");
				return;
			}

			bullet.SetState(0);
			// ShowUI(5) matches no layout and just hides every control; the forced Invalidate and
			// Update paint the wait message before Generate blocks the UI thread.
			this.ShowUI(5);
			generating_terrain=true;
			
			this.Invalidate();
			this.Update();

			this.ShowUI(1);

			terrain.Generate();
			generating_terrain=false;

			this.gameState=GameState.Game;

			for (int i=0;i<6;i++)
			{
				players[i].SetName(playerNamesEdit[i].Text);
				players[i].Reset();
				if (players[i].GetPlayerType()!=PlayerType.None)
				{
					players[i].SetPlayerState(Player.PlayerState.Live);
				} else {
					players[i].SetPlayerState(Player.PlayerState.Dead);
				}
			}

			messages[0]=null;
			messages[1]=null;
			messages[2]=null;
			currPlayer=0;
			// Starts with the first non-None slot; the two-player check above guarantees one
			// exists.
			while (players[currPlayer].GetPlayerType()==PlayerType.None)
			{
				currPlayer++;
			}
			currTank=-1;

			// Set random base positions
			bool basesApart=false;

			// All six base positions are redrawn until every pair of live bases has centers at
			// least a third of the terrain width apart. Positions run from 20 to size-81 on each
			// axis, since r.Next(w-100)+20 tops out at w-81.
			Random r=new Random();
			while (basesApart==false)
			{
				basesApart=true;

				for (int i=0;i<6;i++)
				{
					players[i].SetBasePos(new Point(r.Next(terrain.GetWidth()-100)+20, r.Next(terrain.GetHeight()-100)+20));
				}

				for (int i=0;i<6;i++)
				{
					if (players[i].IsPlayerAlive())
					{
						// Only live players get a base size here, 40 by 40 times the scale.
						players[i].SetBaseSize(new Size(m_scaleFactor*40,m_scaleFactor*40));

						for (int p=0;p<6;p++)
						{
							if (i!=p && players[p].IsPlayerAlive())
							{
								float x1, x2, y1, y2, d;
                                         
								x1=players[i].GetBasePos().X+players[i].GetBaseSize().Width/2;
								x2=players[p].GetBasePos().X+players[p].GetBaseSize().Width/2;
                                      
								y1=players[i].GetBasePos().Y+players[i].GetBaseSize().Height/2;
								y2=players[p].GetBasePos().Y+players[p].GetBaseSize().Height/2;
                                      
								d=(float)Math.Sqrt((x1-x2)*(x1-x2)+(y1-y2)*(y1-y2));

								if (d<terrain.GetWidth()/3)
								{
									basesApart=false;
								}
							}
						}
					}
				}
			}

			

			CenterMapOnPlayer();
			
			// Tanks from the last game are cleared before a CPU first player buys, so its
			// purchases start from an empty list.
			this.tankList.Clear();

			if (players[currPlayer].GetPlayerType()==PlayerType.Cpu)
			{
				MakeAIMove();
			}

			this.endTurnBtn.Enabled=true;
			this.nextUnitBtn.Enabled=true;
			this.prevUnitBtn.Enabled=true;
			this.digBtn.Enabled=true;
			this.repairBtn.Enabled=true;
			this.shootBtn.Enabled=true;
		}

		/// <summary>
		/// Cycles the map size through 0, 1 and 2 and updates the label; it applies to the next
		/// terrain generated.
		/// </summary>
		public void mapSizeBtnClick(object sender, EventArgs e)
		{
			int size=terrain.GetSize();
			size++;
			if (size>=3)
			{
				size=0;
			}

			terrain.SetSize(size);

			if (size==0)
			{
				this.mapSizeBtn.Text="Map: Small";
			}
			if (size==1)
			{
				this.mapSizeBtn.Text="Map: Medium";
			}			
			if (size==2)
			{
				this.mapSizeBtn.Text="Map: Big";
			}
		}
		public void aimBtnClick(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Fires only after an aim point is set, a negative AimX meaning none. The tank keeps the
		/// panel's power and angle even when the once-per-turn check then refuses the shot.
		/// </summary>
		public void fireBtnClick(object sender, EventArgs e)
		{
			// Check if player selected point
			if (currTank<0 || tankList[currTank].GetAimX()<0)
			{
				if (players[currPlayer].GetPlayerType()==PlayerType.Human)
				{
					AddMessage("Select point on map first");
				}
				return;
			} else {
				tankList[currTank].SetPower(this.powerControl.GetTankPower());
				tankList[currTank].SetCannonAngle(this.angleControl.GetAngle());
				

				if (tankList[currTank].GetShot()==true)
				{
					AddMessage("You can shot only once in turn");
					return;
				}
				
				Fire();
			}
		}
		/// <summary>
		/// Launches a shell from currTank if it has not fired this turn, is not below zero hit
		/// points, and the player can pay for the weapon. For the CPU, power follows the projectile
		/// range formula R = v^2 sin 2a / g, solved for v^2 and then scaled. If Sin returns 1 and
		/// the distance is 200, v^2 is 1962, so scale 1 gives (int)44.3*2 = 88 and scale 2 gives
		/// 44.29*3/2 = 66. CPU shots also pick a random weapon and are skipped when the target is
		/// beyond the tank's range.
		/// </summary>
		public void Fire()
		{
			if (tankList[currTank].GetShot()==true)
			{
				return;
			}
			
			if (tankList[currTank].GetHitPoints()<0)
			{
				return;
			}

			if (players[tankList[currTank].GetOwner()].GetPlayerType()==PlayerType.Cpu)
			{
				int range=tankList[currTank].CalculateRange();

				if (tankList[currTank].GetDistanceFromAim()>range)
				{
					return;
				}

				int power=(int)(tankList[currTank].GetDistanceFromAim()*9.81/ (
					sinCosTable.Sin(2*tankList[currTank].GetCannonAngle())));
				
				if (m_scaleFactor==1)
				{
					power=(int)Math.Sqrt(power)*2/m_scaleFactor;
				} else {
					power=(int)(Math.Sqrt(power)*3/m_scaleFactor);
				}
				tankList[currTank].SetPower(power);
				weaponControl.SetRandomIndex();
			}

			int price=weaponInfoContainer.GetPrice(weaponControl.GetIndex());
			if (players[currPlayer].GetCash()>=price)
			{
				tankList[currTank].SetShot(true);
				tankList[currTank].CalculateTowerAngle();

				// The trajectory starts at heightData[0], so the profile for currTank must have
				// been sampled first, as CheckAIMove and the aim tap both do.
				bullet.MakeTrajectory(tankList[currTank], heightData[0]);
				bullet.SetState(1);

				Play(strDataDir+"shoot.wav");

				players[currPlayer].SetCash(players[currPlayer].GetCash()-price);
			} else {
				if (players[currPlayer].GetPlayerType()==PlayerType.Human)
				{
					AddMessage("You need at "+price+"$"+" to use this weapon");
				}
			}
		}

		public Point GetTerrainVP()
		{
			Point p=new Point();
			p.X=terrain.GetVPX();
			p.Y=terrain.GetVPY();
			return p;
		}
		/// <summary>
		/// Closes aiming and keeps the panel's power and angle on the tank for the next time it
		/// aims.
		/// </summary>
		public void closeAimBtnClick(object sender, EventArgs e)
		{
			isAiming=false;
			ShowUI(1);
			tankList[currTank].SetAiming(false);
			tankList[currTank].SetPower(this.powerControl.GetPower());
			tankList[currTank].SetCannonAngle(this.angleControl.GetAngle());
		}

		/// <summary>
		/// Samples terrain heights from the cannon toward the aim point one unit per step, stopping
		/// at 1024 samples or the terrain edge, with unsampled entries left at 64. It then paints
		/// heightDataBmp: light blue sky with a green column in each pixel column x below row 64 -
		/// height. A height of 20 fills rows 45 to 63.
		/// </summary>
		public void GenerateHeightData()
		{
			if (currTank<0)
			{
				return;
			}
			
			using (Graphics hbg=Graphics.FromImage(heightDataBmp))
			{

				int cannonX,cannonY;

				cannonX=tankList[currTank].GetCannonX();
				cannonY=tankList[currTank].GetCannonY();

				int aimX,aimY;

				// Calculate slope of aiming
				// And direction step
				// So we avoid stretching arrow
				// for x and y at same time

				aimX=tankList[currTank].GetAimX();
				aimY=tankList[currTank].GetAimY();
			
				double distance;

				distance=(cannonX-aimX)*(cannonX-aimX);
				distance+=(cannonY-aimY)*(cannonY-aimY);

				distance=Math.Sqrt(distance);

			

				// Unit vector pointing from the aim point to the cannon; subtracting it below
				// steps from the cannon toward the aim point.
				double dirX=(cannonX-aimX)/distance;
				double dirY=(cannonY-aimY)/distance;


				distance=Math.Sqrt((cannonX-aimX)*(cannonX-aimX)+(cannonY-aimY)*(cannonY-aimY));

				double xx,yy;

				xx=cannonX;
				yy=cannonY;

				if (distance<Width)
				{
					distance=Width;
				}

				int i;

				for (i=0;i<1024;i++)
				{
					heightData[i]=64;
				}

				// Get heights of given x's

				for (i=0;i<1024;i++)
				{
					if (xx<0 || yy<0 || xx>=terrain.GetWidth() || yy>=terrain.GetHeight())
					{
						break;
					}

					heightData[i]=terrain.GetValue((int)xx,(int)yy);

					xx-=dirX;
					yy-=dirY;
				}

				if (heightData==null)
				{
					heightDataBmp=new Bitmap(Width, 64);
				}

				hbg.FillRectangle(Brushes.LightBlue, 0,0,heightDataBmp.Width, heightDataBmp.Height);

				Rectangle rect=new Rectangle(0,0,this.Width,64);

				// 24-bit pixels are three bytes in blue, green, red order, with rows Stride bytes
				// apart; the bytes are copied out, changed and copied back before UnlockBits. The
				// lock rectangle is the client width by 64, the size OnResize gives the bitmap.
				System.Drawing.Imaging.BitmapData hBitmapData = heightDataBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, 
					System.Drawing.Imaging.PixelFormat.Format24bppRgb);

				IntPtr Scan0=hBitmapData.Scan0;
				int Length=hBitmapData.Stride * heightDataBmp.Height;

				// Declare an array to hold the bytes of the bitmap.
				byte[] bytes = new byte[Length];
				
				// Copy the RGB values into the array.
				System.Runtime.InteropServices.Marshal.Copy(Scan0, bytes, 0, Length);
				
				Random r=new Random();

				// Fill bytes array

				for (int x=0;x<Width && x<heightData.Length;x++)
				{
					for (int y=0;y<64;y++)
					{
						int offset=y*hBitmapData.Stride+x*3;

						if (64-heightData[x]<y)
						{
							bytes[offset+2]=16;
							// Green gets a random addition of up to 39 so the ground looks grainy;
							// red and blue stay low.
							bytes[offset+1]=(byte)(0x79+r.Next(40));
							bytes[offset]=16;
						}
					}
				}
				
				// Copy the RGB values back to the bitmap
				System.Runtime.InteropServices.Marshal.Copy(bytes, 0, Scan0, Length);
				
				// Unlock the bits.
				heightDataBmp.UnlockBits(hBitmapData);
				
			}
		}

		/// <summary>
		/// Ends the current player's turn: gives the dug-tank bonus, clears each tank's per-turn
		/// flags, removes dead tanks, pays cash, passes to the next living non-None player, starts
		/// a CPU turn and sets the turn buttons. Each dug tank has a one-in-two chance of paying 10
		/// to 90 in steps of 10, so two dug tanks can add 0 to 180.
		/// </summary>
		public void EndTurn()
		{
			int playersleft=0;
			for (int i=0;i<6;i++)
			{
				if (players[i].GetHitPoints()>0)
				{
					playersleft++;
				}
			}

			if (playersleft<2)
			{
				EndGame();
				return;
			}

			int digged=0;

			// Tank stuff, reset moved, and shot stuff

			Random r=new Random();
			for (int i=0;i<tankList.Count;i++)
			{
				if (currPlayer==tankList[i].GetOwner())
				{	
					
					if (tankList[i].GetDigged()==true)
					{
						if (r.Next(2)==0)
						{
							digged+=((r.Next(9)+1)*10);
						}
					}

					tankList[i].SetMoved(false);
					tankList[i].SetShot(false);
					tankList[i].SetRepaired(false);
				}
		
			}

			// Remove dead tanks

			for (int i=tankList.Count-1;i>=0;i--)
			{
				if (tankList[i].GetHitPoints()<=0)
				{
					tankList.Remove(tankList[i]);
				}
			}

			// Give money

			if (players[currPlayer].GetPlayerType()==PlayerType.Human)
			{
				AddMessage(players[currPlayer].GetName()+": Cash + $400, + for digged tanks: $"+digged);
			}
			// Every turn pays 400 plus the dig bonus, and a CPU player gets 200 more.
			players[currPlayer].SetCash(players[currPlayer].GetCash()+400+digged);

			if (players[currPlayer].GetPlayerType()==PlayerType.Cpu)
			{
				players[currPlayer].SetCash(players[currPlayer].GetCash()+200);
			}

			// Set next player's move
			int found=0;
			// Searches the slots after currPlayer, then wraps from 0; a player qualifies by hit
			// points and type, not by PlayerState.
			for (int i=currPlayer+1;i<6;i++)
			{
				if (players[i].GetHitPoints()>0 && players[i].GetPlayerType()!=PlayerType.None)
				{
					currPlayer=i;
					found=1;
					break;
				}
			}
			if (found==0)
			{
				for (int i=0;i<currPlayer;i++)
				{
					if (players[i].GetHitPoints()>0 && players[i].GetPlayerType()!=PlayerType.None)
					{
						currPlayer=i;
						break;
					}
				}
			}
			CenterMapOnPlayer();

			// MakeAIMove only buys tanks and sets the Digging phase; the CPU's actions happen on
			// later ticks, after the selection below is cleared.
			if (players[currPlayer].GetPlayerType()==PlayerType.Cpu)
			{
				MakeAIMove();
			}

			currTank=-1;

			for (int i=0;i<tankList.Count;i++)
			{
				tankList[i].SetSelected(-1);
			}

			// The turn buttons are disabled during CPU turns so a human cannot act for the CPU.
			if (players[currPlayer].GetPlayerType()==PlayerType.Cpu)
			{
				this.endTurnBtn.Enabled=false;
				this.nextUnitBtn.Enabled=false;
				this.prevUnitBtn.Enabled=false;
				this.digBtn.Enabled=false;
				this.repairBtn.Enabled=false;
				this.shootBtn.Enabled=false;
			} else {
				this.endTurnBtn.Enabled=true;
				this.nextUnitBtn.Enabled=true;
				this.prevUnitBtn.Enabled=true;
				this.digBtn.Enabled=true;
				this.repairBtn.Enabled=true;
				this.shootBtn.Enabled=true;
			}
		}
		/// <summary>
		/// The CPU buys random tank types while its cash is above 300 plus 250 per tank it owned at
		/// the start, a count that stays fixed during the loop: with two tanks it keeps buying
		/// until cash is 800 or less. A draw of type 0 or 1 is drawn again once, so those types
		/// come up less often.
		/// </summary>
		public void AIBuyTanks()
		{
			Random r=new Random();

			// Count current user's tanks
			int tanks=0;
			for (int i=0;i<tankList.Count;i++)
			{
				if (tankList[i].GetOwner()==currPlayer)
				{
					tanks++;
				}
			}



			while (players[currPlayer].GetCash() > 300+250*tanks)
			{
				// Buy tank or radar (radar is important)
				int tankno=r.Next(tankInfoContainer.max_info);
				if (tankno<2)
				{
					tankno=r.Next(tankInfoContainer.max_info);
				}

				NewTank(tankno);
			}
		}

		/// <summary>
		/// Sets a destination for each of the CPU's tanks that is not dug in. Types 0 and 1 move
		/// relative to the mean position of all live bases, with up to 199 times the scale of
		/// random offset and a clamp inside the terrain margin. Other types head for the nearest
		/// enemy tank or base, but only when it is beyond their range.
		/// </summary>
		public void AISetDestTankPos()
		{
			int playersleft=0;
			for (int i=0;i<6;i++)
			{
				if (players[i].GetHitPoints()>0 && players[i].GetPlayerState()==Player.PlayerState.Live)
				{
					playersleft++;
				}
			}

			if (playersleft<2)
			{
				EndGame();
				return;
			}

			CenterMapOnPoint(players[currPlayer].GetBasePos().X,players[currPlayer].GetBasePos().Y);

			for (int i=0;i<tankList.Count;i++)
			{
				if (tankList[i].GetOwner()==currPlayer)
				{
					this.currTank=i;

					// Calculate range

					int range=tankList[currTank].CalculateRange();


					if (tankList[currTank].GetDigged()==true)
					{
						
					} else {
						
						double destx=tankList[currTank].GetPX();
						double desty=tankList[currTank].GetPY();

						int tankx=tankList[currTank].GetPX();
						int tanky=tankList[currTank].GetPY();

						if (tankList[currTank].GetTankType()==0 || tankList[currTank].GetTankType()==1)
						{
							// Move to enemy's base			

							int sumx=0;
							int sumy=0;
							int count=0;
							for (int i2=0;i2<players.Length;i2++)
							{
								if (players[i2].GetPlayerType()!=PlayerType.None && players[i2].GetHitPoints()>0)
								{
									sumx+=players[i2].GetBasePos().X;
									sumy+=players[i2].GetBasePos().Y;
									count++;
								}
							}

							// The mean includes the CPU's own base, since the loop above does not
							// skip currPlayer.
							destx=sumx/count;
							desty=sumy/count;

							if (players[currPlayer].GetBasePos().X<destx)
							{
								destx=-destx;
							} else {
								destx=terrain.GetWidth()-40*m_scaleFactor;
							}
							if (players[currPlayer].GetBasePos().Y<desty)
							{
								desty=-desty;
							} else {
								desty=terrain.GetHeight()-40*m_scaleFactor;
							}


							Random r=new Random();
							if (destx>tankx)
							{
								destx+=r.Next(200)*m_scaleFactor;
							} else {
								destx-=r.Next(200)*m_scaleFactor;
							}
							if (desty>tanky)
							{
								desty+=r.Next(200)*m_scaleFactor;
							} else {
								desty-=r.Next(200)*m_scaleFactor;
							}
							if (destx<20*m_scaleFactor)
							{
								destx=20*m_scaleFactor;
							}
							if (destx>terrain.GetWidth()-20*m_scaleFactor)
							{
								destx=terrain.GetWidth()-30*m_scaleFactor;
							}
							if (desty<20*m_scaleFactor)
							{
								desty=20*m_scaleFactor;
							}
							if (desty>terrain.GetHeight()-20*m_scaleFactor)
							{
								desty=terrain.GetHeight()-30*m_scaleFactor;
							}
						} else {

							// Move to closest enemy's tank

							double min_dist=90000000; 
							int idx_enemy_base=-1;
							int idx_enemy_tank=-1;
							
							for (int j=0;j<players.Length;j++)
							{
								if (j!=currPlayer && players[j].GetPlayerType()!=PlayerType.None && players[j].GetHitPoints()>0)
								{
                                         // Base distance is measured to the base's bottom-right
                                         // corner, which is also where the tank is sent.
                                         double curr_dist=Math.Sqrt((players[j].GetBasePos().X+players[j].GetBaseSize().Width-tankx)*(players[j].GetBasePos().X+players[j].GetBaseSize().Width-tankx)
										+(players[j].GetBasePos().Y+players[j].GetBaseSize().Height-tanky)*(players[j].GetBasePos().Y+players[j].GetBaseSize().Height-tanky));
										if (curr_dist<min_dist)
										{
											min_dist=curr_dist;
											idx_enemy_base=j;
										}
								}
							}

							double min_enemy_tank_dist=90000000;

							for (int j=0;j<this.tankList.Count;j++)
							{
								if (j!=currTank && tankList[j].GetOwner()!=currPlayer)
								{
									double curr_dist=Math.Sqrt((tankList[j].GetPX()-tankx)*(tankList[j].GetPX()-tankx)
										+(tankList[j].GetPY()-tanky)*(tankList[j].GetPY()-tanky));
									if (curr_dist<min_enemy_tank_dist)
									{
										min_enemy_tank_dist=curr_dist;
										idx_enemy_tank=j;
									}

									// Any enemy tank owned by a human is chosen at once, with its
									// distance set just past range, so the CPU tank always moves
									// toward it.
									if (players[tankList[j].GetOwner()].GetPlayerType()==PlayerType.Human)
									{
										min_enemy_tank_dist=range+1;
										idx_enemy_tank=j;
										break;
									}
								}
							}

							if (min_enemy_tank_dist<min_dist)
							{
								if (min_enemy_tank_dist>range)
								{
									destx=tankList[idx_enemy_tank].GetPX();
									desty=tankList[idx_enemy_tank].GetPY();
								}
							}
							else
							{
								if (idx_enemy_base<0)
								{
									EndGame();
									return;
								}

								if (min_dist>range)
								{
									destx=players[idx_enemy_base].GetBasePos().X+players[idx_enemy_base].GetBaseSize().Width;
									desty=players[idx_enemy_base].GetBasePos().Y+players[idx_enemy_base].GetBaseSize().Height;
								}
							}

							if (destx<20*m_scaleFactor)
							{
								destx=20*m_scaleFactor;
							}
							if (destx>terrain.GetWidth()-20*m_scaleFactor)
							{
								destx=terrain.GetWidth()-20*m_scaleFactor;
							}
							if (desty<20*m_scaleFactor)
							{
								desty=20*m_scaleFactor;
							}
							if (desty>terrain.GetHeight()-20*m_scaleFactor)
							{
								desty=terrain.GetHeight()-20*m_scaleFactor;
							}
						}
						tankList[currTank].SetDestPos((int)destx,(int)desty);
					}
				}
			}
		}

		/// <summary>
		/// Points each CPU tank that is not dug in at the nearer of the closest enemy tank, zero or
		/// more hit points, and the closest enemy base; bases are ranked by their bottom-right
		/// corner but aimed at their center. With no live enemy base and no closer tank the game
		/// ends.
		/// </summary>
		public void AIAimTanks()
		{
			for (int i=0;i<tankList.Count;i++)
			{
				if (tankList[i].GetOwner()==currPlayer)
				{
					this.currTank=i;

					if (tankList[currTank].GetDigged()==true)
					{
						
					} else {
						double aimx=tankList[currTank].GetPX();
						double aimy=tankList[currTank].GetPY();

						double minDistBase=90000000; 
						int tankx=tankList[currTank].GetPX();
						int tanky=tankList[currTank].GetPY();

						int idxBase=-1;
						int idxTank=-1;
						
						for (int p=0;p<players.Length;p++)
						{
							if (p!=currPlayer && players[p].GetPlayerType()!=PlayerType.None && players[p].GetHitPoints()>0)
							{
								double currDistBase=Math.Sqrt((players[p].GetBasePos().X+players[p].GetBaseSize().Width-tankx)*(players[p].GetBasePos().X+players[p].GetBaseSize().Width-tankx)
									+(players[p].GetBasePos().Y+players[p].GetBaseSize().Height-tanky)*(players[p].GetBasePos().Y+players[p].GetBaseSize().Height-tanky));
								if (currDistBase<minDistBase)
								{
									minDistBase=currDistBase;
									idxBase=p;
								}
							}
						}

						double minDistTank=90000000;

						for (int p=0;p<this.tankList.Count;p++)
						{
							if (p!=currTank && tankList[p].GetOwner()!=currPlayer && tankList[p].GetHitPoints()>=0)
							{
								double currDistTank=Math.Sqrt((tankList[p].GetPX()-tankx)*(tankList[p].GetPX()-tankx)
									+(tankList[p].GetPY()-tanky)*(tankList[p].GetPY()-tanky));
								if (currDistTank<minDistTank)
								{
									minDistTank=currDistTank;
									idxTank=p;
								}
							}
						}
						
						if (minDistTank<minDistBase)
						{
							aimx=tankList[idxTank].GetPX();
							aimy=tankList[idxTank].GetPY();
						}
						else if (idxBase<0)
						{
							EndGame();
						} else {
							aimx=players[idxBase].GetBasePos().X+players[idxBase].GetBaseSize().Width/2;
							aimy=players[idxBase].GetBasePos().Y+players[idxBase].GetBaseSize().Height/2;
						}
						tankList[currTank].SetAimPoint((int)aimx,(int)aimy);
					}
				}
			}
		}
		public void AIShot()
		{
		}

		public void AIRepairTank()
		{
			RepairTank();
		}

		public Bitmap GetMenuBackBitmap()
		{
			return this.menuBackBitmap;
		}

		/// <summary>
		/// Radar types 0 and 1 dig in once farther than two base widths from their own base's
		/// center; a base 40 wide means beyond 80.
		/// </summary>
		public void AIDigTanks()
		{
			if (tankList[currTank].GetTankType()==0 || tankList[currTank].GetTankType()==1)
			{
				// If this is radar, and away from base, dig

				double dist=0;
				int base_x,base_y,tank_x,tank_y;

				base_x=(players[currPlayer].GetBasePos().X+players[currPlayer].GetBaseSize().Width/2);
				base_y=(players[currPlayer].GetBasePos().Y+players[currPlayer].GetBaseSize().Height/2);
				tank_x=(tankList[currTank].GetPX());
				tank_y=(tankList[currTank].GetPY());

				dist=Math.Sqrt((base_x-tank_x)*(base_x-tank_x)+(base_y-tank_y)*(base_y-tank_y));
                     
				if (dist>players[currPlayer].GetBaseSize().Width*2 && tankList[currTank].GetDigged()==false)
				{
					DigTank();
				}
			}
		}

		/// <summary>
		/// Starts a CPU turn: allows one EndTurn, buys tanks now, and leaves the rest to
		/// CheckAIMove from the next tick.
		/// </summary>
		public void MakeAIMove()
		{
			ai_turn_done=false;
			AIBuyTanks();
			aiMoveStep=AIMoveStep.Digging;
		}

		public int GetScaleFactor()
		{
			return m_scaleFactor;
		}

		/// <summary>
		/// Hides every control, then shows the set for ui: 0 menu, 1 turn buttons, 2 aiming panel.
		/// Any other value leaves everything hidden. Saving is enabled only in mode 1, and the
		/// angle and power controls are visible only in mode 2. aimBtn is never shown; DrawPanel
		/// uses only its position.
		/// </summary>
		public void ShowUI(int ui)
		{
			for (int i=0;i<6;i++)
			{
				playerNamesEdit[i].Hide();
				playerTypeBtn[i].Hide();
			}
			startBtn.Hide();
			mapSizeBtn.Hide();
			endTurnBtn.Hide();
			nextUnitBtn.Hide();
			prevUnitBtn.Hide();
			digBtn.Hide();
			shootBtn.Hide();
			repairBtn.Hide();
			aimBtn.Hide();
			closeAimBtn.Hide();
			fireBtn.Hide();
			this.weaponControl.Hide();
            this.menuSaveGame.Enabled=false;

			this.angleControl.SetVisible(false);
			this.powerControl.SetVisible(false);

			if (ui==0)
			{
				// Main menu UI

				

				for (int i=0;i<6;i++)
				{
					if (menuPlayerTypes[i]==PlayerType.Human)
					{
						// Each slot button gets the bitmap of the type that comes next in the
						// cycle along with the current type's bitmap.
						playerTypeBtn[i].SetBitmaps(gCpuBmp, gHumanBmp);
					}
					if (menuPlayerTypes[i]==PlayerType.Cpu)
					{
						playerTypeBtn[i].SetBitmaps(gNoneBmp, gCpuBmp);
					}
					if (menuPlayerTypes[i]==PlayerType.None)
					{
						playerTypeBtn[i].SetBitmaps(gHumanBmp, gNoneBmp);
					}

					playerNamesEdit[i].Show();
					playerTypeBtn[i].Show();
				}
				startBtn.Show();
				mapSizeBtn.Show();
			}
			if (ui==1)
			{
				// Game menu UI

				endTurnBtn.Show();
				nextUnitBtn.Show();
				prevUnitBtn.Show();
				digBtn.Show();
				shootBtn.Show();
				repairBtn.Show();

                this.menuSaveGame.Enabled=true;

				Relayout();
			}
			if (ui==2)
			{
				// Game menu UI

				closeAimBtn.Show();
				fireBtn.Show();
				nextUnitBtn.Visible=true;
				prevUnitBtn.Visible=true;

				powerControl.SetVisible(true);
				angleControl.SetVisible(true);

				angleControl.SetSize(new Size(63, 63));
				angleControl.SetPosition(new Point(0, fireBtn.Top-4-64));

				powerControl.SetSize(new Size(closeAimBtn.Left-10,closeAimBtn.Height));
				powerControl.SetPosition(new Point(5,closeAimBtn.Top));

				this.weaponControl.Show();
				Relayout();
			}
		}

		/// <summary>
		/// Draws the wait message alone while terrain is generating; otherwise tiles the background
		/// two by two from the top-left and places the title above the slot grid, or to the right
		/// of it in landscape.
		/// </summary>
		public void DrawMainMenu(System.Drawing.Graphics g)
		{
			if (generating_terrain==true)
			{
				g.DrawString("Generating terrain\n\nDepends on device speed it could take few seconds",
					this.mediumFont, 
					Brushes.White, new Rectangle(0,Height/3,Width,Height/3), strCenter);

				return;
			}

			g.DrawImage(this.menuBackBitmap,0,0);
			g.DrawImage(this.menuBackBitmap,menuBackBitmap.Width,0);
			g.DrawImage(this.menuBackBitmap,0,menuBackBitmap.Height);
			g.DrawImage(this.menuBackBitmap,menuBackBitmap.Width,menuBackBitmap.Height);
			// Draw title based on orientation

			if (m_isLandscape==false)
			{
				g.DrawString("Settings", this.bigFont, Brushes.Orange, new Rectangle(0,0,Width,playerTypeBtn[0].Top), strCenter);
			} else {
				g.DrawString("Settings", this.bigFont, Brushes.Orange, new Rectangle(playerTypeBtn[2].Right,0,Width-playerTypeBtn[2].Right,playerTypeBtn[3].Top), strCenter);
			}
			
		}

		/// <summary>
		/// Draws the minimap at the bottom-left and sets panelHeight to its height plus 10. World
		/// points scale by minimap size over terrain size: terrain 800 wide and minimap 80 give
		/// 0.1, so a base at x 300 lands 30 pixels in, plus the 5-pixel margin. The white frame at
		/// the end marks the visible part of the map.
		/// </summary>
		public void DrawMiniMap(Graphics gx)
		{
			Bitmap miniBitmap= terrain.GetMiniMapBitmap();

			Pen p=Pens.White;
			Rectangle r=new Rectangle(5,Height-5-miniBitmap.Height,miniBitmap.Width,miniBitmap.Height);
			gx.DrawImage(miniBitmap, 5,Height-5-miniBitmap.Height);
			gx.DrawRectangle(p, r);

			panelHeight=miniBitmap.Height+10;

			float visibleWidth=(float)Width/(float)terrain.GetWidth()*(float)miniBitmap.Width;
			float vpX=(float)terrain.GetVPX()/(float)terrain.GetWidth()*(float)miniBitmap.Width;

			// Only the space above the panel counts as visible map height.
			float visibleHeight=(float)(Height-panelHeight)/(float)terrain.GetHeight()*(float)miniBitmap.Height;
			float vpY=(float)terrain.GetVPY()/(float)terrain.GetHeight()*(float)miniBitmap.Height;

			// Draw bases on terrain

			int baseXsize, baseYsize;
			Size base_size;

			base_size= players[0].GetBaseSize();
			baseXsize=(int)((float)base_size.Width/(float)terrain.GetWidth()*(float)miniBitmap.Width);
			baseYsize=(int)((float)players[0].GetBaseSize().Height/(float)terrain.GetHeight()*(float)miniBitmap.Height);

			for (int i=0;i<6;i++)
			{
				if (players[i].IsPlayerAlive())
				{
					int centerX, centerY;

					centerX=(int)((float)players[i].GetBasePos().X/(float)terrain.GetWidth()*(float)miniBitmap.Width);
					centerY=(int)((float)players[i].GetBasePos().Y/(float)terrain.GetHeight()*(float)miniBitmap.Height);
                         
					Rectangle baseRect=new Rectangle(5+centerX,
						Height-miniBitmap.Height-5+centerY,
						baseXsize,baseYsize);

					Brush b;
					if (i==0)
					{
						b=red_brush;
					} else if (i==1)
					{
						b=blue_brush;
					} else if (i==2)
					{
						b=dark_green_brush;
					} else if (i==3) {
						b=yellow_brush;
					} else if (i==4) {
						b=violet_brush;
					} else if (i==5) {
						b=gray_brush;
					} else {
						b=black_brush;
					}

					gx.FillRectangle(b,baseRect);

					// draw tanks

					for (int j=0;j<tankList.Count;j++)
					{
						int tx=tankList[j].GetPX();
						int ty=tankList[j].GetPY();
						int o=tankList[j].GetOwner();

						centerX=(int)((float)tx/(float)terrain.GetWidth()*(float)miniBitmap.Width);
						centerY=(int)((float)ty/(float)terrain.GetHeight()*(float)miniBitmap.Height);

						if (o==0)
						{
							b=red_brush;
						} else if (o==1)
						{
							b=blue_brush;
						} else if (o==2)
						{
							b=dark_green_brush;
						} else if (o==3) {
							b=yellow_brush;
						} else if (o==4) {
							b=violet_brush;
						} else if (o==5) {
							b=gray_brush;
						} else {
							b=black_brush;
						}

						Rectangle ro=new Rectangle(5+centerX,
							Height-miniBitmap.Height-5+centerY,2,2);

						gx.FillRectangle(b,ro);
					}
				}
			}
			// Draw terrain's visible area

			Rectangle rvp=new Rectangle((int)(5+vpX),(int)(Height-miniBitmap.Height-5+vpY),(int)visibleWidth,(int)visibleHeight);
			gx.DrawRectangle(p,rvp);
		}

		/// <summary>
		/// Fills the panel with the height from the last paint, then draws the aiming tools or the
		/// minimap. While aiming, the panel reaches from just above the profile strip to the bottom
		/// of the window.
		/// </summary>
		public void DrawPanel(Graphics gx)
		{
			gx.FillRectangle(this.dark_gray_brush, new Rectangle(0, Height-panelHeight, Width, panelHeight));

			
			if (isAiming)
			{
				int aimTop=this.aimBtn.Top;
				
				panelHeight=heightDataBmp.Height+4+Height-aimBtn.Top;

				// Without an aim point the panel shows a hint instead of the profile and angle
				// control.
				if (currTank>=0 && tankList[currTank].GetAimX()<0)
				{
					System.Drawing.SizeF s=gx.MeasureString("Click on map to select target",this.mediumFont);
					gx.DrawString("No aim point selected.\nClick on map to select target", 
						this.mediumFont, 
						Brushes.White,
						new Rectangle(0, Height-panelHeight+32-(int)s.Height, Width, (int)(s.Height*2.5)), strCenter);
				} else {
					gx.DrawImage(heightDataBmp, 0,aimTop-4-heightDataBmp.Height);
					angleControl.Draw(gx);
				}
                    
				powerControl.Draw(gx);

				// Draw weapon's description

				int id=weaponControl.GetIndex();

				string strWeaponInfo=
					"Selected weapon: \n"+
					weaponInfoContainer.GetName(id)+
					", Damage: "+weaponInfoContainer.GetDamage(id)+
					"\nPrice: "+weaponInfoContainer.GetPrice(id)+
					", Range: "+weaponInfoContainer.GetRadius(id)+
					"\n";
				SizeF strSize;

				strSize=gx.MeasureString(strWeaponInfo, infoFont);
				gx.DrawString(strWeaponInfo, infoFont, wheat_brush, 
					new Rectangle(Width-(int)strSize.Width-6,1,(int)strSize.Width,
					this.panelHeight));

			} else 
			{
				DrawMiniMap(gx);
			}
		}
		
		public void DrawBases(Graphics g)
		{
			Point vp=new Point();

			vp.X=terrain.GetVPX();
			vp.Y=terrain.GetVPY();
			
			for (int i=0;i<6;i++)
			{
				if (players[i].IsPlayerAlive())
				{
					players[i].SetDrawingOffset(vp.X, vp.Y);
					players[i].Draw(g);
				}
			}
		}
		/// <summary>
		/// Draws nothing unless a shell is flying. For human players the flight path so far is
		/// plotted in the profile strip, offset by 64 minus heightData[0] like the impact test; the
		/// shell itself is drawn in map coordinates minus the viewport.
		/// </summary>
		public void DrawBullet(Graphics g)
		{
			if (bullet.GetState()==0)
			{
				return;
			}

			if (players[currPlayer].GetPlayerType()==BattleFieldForm.PlayerType.Human)
			{
				for (int i=0;i<bullet.GetCurrTime();i++)
				{
					Rectangle r=new Rectangle((int)bullet.GetXAt(i),
						Height-this.panelHeight+ (int)bullet.GetYAt(i)+64-this.heightData[0],
						3,3);

					g.FillRectangle(yellow_brush,r);
				}
			}

			Rectangle r1=new Rectangle(bullet.GetPX()-terrain.GetVPX(), 
				bullet.GetPY()-terrain.GetVPY(), 3,3);
			
			g.FillRectangle(yellow_brush, r1);
		}

		/// <summary>
		/// Every tank in tankList, of any owner, gets the viewport offset and draws itself.
		/// </summary>
		public void DrawTanks(Graphics g)
		{
			Point vp=new Point();

			vp.X=terrain.GetVPX();
			vp.Y=terrain.GetVPY();

			for (int i=0;i<tankList.Count;i++)
			{
				tankList[i].SetDrawingOffset(vp);
				tankList[i].Draw(g);
			}
		}

		/// <summary>
		/// Shows the current player's name and, for humans, cash at the top left, and the three
		/// messages stacked above the panel with the newest nearest to it. While aiming, the lines
		/// move up one button height to clear the raised buttons.
		/// </summary>
		public void DrawInfo(Graphics g)
		{
			SolidBrush fillBrush=wheat_brush;
			string player_info=players[currPlayer].GetName();

			if (players[currPlayer].GetPlayerType()==PlayerType.Human)
			{
				player_info+="\nCash: "+players[currPlayer].GetCash();
				g.DrawString(player_info, this.mediumFont, fillBrush, new Rectangle(0,0,Width,100));
			}

			for (int i=0;i<3;i++)
			{
				System.Drawing.SizeF fontSize=g.MeasureString(messages[0], smallFont);

				int adjust=0;
				if (isAiming)
				{
					adjust=nextUnitBtn.Height;
				}
				g.DrawString(messages[i], smallFont, fillBrush,new Rectangle(2,Height-adjust-panelHeight-(int)(fontSize.Height*1.1*(i+1)),Width,(int)(fontSize.Height*1.1)));
			}

			g.DrawString(player_info, this.mediumFont, fillBrush, new Rectangle(0,0,Width,100));
		}
		/// <summary>
		/// Order sets layering: terrain, bases, tanks, then the panel over them, the shell over the
		/// panel so its path shows in the profile strip, and text last.
		/// </summary>
		public void DrawGame(Graphics g)
		{
			
			g.Clear(Color.Black);
			g.DrawImage(terrain.GetTerrainBitmap(), -terrain.GetVPX(), -terrain.GetVPY());

			DrawBases(g);
			DrawTanks(g);
			DrawPanel(g);
			DrawBullet(g);
			DrawInfo(g);
		}

		/// <summary>
		/// Drawing into the back buffer and copying it once, with OnPaintBackground left empty so
		/// nothing erases the window first, avoids flicker.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_backBitmap==null)
			{
				return;
			}
			
			Graphics g=Graphics.FromImage(m_backBitmap);

			if (this.gameState==BattleFieldForm.GameState.MainMenu)
			{
				DrawMainMenu(g);
			}

			if (this.gameState==BattleFieldForm.GameState.Game)
			{
				DrawGame(g);
			}
			g.Dispose();
			
			e.Graphics.DrawImage(m_backBitmap,0,0);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			
		}
		/// <summary>
		/// Recreates the back buffer and profile bitmap at the new size and resamples the profile
		/// while aiming. It then lays out the menu: three columns of slot buttons with name boxes
		/// in two rows. Setting ClientSize in InitializeComponent already calls this before InitUI,
		/// which is why the button array is checked for null.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (m_backBitmap!=null)
			{
				this.m_backBitmap.Dispose();
			}
			
			m_backBitmap=new Bitmap(Width, Height);

			m_isLandscape=false;
			if (Width>Height)
			{
				m_isLandscape=true;
			}

			if (heightDataBmp!=null)
			{
				heightDataBmp.Dispose();
			}

			heightDataBmp=new Bitmap(Width,64);
			
			if (isAiming==true)
			{
				GenerateHeightData();
			}
			
			if (this.playerTypeBtn==null)
			{
				return;
			}

			if (m_isLandscape==false)
			{
				// Lay out menu

				double ratio;
				ratio=(double)Width/(double)Height;

				// Three columns with 5 pixels of margin and 10-pixel gaps; Width 240 gives w 70
				// and columns at x 5, 85 and 165.
				int w=(Width-30)/3;
				
				int top_y;
				
				top_y=w;
				if (ratio>0.7)
				{
					top_y=top_y/2;
				}
				
				playerTypeBtn[0].Location=new Point(5,top_y);
				playerNamesEdit[0].Location=new Point(5,top_y+w);
				playerTypeBtn[1].Location=new Point(5+10+w,top_y);
				playerNamesEdit[1].Location=new Point(5+10+w,top_y+w);
				playerTypeBtn[2].Location=new Point(5+20+w*2,top_y);
				playerNamesEdit[2].Location=new Point(5+20+w*2,top_y+w);
				int tmp_y=playerNamesEdit[0].Bottom+10*m_scaleFactor;
				playerTypeBtn[3].Location=new Point(5,tmp_y);
				playerNamesEdit[3].Location=new Point(5,tmp_y+w);
				playerTypeBtn[4].Location=new Point(5+10+w,tmp_y);
				playerNamesEdit[4].Location=new Point(5+10+w,tmp_y+w);
				playerTypeBtn[5].Location=new Point(5+20+w*2,tmp_y);
				playerNamesEdit[5].Location=new Point(5+20+w*2,tmp_y+w);
				
				for (int i=0;i<6;i++)
				{
					playerTypeBtn[i].Size=new Size(w,w);
					playerNamesEdit[i].Size=new Size(w,14*m_scaleFactor);
				}
			
				startBtn.Size=new Size(this.Width/2,this.Width/10);
				startBtn.Location=new Point(this.Width/2-startBtn.Width/2, this.Height-(int)(startBtn.Height*1.2));

				mapSizeBtn.Size=new Size(this.Width/2,this.Width/10);
				mapSizeBtn.Location=new Point(this.Width/2-mapSizeBtn.Width/2, startBtn.Top-mapSizeBtn.Height-4);

			} else {
				// Lay out menu for landscape mode

				int w=(Height-30)/3;
				
				int w1=w/3;

				playerTypeBtn[0].Location=new Point(5,w1);
				playerNamesEdit[0].Location=new Point(5,w1+w);
				playerTypeBtn[1].Location=new Point(5+10+w,w1);
				playerNamesEdit[1].Location=new Point(5+10+w,w1+w);
				playerTypeBtn[2].Location=new Point(5+20+w*2,w1);
				playerNamesEdit[2].Location=new Point(5+20+w*2,w1+w);

				int tmp_y=playerNamesEdit[0].Bottom+10*m_scaleFactor;

				playerTypeBtn[3].Location=new Point(5,tmp_y);
				playerNamesEdit[3].Location=new Point(5,tmp_y+w);
				playerTypeBtn[4].Location=new Point(5+10+w,tmp_y);
				playerNamesEdit[4].Location=new Point(5+10+w,tmp_y+w);
				playerTypeBtn[5].Location=new Point(5+20+w*2,tmp_y);
				playerNamesEdit[5].Location=new Point(5+20+w*2,tmp_y+w);
				
				for (int i=0;i<6;i++)
				{
					playerTypeBtn[i].Size=new Size(w,w);
					playerNamesEdit[i].Size=new Size(w,14*m_scaleFactor);
				}

				// In landscape the start and map buttons are centered in the space right of the
				// slot grid: sizeX is half the free width, so the button starts at grid edge plus
				// sizeX.
				int newX=this.playerNamesEdit[5].Right;

				startBtn.Size=new Size(this.Height*5/9,this.Height/6);

				int sizeX=this.Width-startBtn.Width-newX;
				sizeX/=2;

				startBtn.Location=new Point(Width-startBtn.Width-sizeX, 
					this.Height-(int)(startBtn.Height*1.5));

				mapSizeBtn.Size=new Size(this.Height*5/9,this.Height/6);
				mapSizeBtn.Location=new Point(Width-mapSizeBtn.Width-sizeX, startBtn.Top-mapSizeBtn.Height-10);


			}

			Relayout(); 
		}
		/// <summary>
		/// Places the game buttons, all 70 by 22 times the scale, in two columns at the bottom
		/// right: end turn and repair at the bottom, dig and shoot above, next and previous above
		/// those. Fire and the unused aim button share one spot above close. While aiming, next and
		/// previous move up above the angle control.
		/// </summary>
		public void Relayout()
		{
			// Lays out buttons
			
			int screen_width, screen_height;
			screen_width=this.Width;
			screen_height=this.Height;

			Size btn_size=new Size(70*m_scaleFactor,22*m_scaleFactor);

			endTurnBtn.Size=btn_size;
			repairBtn.Size=btn_size;
			digBtn.Size=btn_size;
			shootBtn.Size=btn_size;
			nextUnitBtn.Size=btn_size;
			prevUnitBtn.Size=btn_size;
			fireBtn.Size=btn_size;
			closeAimBtn.Size=btn_size;
			aimBtn.Size=btn_size;

			endTurnBtn.Location=new Point(screen_width-endTurnBtn.Width-1,screen_height-1-endTurnBtn.Height);
			repairBtn.Location=new Point(screen_width-endTurnBtn.Width-repairBtn.Width-2,screen_height-1-endTurnBtn.Height);
			digBtn.Location=new Point(screen_width-digBtn.Width-1,screen_height-endTurnBtn.Height-2-digBtn.Height);
			shootBtn.Location=new Point(screen_width-digBtn.Width-shootBtn.Width-2,screen_height-endTurnBtn.Height-2-shootBtn.Height);
			nextUnitBtn.Location=new Point(screen_width-nextUnitBtn.Width-1,screen_height-endTurnBtn.Height-2-shootBtn.Height-1-nextUnitBtn.Height);
			prevUnitBtn.Location=new Point(screen_width-nextUnitBtn.Width-prevUnitBtn.Width-2,screen_height-endTurnBtn.Height-2-shootBtn.Height-1-nextUnitBtn.Height);
			fireBtn.Location=new Point(screen_width-aimBtn.Width-1,screen_height-closeAimBtn.Height-aimBtn.Height-2);
			closeAimBtn.Location=new Point(screen_width-closeAimBtn.Width-1,screen_height-closeAimBtn.Height-1);
			aimBtn.Location=new Point(screen_width-aimBtn.Width-1,screen_height-closeAimBtn.Height-aimBtn.Height-2);

			angleControl.SetSize(new Size(63, 63));
			angleControl.SetPosition(new Point(0, fireBtn.Top-4-64));
			
			powerControl.SetSize(new Size(closeAimBtn.Left-10,closeAimBtn.Height*2/3));
			powerControl.SetPosition(new Point(5,closeAimBtn.Top+closeAimBtn.Height/3));

			weaponControl.Size=new Size(closeAimBtn.Left-10,closeAimBtn.Height*4/3);
			weaponControl.Location=new Point(5,fireBtn.Top);

			if (isAiming==true)
			{
				nextUnitBtn.Location=new Point(screen_width-nextUnitBtn.Width-1,fireBtn.Top-68-nextUnitBtn.Height);
				prevUnitBtn.Location=new Point(screen_width-nextUnitBtn.Width-prevUnitBtn.Width-2,fireBtn.Top-68-nextUnitBtn.Height);
			}

		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			Exit();
		}

		/// <summary>
		/// Asks to confirm and, during a game, offers to save; SaveGame itself refuses during a CPU
		/// turn. The Exiting state stops game ticks before Close.
		/// </summary>
		public void Exit()
		{
			if (MessageBox.Show("Do you want exit game?", 
				"Tank Wars", 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button3)==DialogResult.Yes)
			{
				if (gameState==GameState.Game)
				{
					if (MessageBox.Show("Do you want save current game?", 
						"Tank Wars", 
						MessageBoxButtons.YesNo, 
						MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button1)==DialogResult.Yes)
					{
						this.SaveGame();
					}
				}

				this.gameState=GameState.Exiting;
				Close();
			}
		}

		/// <summary>
		/// Converts the tap to world coordinates and returns the first tank whose box, centered on
		/// its position, strictly contains it. Only tanks of the current player are matched, and
		/// only when that player is human; otherwise it returns -1.
		/// </summary>
		public int CheckTankSelection(int mx, int my)
		{
			// Translate screen to world

			mx+=terrain.GetVPX();
			my+=terrain.GetVPY();

			for (int i=0;i<tankList.Count;i++)
			{
				int posX=tankList[i].GetPX(),posY=tankList[i].GetPY(),width=tankList[i].GetWidth(),height=tankList[i].GetHeight();
                    

				posX-=width/2;
				posY-=height/2;

				if (mx>posX && mx<posX+width && my>posY && my<posY+height && tankList[i].GetOwner()==currPlayer 
					&& players[tankList[i].GetOwner()].GetPlayerType()==PlayerType.Human)	
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Press position, compared on release to tell a tap from a drag.
		/// </summary>
		int mouseXDown, mouseYDown;
		private void BattleFieldForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.gameState==GameState.Game)
			{
				this.mouseXDown=e.X;
				mouseYDown=e.Y;

				m_startPanningX=e.X;
				m_startPanningY=e.Y;
			}
		}

		/// <summary>
		/// With a button held, a drag above the panel pans the map by the pointer's movement,
		/// clamped like CenterMapOnPoint. In the panel it adjusts angle or power, or, when not
		/// aiming, jumps the view to the touched minimap point. On the minimap the touched fraction
		/// is shifted back by half the screen width and a quarter of the screen height as fractions
		/// of the terrain: minimap 80 wide, terrain 800 and Width 240 turn a tap at 40 into vpX
		/// 280.
		/// </summary>
		private void BattleFieldForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.gameState==GameState.Game && e.Button!=MouseButtons.None)
			{
				// Check if player is panning terrain

				if (e.Y<this.Height-panelHeight)
				{
					int newVpX=terrain.GetVPX(),newVpY=terrain.GetVPY();
					
					newVpX-=e.X-m_startPanningX;
					this.m_startPanningX=e.X;
					
					if (newVpX<0)
					{
						newVpX=0;
					}
					if (newVpX>terrain.GetWidth()-Width)
					{
						newVpX=terrain.GetWidth()-Width;
					}
					newVpY-=e.Y-m_startPanningY;
					this.m_startPanningY=e.Y;
					
					if (newVpY<0)
					{
						newVpY=0;
					}
					if (newVpY>terrain.GetHeight()-Height+panelHeight)
					{
						newVpY=terrain.GetHeight()-Height+panelHeight;
					}
					
					terrain.SetVP(newVpX, newVpY);
					
					Invalidate();
				} else if (angleControl.IsAngleControlArea(new Point(e.X, e.Y))==true)
				{
					angleControl.AdjustAngle(new Point(e.X, e.Y));
				}else if (this.powerControl.IsPowerControlArea(new Point(e.X, e.Y))==true)
				{
					powerControl.AdjustPower(new Point(e.X, e.Y));
				} else
				{
					int miniWidth=terrain.GetMiniMapBitmap().Width;
					int miniHeight=terrain.GetMiniMapBitmap().Height;
					
					if (isAiming==false && e.Y>Height-5-miniHeight && 
						e.Y<Height-5 && e.X>5 && e.X<5+miniWidth)
					{
						// Map touch

						int nx=e.X-5;
						int ny=e.Y-(Height-5-miniHeight);
					
						// nx, ny  - local map coordinate

						float mx=((float)nx/(float)miniWidth)-((float)Width/(float)terrain.GetWidth()/2);
						float my=((float)ny/(float)miniHeight)-((float)Height/(float)terrain.GetHeight()/4);
						// mx, my - normal map coord

						int vpX=(int)(terrain.GetWidth()*mx);
						int vpY=(int)(terrain.GetHeight()*my);

						if (vpX<0)
						{
							vpX=0;
						}
						if (vpX>terrain.GetWidth()-Width)
						{
							vpX=terrain.GetWidth()-Width;
						}
						if (vpY<0)
						{
							vpY=0;
						}
						if (vpY>terrain.GetHeight()-Height+panelHeight)
						{
							vpY=terrain.GetHeight()-Height+panelHeight;
						}

						terrain.SetVP(vpX, vpY);
					}
				}
			}
		}

		/// <summary>
		/// Acts on taps only, moves smaller than 6 pixels times the scale, above the panel. Without
		/// aiming, a tap on an own tank selects it, and a tap elsewhere sends the selected tank
		/// there if it is not dug in and has not acted this turn. While aiming, the tap sets the
		/// aim point and resamples the profile. Nothing happens during a CPU turn while a CPU tank
		/// is selected.
		/// </summary>
		private void BattleFieldForm_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.gameState==GameState.Game)
			{
				// Do logic

				// Selecting tank, moving tank, selecting point

				double dist=Math.Sqrt((e.X-mouseXDown)*(e.X-mouseXDown)+(e.Y-mouseYDown)*(e.Y-mouseYDown));
				
				if (currPlayer>=0 && currTank>=0 && currTank<this.tankList.Count  && players[currPlayer].GetPlayerType()!=PlayerType.Human)
				{
					return;
				}
				
				if (isAiming==false)
				{
					if (e.Y<Height-panelHeight && dist<6*m_scaleFactor)
					{
						int t=CheckTankSelection(e.X, e.Y);
						
						if (t>=0)
						{
							this.SelectTank(t);
						} else {
							if (currPlayer>=0 && currTank>=0)
							{
								if (tankList[currTank].GetDigged()==false)
								{
									if (tankList[currTank].GetMoved()==false)
									{
										tankList[currTank].SetDestPos(e.X+terrain.GetVPX(),e.Y+terrain.GetVPY());
										Play(strDataDir+"tankmove.wav");
										movingSoundPlaying=true;
										
										tankList[currTank].SetMoved(true);
									} else {
										this.AddMessage("You can move tank only once in turn");
									}
								} else {
									this.AddMessage("You cannot move digged tank!");
								}
							}
						}
					}
				} else
				{
					if (e.Y<Height-panelHeight && dist<6*m_scaleFactor)
					{
						tankList[currTank].SetAimPoint(e.X+terrain.GetVPX(),e.Y+terrain.GetVPY());

						Play(strDataDir+"turrent.wav");
						movingSoundPlaying=true;
						GenerateHeightData();
					} 
				}
			}
		}
		/// <summary>
		/// Clears every tank's selection, then marks the chosen one with its own index;
		/// MakeExplosion later finds currTank again through these marks.
		/// </summary>
		public void SelectTank(int tank)
		{
			currTank=tank;
			for (int j=0;j<tankList.Count;j++)
			{
				tankList[j].SetSelected(-1);
			}
			tankList[currTank].SetSelected(currTank);
		}
		private void menuExitToMenu_Click(object sender, System.EventArgs e)
		{
			ExitToMenu();
		}

		/// <summary>
		/// Offers to save only from a running game, then always returns to the menu screen.
		/// </summary>
		public void ExitToMenu()
		{
			if (this.gameState==GameState.Game)
			{
				if (MessageBox.Show("Save current game?", 
					"Tank Wars", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1)==DialogResult.Yes)
				{
					this.SaveGame();
				}
			}

			this.gameState=GameState.MainMenu;		
			ShowUI(0);
			this.Invalidate();
		}

		private void menuBuyTank_Click(object sender, System.EventArgs e)
		{
			if (this.gameState==GameState.Game)
			{
				if (this.players[currPlayer].GetPlayerType()==BattleFieldForm.PlayerType.Human)
				{
					BuyTankDlg btdlg=new BuyTankDlg();
					btdlg.SetScaleFactor(m_scaleFactor);
					btdlg.Show();
				}
			}
		}

		private void menuHowToPlay_Click(object sender, System.EventArgs e)
		{
			HowToPlay htp=new HowToPlay();
			htp.Show();
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			AboutForm abf=new AboutForm();
			abf.SetBackBitmap(this.menuBackBitmap);
			abf.ShowDialog();

			this.Invalidate();
		}

		private void menuSaveGame_Click(object sender, System.EventArgs e)
		{
			this.SaveGame();
		}

		private void menuLoadGame_Click(object sender, System.EventArgs e)
		{
			LoadGame();
		}

		/// <summary>
		/// Writes the game for a human player's turn: terrain and minimap images as PNG, then
		/// save.sv with terrain values, six player records, a tank count with one record per tank,
		/// six menu types and currPlayer. Every number must be a 32-bit int because LoadGame reads
		/// each one with ReadInt32 in exactly this order. Player types use 0 None, 1 Cpu, 2 Human,
		/// while menu types use 0 Human, 1 Cpu, 2 None.
		/// </summary>
		public void SaveGame()
		{
			if (players[currPlayer].GetPlayerType()==PlayerType.Human)
			{
				// Remove old stuff

				System.IO.FileInfo fi=new System.IO.FileInfo(this.strDataDir+"save_map.sv");
				// FileInfo.Delete does nothing when the file is missing, so the first save works.
				fi.Delete();

				System.IO.FileInfo fi2=new System.IO.FileInfo(this.strDataDir+"mini.sv");
				fi2.Delete();

				System.IO.FileInfo fi3=new System.IO.FileInfo(this.strDataDir+"save.sv");
				fi3.Delete();

				terrain.GetTerrainBitmap().Save(this.strDataDir+"save_map.sv",System.Drawing.Imaging.ImageFormat.Png);
				terrain.GetMiniMapBitmap().Save(this.strDataDir+"mini.sv",System.Drawing.Imaging.ImageFormat.Png);

				// Making hp and other data        

				System.IO.FileStream fs=new System.IO.FileStream(this.strDataDir+"save.sv", System.IO.FileMode.Create);
				System.IO.BinaryWriter bw=new System.IO.BinaryWriter(fs);

				bw.Write(terrain.GetDominateValue());
				bw.Write(terrain.GetWidth());
				bw.Write(terrain.GetHeight());

				for (int i=0;i<6;i++)
				{
					if (players[i].GetPlayerType()==PlayerType.None)
					{
						bw.Write((int)0);
					}
					if (players[i].GetPlayerType()==PlayerType.Cpu)
					{
						bw.Write((int)1);
					}
					if (players[i].GetPlayerType()==PlayerType.Human)
					{
						bw.Write((int)2);
					}
					
					bw.Write(players[i].GetBasePos().X);
					bw.Write(players[i].GetBasePos().Y);
					bw.Write(players[i].GetBaseSize().Width);
					bw.Write(players[i].GetBaseSize().Height);
					if (players[i].GetPlayerState()==Player.PlayerState.Dead)
					{
						bw.Write((int)0);
					}
					if (players[i].GetPlayerState()==Player.PlayerState.Live)
					{
						bw.Write((int)1);
					}
					bw.Write(players[i].GetHitPoints());
					bw.Write(players[i].GetCash());
					bw.Write(players[i].GetKills());
					// The name is stored as its char count followed by the chars, and LoadGame
					// reads that many chars back.
					bw.Write(players[i].GetName().Length);
					bw.Write(players[i].GetName().ToCharArray());
				}


				// Each tank record holds 27 values in the order LoadGame reads them, including the
				// scale factor and its four per-turn flags as 0 or 1.
				bw.Write(tankList.Count);
				for (int i=0;i<tankList.Count;i++)
				{
					bw.Write(tankList[i].GetTankType());
					bw.Write(tankList[i].GetPX());
					bw.Write(tankList[i].GetPY());
					bw.Write(tankList[i].GetWidth());
					bw.Write(tankList[i].GetHeight());
					bw.Write(tankList[i].GetAimX());
					bw.Write(tankList[i].GetAimY());
					bw.Write(tankList[i].GetTankX());
					bw.Write(tankList[i].GetTankY());
					bw.Write(tankList[i].GetHitPoints());
					bw.Write(tankList[i].GetMaxHitPoints());
					bw.Write(tankList[i].GetOwner());
					bw.Write(tankList[i].GetPrice());
					bw.Write(tankList[i].GetDestChasisAngle());
					bw.Write(tankList[i].GetDestTowerAngle());
					bw.Write(this.m_scaleFactor);
					if (tankList[i].GetMoved()==true)
					{
						bw.Write(1);
					} else {
						bw.Write(0);
					}
					if (tankList[i].GetDigged()==true)
					{
						bw.Write(1);
					} else {
						bw.Write(0);
					}
					if (tankList[i].GetShot()==true)
					{
						bw.Write(1);
					} else {
						bw.Write(0);
					}
					if (tankList[i].GetRepaired()==true)
					{
						bw.Write(1);
					} else {
						bw.Write(0);
					}
					bw.Write(tankList[i].GetDestX());
					bw.Write(tankList[i].GetDestY());
					bw.Write(tankList[i].GetShotRange());
					bw.Write(tankList[i].GetMoveRange());
					bw.Write(tankList[i].GetCannonAngle());
					bw.Write(tankList[i].GetPower());
					bw.Write(tankList[i].GetWeapon());
				}

				for (int i=0;i<6;i++)
				{
					if (this.menuPlayerTypes[i]==PlayerType.Human)
					{
						bw.Write(0);
					}
					if (this.menuPlayerTypes[i]==PlayerType.Cpu)
					{
						bw.Write(1);
					}
					if (this.menuPlayerTypes[i]==PlayerType.None)
					{
						bw.Write(2);
					}
				}

				bw.Write(currPlayer);

				bw.Close();
				fs.Close();

			} else {
				MessageBox.Show("You cannot save game when it is not your turn");
				return;
			}
		}
		/// <summary>
		/// Rebuilds the game from the three save files, needing only the map image to exist. It
		/// loads the terrain images, then replays save.sv in SaveGame's order into fresh players, a
		/// rebuilt tankList, the menu types and currPlayer, and re-enables the turn buttons.
		/// </summary>
		public void LoadGame()
		{
			System.IO.FileInfo fi=new System.IO.FileInfo(this.strDataDir+"save_map.sv");
			if (fi.Exists==false)
			{
				MessageBox.Show("There is no saved game");
				return;
			}

			ShowUI(1);
			this.gameState=GameState.Game;
			
			messages[0]=null;
			messages[1]=null;
			messages[2]=null;

			tankList.Clear();
			currTank=-1;
			terrain.LoadFromFile(this.strDataDir+"save_map.sv",this.strDataDir+"mini.sv");

			System.IO.FileStream fs=new System.IO.FileStream(this.strDataDir+"save.sv", System.IO.FileMode.Open);
			System.IO.BinaryReader br=new System.IO.BinaryReader(fs);

			terrain.SetDominateValue(br.ReadInt32());
			terrain.SetWidth(br.ReadInt32());
			terrain.SetHeight(br.ReadInt32());

			for (int i=0;i<6;i++)
			{
				players[i].Reset();

				int t=br.ReadInt32();
				if (t==0)
				{
					players[i].SetPlayerType(PlayerType.None);
				}
				if (t==1)
				{
					players[i].SetPlayerType(PlayerType.Cpu);
				}
				if (t==2)
				{
					players[i].SetPlayerType(PlayerType.Human);
				}
				
				// C# evaluates arguments left to right, so X is read before Y and width before
				// height, matching the write order.
				players[i].SetBasePos(new Point(br.ReadInt32(),br.ReadInt32()));
				players[i].SetBaseSize(new Size(br.ReadInt32(),br.ReadInt32()));

				t=br.ReadInt32();
				if (t==0)
				{
					players[i].SetPlayerState(Player.PlayerState.Dead);
				}
				if (t==1)
				{
					players[i].SetPlayerState(Player.PlayerState.Live);
				}

				players[i].SetHitPoints(br.ReadInt32());
				players[i].SetCash(br.ReadInt32());
                
				players[i].SetKills(br.ReadInt32());

				int nameLen=br.ReadInt32();
				string s="";
				for (int j=0;j<nameLen;j++)
				{
					// ReadChar reads one char using the reader's default encoding, the same one
					// BinaryWriter used to write the name.
					s+=br.ReadChar();					
				}

				players[i].SetName(s);
			}

			tankList.Clear();
			
			int cnt=br.ReadInt32();
			for (int i=0;i<cnt;i++)
			{
				Tank t=new Tank();
				
				t.SetTankType(br.ReadInt32());
				t.SetPos(br.ReadInt32(),br.ReadInt32());
				t.SetSize(br.ReadInt32(),br.ReadInt32());
				t.SetAimPoint(br.ReadInt32(),br.ReadInt32());
				t.SetTankPos(br.ReadInt32(),br.ReadInt32());
				t.SetHitPoints(br.ReadInt32());
				t.SetMaxHitPoints(br.ReadInt32());
				t.SetOwner(br.ReadInt32());
				// Color is not saved, so it is derived from the owner the same way NewTank does.
				if (t.GetOwner()==0)
				{
					t.SetColor(System.Drawing.Color.Red);
				} else if (t.GetOwner()==1)
				{
					t.SetColor(System.Drawing.Color.Blue);
				} else if (t.GetOwner()==2)
				{
					t.SetColor(System.Drawing.Color.DarkGreen);
				} else if (t.GetOwner()==3) {
					t.SetColor(System.Drawing.Color.Yellow);
				} else if (t.GetOwner()==4) {
					t.SetColor(System.Drawing.Color.Violet);
				} else if (t.GetOwner()==5) {
					t.SetColor(System.Drawing.Color.Gray);
				} else {
					t.SetColor(System.Drawing.Color.Black);
				}
				t.SetPrice(br.ReadInt32());
				t.SetDestChasisAngle(br.ReadInt32());
				t.SetDestTowerAngle(br.ReadInt32());
				t.SetScaleFactor(br.ReadInt32());

				if (br.ReadInt32()!=0)
				{
					t.SetMoved(true);
				} else {
					t.SetMoved(false);
				}
				if (br.ReadInt32()!=0)
				{
					t.SetDigged(true);
				} else {
					t.SetDigged(false);
				}
				if (br.ReadInt32()!=0)
				{
					t.SetShot(true);
				} else {
					t.SetShot(false);
				}
				if (br.ReadInt32()!=0)
				{
					t.SetRepaired(true);
				} else {
					t.SetRepaired(false);
				}
				t.SetDestX(br.ReadInt32());
				t.SetDestY(br.ReadInt32());
				t.SetShotRange(br.ReadInt32());
				t.SetMoveRange(br.ReadInt32());
				t.SetCannonAngle(br.ReadInt32());
				t.SetPower(br.ReadInt32());
				t.SetWeapon(br.ReadInt32());

				tankList.Add(t);
			}

			for (int i=0;i<6;i++)
			{
				int t=br.ReadInt32();
				if (t==0)
				{
					this.menuPlayerTypes[i]=PlayerType.Human;
				}
				if (t==1)
				{
					this.menuPlayerTypes[i]=PlayerType.Cpu;
				}
				if (t==2)
				{
					this.menuPlayerTypes[i]=PlayerType.None;
				}
			}

			currPlayer=br.ReadInt32();

			br.Close();
			fs.Close();
			
			CenterMapOnPlayer();
			this.endTurnBtn.Enabled=true;
			this.nextUnitBtn.Enabled=true;
			this.prevUnitBtn.Enabled=true;
			this.digBtn.Enabled=true;
			this.repairBtn.Enabled=true;
			this.shootBtn.Enabled=true;
		}

		/// <summary>
		/// Toggles sound, keeps the menu check mark in step and stores the choice at once.
		/// </summary>
		private void menuEnableSound_Click(object sender, System.EventArgs e)
		{
			if (soundEnabled==true)
			{
				soundEnabled=false;
				menuEnableSound.Checked=false;
			} else {
				soundEnabled=true;
				menuEnableSound.Checked=true;
			}

			this.SaveSoundSettings();
		}

		/// <summary>
		/// Stores the sound choice as 0 or 1 under the application's key in LocalMachine, creating
		/// the key if needed.
		/// </summary>
		public void SaveSoundSettings()
		{
			string KEY_BATTLEFLD="Software\\SellaVex\\BatFld1";

			Microsoft.Win32.RegistryKey myKey=Microsoft.Win32.Registry.LocalMachine.CreateSubKey(KEY_BATTLEFLD);
			if (soundEnabled==false)
			{
				myKey.SetValue("sound_enabled",0);
			} else {
				myKey.SetValue("sound_enabled",1);
			}			
			myKey.Close();
		}
		/// <summary>
		/// Reads the stored sound choice. A missing key makes OpenSubKey return null and a missing
		/// value makes the cast fail; either way the catch writes 1 and turns sound on.
		/// </summary>
		public void ReadSoundSettings()
		{
			string KEY_BATTLEFLD="Software\\SellaVex\\BatFld1";
			
			int soundValue=0;

			try
			{
			Microsoft.Win32.RegistryKey myKey=Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KEY_BATTLEFLD);
			soundValue=(int)myKey.GetValue("sound_enabled");

			soundEnabled=false;
			if (soundValue!=0)
			{
				soundEnabled=true;
			}
			myKey.Close();

			} catch (Exception)
			{
				Microsoft.Win32.RegistryKey myKey=Microsoft.Win32.Registry.LocalMachine.CreateSubKey(KEY_BATTLEFLD);
				myKey.SetValue("sound_enabled",1);
				soundEnabled=true;
				myKey.Close();
			}
		}

		/// <summary>
		/// Like Exit but with no confirmation, still offering to save a running game.
		/// </summary>
		public void ForceExit()
		{
			if (gameState==GameState.Game)
			{
				if (MessageBox.Show("Do you want save current game?", 
					"Tank Wars", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1)==DialogResult.Yes)
				{
					this.SaveGame();
				}
			}

			this.gameState=GameState.Exiting;
			Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the menu bar and sets the form to start maximized at a 240 by 294 client size
		/// with mouse handlers attached. Setting ClientSize here calls OnResize before InitUI has
		/// created any controls.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuBuyTank = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.menuHowToPlay = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuSaveGame = new System.Windows.Forms.MenuItem();
			this.menuLoadGame = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuExitToMenu = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuEnableSound = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuBuyTank);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuBuyTank
			// 
			this.menuBuyTank.Text = "Buy tank";
			this.menuBuyTank.Click += new System.EventHandler(this.menuBuyTank_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.menuAbout);
			this.menuItem2.MenuItems.Add(this.menuHowToPlay);
			this.menuItem2.MenuItems.Add(this.menuEnableSound);
			this.menuItem2.MenuItems.Add(this.menuItem3);
			this.menuItem2.MenuItems.Add(this.menuSaveGame);
			this.menuItem2.MenuItems.Add(this.menuLoadGame);
			this.menuItem2.MenuItems.Add(this.menuItem7);
			this.menuItem2.MenuItems.Add(this.menuExitToMenu);
			this.menuItem2.MenuItems.Add(this.menuItem1);
			this.menuItem2.MenuItems.Add(this.menuExit);
			this.menuItem2.Text = "Menu";
			// 
			// menuAbout
			// 
			this.menuAbout.Text = "About";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// menuHowToPlay
			// 
			this.menuHowToPlay.Text = "How to play";
			this.menuHowToPlay.Click += new System.EventHandler(this.menuHowToPlay_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// menuSaveGame
			// 
			this.menuSaveGame.Text = "Save game";
			this.menuSaveGame.Click += new System.EventHandler(this.menuSaveGame_Click);
			// 
			// menuLoadGame
			// 
			this.menuLoadGame.Text = "Load game";
			this.menuLoadGame.Click += new System.EventHandler(this.menuLoadGame_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// menuExitToMenu
			// 
			this.menuExitToMenu.Text = "Exit to menu";
			this.menuExitToMenu.Click += new System.EventHandler(this.menuExitToMenu_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// menuExit
			// 
			this.menuExit.Text = "Exit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuEnableSound
			// 
			this.menuEnableSound.Text = "Enable sound";
			this.menuEnableSound.Click += new System.EventHandler(this.menuEnableSound_Click);
			// 
			// BattleFieldForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.ControlBox = false;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "BattleFieldForm";
			this.Text = "Tank Wars 1.0";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BattleFieldForm_MouseUp);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BattleFieldForm_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BattleFieldForm_MouseMove);
			this.ResumeLayout(false);
		}
	}
}
