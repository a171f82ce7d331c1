/*
 * Desktop exporter that asks the user for a folder through a native folder browser and copies
 * every soundtrack file into a subfolder there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Crosstales.FB;
using UnityEngine;

public class PCSoundtrackExporter : ISoundtrackExporter
{
	private readonly ExportConfirmDialog exportConfirmDialog;
	private readonly List<AudioTrack> audioTracks;
	private readonly string destinationFolder;
	private readonly string tracksFolder;
	
	public bool CanShowExportConfirmDialog => true;

	public PCSoundtrackExporter(ExportConfirmDialog exportConfirmDialog, List<AudioTrack> audioTracks, string destinationFolder, string tracksFolder)
	{
		this.exportConfirmDialog = exportConfirmDialog;
		this.audioTracks = audioTracks;
		this.destinationFolder = destinationFolder;
		this.tracksFolder = tracksFolder;
	}

	public void ExportSoundtrack()
	{
		// Makes the cursor visible, which InputManager hides while a gamepad scheme is active.
		Cursor.visible = true;
		var folderPath = FileBrowser.Instance.OpenSingleFolder();

		// An empty or null path skips copying, and the dialog closes either way.
		if (!string.IsNullOrEmpty(folderPath))
		{
			try
			{
				// Files land in the chosen folder under destinationFolder and keep their source
				// file names.
				Directory.CreateDirectory(Path.Combine(folderPath, destinationFolder));
				foreach (var track in audioTracks)
				{
					var bytes = File.ReadAllBytes(Path.Combine(tracksFolder, track.Filename));
					File.WriteAllBytes(Path.Combine(folderPath, destinationFolder, track.Filename), bytes);
				}
			}
			catch (Exception e)
			{
				// An error stops the copy at the failing file; files copied before it stay in
				// place.
				Debug.Log($"Exception when saving soundtrack: {e}");
			}
		}

		exportConfirmDialog.Close();
	}
}
