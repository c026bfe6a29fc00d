/*
 * Horizontal character picker. Reset builds one card per character from base_entry and measures
 * the page width. Update watches for a touch or mouse button going down or up. On release it moves
 * to the next or previous page if the drag passed scrollAdvanceRatio of a page, and while nothing
 * is held it eases the content toward that page.
 */
using UnityEngine;

using UnityEngine.UI;

public class SelectCharacterScreen : MonoBehaviour 
{
    public SelectCharacterEntry base_entry;

    public RectTransform content;
    public ScrollRect scrollrect;
    public System.Action<SingletonGlobal.Character, SelectCharacterEntry> on_selected;

    private float screen_width;

    public float scrollAdvanceRatio = 0.2f;

    void Start () {
        Reset ();
    }

    private Vector3 snapping_target;
    private bool dragging;
    private float start_drag_x;
    private int start_drag_index;
    private int end_drag_index;

    public void Reset ()
    {
        // The template is hidden so it never shows as a card; only the copies are destroyed and
        // rebuilt.
        base_entry.gameObject.SetActive (false);
        var entries = transform.GetComponentsInChildren<SelectCharacterEntry> ();
        foreach (var e in entries)
            if (e != base_entry)
                Destroy (e.gameObject);

        foreach (var c in SingletonGlobal.instance.characters) {
            var copy = Instantiate<SelectCharacterEntry> (base_entry);
            copy.transform.SetParent (transform);
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localScale = Vector3.one;
            copy.gameObject.SetActive (true);
            copy.Setup (c);

            copy.selected = CharacterSelected;
        }

        // Page width is measured once here, and paging uses it as the distance between cards.
        screen_width = scrollrect.GetComponent<RectTransform>().rect.width;

        snapping_target = content.localPosition;
    }

    void CharacterSelected (SingletonGlobal.Character data, SelectCharacterEntry entry)
    {
        if (on_selected != null)
            on_selected (data, entry);
    }

    void Update ()
    {
        // detect change
        bool old_dragging = dragging;
        dragging = (Input.touchCount > 0) || Input.GetMouseButton(0);

        bool start_drag = !old_dragging && dragging;
        bool end_drag = old_dragging && !dragging;

        if (start_drag) {
            var p = content.transform.localPosition.x;
            start_drag_x = p;
            // Rounds to the nearest page: width 400 and x −620 give floor(1.55 + 0.5) = 2.
            start_drag_index = Mathf.FloorToInt (-p / (screen_width) + 0.5f);
            start_drag_index = Mathf.Max (0, start_drag_index);
        }

        if (end_drag) {
            var p = content.transform.localPosition.x;
            var delta = p - start_drag_x;

            // With width 400 and ratio 0.2, a drag past 80 units left moves to the next page and
            // past 80 right to the previous one.
            if (delta < -screen_width * scrollAdvanceRatio) 
                end_drag_index = start_drag_index + 1;
            else if (delta > screen_width * scrollAdvanceRatio)
                end_drag_index = start_drag_index - 1;

            // Kept within the character list, so the first and last cards are hard stops.
            end_drag_index = Mathf.Clamp (end_drag_index, 0, SingletonGlobal.instance.characters.Count - 1);
            snapping_target = Vector3.left * end_drag_index * screen_width;
        }

        if (!dragging) {
            // Closes 25% of the remaining gap each frame: 100 away becomes 75, then 56.25; while
            // held, the content is left to the ScrollRect.
            content.localPosition += (snapping_target - content.localPosition) * 0.25f;
        }
    }
}
