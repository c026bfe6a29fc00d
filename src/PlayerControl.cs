/*
 * Drives the player car: it reads one touch or mouse point each frame, turns it into steering,
 * braking and a sideways move, and reports crashes and honks. Update runs the invulnerability
 * countdown and blink, then CalculateMovement, which turns the input angle into a heading, moves
 * only along x and stores the forward part for GetElapsedSpeed. Hit raises action_crashed once per
 * crash, and Continue clears the crash and restarts invulnerability. The driveby trigger calls
 * EnemyHonk for each nearby AIControl.
 */
using UnityEngine;

using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer), typeof(BoxCollider2D))]
public class PlayerControl : MonoBehaviour
{
    public List<RectTransform> rectTransformBlocklist = new List<RectTransform>();

    [HideInInspector] public float speed_ratio = 1;

    public System.Action<string> action_crashed;

    public PlayerDrivebyCollider driveby_collider;

    public float base_speed = 5, brake_speed = 2, brake_deceleration = 10;
    public float brake_angle = 15;

    public float invulnerable_duration = 1;

    public SoundPool honk_soundpool;
    // probability to honk when a car is passed by driver
    public float honk_chance = 0.4f;

    /// <summary>
    /// Starts at 1, so the car is also invulnerable for its first second without a call to
    /// Continue.
    /// </summary>
    private float invulnerable_delta = 1;

    // Moving speed of current character
    private float speed;

    // Last distance moved on the ground
    private float elapsed_speed;

    public float offset_size = 3.9f;
    public float offset_angle_size = 60;
    public float angle_turning_speed = 120;
    private float current_angle = 0;

    private Vector3 default_position;

    private bool crashed = false;

    private SpriteRenderer sprite;
    private int offset = 0;

    private bool moving;

    private void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        offset = 0;

