/*
 * Tracks how many minutes a demo copy has left to play, and keeps the count as a value under a
 * subkey of HKEY_LOCAL_MACHINE. CheckExpirationTime loads the count, or creates it at 60 if it
 * cannot be read, and should run before the first tick. A one-minute Windows Forms timer then
 * lowers and saves the count. Once the count is below zero, a tick may show the About dialog and
 * exit the game on Cancel.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BattleField
{
    public class ExpirationManager
    {
        private int minutesLeft;
        private System.Windows.Forms.Timer expTimer = new System.Windows.Forms.Timer();
        private bool demoVersion;
        private bool expired;
        private String reg_key = "Software\\SellaVex\\BatFld1";

        public ExpirationManager(bool dv)
        {
            // The timer starts at once and ticks every 60000 ms, so each tick takes off one
            // minute.
            expTimer.Interval = 60000;
            expTimer.Enabled = true;
            expTimer.Tick += new System.EventHandler(expTimer_Tick);
            demoVersion = dv;
        }

        public void expTimer_Tick(object sender, System.EventArgs e) //Event Procedure
        {
            // Full versions ignore ticks, so their stored count never changes.
            if (!demoVersion) return;

            if (sender == expTimer) //this is (in this point) a timer control
            {
                minutesLeft--;
                // The count is written back every minute, so CheckExpirationTime reads the
                // remaining time on the next start.
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(reg_key);
                rk.SetValue("minutesLeft", minutesLeft);
                rk.Close();

                if (minutesLeft < 0)
                {
                    if (BattleFieldForm.GetInstance().aboutShown == 0)
                    {
                        AboutForm aboutForm = new AboutForm();
                        if (aboutForm.ShowDialog() == System.Windows.Forms.DialogResult.Cancel) BattleFieldForm.GetInstance().ForceExit();
                    }
                }
            }
        }

        public int CheckExpirationTime()
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(reg_key);
                minutesLeft = (int)rk.GetValue("minutesLeft");
                rk.Close();
            }
            catch (Exception)
            {
                // Reached when the key or value is missing (OpenSubKey then gives null) or the
                // value is not an int; the count is reset to 60.
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(reg_key);
                rk.SetValue("minutesLeft", 60);
                minutesLeft = 60;
                rk.Close();
            }

            // Any negative count is reported as -1, so a stored -3 also returns -1.
            if (minutesLeft < 0) return -1;
            return minutesLeft;
        }

        public bool IsDemoVersion()
        {
            return demoVersion;
        }

        public int GetMinutesLeft()
        {
            return minutesLeft;
        }

        public bool IsExpired()
        {
            return expired;
        }
    }
}
