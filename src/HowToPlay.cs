/*
 * Shows a paged "how to play" screen. Each page is a Fragment holding help text and an optional
 * picture loaded from the game's data folder. The next and previous buttons move an index through
 * the page list, show or hide themselves at the ends, and invalidate the form. OnPaint then draws
 * the background and title, marks each page portrait or landscape, and draws only the current
 * page. OnResize moves the buttons for the new orientation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BattleField
{
    public class HowToPlay : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
		private MainMenu mainMenu1;
		private MenuItem menuItem1;
		private MenuItem CloseHowToPlay;
		/// <summary>
		/// Whole-number multiplier from the main form. It scales button sizes, margins and picture
		/// sizes.
		/// </summary>
		private int scaleFactor;
		private gButton nextBtn;
		private gButton prevBtn;

		private StringFormat sf = new StringFormat();

		private Font bigFont;
		private Font mediumFont;
		private SolidBrush fontBrush;

		/// <summary>
		/// Top of the page area. OnPaint recomputes it on every paint from the title's measured
		/// height.
		/// </summary>
		private int y_pos;
		private List<Fragment> fragments = new List<Fragment>();
		/// <summary>
		/// Index into fragments of the page shown. The button handlers keep it between 0 and
		/// fragments.Count - 1.
		/// </summary>
		private int currFragment;

        public HowToPlay()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
			scaleFactor = BattleFieldForm.GetInstance().GetScaleFactor();

			bigFont = new Font("Verdana", 24 , FontStyle.Regular);
			mediumFont = new Font("Verdana", 11 , FontStyle.Regular);
			fontBrush = new SolidBrush(Color.Wheat);

			sf.Alignment = StringAlignment.Center;

			nextBtn = new gButton();
			nextBtn.Text = ">>";
			nextBtn.Size = new Size(70 * scaleFactor, 22 * scaleFactor);
			nextBtn.Click += new EventHandler(nextBtnClicked);
			Controls.Add(nextBtn);
			prevBtn = new gButton();
			prevBtn.Text = "<<";
			prevBtn.Size = new Size(70 * scaleFactor, 22 * scaleFactor);
			prevBtn.Click += new EventHandler(prevBtnClicked);
			// The screen opens on page 0, so there is nothing to go back to yet.
			prevBtn.Hide();
			Controls.Add(prevBtn);

			currFragment	= 0;

			// Called after InitializeComponent, so the Width copied into each page is the form's
			// width, not zero.
			InitFragments();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
                fontBrush.Dispose();
                mediumFont.Dispose();
                bigFont.Dispose();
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
			this.CloseHowToPlay = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.CloseHowToPlay);
			this.menuItem1.Text = " ";
			this.CloseHowToPlay.Text = "Close";
			this.CloseHowToPlay.Click += new System.EventHandler(this.CloseHowToPlay_Click);
			// 
			// HowToPlay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.Name = "HowToPlay";
			this.Text = "HowToPlay";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Adds six pages in display order. The first four carry a picture; the last two are text
		/// only.
		/// </summary>
		public void InitFragments()
		{
			Fragment f1 = new Fragment();
			f1.text = "Game target is to destroy all\n" +
				"enemies. Player is eliminated when\n" +
				"his base is destroyed.\n" +
				"Base looks like on picture below\n" + 
				"\n" +
				"To achieve this you need to buy\n" +
				"tanks, which later will be used to\n" +
				"fight battles.\n" +
				"Look for \"Buy tank\" at the menu.";

			// The file name is appended straight to the data folder string, so that string must
			// already end with a path separator.
			f1.bmp = new Bitmap(BattleFieldForm.GetInstance().GetDataFolder()+"howplay1.png");
			f1.width = Width;

			fragments.Add(f1);

			f1 = new Fragment();
			f1.text = "Each turn you will get 400$ for new items\n" +
				"\n" +
				"To buy tank select one on the list\n" +
				"At the top you can find your\n" +
				"available money\n" +
				"At left you can find tank parameters\n" +
				"To buy tank, just click \"Buy tank\"\n" +
				"button, and tank will be added on map";

			f1.width = Width;
			f1.bmp = new Bitmap(BattleFieldForm.GetInstance().GetDataFolder()+"howplay2.png");
			fragments.Add(f1);

			f1 = new Fragment();
			f1.text = "Buttons:\n" +
				" << - Select previous tank\n" +
				">> - Select next tank\n" +
				"Shot - Opens shot menu\n" +
				"Dig - Set tank as digged\n" +
				"When tank is digged it sometimes get\n" +
				"some additional cash\n" +
				"Repair - Repair tank\n" + 
				"End turn - Ends current turn\n" +
				"\n" +
				"You can also see minimap\n" + 
				"on the left side";

			f1.width = Width;
			f1.bmp = new Bitmap(BattleFieldForm.GetInstance().GetDataFolder()+"howplay3.png");
			fragments.Add(f1);

			f1 = new Fragment();
			f1.text = "When you bought a tank, you can\n" +
				"move, shot or dig the tank\n" +
				"\n" +
				"To move just select tank, and\n" +
				"then press somewhere on map\n" +
				"\n" +
				"To dig select tank and press\n" +
				" \"Dig\" button\n" +
				"\n" +
				"To shot select tank and press \"Shot\"\n" +
				"button then shotmenu will open\n";
			
			f1.width = Width;
			f1.bmp = new Bitmap(BattleFieldForm.GetInstance().GetDataFolder()+"howplay4.png");
			fragments.Add(f1);

			f1 = new Fragment();
			f1.text = "On that menu first select point\n" +
				"on map to make terrain view\n" +
				"\n" +
				"After that setup power, angle\n" +
				"and weapon to shot\n" +
				"\n" +
				"You can find weapon info at\n" +
				"the top of screen\n" +
				"\n" +
				"When it is done, press Fire.";

			f1.width = Width;
			fragments.Add(f1);

			f1 = new Fragment();
			// The leading blank lines push "GOOD LUCK!" down towards the middle of the page area.
			f1.text = "\n" +
				"\n" +
				"\n" +
				"\n" +
				"\n" +
				"GOOD LUCK!";

			f1.width = Width;
			fragments.Add(f1);



		}

		~HowToPlay()
		{
			fragments.Clear();
			fontBrush.Dispose();
			mediumFont.Dispose();
			bigFont.Dispose();
		}

		/// <summary>
		/// Moves forward one page and hides "&gt;&gt;" on arrival at the last page. With six pages,
		/// a click on index 4 moves to 5, which equals Count - 1, so "&gt;&gt;" hides. "&lt;&lt;"
		/// is shown again, since there is now a page behind.
		/// </summary>
		public void nextBtnClicked(Object sender, EventArgs e)
		{
			if(currFragment < fragments.Count-1)
			{
				currFragment++;
				if(currFragment == fragments.Count-1)
				{
					nextBtn.Hide();
				}
				prevBtn.Show();
				Invalidate();
			}
		}

		/// <summary>
		/// Mirror of nextBtnClicked. Reaching index 0 hides "&lt;&lt;", and "&gt;&gt;" is shown
		/// again.
		/// </summary>
		public void prevBtnClicked(Object sender, EventArgs e)
		{
			if(currFragment > 0)
			{
				currFragment--;
				if(currFragment == 0)
				{
					prevBtn.Hide();
				}
				nextBtn.Show();
				Invalidate();
			}
		}

		/// <summary>
		/// One help page: centred text with an optional colour-keyed picture drawn below it, or
		/// beside it in landscape.
		/// </summary>
		class Fragment
		{
			public string text;
			public Bitmap bmp;
			/// <summary>
			/// Top of the page in form coordinates. Draw shifts it in landscape, so it must be
			/// reset with SetYOffset before every Draw.
			/// </summary>
			public int y;
			public int width;
			public int height;
			private Font font;
			private SolidBrush fontBrush;
			private StringFormat sf;

			/// <summary>
			/// Set by OnPaint: true when the form is at least as wide as it is high.
			/// </summary>
			public bool is_landscape;

			public Fragment()
			{
				text = "";
				bmp = null;

				font = new Font("Verdana", 9, FontStyle.Regular);
				fontBrush = new SolidBrush(Color.Wheat);
				sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
			}

			~Fragment()
			{
				if(bmp != null)
					bmp.Dispose();
				if(font != null)
					font.Dispose();
				fontBrush.Dispose();
			}

			/// <summary>
			/// Text is centred in the full width in portrait. In landscape it is centred in the
			/// left 60%, and the picture starts at 62%.
			/// </summary>
			public void Draw(Graphics g)
			{
				SizeF size = Measure(g);
				if(is_landscape)
				{
					g.DrawString(text, font, fontBrush, new Rectangle(0, y, (int)(this.width*0.6), (int)size.Height), sf);
				}
				else
				{
					g.DrawString(text, font, fontBrush, new Rectangle(0, y, this.width, (int)size.Height), sf);
				}
				if(bmp != null)
				{
					ImageAttributes im = new ImageAttributes();
					// The top-left pixel's colour becomes transparent, so the picture's background
					// colour does not show.
					Color c = bmp.GetPixel(0,0);
					im.SetColorKey(c,c);
					// Pictures are drawn at half their pixel size, then multiplied by the scale
					// factor. For example, a 200-pixel-high image at scale 2 draws 200 pixels
					// high.
					int width = bmp.Width/2;
					int height = bmp.Height/2;
					width *= BattleFieldForm.GetInstance().GetScaleFactor();
					height *= BattleFieldForm.GetInstance().GetScaleFactor();

					SizeF size2 = g.MeasureString(text, font);

					int xpos = this.width/2 - (width/2);
					if(is_landscape)
					{
						xpos = (int)(this.width*0.62);
						// Moves y up by the text height plus the 10-pixel gap. The DrawImage call
						// below adds the same amount back, so in landscape the picture's top lines
						// up with the text's top.
						y -=  ((int)size2.Height + 10);
					}

					g.DrawImage(bmp, new Rectangle(xpos, y + (int)size2.Height + 10, width, height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, im);
					im.Dispose();
				}
			}

			/// <summary>
			/// Returns the text size plus, when there is a picture, its drawn height and a 10-pixel
			/// gap. A 200-pixel image at scale 1 adds 100 + 10 = 110. The total is also stored in
			/// height.
			/// </summary>
			public SizeF Measure(Graphics g)
			{
				SizeF size = g.MeasureString(text, font);
				if(bmp != null)
				{
					int height = bmp.Height/2;
					height *= BattleFieldForm.GetInstance().GetScaleFactor();
					size.Height += height + 10;
				}
				this.height = (int)size.Height;
				return size;
			}

			public void SetYOffset(int off)
			{
				y = off;
			}

			public void SetWidth(int wi)
			{
				width = wi;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			// Needed because setting ClientSize and WindowState in InitializeComponent can raise a
			// resize before the constructor creates the buttons.
			if(nextBtn != null)
			{
				nextBtn.Location = new Point(Width - nextBtn.Width - 10*scaleFactor, Height - nextBtn.Height - 10*scaleFactor);
				if(Width < Height)
				{
					prevBtn.Location = new Point(10 * scaleFactor, Height - nextBtn.Height - 10*scaleFactor);
				}
				else
				{
					// In landscape "<<" sits just left of ">>". At scale 1 and width 320, ">>" is
					// at 320-70-10 = 240 and "<<" at 320-140-15 = 165, leaving a 5-pixel gap.
					prevBtn.Location = new Point(Width - prevBtn.Width*2 - (15 * scaleFactor), Height - nextBtn.Height - 10 * scaleFactor);
				}
			}

			if(fragments != null)
			{
				// Page width is the full form width in portrait and half of it in landscape.
				if(Width < Height)
				{
					for(int i=0; i<fragments.Count;i++)
					{
						fragments[i].width = this.Width;
					}
				}
				else
				{
					for(int i=0; i<fragments.Count;i++)
					{
						fragments[i].width = this.Width/2;
					}
				}
			}
		}

		private void CloseHowToPlay_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Bitmap back_bmp = BattleFieldForm.GetInstance().GetMenuBackBitmap();
			// Draws the menu background four times in a 2×2 grid, covering up to twice its width
			// and height.
			e.Graphics.DrawImage(back_bmp, 0, 0);
			e.Graphics.DrawImage(back_bmp, back_bmp.Width, 0);
			e.Graphics.DrawImage(back_bmp, 0, back_bmp.Height);
			e.Graphics.DrawImage(back_bmp, back_bmp.Width, back_bmp.Height);

			SizeF size = e.Graphics.MeasureString("HOW TO PLAY", bigFont);
			
			// Adds 5% of the title height as spacing below the title.
			y_pos = (int)(size.Height*1.05);

			e.Graphics.DrawString("HOW TO PLAY", bigFont, fontBrush, new Rectangle(0, 0, Width, Height), sf);

			if(Width < Height)
			{
				for(int i=0; i<fragments.Count;i++)
				{
					fragments[i].is_landscape=false;
				}
			}
			else
			{
				for(int i=0; i<fragments.Count;i++)
				{
					fragments[i].is_landscape=true;
				}
			}

			// The order matters. The Y offset is reset first because a landscape Draw moves it.
			// Measure updates height, and the width set here is the one Draw uses.
			fragments[currFragment].SetYOffset(y_pos);
			fragments[currFragment].Measure(e.Graphics);
			fragments[currFragment].SetWidth(Width);
			fragments[currFragment].Draw(e.Graphics);


		}


    }
}
