/// <summary>
/// Copies the soundtrack out of the program where the platform allows it.
/// </summary>
public interface ISoundtrackExporter
{
    bool CanShowExportConfirmDialog { get; }

    void ExportSoundtrack();
}
