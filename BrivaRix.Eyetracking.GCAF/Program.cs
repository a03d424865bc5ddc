using System;
using System.Windows.Forms;
using BrivaRix.Eyetracking.GCAF.Model.GIML;

namespace BrivaRix.Eyetracking.GCAF
{
   static class Program
   {
      /// <summary>
      /// Shows the GIML file named by the first argument as a scene tree, with the default settings' languages.
      /// </summary>
      [STAThread]
      static void Main(string[] args)
      {
         Ustawienia ustawienia = new Ustawienia();
         Application.EnableVisualStyles();
         new DrzewoScenForm(args[0], (KodJęzyka)ustawienia.językGiml, ustawienia.kodJęzykaInterfejsu).ShowDialog();
      }
   }
}
