/*
 * Shows an about screen, opened maximized, that tiles an optional background bitmap, draws a
 * centred title and, for a demo build, the minutes left from the main form's expiration manager.
 * OnLoad sets the main form's aboutShown flag to 1 and OnClosed sets it back to 0, so the flag is
 * 1 only while this form is open. The form has no control box, so its Close menu item is how a
 * user closes it. SetBackBitmap has to be called before the form paints for the background to
 * show; until then only the grey BackColor appears.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BattleField
{
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuCloseAbout;
		/// <summary>
		/// Optional tile drawn behind the text. It stays null unless SetBackBitmap is called, and
		/// OnPaint skips the background while it is null.
		/// </summary>
		private Bitmap backBitmap;
		private Font bigFont;
		private Font mediumFont;
		/// <summary>
		/// Centres each line horizontally inside the rectangles passed to DrawString. It sets no
		/// vertical alignment, so text starts at the top of each rectangle.
		/// </summary>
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
			this.menuCloseAbout = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuCloseAbout);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = " ";
			// 
			// menuCloseAbout
			// 
			this.menuCloseAbout.Text = "Close";
			this.menuCloseAbout.Click += new System.EventHandler(this.menuCloseAbout_Click);
			// 
			// AboutForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.ControlBox = false;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.Text = "About";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);

		}
		#endregion

		public AboutForm()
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

		private void menuCloseAbout_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Marks the about screen as open on the main form singleton; OnClosed clears the mark
			// again.
			BattleFieldForm.GetInstance().aboutShown = 1;
			base.OnLoad(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			BattleFieldForm.GetInstance().aboutShown = 0;
			base.OnClosed(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (backBitmap != null)
			{
				// The bitmap is drawn in a 2x2 grid covering twice its width and height. For
				// example, a 120x147 bitmap exactly fills the designer's 240x294 client size.
				e.Graphics.DrawImage(backBitmap, 0, 0);
				e.Graphics.DrawImage(backBitmap, backBitmap.Width, 0);
				e.Graphics.DrawImage(backBitmap, 0, backBitmap.Height);
				e.Graphics.DrawImage(backBitmap, backBitmap.Width, backBitmap.Height);
			}

			SolidBrush fontBrush = new SolidBrush(Color.Wheat);
			// The title's measured height places the info text below it. That rectangle starts at
			// 1.5 times the height, so a title 40 pixels high puts the info at y 60.
			SizeF size = e.Graphics.MeasureString("Tank Wars 1.0", bigFont);
			e.Graphics.DrawString("Tank Wars 1.0", bigFont, fontBrush, new Rectangle(0, 0, Width, Height), sf);

			// Stays empty for a full version, so the second DrawString draws nothing.
			string info = "";
			if (BattleFieldForm.GetInstance().IsDemoVersion())
			{
				int minutes = BattleFieldForm.GetInstance().GetExpirationManager().GetMinutesLeft();
				// Zero and negative minutes both lead to the expired message.
				if (minutes > 0)
				{
					info = "Demo version\n" + minutes + " minutes left";
				}
				else
				{
					info = "Demo version\nThe demo time is over";
				}
			}
			e.Graphics.DrawString(info, mediumFont, fontBrush, new Rectangle(0, (int)(size.Height * 1.5), Width, Height), sf);
			fontBrush.Dispose();
		}
	}
}
