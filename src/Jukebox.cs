/*
 * Plays the soundtrack listed in a generated JSON resource, streaming each MP3 from the streaming
 * assets folder through a web request. Each track change, whether from input, the track list or
 * the end of playback, stops the source and starts LoadTrack. Once the clip arrives,
 * OneTrackCallback plays it. Update moves to the next track when music should be playing but the
 * source has stopped and no load is pending. The pause state is static and shared, and
 * OnTogglePause fires whenever it flips. Navigation is blocked while the export confirm dialog is
 * open.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(AudioSource))]
public class Jukebox : MonoBehaviour
{
	public static string TRACKS_FOLDER => Path.Combine(Application.streamingAssetsPath, "Generated", "Soundtrack");

	[Space(10)]
	[SerializeField] TrackListNavigation trackListNavigation;

	[SerializeField] GameObject trackInfoDialog;
	[SerializeField] TextMeshProUGUI trackText;

	[Space(10)]
	[SerializeField] ExportConfirmDialog exportConfirmDialog;
	[SerializeField] TMP_Text soundtrackFilesizeText;
	
	/// <summary>
	/// Filled from JSON in Start; list positions match CurrentTrack and the track list's indices.
	/// </summary>
	public List<AudioTrack> AudioTracks { get; private set; } = new List<AudioTrack>();
	[SerializeField] int _secondsForTitle = 3;
	[SerializeField] AudioSource _audioSource;

	SoundtrackData soundtrackData;

	public int CurrentTrack { get; private set; }
	/// <summary>
	/// Static and shared by all instances; it starts true, so playback begins unpaused.
	/// </summary>
	public static bool IsMusicPlaying { get; private set; } = true;

    public static event TogglePauseEventHandler OnTogglePause;
	
	/// <summary>
	/// Starts true so that Update does not skip ahead before the first load finishes.
	/// </summary>
	bool isLoadingTrack = true;
	
	public static readonly string AUDIO_TRACKS_RESOURCE_PATH = "Generated/AudioTracks";
	private static readonly string SOUNDTRACK_DATA_RESOURCE_PATH = "Generated/SoundtrackData";
	private static string ORIGINAL_SOUNDTRACK_PATH => Path.Combine(Application.dataPath, "00_TemplateResources/Soundtrack");
	
	public delegate void TogglePauseEventHandler();
	
	public void NextTrack()
	{
		// Navigation input is ignored while the export confirmation is open.
		if (exportConfirmDialog.IsActive)
			return;
		
		Stop();
		
		// No clip yet means the first load has not finished, so the index is left unchanged.
		if (!AudioTracks.Any() || _audioSource.clip == null) return;
		
		CurrentTrack++;
		
		// Wraps from the last track to the first, e.g. with 5 tracks index 4 becomes 5 and then 0.
		if (CurrentTrack == AudioTracks.Count)
		{
			CurrentTrack = 0;
		}
		
		StartCoroutine(LoadTrack(CurrentTrack, OneTrackCallback));
		// The track list is told right away, before the new clip has loaded.
		trackListNavigation.OnTrackChanged(CurrentTrack);
	}

	public void PreviousTrack()
	{
		if (exportConfirmDialog.IsActive)
			return;
		
		Stop();
		
		if (!AudioTracks.Any() || _audioSource.clip == null) return;
		
		CurrentTrack--;
		
		if (CurrentTrack < 0)
		{
			// Wraps from the first track to the last, e.g. with 5 tracks index 0 becomes -1 and
			// then 4.
			CurrentTrack = AudioTracks.Count - 1;
		}

		StartCoroutine(LoadTrack(CurrentTrack, OneTrackCallback));
		trackListNavigation.OnTrackChanged(CurrentTrack);
	}

    public void TogglePauseUnpauseMusic()
    {
        // Pausing works only when the general config enables the pause music button.
        if (!ServiceLocator.Get<GeneralConfigService>().GetBool(GeneralConfigKeys.HAS_PAUSE_MUSIC_BUTTON))
	        return;
			
        // Toggles by the source's actual playing state rather than by the static flag.
        if (_audioSource.isPlaying)
        {
            _audioSource.Pause();
            IsMusicPlaying = false;
        }
        else
        {
            _audioSource.UnPause();
            IsMusicPlaying = true;
        }

        OnTogglePause?.Invoke();
    }
	
	public void OneTrackCallback(bool isDone)
	{
		if (isDone)
		{
			Play();
		}

		// Cleared only after Play, so Update cannot mistake the silent gap during loading for the
		// end of a track and skip ahead; after a failed load it moves on to the next track.
		isLoadingTrack = false;
	}

	public void Play()
	{
		if (!AudioTracks.Any() || _audioSource.clip == null) return;
		
		// Forces the index into range, e.g. 7 with 5 tracks becomes 4.
		CurrentTrack = Mathf.Clamp(CurrentTrack, 0, AudioTracks.Count - 1);

		if (_audioSource.clip != null)
		{
			_audioSource.Play();
			ShowTrackPopup();

			// Starting a track clears a pause, and listeners hear about it through OnTogglePause.
			if (!IsMusicPlaying)
			{
				IsMusicPlaying = true;
				OnTogglePause?.Invoke();
			}
		}
		else
		{
			Debug.LogError("audioSource missing clip.");
			NextTrack();
		}
	}

	public void SetTrack(int trackIndex)
	{
		Stop();
		
		// An out-of-range index only stops playback, and the track list is still notified with the
		// unchanged current index.
		if (trackIndex >= 0 && trackIndex < AudioTracks.Count)
		{
			CurrentTrack = trackIndex;
			StartCoroutine(LoadTrack(CurrentTrack, OneTrackCallback));
		}
		
		trackListNavigation.OnTrackChanged(CurrentTrack);
	}

	public void Stop()
	{
		this._audioSource.Stop();
	}

	private void Start()
	{
		LoadTrackData();
		// CurrentTrack still holds its default of 0 here, so the first track loads first.
		StartCoroutine(LoadTrack(CurrentTrack, OneTrackCallback));
		// Must come after LoadTrackData, because it receives the list instance that call assigns.
		exportConfirmDialog.CreateSoundtrackExporter(AudioTracks);
	}

	private void Update()
	{
		if (!AudioTracks.Any() || _audioSource.clip == null) return;
		
		// Music unpaused, the source silent and no load pending means the track has ended, so
		// playback moves on.
		if (IsMusicPlaying && !_audioSource.isPlaying && !isLoadingTrack)
		{
			NextTrack();
		}
	}

	IEnumerator LoadTrack(int song, Action<bool> callback)
	{
		// Set before the Stop below so that Update does not treat the silence as the end of a
		// track.
		isLoadingTrack = true;
		Stop();
		// Track file names are relative to TRACKS_FOLDER; the combined local path becomes a file
		// URI for the web request.
		var trackUri = new Uri(Path.Combine(TRACKS_FOLDER, AudioTracks[song].Filename));
		bool isLoaded = false;

		// MPEG decoding is requested whatever the file's extension, and streamAudio lets playback
		// start before the whole file is decoded.
		using (UnityWebRequest request = UnityWebRequestMultimedia.GetAudioClip(trackUri, AudioType.MPEG)) 
		{
			((DownloadHandlerAudioClip)request.downloadHandler).streamAudio = true;

			yield return request.SendWebRequest();

			if (request.result != UnityWebRequest.Result.Success)
			{
				Debug.Log(request.error);
			}
			else
			{
				// The clip it replaces is a runtime asset that nothing else frees.
				if (_audioSource.clip != null) Destroy(_audioSource.clip);
				_audioSource.clip = DownloadHandlerAudioClip.GetContent(request);
				isLoaded = true;
			}
		}

		// The callback gets false when the request failed; the clip already assigned stays in
		// place but is not played.
		callback.Invoke(isLoaded);
	}

	void LoadTrackData()
	{
		// Both paths are relative to Resources, so these JSON files must exist as text assets
		// under a Resources folder.
		AudioTracks = FileHelpers.ReadObjectFromResourceJson<List<AudioTrack>>(AUDIO_TRACKS_RESOURCE_PATH);
		soundtrackData = FileHelpers.ReadObjectFromResourceJson<SoundtrackData>(SOUNDTRACK_DATA_RESOURCE_PATH);
		soundtrackFilesizeText.text = soundtrackData.SoundtrackFilesize;
	}

	void ShowTrackPopup()
	{
		if (!trackListNavigation.CanDisplayTrackPopup())
		{
			return;
		}

		// Cancelling first restarts the hide timer, so quick track changes keep the popup up for
		// the full duration.
		CancelInvoke(nameof(TurnOffTitle));
		trackInfoDialog.SetActive(true);
		// Shows a 1-based number, e.g. index 0 appears as "Track 1 - Theme".
		trackText.text = $"Track {CurrentTrack + 1} - {AudioTracks[CurrentTrack].Title}";
		Invoke(nameof(TurnOffTitle), _secondsForTitle);
	}

	void TurnOffTitle()
	{
		trackInfoDialog.SetActive(false);
	}

	public class SoundtrackData
	{
		/// <summary>
		/// Display text read from the JSON and shown as-is in the filesize label.
		/// </summary>
		public string SoundtrackFilesize;
	}
}
