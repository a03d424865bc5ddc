namespace BrivaRix.Eyetracking
{
  /// <summary>
  /// Urządzenie rejestrujące dane, w których można umieszczać znaczniki.
  /// </summary>
  public interface IDataRecordingDevice
  {
    /// <summary>
    /// Czy urządzenie jest połączone.
    /// </summary>
    bool Connected { get; }

    /// <summary>
    /// Umieszcza znacznik w danych urządzenia; false i opis błędu, gdy się nie uda.
    /// </summary>
    bool SetMarker(string znacznik, ref string komunikatBłędu);
  }
}
