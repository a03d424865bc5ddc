namespace BrivaRix.Eyetracking.GCAF.Model
{
	/// <summary>
	/// Interfejs elementu.
	/// </summary>
	public interface IElement
	{
		/// <summary>
		/// Pobiera nazwę elementu.
		/// </summary>
		string Nazwa
		{
			// Scena uses this name as the dictionary key, so names must be unique within a scene.
			get;
		}
	}
}
