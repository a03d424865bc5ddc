/*
 * Tests the scene tree window and the Weryfikacja checks behind it. A correct sample file gives
 * Polish labels and a green no-error message. An English file with an unknown attribute gives
 * English labels and marks that attribute's node red. Element and attribute names are checked
 * against the language declared by the root element.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BrivaRix.Eyetracking.GCAF;
using BrivaRix.Eyetracking.GCAF.Model.GIML;
using Xunit;

namespace GCAF.Tests
{
    public class DrzewoScenFormTests
    {
        /// <summary>
        /// Searches the whole control tree by name; Single fails the test if no control or several
        /// match.
        /// </summary>
        private static Control Kontrolka(Form okno, string nazwa)
        {
            return okno.Controls.Find(nazwa, true).Single();
        }

        [Fact]
        public void GoodFileShowsItsTreeWithoutError()
        {
            using (var okno = new DrzewoScenForm(Przykład.Plik, KodJęzyka.Brak, ObsługaWieluJęzyków.KodJęzykaInterfejsu.Pl))
            {
                Assert.Equal("Drzewo scen", okno.Text);
                Assert.Equal("Zapisz AOI", Kontrolka(okno, "btnZapiszAOI").Text);
                Assert.Equal("Nie wykryto błędu w pliku", Kontrolka(okno, "label1").Text);
                Assert.Equal(Color.Green, Kontrolka(okno, "label1").ForeColor);
                // Nodes read "name (value)"; the first child of the root holds the root's language
                // attribute.
                TreeNode korzeń = ((TreeView)Kontrolka(okno, "treeView1")).Nodes[0];
                Assert.Equal("ustawienia", korzeń.Text);
                Assert.Equal("język (pl)", korzeń.Nodes[0].Text);
                Assert.Equal(Color.Navy, korzeń.Nodes[0].ForeColor);
                Assert.Equal("sceny", korzeń.Nodes[4].Text);
            }
        }

        [Fact]
        public void UnknownAttributeTurnsItsNodeRedInTheEnglishWindow()
        {
            string plik = Path.Combine(Pliki.NowyKatalog(), "en.giml");
            File.WriteAllText(plik, "<settings language=\"en\"><scenes nameOfDefaultScene=\"a\"><scene name=\"a\" colour=\"red\" /></scenes></settings>");
            using (var okno = new DrzewoScenForm(plik, KodJęzyka.Brak, ObsługaWieluJęzyków.KodJęzykaInterfejsu.En))
            {
                Assert.Equal("Scene tree", okno.Text);
                Assert.Equal("Save AOI", Kontrolka(okno, "btnZapiszAOI").Text);
                Assert.Equal("An error was found in the file", Kontrolka(okno, "label1").Text);
                Assert.Equal(Color.Red, Kontrolka(okno, "label1").ForeColor);
                // Root, then its second child (scenes, after the language node), then that node's
                // second child (scene "a", after the default-scene attribute).
                TreeNode scena = ((TreeView)Kontrolka(okno, "treeView1")).Nodes[0].Nodes[1].Nodes[1];
                Assert.Equal("name (a)", scena.Nodes[0].Text);
                // The tooltip shows the Polish internal name behind the English one.
                Assert.Equal("nazwa", scena.Nodes[0].ToolTipText);
                Assert.Equal(Color.Red, scena.Nodes[1].ForeColor);
                Assert.Contains("'colour'", scena.Nodes[1].ToolTipText);
            }
        }

        [Fact]
        public void NamesAreCheckedInTheFileLanguage()
        {
            string komentarz;
            // A Polish file holding a Polish and an English attribute, and an obrazek directly
            // under ustawienia.
            XElement polski = XElement.Parse("<ustawienia język=\"pl\"><obszar położenieŚrodkaX=\"1\" locationOfCenterX=\"1\" /><obrazek /></ustawienia>");
            XElement obszar = polski.Elements().First();
            Assert.True(Weryfikacja.SprawdźElement(polski, obszar, out komentarz));
            Assert.Equal("obszar", komentarz);
            Assert.True(Weryfikacja.SprawdźAtrybut(obszar, obszar.Attributes().First(), out komentarz));
            // A valid check returns the canonical name in lower case.
            Assert.Equal("położenieśrodkax", komentarz);
            Assert.False(Weryfikacja.SprawdźAtrybut(obszar, obszar.Attributes().Last(), out komentarz));
            Assert.Contains("'locationOfCenterX'", komentarz);
            // obrazek is refused in that position under ustawienia.
            Assert.False(Weryfikacja.SprawdźElement(polski, polski.Elements().Last(), out komentarz));

            // In an English file, region and locationOfCenterX map to the same canonical names as
            // their Polish forms.
            XElement angielski = XElement.Parse("<settings language=\"en\"><region locationOfCenterX=\"1\" /></settings>");
            XElement region = angielski.Elements().First();
            Assert.True(Weryfikacja.SprawdźElement(angielski, region, out komentarz));
            Assert.Equal("obszar", komentarz);
            Assert.True(Weryfikacja.SprawdźAtrybut(region, region.Attributes().First(), out komentarz));
            Assert.Equal("położenieśrodkax", komentarz);

            // Without a language attribute on the root, no name can be checked, and the message
            // says so.
            XElement bezJęzyka = XElement.Parse("<ustawienia><obszar /></ustawienia>");
            Assert.False(Weryfikacja.SprawdźElement(bezJęzyka, bezJęzyka.Elements().First(), out komentarz));
            Assert.Contains("language attribute", komentarz);
        }
    }
}
