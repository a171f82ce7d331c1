/// <summary>
/// No-op exporter that reports the export confirm dialog cannot be shown.
/// </summary>
public class DummySoundtrackExporter : ISoundtrackExporter
{
	public bool CanShowExportConfirmDialog => false;

	public void ExportSoundtrack()
	{
	}
}
