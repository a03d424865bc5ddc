/*
 * Enumerates language codes as fixed integers.
 */
namespace BrivaRix.Eyetracking.GCAF.Model.GIML
{
    public enum KodJęzyka
    {
        /// <summary>
        /// Zero, so default and unassigned values are Brak.
        /// </summary>
        Brak = 0,
        Pl = 1,
        En = 2,
        De = 3,
        Fr = 4
    }
}
