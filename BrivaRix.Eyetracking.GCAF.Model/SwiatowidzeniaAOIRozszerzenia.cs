/*
 * Holds the XML-serializable model that the scene export fills and writes. The attributes fix the
 * element names. The root is named ArrayOfDynamicAOI, each area is a repeated DynamicAOI element,
 * and points and key frames are wrapped lists of Point and KeyFrame elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace BrivaRix.Eyetracking.GCAF.Model
{
    [XmlType(TypeName = "ArrayOfDynamicAOI")]
    public class ArrayOfDynamicAOIClass
    {
        private List<DynamicAOIClass> _dynamicAOI;

        /// <summary>
        /// XmlElement without a wrapper name makes each item a direct DynamicAOI child of the root,
        /// with no extra container element.
        /// </summary>
        [XmlElement("DynamicAOI")]
        public DynamicAOIClass[] DynamicAOI
        {
            get
            {
                // The getter returns a new array each time, so changing that array does not change
                // the stored list.
                return _dynamicAOI.ToArray();
            }
            set
            {
                // The setter appends to the existing list rather than replacing it, so assigning
                // twice keeps both sets of items.
                foreach (var AOI in value)
                {
                    _dynamicAOI.Add(AOI);
                }
            }
        }

        public ArrayOfDynamicAOIClass()
        {
            _dynamicAOI = new List<DynamicAOIClass>();
        }

        public void Add(DynamicAOIClass dynamicAOI)
        {
            _dynamicAOI.Add(dynamicAOI);
        }
    }

    public class DynamicAOIClass
    {
        public int ID { get; set; }

        public int ParentID { get; set; }

        public string TrackingUsage { get; set; }

        /// <summary>
        /// With IsNullable, a null Group is written as an element marked nil instead of being left
        /// out. The exporter sets it to an empty string.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string Group { get; set; }

        public bool Enabled { get; set; }

        public string Scope { get; set; }

        public decimal Transparency { get; set; }

        [XmlArray("Points")]
        [XmlArrayItem(typeof(PointClass), ElementName = "Point")]
        public List<PointClass> Points { get; set; }

        public int BorderWidth { get; set; }

        public string Type { get; set; }

        public string Style { get; set; }

        public string HatchStyle { get; set; }

        public string Color { get; set; }

        public string Name { get; set; }

        public FontClass Font { get; set; }

        public int ReferenceStimulusID { get; set; }

        public int MovieFrameRate { get; set; }

        public int PlaneGridRows { get; set; }

        public int PlaneGridColumns { get; set; }

        public bool Visible { get; set; }

        public decimal CurrentTimestamp { get; set; }

        [XmlArray("KeyFrames")]
        [XmlArrayItem(typeof(KeyFrameClass), ElementName = "KeyFrame")]
        public List<KeyFrameClass> KeyFrames { get; set; }

        public string TrackedKeyFrames { get; set; }

        public DynamicAOIClass()
        {
            // These collections are created up front so the exporter can call Points.Add,
            // KeyFrames.Add and set Font members without null checks.
            Points = new List<PointClass>();
            Font = new FontClass();
            KeyFrames = new List<KeyFrameClass>();
        }
    }

    [System.Serializable]
    public class FontClass
    {
        public string FontName { get; set; }

        public decimal FontSize { get; set; }

        public string FontStyle { get; set; }

        public string FontUnit { get; set; }

        /// <summary>
        /// The exporter never sets FontGdiCharSet, so it is written with its default value of 0.
        /// </summary>
        public int FontGdiCharSet { get; set; }

        public bool FontGdiVerticalFont { get; set; }
    }

    public class PointClass
    {
        public int X { get; set; }

        public int Y { get; set; }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor.
        /// </summary>
        public PointClass()
        {
        }

        public PointClass(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    [System.Serializable]
    public class KeyFrameClass
    {
        [XmlArray("Points")]
        [XmlArrayItem(typeof(PointClass), ElementName = "Point")]
        public List<PointClass> Points { get; set; }

        /// <summary>
        /// PinPoints has no IsNullable setting, so the null the exporter assigns leaves the element
        /// out of the output.
        /// </summary>
        public string PinPoints { get; set; }

        public bool Visible { get; set; }

        public decimal Timestamp { get; set; }

        /// <summary>
        /// Angle is copied from the shape's angle. It is the only key-frame value the exporter
        /// takes from the area itself rather than setting to a constant.
        /// </summary>
        public double Angle { get; set; }

        public decimal Area { get; set; }

        public bool ManuallyCreated { get; set; }

        public KeyFrameClass()
        {
            Points = new List<PointClass>();
        }
    }
}
