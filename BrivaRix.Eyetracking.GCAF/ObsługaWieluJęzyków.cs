using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace BrivaRix.Eyetracking.GCAF
{
   /// <summary>
   /// The program's interface languages: window texts from the forms' resources, messages from the table below.
   /// </summary>
   public static class ObsługaWieluJęzyków
   {
      public enum KodJęzykaInterfejsu
      {
         Pl,
         En
      }

      private static readonly Dictionary<string, string> komunikatyAngielskie = new Dictionary<string, string>
      {
         { "Wykryto błąd w pliku", "An error was found in the file" },
         { "Nie wykryto błędu w pliku", "No error was found in the file" }
      };

      /// <summary>
      /// The Polish message for Pl, its English form for En.
      /// </summary>
      public static string TłumaczKomunikat(string komunikat, KodJęzykaInterfejsu kodJęzyka)
      {
         string angielski;
         if (kodJęzyka == KodJęzykaInterfejsu.En && komunikatyAngielskie.TryGetValue(komunikat, out angielski))
            return angielski;
         return komunikat;
      }

      /// <summary>
      /// Applies the window's resources, and its controls', in the given language (Polish are the neutral ones).
      /// </summary>
      public static void ZmieńJęzykKontrolekWOknie(Form okno, KodJęzykaInterfejsu kodJęzyka)
      {
         CultureInfo kultura = kodJęzyka == KodJęzykaInterfejsu.En ? new CultureInfo("en") : CultureInfo.InvariantCulture;
         ComponentResourceManager zasoby = new ComponentResourceManager(okno.GetType());
         zasoby.ApplyResources(okno, "$this", kultura);
         ZmieńJęzykKontrolek(okno.Controls, zasoby, kultura);
      }

      private static void ZmieńJęzykKontrolek(Control.ControlCollection kontrolki, ComponentResourceManager zasoby, CultureInfo kultura)
      {
         foreach (Control kontrolka in kontrolki)
         {
            zasoby.ApplyResources(kontrolka, kontrolka.Name, kultura);
            ZmieńJęzykKontrolek(kontrolka.Controls, zasoby, kultura);
         }
      }
   }
}
