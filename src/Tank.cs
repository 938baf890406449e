/*
 * Models one tank: its world position, chassis and turret headings, hit points, ranges, per-turn
 * flags and drawing. Movement works by targets: SetDestPos and SetAimPoint set a destination and
 * target angles, and each Move call then takes one step, chassis rotation first, turret rotation
 * next, position last. Draw rebuilds the shape every frame from the MakePoints template:
 * RotateChasis and RotateTower turn copies of it about the body centre, and MoveDrawingOffset
 * shifts them to screen coordinates, which also places the cannon tip. Angles are whole degrees,
 * wrapped to 0–359 by the code that computes them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BattleField
{
    class Tank
    {
        /// <summary>
        /// Tank centre in world pixels; while moving it is truncated from tank_x/tank_y.
        /// </summary>
        private int px;
        private int py;
        private int width;
        private int height;
        private int aim_x;
        private int aim_y;
        /// <summary>
        /// Fractional position built up by Move so that sub-pixel steps add up; SetDestPos reseeds
        /// it from px/py.
        /// </summary>
        private double tank_x;
        private double tank_y;
        /// <summary>
        /// Cannon tip in screen coordinates, set by RotateTower and then shifted by
        /// MoveDrawingOffset.
        /// </summary>
        private double cannon_x;
        private double cannon_y;
        /// <summary>
        /// Target headings that Move turns chassis_angle and tower_angle toward.
        /// </summary>
        private int destChasisAngle;
        private int destTowerAngle;
        private int dest_px;
        private int dest_py;
        private Pen tank_frame;
        private SolidBrush tank_color;
        private SolidBrush red_brush;
        private SolidBrush yellow_brush;
        private SolidBrush green_brush;
        private Pen wheatPen;
        private Pen grayPen;
        /// <summary>
        /// Scroll offset subtracted from world coordinates to get screen coordinates.
        /// </summary>
        private Point drawing_offset;
        private int hit_points;
        private int max_hit_points;
        private int chasis_angle;
        private int tower_angle;
        private SinCosTable sinCosTable;
        /// <summary>
        /// -1 means unselected; Draw shows selection markers only for values of 0 or more.
        /// </summary>
        private int selected;
        private int move_range;
        private int shot_range;
        private int owner;
        private int price;
        private Boolean moved;
        private Boolean shot;
        private Boolean repaired;
        private Font smallFont;
        private Boolean aiming;
        private int type;
        private SolidBrush white_brush;
        private SolidBrush wheat_brush;
        private Pen gray_pen;
        /// <summary>
        /// Signed sum of position steps since the last SetMoved; Move compares it with 1.5 ×
        /// move_range.
        /// </summary>
        private double dist_moved;
        private int cannon_angle;
        private int power;
        private int weapon;
        /// <summary>
        /// Multiplier for body size and step length.
        /// </summary>
        private int scaleFactor;
        private static Random random = new Random();

        public int GetCannonAngle() { return cannon_angle; }
        public void SetCannonAngle(int a) { cannon_angle = a; }

        public int GetPower() { return power; }
        public void SetPower(int p) { power = p; }

        public void SetWeapon(int w) { weapon = w; }
        public int GetWeapon() { return weapon; }

        public void SetAiming(Boolean a) { aiming = a; }

        Point[] points; //tenkovi se nalaze na 24 tackama (2 rezervne)
        Point[] chasis_points1;
        Point[] chasis_points2;
        Point[] chasis_points3;
        Point[] tower_points;

        /// <summary>
        /// Counts down in Move, and once it is negative the tank jumps to its destination;
        /// SetDestPos sets it to 500.
        /// </summary>
        private int move_timeout = 40; //maximum time to move distance
        public Tank()
        {
            // Fields still hold zero here, so this sets 1 until SetScaleFactor is called.
            if (scaleFactor < 1 || scaleFactor > 3) scaleFactor = 1;

            smallFont = new Font("Tahoma", 6, FontStyle.Regular);
            sinCosTable = SinCosTable.GetInstance();

            px = py = 0;
            width = 16;
            height = 26;
            selected = -1;
            digged = false;
            aim_x = aim_y = -1;
            points = new Point[26];

            // The starting headings are random, and the targets match them, so the tank does not
            // turn at first.
            chasis_angle = random.Next(360);
            destChasisAngle = chasis_angle;
            tower_angle = random.Next(360);
            destTowerAngle = tower_angle;

            MakePoints();

            chasis_points1 = new Point[4];
            chasis_points2 = new Point[4];
            chasis_points3 = new Point[4];
            tower_points = new Point[14];

            // The outline pen width follows the form's scale factor.
            tank_frame = new Pen(Color.Black, BattleFieldForm.GetInstance().GetScaleFactor());
            tank_color = new SolidBrush(Color.Red);
            red_brush = new SolidBrush(Color.Red);
            green_brush = new SolidBrush(Color.Green);
            yellow_brush = new SolidBrush(Color.Yellow);
            wheatPen = new Pen(Color.Wheat);
            grayPen = new Pen(Color.Gray);
            white_brush = new SolidBrush(Color.White);
            wheat_brush = new SolidBrush(Color.Wheat);
            gray_pen = new Pen(Color.Gray);

            power = 40;
            cannon_angle = 45;

            weapon = 0;
        }

        ~Tank()
        {
            smallFont.Dispose();
        }

        public int GetMaxHitPoints() { return max_hit_points; }
        public void SetMaxHitPoints(int m) { max_hit_points = m; }
        /// <summary>
        /// Any value of 0 or less goes through Kill, so a dead tank holds -1; Move and the rotate
        /// methods test for &lt; 0 and Draw tests for &lt;= 0.
        /// </summary>
        public void SetHitPoints(int h)
        {
            hit_points = h;
            if (hit_points <= 0) this.Kill();
        }
        public void Kill() { hit_points = -1; }
        public int GetHitPoints() { return hit_points; }
        /// <summary>
        /// The old brush is disposed before its replacement is created.
        /// </summary>
        public void SetColor(Color c) { tank_color.Dispose(); tank_color = new SolidBrush(c); }

        public void SetTankType(int t) { type = t; }
        public int GetTankType() { return type; }

        public void SetDrawingOffset(Point p) { drawing_offset = new Point(p.X, p.Y); }

        public void SetRepaired(Boolean r) { repaired = r; }
        public Boolean GetRepaired() { return repaired; }

        public int GetPrice() { return price; }
        public void SetPrice(int p) { price = p; }

        /// <summary>
        /// Setting the destination as well stops IsMoving from reporting travel; tank_x/tank_y are
        /// left unchanged.
        /// </summary>
        public void SetPos(int x, int y)
        {
            px = x;
            py = y;
            dest_px = x;
            dest_py = y;
        }
        public void SetMoved(Boolean m)
        {
            // dist_moved restarts at 0 whenever the moved flag is set.
            moved = m;
            dist_moved = 0;
        }
        public Boolean GetMoved() { return moved; }

        public void SetShot(Boolean s) { shot = s; }
        public Boolean GetShot() { return shot; }

        public void SetOwner(int o) { owner = o; }
        public int GetOwner() { return owner; }

        public void SetDigged(Boolean d) { digged = d; }
        Boolean digged;
        public Boolean GetDigged() { return digged; }

        public void SetMoveRange(int r) { move_range = r; }
        public void SetShotRange(int r) { shot_range = r; }
        public int GetShotRange() { return shot_range; }

        /// <summary>
        /// The turret target angle is recomputed at once; Move turns the turret toward it later.
        /// </summary>
        public void SetAimPoint(int x, int y)
        {
            aim_x = x;
            aim_y = y;
            this.CalculateTowerAngle();
        }

        /// <summary>
        /// True while any of the four targets (chassis angle, turret angle, x, y) has not been
        /// reached.
        /// </summary>
        public Boolean IsMoving()
        {
            if (destChasisAngle != chasis_angle ||
                destTowerAngle != tower_angle ||
                dest_px != px ||
                dest_py != py)
                return true;
            else return false;
        }

        /// <summary>
        /// Returns 1 after a rotation step or a position step, and 0 when the tank is dead, dug in
        /// or has nothing left to do.
        /// </summary>
        public int Move()
        { //1 - tank je promenio poziciju, 0 - tank se ne pomera
            if (hit_points < 0 || digged) return 0;

            // Turns 10 degrees per call the shorter way round. Example: going from 350 to 20, (20
            // - 350 + 360) % 360 = 30 < 180, so the angle goes 350, 0, 10, 20.
            int rotation_step = 10;
            // The chassis turns before anything else, and the call ends after one step.
            if (destChasisAngle != chasis_angle)
            {
                if (Math.Abs(destChasisAngle - chasis_angle) < rotation_step)
                {
                    chasis_angle = destChasisAngle;
                }
                else
                    if ((destChasisAngle - chasis_angle + 360) % 360 < 180)
                    chasis_angle = (chasis_angle + rotation_step) % 360;
                else
                    chasis_angle = (chasis_angle - rotation_step + 360) % 360;
                return 1;
            }
            // The turret turns only once the chassis is at its target, and each turret step also
            // uses up one unit of move_timeout.
            if (destTowerAngle != tower_angle)
            {
                if (Math.Abs(destTowerAngle - tower_angle) < rotation_step)
                {
                    tower_angle = destTowerAngle;
                }
                else
                    if ((destTowerAngle - tower_angle + 360) % 360 < 180)
                    tower_angle = (tower_angle + rotation_step) % 360;
                else
                    tower_angle = (tower_angle - rotation_step + 360) % 360;
                move_timeout--;
                return 1;
            }

            if (digged) return 0;

            // Pixels per call along each axis, for example 4 at scale 1 and 8 at scale 2.
            int step = 4 * scaleFactor;

            int done = 0;

            if (dest_px != px)
            {
                // An axis within one step of its target snaps to it.
                if (Math.Abs(dest_px - px) <= step)
                {
                    px = dest_px;
                }
                else
                {
                    // Heading 0 moves toward +y. x uses -sin and y uses cos, so 90° moves left and
                    // 270° moves right.
                    double step_x = -step * sinCosTable.Sin(chasis_angle);

                    // Each step is at least 0.5 × scaleFactor in size, so headings close to an
                    // axis still advance; a zero step becomes positive.
                    if (step_x >= 0 && step_x < 0.5 * scaleFactor) step_x = 0.5 * scaleFactor;
                    if (step_x < 0 && step_x >= -0.5 * scaleFactor) step_x = -0.5 * scaleFactor;

                    tank_x += step_x;
                    px = (int)tank_x;
                    done = 1;
                    dist_moved += step_x;
                    // Re-aims the chassis from the new position, so the next call may rotate
                    // instead of moving.
                    this.CalculateChasisAngle();
                }
            }
            if (dest_py != py)
            {

                if (Math.Abs(dest_py - py) <= step)
                {
                    py = dest_py;
                }
                else
                {
                    double step_y = step * sinCosTable.Cos(chasis_angle);

                    if (step_y >= 0 && step_y < 0.5 * scaleFactor) step_y = 0.5 * scaleFactor;
                    if (step_y < 0 && step_y >= -0.5 * scaleFactor) step_y = -0.5 * scaleFactor;

                    tank_y += step_y;
                    py = (int)tank_y;
                    done = 1;
                    dist_moved += step_y;
                    this.CalculateChasisAngle();
                }
            }
            // The timeout runs down on every moving step, and on every call once dist_moved passes
            // 1.5 × move_range.
            if (done != 0 || dist_moved > move_range * 1.5)
                move_timeout--;
            if (move_timeout < 0)
            {
                // Forced arrival. The return value still reflects only this call's step.
                px = dest_px;
                py = dest_py;
            }
            return done;
        }

        /// <summary>
        /// Turns the direction to the destination into the heading Move uses: Asin of the y offset
        /// over the distance, shifted by 90° depending on the side. Example: a destination straight
        /// to the right gives 0 - 90 = -90, which wraps to 270; a destination straight below gives
        /// 90 - 90 = 0.
        /// </summary>
        public void CalculateChasisAngle()
        {
            int dest_x = dest_px;
            int dest_y = dest_py;
            double dist = Math.Sqrt((dest_x - px) * (dest_x - px) + (dest_y - py) * (dest_y - py));
            double rad;
            if (dest_px < px)
            {
                rad = Math.Asin((py - dest_y) / dist);
                destChasisAngle = (int)(rad * 180 / Math.PI);
                destChasisAngle += 90;
            }
            else
            {
                rad = Math.Asin((dest_y - py) / dist);
                destChasisAngle = (int)(rad * 180 / Math.PI);
                destChasisAngle -= 90;
            }

            while (destChasisAngle < 0) destChasisAngle += 360;
            while (destChasisAngle >= 360) destChasisAngle -= 360;
        }

        /// <summary>
        /// Same conversion for the turret, with the ±90° offsets swapped because the template
        /// barrel points to -y at angle 0. Example: aiming straight right gives 0 + 90 = 90, which
        /// turns the barrel from up to right. A zero distance leaves the target unchanged.
        /// </summary>
        public void CalculateTowerAngle()
        {
            int dest_x = aim_x;
            int dest_y = aim_y;
            double dist = Math.Sqrt((dest_x - px) * (dest_x - px) + (dest_y - py) * (dest_y - py));
            if (dist == 0) return;
            double rad;
            if (aim_x < px)
            {
                rad = Math.Asin((py - dest_y) / dist);
                destTowerAngle = (int)(rad * 180 / Math.PI);
                destTowerAngle -= 90;
            }
            else
            {
                rad = Math.Asin((dest_y - py) / dist);
                destTowerAngle = (int)(rad * 180 / Math.PI);
                destTowerAngle += 90;
            }

            while (destTowerAngle < 0) destTowerAngle += 360;
            while (destTowerAngle >= 360) destTowerAngle -= 360;
        }

        public void SetDestPos(int x, int y)
        {
            if (dest_px == x && dest_py == y) return;

            // Each new destination gets 500 timeout units.
            move_timeout = 500;

            dest_px = x;
            dest_py = y;

            double dist = Math.Sqrt((x - px) * (x - px) + (y - py) * (y - py));
            // The heading is computed toward the destination before it is clamped below.
            this.CalculateChasisAngle();
            // Pulls a destination that is too far onto the move_range circle. a is the scaled x
            // offset, and b is the y offset that completes the radius, signed like the original.
            // Example: from (0,0) to (300,400) with range 100, dist is 500, a = 60, b = sqrt(10000
            // - 3600) = 80, giving (60, 80).
            if (dist > move_range)
            {
                double a = dest_px - px;
                double b = dest_py - py;
                a = (int)(move_range * a / dist);
                b = (int)Math.Sqrt(move_range * move_range - a * a);
                if (dest_py > py)
                {
                    b = py + b;
                }
                else
                    b = py - b;
                a = px + a;
                dest_py = (int)b;
                dest_px = (int)a;
            }

            // Movement restarts from the integer position, dropping any leftover fraction.
            tank_x = px;
            tank_y = py;
        }

        public void SetTankPos(double x, double y)
        {
            tank_x = x;
            tank_y = y;
        }
        public int GetTankX() { return (int)tank_x; }
        public int GetTankY() { return (int)tank_y; }

        /// <summary>
        /// Edits the template, which MakePoints overwrites; SetScaleFactor also runs MakePoints.
        /// </summary>
        public void SetTankPoint(int index, int x, int y)
        {
            points[index].X = x;
            points[index].Y = y;
        }

        public void SetSelected(int s) { selected = s; }
        public int IsSelected() { return selected; }

        /// <summary>
        /// Type 0 uses a smaller 13×22 body and the others 16×26, each multiplied by sf; the
        /// template is then rebuilt at the new size.
        /// </summary>
        public void SetScaleFactor(int sf)
        {
            scaleFactor = sf;
            if (type == 0) //sniper
            {
                width = 13 * sf;
                height = 22 * sf;
            }
            else
            {
                width = 16 * sf;
                height = 26 * sf;
            }

            MakePoints();
        }

        /// <summary>
        /// Returns 1 only once the turret has reached its target angle.
        /// </summary>
        public int ReadyToShot()
        {
            if (destTowerAngle != tower_angle) return 0;
            else return 1;
        }

        /// <summary>
        /// Builds the unrotated template with its origin at the body's top-left. Points 0–3 are the
        /// left track, 4–7 the hull, 8–11 the right track, 12–19 an eight-sided turret and 20–25
        /// the barrel, which reaches up to -height/3. Points 12–25 form one 14-point turret
        /// polygon. With a 16×26 body, points 22 and 23 are (7, -8) and (8, -8).
        /// </summary>
        public void MakePoints()
        {
            points[0] = new Point(0, 0); //gornja leva od tocka
            points[1] = new Point(0, height); //donja leva od tocka
            points[2] = new Point((int)(width * 0.2), height); //donja desna od tocka
            points[3] = new Point((int)(width * 0.2), 0); //gornja desna od tocka
            points[4] = new Point((int)(width * 0.2), (int)(height * 0.1)); //1
            points[5] = new Point(width - (int)(width * 0.2), (int)(height * 0.1)); //2
            points[6] = new Point(width - (int)(width * 0.2), (int)(height * 0.9)); //3
            points[7] = new Point((int)(width * 0.2), (int)(height * 0.9)); //4
            //koordinate gusenice desne
            points[8] = new Point((int)(width * 0.8), 0); //gornja leva od tocka
            points[9] = new Point((int)(width * 0.8), height); //donja leva od tocka
            points[10] = new Point(width, height); //donja desna od tocka
            points[11] = new Point(width, 0); //gornja desna od tocka
            //koordinate sredine tenka (kabine) - 12 tacaka
            points[12] = new Point((int)(width * 0.2), (int)(height * 0.2));
            points[13] = new Point((int)(width * 0.8), (int)(height * 0.2));
            points[14] = new Point((int)(width * 0.9), (int)(height * 0.4));
            points[15] = new Point((int)(width * 0.9), (int)(height * 0.6));
            points[16] = new Point((int)(width * 0.8), (int)(height * 0.8));
            points[17] = new Point((int)(width * 0.2), (int)(height * 0.8));
            points[18] = new Point((int)(width * 0.1), (int)(height * 0.6));
            points[19] = new Point((int)(width * 0.1), (int)(height * 0.4));
            //cev
            points[20] = new Point((int)(width * 0.2), (int)(height * 0.2)); //8
            points[21] = new Point((int)(width * 0.45), (int)(height * 0.2)); //9
            points[22] = new Point((int)(width * 0.45), (int)(-height / 3)); //10
            points[23] = new Point((int)(width * 0.55), (int)(-height / 3)); //11
            points[24] = new Point((int)(width * 0.55), (int)(height * 0.2)); //12
            points[25] = new Point(points[12].X, points[12].Y); //8
        }

        public void DrawHitPoints(Graphics g)
        {
            // The bar width is proportional to the remaining hit points; for example, 30 of 100
            // gives 0.3, a yellow bar 4 px wide at width 16. The bar sits 0.8 × height above the
            // centre and is width/4 tall, and the frame always spans the full width.
            double ratio = (double)hit_points / (double)max_hit_points;
            int bar_width = (int)(ratio * width);
            Rectangle bar = new Rectangle(px - drawing_offset.X - width / 2, py - drawing_offset.Y - (int)(height * 0.8), bar_width, (int)(width * 0.25));

            if (ratio > 0.5)
                g.FillRectangle(green_brush, bar);
            else if (ratio > 0.25)
                g.FillRectangle(yellow_brush, bar);
            else
                g.FillRectangle(red_brush, bar);

            g.DrawRectangle(tank_frame, new Rectangle(px - drawing_offset.X - width / 2 - 1, py - drawing_offset.Y - (int)(height * 0.8), width + 1, (int)(width * 0.25)));
        }

        public Boolean IsVisible()
        {
            // Tests for being on screen against the form size, with one width or height of margin
            // on each side.
            if (px - drawing_offset.X + width > 0 &&
                py - drawing_offset.Y + height > 0 &&
                px - drawing_offset.X - width < BattleFieldForm.GetInstance().Width &&
                py - drawing_offset.Y - height < BattleFieldForm.GetInstance().Height)
                return true;
            else return false;
        }

        public void Draw(Graphics g)
        {
            if (hit_points <= 0) return;

            // The geometry is rebuilt every frame: the template is rotated about the body centre,
            // then moved to the screen. The order matters because MoveDrawingOffset shifts
            // whatever values the points currently hold.
            RotateChasis();
            RotateTower();
            MoveDrawingOffset();

            if (!IsVisible()) return;

            DrawHitPoints(g);

            g.FillPolygon(tank_color, chasis_points1);
            g.FillPolygon(tank_color, chasis_points2);
            g.FillPolygon(tank_color, chasis_points3);
            g.DrawPolygon(tank_frame, chasis_points1);
            g.DrawPolygon(tank_frame, chasis_points2);
            g.DrawPolygon(tank_frame, chasis_points3);
            g.FillPolygon(tank_color, tower_points);
            g.DrawPolygon(tank_frame, tower_points);

            if (selected >= 0)
            {
                // Corner brackets of a square of side height centred on the tank, then a
                // move-range circle of radius move_range unless dug in, then an aim line from the
                // cannon tip to the aim point in screen coordinates.
                int left = px - drawing_offset.X - height / 2;
                int top = py - drawing_offset.Y - height / 2;
                int corner = height / 5;

                g.DrawLine(wheatPen, left, top, left + corner, top);
                g.DrawLine(wheatPen, left, top, left, top + corner);
                g.DrawLine(wheatPen, left, top + height, left, top + height - corner);
                g.DrawLine(wheatPen, left, top + height, left + corner, top + height);
                g.DrawLine(wheatPen, left + height, top, left + height - corner, top);
                g.DrawLine(wheatPen, left + height, top, left + height, top + corner);
                g.DrawLine(wheatPen, left + height, top + height, left + height - corner, top + height);
                g.DrawLine(wheatPen, left + height, top + height, left + height, top + height - corner);

                if (!digged)
                    g.DrawEllipse(wheatPen, new Rectangle(left - move_range + height / 2, top - move_range + height / 2, move_range * 2, move_range * 2));

                if (aim_x >= 0 && aiming)
                    g.DrawLine(gray_pen, (int)cannon_x, (int)cannon_y, aim_x - drawing_offset.X, aim_y - drawing_offset.Y);
            }

            if (digged)
                g.DrawString("Digged", smallFont, wheat_brush, new RectangleF(px - drawing_offset.X, py - drawing_offset.Y, 60, 20));

            // Letters for types 0–3; other types get no label.
            String label = null;
            if (type == 0) label = "S";
            if (type == 1) label = "H";
            if (type == 2) label = "T";
            if (type == 3) label = "D";
            if (label != null)
                g.DrawString(label, smallFont, white_brush, new RectangleF(px - drawing_offset.X - width / 2, py - drawing_offset.Y - height / 2, 20, 20));
        }

        /// <summary>
        /// Projectile range R = v² sin(2θ) / 9.81, with v = shot_range / 2, raised 1.5 times at
        /// scale factor 2, plus the barrel length taken from points 21 and 22. Example: shot_range
        /// 100, angle 45 and scale 1 give 2500 / 9.81 → 254, plus 5 - (-8) = 13 at height 26, so
        /// 267.
        /// </summary>
        public int CalculateRange()
        {
            int angle = cannon_angle;
            int speed = shot_range / 2;
            if (BattleFieldForm.GetInstance().GetScaleFactor() == 2) speed = (int)(speed * 1.5);

            int range = (int)(speed * speed * sinCosTable.Sin(2 * angle) / 9.81);
            range += points[21].Y - points[22].Y;
            return range;
        }

        /// <summary>
        /// Works in world coordinates, because GetCannonX/Y add the drawing offset back.
        /// </summary>
        public int GetDistanceFromAim()
        {
            int cx = GetCannonX();
            int cy = GetCannonY();
            return (int)Math.Sqrt((cx - aim_x) * (cx - aim_x) + (cy - aim_y) * (cy - aim_y));
        }

        public void MoveDrawingOffset()
        {
            // The rotated shapes are relative to the body's top-left, so subtracting this shift
            // puts that corner at (px - width/2, py - height/2) minus drawing_offset. Because the
            // shift is relative, it must follow RotateChasis and RotateTower exactly once per
            // frame.
            int shift_x = drawing_offset.X - (px - width / 2);
            int shift_y = drawing_offset.Y - (py - height / 2);

            for (int i = 0; i < 4; i++)
            {
                chasis_points1[i].X -= shift_x;
                chasis_points1[i].Y -= shift_y;
                chasis_points2[i].X -= shift_x;
                chasis_points2[i].Y -= shift_y;
                chasis_points3[i].X -= shift_x;
                chasis_points3[i].Y -= shift_y;
            }
            for (int i = 0; i < 14; i++)
            {
                tower_points[i].X -= shift_x;
                tower_points[i].Y -= shift_y;
            }
            cannon_x -= shift_x;
            cannon_y -= shift_y;
        }

        public int GetCannonX() { return (int)(cannon_x + drawing_offset.X); }
        public int GetCannonY() { return (int)(cannon_y + drawing_offset.Y); }

        public int GetAimX() { return aim_x; }
        public int GetAimY() { return aim_y; }

        /// <summary>
        /// Rebuilds the three rectangles from points 0–11: each is shifted to the body centre,
        /// rotated by chassis_angle with the standard 2D rotation, and shifted back. Coordinates
        /// are truncated to int after each stage.
        /// </summary>
        public void RotateChasis()
        {
            if (hit_points < 0) return;

            int half_w = width / 2;
            int half_h = height / 2;

            for (int i = 0; i < 4; i++)
            {
                chasis_points1[i].X = points[i].X - half_w;
                chasis_points1[i].Y = points[i].Y - half_h;
                chasis_points2[i].X = points[i + 4].X - half_w;
                chasis_points2[i].Y = points[i + 4].Y - half_h;
                chasis_points3[i].X = points[i + 8].X - half_w;
                chasis_points3[i].Y = points[i + 8].Y - half_h;
            }

            double cos = sinCosTable.Cos(chasis_angle);
            double sin = sinCosTable.Sin(chasis_angle);
            for (int i = 0; i < 4; i++)
            {
                double x = chasis_points1[i].X;
                double y = chasis_points1[i].Y;
                chasis_points1[i].X = (int)(x * cos - y * sin);
                chasis_points1[i].Y = (int)(x * sin + y * cos);

                x = chasis_points2[i].X;
                y = chasis_points2[i].Y;
                chasis_points2[i].X = (int)(x * cos - y * sin);
                chasis_points2[i].Y = (int)(x * sin + y * cos);

                x = chasis_points3[i].X;
                y = chasis_points3[i].Y;
                chasis_points3[i].X = (int)(x * cos - y * sin);
                chasis_points3[i].Y = (int)(x * sin + y * cos);
            }

            for (int i = 0; i < 4; i++)
            {
                chasis_points1[i].X += half_w;
                chasis_points1[i].Y += half_h;
                chasis_points2[i].X += half_w;
                chasis_points2[i].Y += half_h;
                chasis_points3[i].X += half_w;
                chasis_points3[i].Y += half_h;
            }
        }

        /// <summary>
        /// Same steps for the 14 turret points 12–25, using tower_angle.
        /// </summary>
        public void RotateTower()
        {
            if (hit_points < 0) return;

            int half_w = width / 2;
            int half_h = height / 2;

            for (int i = 0; i < 14; i++)
            {
                tower_points[i].X = points[i + 12].X - half_w;
                tower_points[i].Y = points[i + 12].Y - half_h;
            }

            double cos = sinCosTable.Cos(tower_angle);
            double sin = sinCosTable.Sin(tower_angle);
            for (int i = 0; i < 14; i++)
            {
                double x = tower_points[i].X;
                double y = tower_points[i].Y;
                tower_points[i].X = (int)(x * cos - y * sin);
                tower_points[i].Y = (int)(x * sin + y * cos);
            }

            for (int i = 0; i < 14; i++)
            {
                tower_points[i].X += half_w;
                tower_points[i].Y += half_h;
            }

            // The cannon tip is the midpoint of barrel-end points 22 and 23; the integer division
            // truncates it.
            cannon_x = (tower_points[10].X + tower_points[11].X) / 2;
            cannon_y = (tower_points[10].Y + tower_points[11].Y) / 2;
        }


        public int GetPX() { return px; }
        public int GetPY() { return py; }
        public int GetWidth() { return width; }
        public int GetHeight() { return height; }
        public void SetDestTowerAngle(int a) { destTowerAngle = a; }
        public int GetDestTowerAngle() { return destTowerAngle; }
        public void SetDestChasisAngle(int a) { destChasisAngle = a; }
        public int GetDestChasisAngle() { return destChasisAngle; }
        public int GetDestX() { return dest_px; }
        public int GetDestY() { return dest_py; }
        public void SetDestX(int x) { dest_px = x; }
        public void SetDestY(int y) { dest_py = y; }
        public int GetMoveRange() { return move_range; }

        /// <summary>
        /// Returns the template array itself, so changes made through it affect drawing.
        /// </summary>
        public Point[] GetPoints() { return points; }

        /// <summary>
        /// Does not rebuild the template, so MakePoints or SetScaleFactor must follow for the
        /// drawing to match the new size.
        /// </summary>
        public void SetSize(int w, int h) { width = w; height = h; }
    }
}
