using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the export confirmation dialog.
/// </summary>
public class ExportConfirmDialog : DialogNavigation
{
    /// <summary>
    /// The service responsible for exporting the soundtrack.
    /// </summary>
    private ISoundtrackExporter soundtrackExporter;

    /// <summary>
    /// Gets a value indicating whether the dialog is active.
    /// </summary>
    public bool IsActive => gameObject.activeSelf;

    /// <summary>
    /// Exports the soundtrack by invoking the exporter service.
    /// </summary>
    public void ExportSoundtrack()
    {
        soundtrackExporter.ExportSoundtrack();
    }

    /// <summary>
    /// Opens the dialog and hides the button strip.
    /// </summary>
    public override void Open()
    {
        // When the exporter refuses, the dialog stays hidden and the strip is not touched.
        // CreateSoundtrackExporter must run first, or this throws.
        if (!soundtrackExporter.CanShowExportConfirmDialog)
        {
            return;
        }

        // The dialog is activated before base.Open stores and clears the selection.
        this.gameObject.SetActive(true);
        base.Open();
        ServiceLocator.Get<ButtonStripService>().IsVisible = false;
    }

    /// <summary>
    /// Closes the dialog and shows the button strip.
    /// </summary>
    public override void Close()
    {
        // The selection is restored before the object is deactivated.
        base.Close();
        ServiceLocator.Get<ButtonStripService>().IsVisible = true;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Creates the soundtrack exporter.
    /// </summary>
    /// <param name="audioTracks">List of audio tracks to export.</param>
    public void CreateSoundtrackExporter(List<AudioTrack> audioTracks)
    {
        // create the export service
        this.soundtrackExporter = new PCSoundtrackExporter(this, audioTracks,
                            ServiceLocator.Get<GeneralConfigService>().GetString(GeneralConfigKeys.SOUNDTRACK_EXPORT_FOLDER),
                            Jukebox.TRACKS_FOLDER);
    }

    /// <summary>
    /// Invoked when users select the confirm button.
    /// </summary>
    private void OnConfirm()
    {
        ExportSoundtrack();
    }
}
