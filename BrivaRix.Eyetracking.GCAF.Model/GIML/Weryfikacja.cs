using System;
using System.Linq;
using System.Xml.Linq;

namespace BrivaRix.Eyetracking.GCAF.Model.GIML
{
    /// <summary>
    /// Checks the names in a GIML file against the GIML tables, in the language named by the file's root.
    /// </summary>
    public static class Weryfikacja
    {
        /// <summary>
        /// True when the attribute's name is a GIML attribute; komentarz is its Polish name, or what is wrong.
        /// </summary>
        public static bool SprawdźAtrybut(XElement element, XAttribute atrybut, out string komentarz)
        {
            return Sprawdź(element, kod => GIMLTags.NazwaAtrybutuNaPolski(atrybut.Name.LocalName, kod), out komentarz);
        }

        /// <summary>
        /// True when the element's name is a GIML tag; komentarz is its Polish name, or what is wrong.
        /// </summary>
        public static bool SprawdźElement(XElement rodzic, XElement element, out string komentarz)
        {
            return Sprawdź(element, kod => GIMLTags.NazwaZnacznikaNaPolski(element.Name.LocalName, kod), out komentarz);
        }

        private static bool Sprawdź(XElement element, Func<KodJęzyka, string> nazwaPolska, out string komentarz)
        {
            try
            {
                komentarz = nazwaPolska(GIMLParser.CzytajKodJęzyka(element.AncestorsAndSelf().Last()));
                return true;
            }
            catch (GCAFException ex)
            {
                komentarz = ex.Message;
                return false;
            }
        }
    }
}
