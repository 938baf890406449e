/*
 * Runs a BattleFieldForm as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace BattleField
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			// Blocks here until the form closes.
			Application.Run(new BattleFieldForm());
		}
	}
}
