/*
 * Builds one button per jukebox track under the content container, names it with the track's
 * zero-based index and labels it with a one-based number, title and length. It then wires explicit
 * up and down navigation that wraps around the list. A click reads the selected object's name back
 * as the index to pass to the jukebox.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class PopulateTracksScrollView : MonoBehaviour
{
    [SerializeField] Transform _contentContainer;
    [SerializeField] GameObject _itemPrefab;
    [SerializeField] Jukebox _jukeBox;

    public void PopulateList()
    {
        var buttons = new Button[_jukeBox.AudioTracks.Count];
        for (int i = 0; i < _jukeBox.AudioTracks.Count; i++)
        {
            var item = Instantiate(_itemPrefab);
            item.name = i.ToString();
            Button button = item.GetComponent<Button>();
            button.onClick.AddListener(SetTrack);

            // Only the label is one-based; the object name stays i, so SetTrack gets the
            // zero-based index.
            var track = i + 1;
            // The TMP pos tags place the title at 7% and the length at 90% of the line width.
            item.GetComponentsInChildren<TextMeshProUGUI>()[0].text = $"{track}<pos=7%>{_jukeBox.AudioTracks[i].Title}<pos=90%>{_jukeBox.AudioTracks[i].Length}";
            item.transform.SetParent(_contentContainer);
            item.transform.localScale = Vector3.one;

            buttons[i] = button;
        }

        int firstButton = 0;
        int lastButton = _jukeBox.AudioTracks.Count - 1;
        for (int i = 0; i < _jukeBox.AudioTracks.Count; i++)
        {
            var nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;

            // Wrapping: with 3 tracks, up from button 0 goes to 2 and down from button 2 goes to
            // 0. With 1 track, both directions point back to the same button.
            int navUpIndex = i == firstButton ? lastButton : i - 1;
            int navDownIndex = i == lastButton ? firstButton : i + 1;

            nav.selectOnUp = buttons[navUpIndex];
            nav.selectOnDown = buttons[navDownIndex];

            buttons[i].navigation = nav;
        }
    }

    private void SetTrack()
    {
        // This relies on the clicked button being the current selection and on its name being the
        // index set above.
        var name = EventSystem.current.currentSelectedGameObject.name;
        var track = int.Parse(name);
        _jukeBox.SetTrack(track);
    }
}
