/*
 * One card in the character picker. Setup shows the character's image and name and, when it is
 * locked, an overlay, lock animation and cost. Select passes the stored character and this card to
 * selected, and PlayUnlocked switches the card to its unlocked look.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AnimationAddon))]
public class SelectCharacterEntry: MonoBehaviour 
{
    public RectTransform container_rect;
    public Text text;
    public Image sprite, overlap_sprite;

    public System.Action<SingletonGlobal.Character, SelectCharacterEntry> selected;

    // selected, present but not purchased yet
    public RectTransform invitation_rect;
    public Text cost_text;

    private AnimationAddon anim;
    private SingletonGlobal.Character data;

    void Start ()
    {
        // Widens the card to container_rect's width, so one card fills one page.
        var rtransform = GetComponent <RectTransform> ();
        var size = rtransform.sizeDelta;
        size.x = container_rect.rect.width;
        rtransform.sizeDelta = size;
    }

    public void Setup(SingletonGlobal.Character character)
    {
        // anim is only set here, so PlayUnlocked needs Setup to have run first.
        anim = GetComponent<AnimationAddon> ();

        sprite.sprite = character.display;
        overlap_sprite.sprite = character.display;
        data = character;
        text.text = character.name;

        if (!character.unlocked) {
            overlap_sprite.gameObject.SetActive (true);
            anim.Play ("CharacterEntryLock");

            invitation_rect.gameObject.SetActive (true);
            cost_text.text = character.unlock_cost.ToString ();

            // Lays out the cost's parent now, so it fits the new cost text.
            LayoutRebuilder.ForceRebuildLayoutImmediate(cost_text.transform.parent.GetComponent<RectTransform>());
        } else {
            invitation_rect.gameObject.SetActive (false);
            overlap_sprite.gameObject.SetActive (false);
        }
    }

    public void Select ()
    {
        if (selected != null)
            selected (data, this);
    }

    void Update ()
    {
    }

    public void PlayUnlocked ()
    {
        text.text = data.name;
        anim.Play ("CharacterEntryUnlock");
        invitation_rect.gameObject.SetActive (false);
    }
}
