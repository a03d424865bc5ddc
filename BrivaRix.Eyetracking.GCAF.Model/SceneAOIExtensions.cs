/*
 * Builds an XML file of areas of interest from a scene's areas and reports success as a boolean.
 * ZapiszAoiDoPlikuXml first turns every area into a DynamicAOIClass through TwórzZbiórAOIZeSceny
 * and TwórzAOIZObszaru, then hands the finished collection to SerializujZbiórAOI. Any exception
 * raised along the way, including the one thrown for an unsupported shape, is caught and turned
 * into false.
 */
using System;
using System.Linq;

namespace BrivaRix.Eyetracking.GCAF.Model
{
    public static class SceneAOIExtensions
    {
        /// <summary>
        /// Because nothing is written until the whole collection is built, a shape error stops the
        /// export before the file is opened.
        /// </summary>
        public static bool ZapiszAoiDoPlikuXml(this Scena scena, string ścieżkaPlikuXML)
        {
            try
            {
                ArrayOfDynamicAOIClass zbiórAOI = TwórzZbiórAOIZeSceny(scena);
                SerializujZbiórAOI(zbiórAOI, ścieżkaPlikuXML);
                return true;
            }
            catch (Exception)
            {                
                return false;
            }
        }

        /// <summary>
        /// IDs are the enumeration positions of scena.Obszary, so a scene with three areas yields
        /// IDs 0, 1 and 2 in that order.
        /// </summary>
        private static ArrayOfDynamicAOIClass TwórzZbiórAOIZeSceny(Scena scena)
        {
            ArrayOfDynamicAOIClass zbiórAOI = new ArrayOfDynamicAOIClass();

            for (int i = 0; i < scena.Obszary.Count; i++)
            {
                // ElementAt(i).Value reads the value of the i-th entry in the collection's
                // enumeration order.
                ObszarBazowy obszar = scena.Obszary.ElementAt(i).Value;
                DynamicAOIClass nowyAOI = TwórzAOIZObszaru(i,obszar);
                zbiórAOI.Add(nowyAOI);
            }
            return zbiórAOI;
        }

        private static DynamicAOIClass TwórzAOIZObszaru(int id,ObszarBazowy obszar)
        {
            DynamicAOIClass nowyAOI = new DynamicAOIClass();
            nowyAOI.ID = id;
            nowyAOI.ParentID = 0;
            nowyAOI.TrackingUsage = "None";
            nowyAOI.Group = string.Empty;
            nowyAOI.Enabled = obszar.Włączony;
            nowyAOI.Scope = "Local";
            nowyAOI.Transparency = 100;

            // The two points are the top-left and bottom-right corners of the shape's bounding
            // rectangle. The rectangle and ellipse types both use this pair.
            nowyAOI.Points.Add(new PointClass(obszar.Kształt.Obramowanie.Left, obszar.Kształt.Obramowanie.Top));
            nowyAOI.Points.Add(new PointClass(obszar.Kształt.Obramowanie.Right, obszar.Kształt.Obramowanie.Bottom));

            nowyAOI.BorderWidth = 2;
            nowyAOI.Type = null;
            // Only rectangle and ellipse shapes are mapped. Any other shape leaves Type null and
            // reaches the throw below.
            if (obszar.Kształt is KształtProstokąta)
            {
                nowyAOI.Type = "Rectangle";
            }
            if (obszar.Kształt is KształtElipsy)
            {
                nowyAOI.Type = "Ellipse";
            }
            if (nowyAOI.Type == null)
            {
                throw new GCAFException("Nierozponany typ AOI");
            }
            nowyAOI.Style = "HalfTransparent";
            nowyAOI.HatchStyle = "DarkDownwardDiagonal";
            // Only an Obszar supplies a frame colour, taken from its current state. An area with
            // colour name "Red" gives "NamedColor:Red", and any other area gives
            // "NamedColor:transparent".
            nowyAOI.Color = "NamedColor:" + (obszar is Obszar ? (obszar as Obszar).OpisBieżącegoStanu.KolorRamki.NazwaKoloru : "transparent");
            nowyAOI.Name = obszar.NazwaObszaru;

            nowyAOI.Font.FontName = "Tahoma";
            nowyAOI.Font.FontSize = 13;
            nowyAOI.Font.FontStyle = "Regular";
            nowyAOI.Font.FontUnit = "Point";
            nowyAOI.Font.FontGdiVerticalFont = false;

            nowyAOI.ReferenceStimulusID = 0;
            nowyAOI.MovieFrameRate = 0;
            nowyAOI.PlaneGridRows = 0;
            nowyAOI.PlaneGridColumns = 0;
            nowyAOI.Visible = obszar.Włączony;
            nowyAOI.CurrentTimestamp = 0;

            KeyFrameClass nowaKlatkaKluczowa = new KeyFrameClass();
            // The key frame is given the AOI's own Points list object, not a copy, so both
            // serialize the same two corners.
            nowaKlatkaKluczowa.Points = nowyAOI.Points;
            nowaKlatkaKluczowa.PinPoints = null;
            nowaKlatkaKluczowa.Visible = true;
            nowaKlatkaKluczowa.Timestamp = 0;
            nowaKlatkaKluczowa.Angle = obszar.Kształt.Kąt;
            nowaKlatkaKluczowa.Area = 0;
            nowaKlatkaKluczowa.ManuallyCreated = true;
            nowyAOI.KeyFrames.Add(nowaKlatkaKluczowa);

            nowyAOI.TrackedKeyFrames = string.Empty;

            return nowyAOI;
        }

        private static void SerializujZbiórAOI(ArrayOfDynamicAOIClass data,string ścieżkaPlikuXML)
        {
            System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(typeof(ArrayOfDynamicAOIClass));
            // StreamWriter opened with only a path replaces an existing file at that path rather
            // than appending to it.
            System.IO.TextWriter file = new System.IO.StreamWriter(ścieżkaPlikuXML);
            writer.Serialize(file, data);
            file.Close();
        }
    }
}
