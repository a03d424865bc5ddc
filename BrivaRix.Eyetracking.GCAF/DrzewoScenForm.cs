/*
 * Loads a GIML XML file, shows its elements and attributes as a tree with each node checked by the
 * Weryfikacja rules, and lets the user export each scene's AOI to its own XML file or open the
 * GIML file in an external program. The constructor resolves the path and builds the tree at once.
 * PokażPlikGIMLNaDrzewie resets the shared wykrytoBłąd flag, the recursive node builder sets it on
 * any failed check, and the label then reports the outcome. The AOI export reads the file again
 * through GIMLParser instead of using the tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BrivaRix.Eyetracking.GCAF.Model;
using BrivaRix.Eyetracking.GCAF.Model.GIML;

namespace BrivaRix.Eyetracking.GCAF
{
   public partial class DrzewoScenForm : Form
   {
      private string ścieżkaPlikuGIML;
      /// <summary>
      /// Directory of the GIML file; AOI files are written here, and the constructor creates it if
      /// it is missing.
      /// </summary>
      private string ścieżkaKataloguDoZapisuPlików;
      private BrivaRix.Eyetracking.GCAF.Model.GIML.KodJęzyka domyślnyKodJęzykaGiml;
      private ObsługaWieluJęzyków.KodJęzykaInterfejsu kodJęzykaInterfejsu;
      /// <summary>
      /// Set by any failed check during a tree build and cleared only at the start of
      /// PokażPlikGIMLNaDrzewie.
      /// </summary>
      private bool wykrytoBłąd;

      private string K(string komunikat)
      {
         return ObsługaWieluJęzyków.TłumaczKomunikat(komunikat, kodJęzykaInterfejsu);
      }


      public DrzewoScenForm(string ścieżkaPlikuGIML,
         BrivaRix.Eyetracking.GCAF.Model.GIML.KodJęzyka domyślnyKodJęzykaGiml,
         ObsługaWieluJęzyków.KodJęzykaInterfejsu kodJęzykaInterfejsu)
      {
         // Fixed to an absolute path at construction, so later saves and the editor launch refer
         // to the same file even if the current directory changes.
         this.ścieżkaPlikuGIML = Path.GetFullPath(ścieżkaPlikuGIML);
         this.ścieżkaKataloguDoZapisuPlików = Path.GetDirectoryName(this.ścieżkaPlikuGIML);

         if (!Directory.Exists(this.ścieżkaKataloguDoZapisuPlików))
         {
            Directory.CreateDirectory(this.ścieżkaKataloguDoZapisuPlików);
         }

         this.domyślnyKodJęzykaGiml = domyślnyKodJęzykaGiml;
         this.kodJęzykaInterfejsu = kodJęzykaInterfejsu;

         InitializeComponent();

         // Must follow InitializeComponent, because it translates the controls that call creates.
         ObsługaWieluJęzyków.ZmieńJęzykKontrolekWOknie(this, kodJęzykaInterfejsu);

         // XDocument.Load throws on a missing or malformed file and nothing here catches it, so
         // the exception leaves the constructor.
         PokażPlikGIMLNaDrzewie(ścieżkaPlikuGIML);
      }

      /// <summary>
      /// Builds one node per element: first a navy child "name (value)" for each attribute, then
      /// the child elements recursively, so &lt;Scena nazwa="A"&gt; gives "Scena" with child "nazwa
      /// (A)". Attribute checks get the owning element, element checks get the parent and the
      /// child. A failed check turns the node red and sets wykrytoBłąd, and the check's comment
      /// becomes the tooltip. The root node gets no check and no tooltip.
      /// </summary>
      private TreeNode TwórzWęzełDrzewaZElementuXml(System.Xml.Linq.XElement element)
      {
         TreeNode węzeł = new TreeNode(element.Name.LocalName);

         if (element.HasAttributes)
         {
            foreach (var atrybut in element.Attributes())
            {
               var subnode = new TreeNode(atrybut.Name.LocalName + " (" + atrybut.Value + ")");
               subnode.ForeColor = System.Drawing.Color.Navy;
               
               string komentarz;
               if (!Weryfikacja.SprawdźAtrybut(element, atrybut, out komentarz))
               {
                  wykrytoBłąd = true;
                  subnode.ForeColor = System.Drawing.Color.Red;
               }

               subnode.ToolTipText = komentarz;

               węzeł.Nodes.Add(subnode);
            }
         }
         foreach (var elementPodrzędny in element.Elements())
         {
            TreeNode subnode = TwórzWęzełDrzewaZElementuXml(elementPodrzędny);
            string komentarz;
            if (!Weryfikacja.SprawdźElement(element, elementPodrzędny, out komentarz))
            {
               wykrytoBłąd = true;
               subnode.ForeColor = System.Drawing.Color.Red;
            }
            subnode.ToolTipText = komentarz;
            if (element.HasElements)
            {
               węzeł.Nodes.Add(subnode);
            }            
         }

         return węzeł;
      }

      private void TwórzDrzewoNaPodstawieModelu(TreeNodeCollection nodes, System.Xml.Linq.XDocument xml)
      {
         nodes.Clear();

         nodes.Add(TwórzWęzełDrzewaZElementuXml(xml.Root));
      }

      private void PokażPlikGIMLNaDrzewie(string ścieżkaPliku)
      {
         // Cleared first so a result from an earlier build cannot carry over.
         this.wykrytoBłąd = false;

         System.Xml.Linq.XDocument konfiguracja = System.Xml.Linq.XDocument.Load(ścieżkaPliku);

         TwórzDrzewoNaPodstawieModelu(this.treeView1.Nodes, konfiguracja);
         this.treeView1.ExpandAll();

         if (wykrytoBłąd)
         {
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Text = K("Wykryto błąd w pliku");
         }
         else
         {
            this.label1.ForeColor = System.Drawing.Color.Green;
            this.label1.Text = K("Nie wykryto błędu w pliku");
         }
      }

      private void btnZapiszAOI_Click(object sender, EventArgs e)
      {
         // The file is parsed again rather than read from the tree, so the exported AOI match the
         // file's saved contents.
         Sceny sceny = GIMLParser.WczytajScenyZPlikuKonfiguracyjego(ścieżkaPlikuGIML, domyślnyKodJęzykaGiml);
         StringBuilder raport = new StringBuilder();
         raport.Append("Raport z zapisu AOI do plików:\n");
         foreach (System.Collections.Generic.KeyValuePair<string, Scena> para in sceny)
         {
            string nazwaScenyDlaPliku = para.Key;
            Scena scena = para.Value;
            // For badanie.giml and scene key S1 this gives badanie_AOI_S1.xml next to the GIML
            // file.
            string ścieżkaDoZapisuPlikuAOI = Path.Combine(ścieżkaKataloguDoZapisuPlików, Path.GetFileNameWithoutExtension(ścieżkaPlikuGIML) + "_AOI_" + nazwaScenyDlaPliku + ".xml");            
            // A false result is only reported, and the loop goes on with the next scene.
            if (scena.ZapiszAoiDoPlikuXml(ścieżkaDoZapisuPlikuAOI))
               raport.AppendFormat("Scena o nazwie '{0}' została zapisana do pliku {1}\n", nazwaScenyDlaPliku, ścieżkaDoZapisuPlikuAOI);
            else
               raport.AppendFormat("Nie udało się zapisać sceny o nazwie '{0}' do pliku {1}\n", nazwaScenyDlaPliku, ścieżkaDoZapisuPlikuAOI);
         }
         System.Windows.Forms.MessageBox.Show(raport.ToString(), this.Text);
      }

      private void btnEdycja_Click(object sender, EventArgs e)
      {
         try
         {
            // Opens the file with its associated program; a failure, such as no association, is
            // shown in a message box instead of being thrown.
            System.Diagnostics.Process.Start(ścieżkaPlikuGIML);   
         }
         catch (Exception ex)
         {
            System.Windows.Forms.MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }         
      }
   }
}