        // Hook the driveby trigger here, so every AIControl inside it is passed to EnemyHonk on
        // each physics step.
        driveby_collider.onDriveby = EnemyHonk;
    }

    public void SetSpriteSet (List<Sprite> sprites)
    {
        GetComponent<SpriteRendererAnimAddon> ().sprites = sprites.ToArray ();
    }

    private Vector2 hitbox_size;
    private bool got_hitbox_size = false;
    public void SetCharacter (SingletonGlobal.Character character)
    {
        var box_collider = GetComponent <BoxCollider2D> ();

        // The original collider size is cached on the first call, so each character scales from it
        // rather than from the last one: with 1x2, sx 1.5 gives 1.5x2, and a later sx 0.5 gives
        // 0.5x2, not 0.75x2.
        if (!got_hitbox_size) {
            got_hitbox_size = true;
            hitbox_size = box_collider.size;
        }

        var size = hitbox_size;
        size.x *= character.sx;
        size.y *= character.sy;
        box_collider.size = size;

        SetSpriteSet (character.sprites);
    }

    public void Continue ()
    {
        // Speed jumps straight back to base_speed, and the blink runs again for
        // invulnerable_duration seconds.
        invulnerable_delta = invulnerable_duration;

        speed = base_speed;
        crashed = false;
    }

    public void Hit(AIControl enemy)
    {
        // A hit is ignored while already crashed or invulnerable, so action_crashed fires once per
        // crash.
        if (crashed)
            return;
        if (invulnerable_delta > 0)
            return;
        
        crashed = true;
        if (action_crashed != null)
            action_crashed (enemy.ending_name);
    }

    float delta = 0;
    private void Update()
    {
        if (SingletonGlobal.IsPaused ())
            return;

        if (invulnerable_delta > 0)
            invulnerable_delta -= Time.deltaTime;

        /// Invulnerable visualization
        if ((crashed) || (invulnerable_delta > 0)) {
            // Blinks with a 0.16 s period, visible for the first 0.08 s: at delta 0.10, 0.10 %
            // 0.16 = 0.10, so the sprite is clear.
            delta += Time.deltaTime;
            sprite.color = (delta % 0.16f) < 0.08f ? Color.white : Color.clear;
        } else
            sprite.color = Color.white;

        /// Slow down after crashing
        if (crashed)
            speed /= 1.2f;

        // Runs even after a crash, so the slowed car keeps moving on its frozen heading.
        CalculateMovement ();
    }

    private void CalculateMovement ()
    {
        var touch_offset = GetTouchInputOffset();

        // Brake when player's tapping on the road
        bool braking = false;
        if (!crashed) {
            // GetTouchInputAngle is 0 for a point straight below the car, so braking means
            // touching within brake_angle of straight down; with no input it returns 180, which
            // gives no braking.
            braking = Mathf.Abs (GetTouchInputAngle ()) < brake_angle;
            if (braking) {
                // Speed moves at brake_deceleration per second between brake_speed and base_speed:
                // from 5 down to 2 at 10/s takes 0.3 s.
                speed -= brake_deceleration * Time.deltaTime;
                speed = Mathf.Max (speed, brake_speed);
            }
            else {
                speed += brake_deceleration * Time.deltaTime;
                speed = Mathf.Min (speed, base_speed);
            }

            if ((touch_offset != 0) && !braking) {
                // Only the side of the touch counts, not its distance; a touch right of the car
                // gives -1 and lowers the angle by 120°/s up to the ±60° limit.
                touch_offset = touch_offset < 0 ? -1 : 1;
                current_angle += touch_offset * angle_turning_speed * Time.deltaTime;
                current_angle = Mathf.Clamp (current_angle, -offset_angle_size, offset_angle_size);
            }
            else if ((current_angle != 0) || braking) {
                // Resetting

                var dir = current_angle > 0 ? -angle_turning_speed : angle_turning_speed;
                current_angle += dir * Time.deltaTime;
                // Moves back toward 0 without passing it: at 10° with dt 0.1 it gives 10 − 12 =
                // −2, clamped to 0.
                current_angle = dir > 0 ? Mathf.Min (0, current_angle) : Mathf.Max (0, current_angle);
            }
        }

        transform.eulerAngles = Vector3.forward * current_angle;

        var v = Vector2.up;
        v = v.Rotate(current_angle);
        v *= speed * Time.deltaTime * speed_ratio;

        // The forward part is not applied to the transform here; callers read it through
        // GetElapsedSpeed.
        elapsed_speed = v.y;

        transform.position += (Vector3.right * v.x);

        // At either edge the car is put back on ±offset_size and its heading is straightened.
        if (v.x < 0)
            if (transform.position.x <= -offset_size) {
                current_angle = 0;
                transform.position += (Vector3.right * (-offset_size - transform.position.x));
            }
        if (v.x > 0)
            if (transform.position.x >= offset_size) {
                current_angle = 0;
                transform.position += (Vector3.right * (offset_size - transform.position.x));
            }
    }

    private void EnemyHonk (AIControl enemy)
    {
        if (!enemy.can_honk)
            return;

        // The flag is cleared before the roll, so a failed roll still uses up that enemy's one
        // chance.
        enemy.can_honk = false;

        // Random.value above honk_chance skips the sound, so with 0.4 about 40% of passes honk.
        if (UnityEngine.Random.value > honk_chance)
            return;

        honk_soundpool.Play ();
    }

    public float GetElapsedSpeed()
    {
        return elapsed_speed;
    }

    public bool IsCrashed()
    {
        return crashed;
    }

    float GetTouchInputOffset()
    {
        Vector2 pos = GetTouchPos();
        return transform.position.x - pos.x;
    }

    float GetTouchInputAngle()
    {
        Vector2 pos = GetTouchPos();
        if (pos == (Vector2)transform.position)
            return 180;

        var x = pos.x - transform.position.x;
        var y = pos.y - transform.position.y;
        var theta = Mathf.Rad2Deg * Mathf.Atan2(y, x) + 90;

        return theta;
    }

    Vector2 GetTouchPos ()
    {
        bool touch = false;
        Vector2 pos = Vector2.zero;

        if (Input.touchCount > 0)
        {
            pos = Input.GetTouch(0).position;
            touch = true;
        }

        // A held mouse button overrides a touch read above.
        if (Input.GetMouseButton(0))
        {
            pos = Input.mousePosition;
            touch = true;
        }

        if (!touch)
            return transform.position;

        // A point over any blocklisted UI rect counts as no input.
        foreach (var i in rectTransformBlocklist) {
            if (RectTransformUtility.RectangleContainsScreenPoint(i, pos, Camera.main))
                return transform.position;
        }

        // The Vector3 result is stored in a Vector2, so z is dropped.
        pos = Camera.main.ScreenToWorldPoint (pos);
        return pos;
    }

    BoxCollider2D CreateColliderExtension (System.Action<AIControl> on_trigger_stay)
    {
        var obj = new GameObject ();
        obj.transform.SetParent (transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        var collider = obj.AddComponent<BoxCollider2D> ();
        collider.isTrigger = true;

        var ext = obj.AddComponent<PlayerDrivebyCollider> ();
        ext.onDriveby = on_trigger_stay;

        return collider;
    }

    private void PlayNPCSound (AIControl obj)
    {
        if (obj == null)
            return;

        obj.PlaySound ();
    }
}
