namespace BrivaRix.Eyetracking
{
    /// <summary>Eye tracker; podaje go program, który tworzy ekran.</summary>
    public interface IEyetracker : IDataRecordingDevice
    {
    }
}
