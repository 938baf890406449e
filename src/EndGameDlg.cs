/*
 * Shows the game-over screen, using the same tiled background, fonts and centring as the about
 * screen. Below the title it writes one line for each player slot that is not None, with that
 * player's name, kill count and a winner mark if the player is still alive. It reads the slots and
 * players from the main form singleton on every paint, so the text reflects their state at the
 * time it is drawn. The form has no control box, so its Close menu item closes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BattleField
{
	public class EndGameDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuCloseDlg;
		private Bitmap backBitmap;
		private Font bigFont;
		private Font mediumFont;
		private StringFormat sf;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuCloseDlg = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuCloseDlg);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = " ";
			// 
			// menuCloseDlg
			// 
			this.menuCloseDlg.Text = "Close";
			this.menuCloseDlg.Click += new System.EventHandler(this.menuCloseDlg_Click);
			// 
			// EndGameDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.ControlBox = false;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "EndGameDlg";
			this.Text = "EndGameDlg";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);

		}
		#endregion

		public EndGameDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			bigFont = new Font("Verdana", 24, FontStyle.Regular);
			mediumFont = new Font("Verdana", 11, FontStyle.Regular);
			sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
		}

		public void SetBackBitmap(Bitmap bmp)
		{
			backBitmap = bmp;
		}

		private void menuCloseDlg_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (backBitmap != null)
			{
				e.Graphics.DrawImage(backBitmap, 0, 0);
				e.Graphics.DrawImage(backBitmap, backBitmap.Width, 0);
				e.Graphics.DrawImage(backBitmap, 0, backBitmap.Height);
				e.Graphics.DrawImage(backBitmap, backBitmap.Width, backBitmap.Height);
			}

			SolidBrush fontBrush = new SolidBrush(Color.Wheat);
			SizeF size = e.Graphics.MeasureString("Game over", bigFont);
			e.Graphics.DrawString("Game over", bigFont, fontBrush, new Rectangle(0, 0, Width, Height), sf);

			BattleFieldForm bf = BattleFieldForm.GetInstance();
			string result = "";
			// Walks the six player slots; empty slots are skipped, so their players are never
			// read.
			for (int i = 0; i < 6; i++)
			{
				if (bf.menuPlayerTypes[i] != BattleFieldForm.PlayerType.None)
				{
					result += bf.players[i].GetName() + ": " + bf.players[i].GetKills() + " kills";
					// The winner mark goes on every player still alive at paint time, so more than
					// one line can carry it.
					if (bf.players[i].IsPlayerAlive())
					{
						result += " - winner";
					}
					result += "\n";
				}
			}
			// Results start 1.5 title heights down, below the Game over line.
			e.Graphics.DrawString(result, mediumFont, fontBrush, new Rectangle(0, (int)(size.Height * 1.5), Width, Height), sf);
			fontBrush.Dispose();
		}
	}
}
