/*
 * Moves a kinematic traffic car every unpaused frame by its velocity times speed_ratio, after Init
 * shifts it by fractions of its parent rect's size. At Start the body becomes kinematic and,
 * unless no_physics is set, the car's box turns into a trigger and gets two child trigger boxes.
 * The forward box leads the car along its velocity and slows it when it overlaps another extension
 * box; the backward box trails below. A touch on the car's own box either wrecks the car or
 * reports the hit to the player. An unseen car can also switch off a stoppable car it overlaps,
 * and the drive-by sound plays once, the first time the car enters the visible band.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D), typeof(Rigidbody2D))]
public class AIControl : MonoBehaviour
{
    public float vx;
    public float vy;

    public bool no_physics;
    public bool can_honk;
    public SoundPool driveby_sound;
    /// <summary>
    /// Guard for PlaySound, so the drive-by sound plays at most once per car.
    /// </summary>
    private bool sound_played;


    /// <summary>
    /// Set only in Init; while zero, CanStartDetecting's band is empty, so the car never counts as
    /// on screen.
    /// </summary>
    private float level_width;
    private float level_height;

    /// <summary>
    /// Fractions of the level size, e.g. start_offset_x 0.5 with a level width of 800 moves the car
    /// 400 units right in Init.
    /// </summary>
    public float start_offset_x;
    public float start_offset_y;

    public bool explode_on_crash;
    public Sprite dead_sprite;
    public SoundPool dead_sound;
    [HideInInspector]
    public float speed_ratio = 1f;
    public bool can_stop = true;
    public bool diff_gen = true;
    public float overhead_size = 6f;
    public string ending_name = string.Empty;

    //components
    [HideInInspector]
    public RectTransform viewport;
    BoxCollider2D cr;
    BoxCollider2D extension_cr;
    BoxCollider2D extension_cr_backward;
    private bool on_screen;
    /// <summary>
    /// Stays true until the first frame the car is inside the visible band; only such unseen cars
    /// may switch off other cars.
    /// </summary>
    private bool not_appeared_yet = true;

    // Use this for initialization
    void Start()
    {
        SetupPhysics();
    }

    public void Init()
    {
        // The parent must carry a RectTransform; the offset is added to the current position, so
        // each extra call to Init shifts the car again.
        level_width = transform.parent.GetComponent<RectTransform>().sizeDelta.x;
        level_height = transform.parent.GetComponent<RectTransform>().sizeDelta.y;
        transform.localPosition += new Vector3(start_offset_x * level_width, start_offset_y * level_height, 0f);
    }

    void SetupPhysics()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // With no_physics, the trigger setup and the extensions are skipped, so Update never
        // resizes a forward box.
        if (no_physics)
        {
            return;
        }
        cr = GetComponent<BoxCollider2D>();
        cr.isTrigger = true;
        CreateExtension();
    }

    // Update is called once per frame
    void Update()
    {
        if (SingletonGlobal.IsPaused())
        {
            return;
        }
        // Checked before this frame's step, so OnScreen reports the position from before the move.
        on_screen = CanStartDetecting();
        if (on_screen)
        {
            not_appeared_yet = false;
            PlaySound();
        }
        transform.localPosition += Vector3.up * vy * speed_ratio * Time.deltaTime;
        transform.localPosition += Vector3.right * vx * speed_ratio * Time.deltaTime;

        if (extension_cr != null)
        {
            extension_cr.size = cr.size;
            // The forward box leads by two thirds of the scaled velocity, e.g. vy 3 and
            // speed_ratio 1 put it 2 units ahead; it is redone each frame, so it shrinks as the
            // car brakes.
            extension_cr.offset = cr.offset + new Vector2(vx * speed_ratio * 2f / 3f, vy * speed_ratio * 2f / 3f);
        }
    }

    void OnTriggerStay2D(Collider2D target_collider)
    {
        // Only overlaps with the car's own box count, not ones that reach only its extension
        // boxes.
        if (!target_collider.IsTouching(cr))
        {
            return;
        }
        if (target_collider.GetComponent<PlayerControl>() != null)
        {
            HitPlayer(target_collider.GetComponent<PlayerControl>());
        }
        else if (target_collider.GetComponent<AIControl>() != null)
        {
            //To not destroy the first car repeated-spawned, by having cars in a level in danger mode
            AIControl ai = target_collider.GetComponent<AIControl>();
            // Only a car not yet seen removes another car, and only one that is off screen and can
            // stop.
            if (not_appeared_yet && !ai.OnScreen() && ai.can_stop)
            {
                ai.gameObject.SetActive(false);
            }
        }
    }

    void HitPlayer(PlayerControl player_control)
    {
        if (explode_on_crash)
        {
            // Explodes once; the player still overlapping the wreck sets off nothing more.
            if (!GetComponent<SpriteRendererAnimAddon>().enabled)
            {
                return;
            }
            GetComponent<SpriteRendererAnimAddon>().enabled = false;
            GetComponent<SpriteRenderer>().sprite = dead_sprite;
            if (dead_sound != null)
            {
                dead_sound.Play();
            }
            // Zero velocity makes IsStatic true and leaves later Brake divisions at zero.
            vx = vy = 0;
        }
        else
        {
            player_control.Hit(this);
        }
    }

    public bool IsStatic()
    {
        // Exact comparison, true only when both components are exactly zero, as after a wreck.
        return vx == 0 && vy == 0;
    }

    public bool OnScreen()
    {
        return on_screen;
    }

    public bool AppearedYet()
    {
        return !not_appeared_yet;
    }

    void CreateExtension()
    {
        // Clears any existing children before the two boxes are added, so the car has just these
        // two extensions.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        // Only the forward box brakes; the backward box has no action and serves as a target for
        // other cars' forward boxes, since its mutual_collide is true.
        extension_cr = CreateColliderExtension((Collider2D coll) => { Brake(coll); });
        extension_cr_backward = CreateColliderExtension(null);
        extension_cr_backward.size = cr.size;
        // Sits overhead_size units below the car's own box, in local space.
        extension_cr_backward.offset = cr.offset + Vector2.down * overhead_size;
    }

    /// <summary>
    /// The child sits at the car's origin with the car's scale and cr's size; callers adjust the
    /// size and offset afterwards.
    /// </summary>
    BoxCollider2D CreateColliderExtension(System.Action<Collider2D> on_trigger_stay, bool mutual_collide = true)
    {
        var ext_go = new GameObject();
        ext_go.transform.SetParent(transform);
        ext_go.transform.localPosition = Vector3.zero;
        ext_go.transform.localScale = Vector3.one;
        var ext_cr = ext_go.AddComponent<BoxCollider2D>();
        ext_cr.size = cr.size;
        ext_cr.isTrigger = true;
        var extension = ext_go.AddComponent<ColliderExtension>();
        extension.actionTriggerStay = on_trigger_stay;
        extension.mutual_collide = mutual_collide;
        return ext_cr;
    }

    public bool CanStartDetecting()
    {
        // Exclusive band around world y zero, e.g. level_height 1000 gives -500 < y < 500.
        return transform.position.y > -level_height / 2 && transform.position.y < level_height / 2;
    }

    public void PlaySound()
    {
        if (sound_played)
        {
            return;
        }
        // Set before the null check, so a car with no sound still counts as played.
        sound_played = true;
        if (driveby_sound != null)
        {
            driveby_sound.Play();
        }
    }

    void Brake(Collider2D coll)
    {
        if (!CanStartDetecting())
        {
            return;
        }
        if (can_stop == false)
        {
            return;
        }
        // The car that is higher than the other collider keeps its speed; only the lower one
        // slows.
        if (transform.position.y > coll.transform.position.y)
        {
            return;
        }
        // Runs on every stay frame, so the speed decays geometrically, e.g. vy 6 becomes 5, then
        // about 4.17, then about 3.47.
        vy /= 1.2f;
        vx /= 1.2f;
    }
}
