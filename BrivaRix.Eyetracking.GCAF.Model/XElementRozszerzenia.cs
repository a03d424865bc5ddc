/*
 * Extension methods that read GIML attributes from XElements: optional with a default, required
 * with a GCAFException naming the element, presence tests, and booleans. Booleans accept true or
 * false, or the yes and no words GIMLTags.Wartość gives for each language in języki, compared
 * after trimming and lower-casing.
 */
using System.Linq;
using System.Xml.Linq;
using BrivaRix.Eyetracking.GCAF;
using BrivaRix.Eyetracking.GCAF.Model.GIML;

namespace BrivaRix.Core
{
    /// <summary>
    /// Reading attributes of GIML elements.
    /// </summary>
    public static class XElementRozszerzenia
    {
        /// <summary>
        /// Languages tried for the yes and no words; a word from any of them is accepted, whatever
        /// language the file uses.
        /// </summary>
        private static readonly KodJęzyka[] języki = { KodJęzyka.Pl, KodJęzyka.En, KodJęzyka.De, KodJęzyka.Fr };

        public static string AttributeValueOrDefault(this XElement element, string nazwa, string wartośćDomyślna)
        {
            XAttribute atrybut = element.Attribute(nazwa);
            return atrybut == null ? wartośćDomyślna : atrybut.Value;
        }

        public static string AttributeRequiredValue(this XElement element, string nazwa)
        {
            XAttribute atrybut = element.Attribute(nazwa);
            if (atrybut == null)
                throw new GCAFException("Element '" + element.Name.LocalName + "' nie ma wymaganego atrybutu '" + nazwa + "'");
            return atrybut.Value;
        }

        /// <summary>
        /// The yes and no words of the GIML value table in any of its languages, or true and false.
        /// </summary>
        public static bool AttributeBooleanValueOrDefault(this XElement element, string nazwa, bool wartośćDomyślna)
        {
            string wartość = element.AttributeValueOrDefault(nazwa, null);
            if (wartość == null) return wartośćDomyślna;
            wartość = wartość.Trim().ToLowerInvariant();
            if (wartość == "true" || języki.Any(kod => GIMLTags.Wartość("tak", kod) == wartość)) return true;
            if (wartość == "false" || języki.Any(kod => GIMLTags.Wartość("nie", kod) == wartość)) return false;
            // The message shows the value already trimmed and lower-cased.
            throw new GCAFException("Atrybut '" + nazwa + "' elementu '" + element.Name.LocalName + "' ma niepoprawną wartość logiczną '" + wartość + "'");
        }

        public static bool IsAttributePresent(this XElement element, string nazwa)
        {
            return element.Attribute(nazwa) != null;
        }
    }
}
