/*
 * Implements a tank-buying screen and a weapon selector. BuyTankDlg lists the tank types held in
 * the TankInfoContainer singleton. For the selected type it draws a scaled bitmap, the type's
 * stats and the player's cash. It also relabels the buy button depending on whether cash covers
 * the price. TankInfoContainer must be constructed before the dialog, because the dialog's
 * constructor reads it through GetInstance. WeaponsControl shows one stored weapon string at a
 * time, and its << and >> buttons step through them with wraparound.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging; 

namespace BattleField
{
	public class BuyTankDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuCloseDlg;		
		private System.Windows.Forms.ListBox tankList;
		/// <summary>
		/// One bitmap per tank index, loaded in the constructor and disposed in Dispose and the
		/// finalizer.
		/// </summary>
		private Bitmap[] tankBitmaps;
		private String[] tankInfo;
		private gButton buyBtn;
		private Font mediumFont;
		/// <summary>
		/// Multiplier for the bitmap size in OnPaint and DrawTankInfo; it stays 0, giving a
		/// zero-size image rectangle, until SetScaleFactor is called.
		/// </summary>
		private int scaleFactor;
		/// <summary>
		/// Count of bitmaps loaded, while the list is filled from TankInfoContainer.max_info, so
		/// both counts must agree for every selectable index to have a bitmap.
		/// </summary>
		private int max_tank=4;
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
				for(int k=0;k<max_tank;k++)
				{
					tankBitmaps[k].Dispose();
				}
				mediumFont.Dispose();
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
			
			this.tankList = new System.Windows.Forms.ListBox();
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
			// tankList
			// 
			this.tankList.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.tankList.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.tankList.ForeColor = System.Drawing.Color.Gainsboro;
			this.tankList.Location = new System.Drawing.Point(12, 187);
			this.tankList.Name = "tankList";
			this.tankList.Size = new System.Drawing.Size(119, 94);
			this.tankList.TabIndex = 0;
			this.tankList.SelectedIndexChanged += new System.EventHandler(this.tankList_SelectedIndexChanged);
			// 
			// BuyTankDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.ControlBox = false;
			this.Controls.Add(this.tankList);
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "BuyTankDlg";
			this.Text = "BuyTankDlg";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);

		}
		#endregion

		public void	SetScaleFactor(int sf)
			{
			scaleFactor=sf;
			}

		public BuyTankDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.tankBitmaps=new Bitmap[max_tank];
			for(int k=0;k<max_tank;k++)
			{
				// File names use k+1, so index 0 loads tank1.png and index 3 loads tank4.png.
				this.tankBitmaps[k]=new Bitmap(BattleFieldForm.GetInstance().GetDataFolder()+"tank"+(k+1)+".png");  
			}
			this.tankInfo=new String[max_tank];
			UpdateListBox();
			// This raises SelectedIndexChanged while buyBtn is still null, so the handler skips
			// the label and the label is set just below instead.
			this.tankList.SelectedIndex=0;
			buyBtn=new gButton();
            // Prices are looked up by list index, so list order must match the TankInfoContainer
            // arrays.
            if(BattleFieldForm.GetInstance().GetPlayerCash()<TankInfoContainer.GetInstance().price[tankList.SelectedIndex])
            {
            	buyBtn.Text="Not enough\ncash";
            }
            else
            {
            	buyBtn.Text="Buy tank";
            }
            buyBtn.Click += new EventHandler(this.buyBtnClick);
            this.Controls.Add(buyBtn);
            this.mediumFont = new Font("Tahoma", 12, FontStyle.Bold);         
		}
		
		public void buyBtnClick(Object sender,EventArgs e)
		{
			// A negative result from NewTank is treated as a refused purchase; otherwise cash is
			// checked again so the label says whether the same type can still be bought.
			if(BattleFieldForm.GetInstance().NewTank(tankList.SelectedIndex)<0)
            {
                buyBtn.Text="Not enough\ncash";
            }	
            else if(BattleFieldForm.GetInstance().GetPlayerCash()<TankInfoContainer.GetInstance().price[tankList.SelectedIndex])            
            {
            	buyBtn.Text="Not enough\ncash";
            }
            else
            {	
            	buyBtn.Text="Buy tank";
            }
            // Repaints so the Cash line shows the amount after the purchase.
            this.Invalidate();
			
		}
		
		~BuyTankDlg()
		{
			for(int k=0;k<max_tank;k++)
			{
				if(tankBitmaps[k]!=null) 
				{
					tankBitmaps[k].Dispose();
				}
			}
			if(mediumFont!=null) 
			{
				mediumFont.Dispose();
			}
		}

		private void UpdateListBox()
		{
			tankList.Items.Clear();
			// Items come from the container's names, in array order, replacing any previous items.
			for(int k=0;k<TankInfoContainer.GetInstance().max_info;k++)
			{
				tankList.Items.Add(TankInfoContainer.GetInstance().name[k]);
			}
		}

		private void menuCloseDlg_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void tankList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// buyBtn is null during the constructor's initial selection, so only the form is
			// repainted then.
			if(this.buyBtn!=null)
			{
				if(BattleFieldForm.GetInstance().GetPlayerCash()<TankInfoContainer.GetInstance().price[tankList.SelectedIndex])
	            {
	            	buyBtn.Text="Not enough\ncash";
	            }
	            else
	            {
	            	buyBtn.Text="Buy tank";
	            }
	            buyBtn.Invalidate();
			}
			this.Invalidate();
		}

		public void DrawTankInfo(Graphics g,int i)
		{
			 TankInfoContainer iCont=TankInfoContainer.GetInstance();
             // One line per stat; index 1 gives "Hunter", "Price: 200", "Hit points: 200", "Move
             // range: 100", "Shot range: 70".
             String info=iCont.name[i]+"\n"+"Price: "+iCont.price[i]+"\n"+"Hit points: "+iCont.hit_points[i]+
             "\n"+"Move range: "+iCont.move_range[i]+"\n"+"Shot range: "+iCont.shot_range[i]+"\n";

             SizeF siz=g.MeasureString(info,this.mediumFont);
            
            // In portrait the measured text height places the block so it ends 10 pixels above the
            // list; in landscape it sits right of the bitmap, 50 pixels past its scaled width, at
            // y 40.
            if(this.Height>this.Width)
			{
             g.DrawString(info,this.mediumFont,Brushes.Wheat,new Rectangle(20,this.tankList.Top-(int)siz.Height-10,this.Width,this.Height));
			}
            else
			{
            g.DrawString(info,this.mediumFont,Brushes.Wheat,new Rectangle(this.tankBitmaps[0].Width*this.scaleFactor+50,40,this.Width,this.Height));            
			}
            

             // Cash is drawn at the top-left corner in both orientations.
             g.DrawString("Cash: "+BattleFieldForm.GetInstance().GetPlayerCash().ToString(),this.mediumFont,Brushes.Wheat,
                   new RectangleF(0,0,this.Width,this.Height));
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			int sel_ind=tankList.SelectedIndex;
            // With no selection neither image nor text is drawn.
            if(sel_ind>=0)
            {
            	ImageAttributes ia=new ImageAttributes();
                // The top-left pixel's colour is made transparent by the colour key, so the
                // bitmap's background shows the form instead.
                Color color=this.tankBitmaps[sel_ind].GetPixel(0,0);
                ia.SetColorKey(color, color);
                if(this.Width<this.Height)
				{
	                // Portrait centres the image horizontally 20 pixels from the top; width 240, a
	                // 32-pixel bitmap and scale 2 give x = (240 - 64) / 2 = 88.
	                Rectangle rec=new Rectangle((Width-tankBitmaps[sel_ind].Width*scaleFactor)/2,20,tankBitmaps[sel_ind].Width*scaleFactor,tankBitmaps[sel_ind].Height*scaleFactor );
	            	e.Graphics.DrawImage(tankBitmaps[sel_ind], rec,0,0,this.tankBitmaps[sel_ind].Width,this.tankBitmaps[sel_ind].Height, GraphicsUnit.Pixel, ia); 
				}
                else
				{
	                Rectangle rec=new Rectangle(40,0,tankBitmaps[sel_ind].Width*scaleFactor,tankBitmaps[sel_ind].Height*scaleFactor );
	            	e.Graphics.DrawImage(tankBitmaps[sel_ind], rec,0,0,this.tankBitmaps[sel_ind].Width,this.tankBitmaps[sel_ind].Height, GraphicsUnit.Pixel, ia); 
				}
            	ia.Dispose();
            	
            	DrawTankInfo(e.Graphics,sel_ind);
            }
		}

		protected override void
        OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
           
            
        }


		
	   protected override void
           OnResize(System.EventArgs e)
           {
	           	// Resizing can happen while the form is initialised, before buyBtn exists.
	           	if(this.buyBtn==null) return;
               	if(this.Width<this.Height)
               	{
               	// The list sits at the bottom left with a 10 pixel margin, and the button takes
               	// the remaining width with a 10 pixel gap and a 10 pixel right margin, matching
               	// the list's height.
               	this.tankList.Location=new Point(10,this.Height-this.tankList.Height-10);
			   	this.buyBtn.Location=new Point(tankList.Right+10,tankList.Top);
				this.buyBtn.Size=new Size(this.Width-tankList.Right-20,tankList.Height);
               	}
			   	else
			   	{
	               	// Landscape keeps the same arrangement with only a 2 pixel bottom margin.
	               	this.tankList.Location=new Point(10,this.Height-this.tankList.Height-2);
				   	this.buyBtn.Location=new Point(tankList.Right+10,tankList.Top);
					this.buyBtn.Size=new Size(this.Width-tankList.Right-20,tankList.Height);			   		
			   	}
               	
               

               
               
           }

	}
	
	
	/// <summary>
	/// Parallel arrays indexed by tank type; each constructor call stores itself as the instance,
	/// so GetInstance returns null before the first one and the latest one afterwards.
	/// </summary>
	class TankInfoContainer
	{
		public String[] name;
        public int[] shot_range;
        public int[] move_range;
        public int[] hit_points;
        public int[] price;
        public int max_info;
        
        private static TankInfoContainer instance;

       	public static TankInfoContainer GetInstance() 
		{
			return instance;
		}

        public TankInfoContainer()
        {
        	instance=this;
        	// Every array below is allocated with this length, and only indices 0 to 3 are filled.
        	max_info=4;	
        	name=new String[max_info];
            shot_range=new int[max_info];
            move_range=new int[max_info];
            hit_points=new int[max_info];
            price=new int[max_info];

        	name[0]="Scout";
            name[1]="Hunter";
            name[2]="Tytan";
            name[3]="Dragon";
            hit_points[0]=90;
            hit_points[1]=200;
            hit_points[2]=500;
            hit_points[3]=400;
            shot_range[0]=50;
            shot_range[1]=70;
            shot_range[2]=95;
            shot_range[3]=85;
            move_range[0]=60;
            move_range[1]=100;
            move_range[2]=40;
            move_range[3]=90;
            
            price[0]=100;
            price[1]=200;
            price[2]=500;
            price[3]=450;
                    	
        }

	}
	
	
	class WeaponsControl : Control
	{
	
	
		gButton nextBtn; 
		gButton prevBtn;
		Font smallFont;
		Font mediumFont;
		private String[] weaponInfo;
		private int currIndex;
		private int maxIndex;
	
		public WeaponsControl()
		{
			this.nextBtn=new gButton();
			nextBtn.Text=">>";
			this.prevBtn=new gButton();
			prevBtn.Text="<<";
			this.Controls.Add(prevBtn);
			this.Controls.Add(nextBtn);
			nextBtn.Click+=new EventHandler(this.nextClicked);
			prevBtn.Click+=new EventHandler(this.prevClicked);
			this.smallFont=new Font("Tahoma",8,FontStyle.Regular);
			this.mediumFont=new Font("Tahoma",13,FontStyle.Regular);
			// This first layout uses the default client size; OnResize lays the buttons out again
			// when the real size is set.
			Layout();
			
			currIndex=0;
			maxIndex=0;
			
			// Fixed capacity: a 101st AddWeapon throws IndexOutOfRangeException.
			this.weaponInfo=new String[100];
			
		}
		
		public void AddWeapon(String w)
		{
			weaponInfo[this.maxIndex]=w;
			this.maxIndex++;
		}
		public int GetIndex()
		{
			return this.currIndex;
		}
		
		public void SetRandomIndex()
					{
				        Random rndGen=new Random();	
						// Next(maxIndex - 1) yields 0 to maxIndex - 2, so adding 1 gives 1 to
						// maxIndex - 1 and index 0 is never chosen; with 4 weapons the result is
						// 1, 2 or 3, so at least two weapons are needed for an in-range index.
						this.currIndex=rndGen.Next(this.maxIndex-1)+1;
					}
		
		public void nextClicked(Object sender,EventArgs e)
		{
			this.currIndex++;
			// Stepping past the last weapon wraps to the first.
			if(this.currIndex>=this.maxIndex)
			{
				currIndex=0;
			}
			Invalidate();
		}
		
		public void prevClicked(Object sender,EventArgs e)
		{
			this.currIndex--;
			if(this.currIndex<0)
			{
				// Stepping before the first weapon wraps to the last.
				currIndex=maxIndex-1;
			}
			Invalidate();
		}
		
		public void Layout()
		{
		
			// Both buttons are squares as tall as the control, inset by one pixel, with next on
			// the right and prev on the left.
			this.nextBtn.Location=new Point(this.ClientSize.Width-this.ClientSize.Height,1);
			this.nextBtn.Size=new Size(this.ClientSize.Height-1,this.ClientSize.Height-2);
			
			this.prevBtn.Location=new Point(1,1);
			this.prevBtn.Size=new Size(this.ClientSize.Height-1,this.ClientSize.Height-2);
		
		}
	
	    protected override void
           OnResize(System.EventArgs e)
           {
           Layout();
           }
          
        protected override void
           OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
       		// The packed integer is RGB 32, 32, 32, made opaque, filling the whole client area.
       		using (SolidBrush brush=new SolidBrush(Color.FromArgb(255,Color.FromArgb(32*256*256+32*256+32))))
       			e.Graphics.FillRectangle(brush,new Rectangle(0,0,ClientSize.Width,ClientSize.Height));
            e.Graphics.DrawRectangle(Pens.White,
                new Rectangle(0, 0, ClientSize.Width-1, ClientSize.Height-1));
            // Text goes between the buttons, starting one control height from the left.
            e.Graphics.DrawString(weaponInfo[currIndex],this.mediumFont,Brushes.White,new Rectangle(this.ClientSize.Height,0,this.ClientSize.Width-this.ClientSize.Height,this.ClientSize.Height));
        }

        /// <summary>
        /// Left empty because OnPaint already covers the whole client area.
        /// </summary>
        protected override void
           OnPaintBackground(PaintEventArgs e)
        {
            
        }

        
        /// <summary>
        /// Not calling the base method means the MouseDown event is not raised for this control.
        /// </summary>
        protected override void
           OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
        }
        
        /// <summary>
        /// Likewise, MouseMove is not raised for this control.
        /// </summary>
        protected override void
           OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
        }
	}



}
