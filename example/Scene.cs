// The game's scene, built in code as Unity would load it from the scene file: every object that the
// scripts' fields name, wired as the scripts expect, with blank placeholder sprites and sounds.
// Do runs one typed command, calling what the scene's button would call; see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public GameObject root;
    public SingletonGlobal global;
    public UserInterface ui;
    public IAPFacade iap;
    public LevelRunner runner;
    public PlayerControl player;
    public ScreenGameover gameover;
    public ScreenGameoverLevelup levelup;
    public ScreenOption option;
    public ScreenConfirm confirm;
    public ScreenIAP store;
    public SelectCharacterScreen select;
    public ScreenPurchaseCharacter purchase;
    public ScreenPopup popup;
    public ScreenCredit credits;

    readonly Dictionary<Text, string> shown = new Dictionary<Text, string> ();
    readonly Dictionary<string, (int numbers, Action<float[]> run)> commands;

    Scene ()
    {
        commands = new Dictionary<string, (int, Action<float[]>)>
        {
            ["wait"] = (1, n => Engine.Run (n [0])),
            ["touch"] = (2, n => Engine.SetPointer (true, new Vector2 (n [0], n [1]))),
            ["release"] = (0, n => Engine.SetPointer (false, Vector2.zero)),
            ["play"] = (0, n => ui.SelectCharacter ()),
            ["character"] = (1, n => SelectEntry ((int)n [0])),
            ["unlock-yes"] = (0, n => purchase.ConfirmPurchase ()),
            ["unlock-no"] = (0, n => purchase.CancelPurchase ()),
            ["popup-ok"] = (0, n => popup.Finish ()),
            ["options"] = (0, n => ui.ShowOptions ()),
            ["volume"] = (1, n => option.volume.value = n [0]),
            ["options-close"] = (0, n => option.Exit ()),
            ["reset-data"] = (0, n => option.ResetData ()),
            ["confirm-yes"] = (0, n => confirm.Confirm ()),
            ["confirm-no"] = (0, n => confirm.Cancel ()),
            ["options-restore"] = (0, n => option.RestoreTransaction ()),
            ["buy"] = (0, n => ui.PurchaseFullGame ()),
            ["restore"] = (0, n => ui.RestoreTransaction ()),
            ["reset-store"] = (0, n => ui.ResetIAP ()),
            ["store-ok"] = (0, n => store.Confirm ()),
            ["credits"] = (0, n => credits.Show ()),
            ["credits-close"] = (0, n => credits.Hide ()),
            ["mute"] = (0, n => SingletonGlobal.instance.Mute ()),
            ["unmute"] = (0, n => SingletonGlobal.instance.Unmute ()),
            ["ad-yes"] = (0, n => gameover.AcceptViewAd ()),
            ["ad-no"] = (0, n => gameover.DenyViewAd ()),
            ["levelup-ok"] = (0, n => levelup.Skip ()),
            ["replay"] = (0, n => ui.Replay ()),
            ["menu"] = (0, n => ui.GoToMainmenu ()),
            ["look"] = (0, n => { }),
        };
    }

    // Runs one command, then one frame (wait runs its own); says what was logged since the last
    // command and each active text that changed, or with look every active text and picture.
    public string Do (string line)
    {
        var words = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        var numbers = new List<float> ();
        foreach (var word in words.Skip (1))
        {
            if (float.TryParse (word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                numbers.Add (number);
            }
        }
        if (!commands.TryGetValue (words [0], out var command) || numbers.Count < command.numbers)
        {
            return $"? {line.Trim ()}: unknown command or missing number\n";
        }
        command.run (numbers.ToArray ());
        if (words [0] != "wait" && words [0] != "look")
        {
            Engine.Frame ();
        }
        return Output (words [0] == "look");
    }

    public string Output (bool all)
    {
        var output = new StringBuilder ();
        foreach (var said in Engine.Log)
        {
            output.AppendLine (said);
        }
        Engine.Log.Clear ();
        foreach (var text in root.transform.GetComponentsInChildren<Text> ())
        {
            if (all || !shown.TryGetValue (text, out var old) || old != text.text)
            {
                output.AppendLine ($"{text.name}: {text.text}");
            }
            shown [text] = text.text;
        }
        foreach (var image in all ? root.transform.GetComponentsInChildren<Image> () : new Image[0])
        {
            output.AppendLine ($"{image.name}: [{image.sprite?.name}]");
        }
        return output.ToString ();
    }

    void SelectEntry (int index)
    {
        var entries = select.GetComponentsInChildren<SelectCharacterEntry> ();
        if (index >= 0 && index < entries.Length)
        {
            entries [index].Select ();
        }
        else
        {
            Debug.Log ($"no character {index}: there are {entries.Length}");
        }
    }

    public static Scene Build (bool skip)
    {
        var s = new Scene ();
        s.root = new GameObject ("Scene");
        s.root.SetActive (false);
        var r = s.root.transform;

        Make ("Main Camera", r, typeof (Camera)).transform.localPosition = new Vector3 (0f, 0f, -10f);

        s.global = Add<SingletonGlobal> ("Global", r);
        s.global.characters = new List<SingletonGlobal.Character>
        {
            Character ("classic", "Classic", 0, false),
            Character ("taxi", "Taxi", 300, false),
            Character ("truck", "Truck", 800, true),
        };

        // The interface, in screen pixels.
        var canvas = Rect ("Interface", r, 540f, 960f, 1080f, 1920f);
        var ui = s.ui = canvas.gameObject.AddComponent<UserInterface> ();
        Clips (ui, "CleanUp", "BlackBackground", "FadeIn", "ShowMainMenu", "Disable", "FadeOut", "FadeInToWhite", "HideOption", "HideMainmenuNav", "ShowMainmenuSelectCharacter", "ShowIngameUI");
        ui.skipped = skip;
        s.iap = ui.iap_facade = Add<IAPFacade> ("Store", canvas);
        s.iap.main_interface = ui;

        var sounds = ui.sound_pools_container = Make ("Sounds", canvas).transform;
        ui.crash_sound = Pool ("Crash", sounds);
        var honk = Pool ("Honk", sounds);
        var driveby = Pool ("Driveby", sounds);
        var explosion = Pool ("Explosion", sounds);
        ui.audio_bgm = Music ("Music", canvas, "menu theme");
        ui.current_ingame_bgm = ui.audio_bgm_ingame = Music ("Run Music", canvas, "run theme");
        ui.demo_animation = Add<AnimationAddon> ("Demo", canvas);
        ui.demo_animation.main_animation = "Demo";
        Clips (ui.demo_animation, "Demo");

        ui.text_difficulty = Label ("difficulty", canvas, "1");
        ui.text_score = Label ("score", canvas, "0m");
        var options_button = Rect ("Options Button", canvas, 460f, 880f, 140f, 140f);
        ui.purchase_premium_button = Label ("buy button", canvas, "Buy the full game").transform;

        var scroll = Rect ("Select Character", canvas, 0f, 0f, 1080f, 1200f, typeof (ScrollRect));
        var content = Rect ("Characters", scroll, 0f, 0f, 1080f, 1200f);
        var select = s.select = ui.screen_select_character = content.gameObject.AddComponent<SelectCharacterScreen> ();
        select.content = scroll.GetComponent<ScrollRect> ().content = content;
        select.scrollrect = scroll.GetComponent<ScrollRect> ();
        var entry = select.base_entry = Rect ("Character", content, 0f, 0f, 1080f, 1200f, typeof (SelectCharacterEntry)).GetComponent<SelectCharacterEntry> ();
        Clips (entry, "CharacterEntryLock", "CharacterEntryUnlock");
        entry.container_rect = scroll;
        entry.text = Label ("character", entry.transform);
        entry.sprite = Add<Image> ("picture", entry.transform);
        entry.overlap_sprite = Add<Image> ("locked", entry.transform);
        entry.invitation_rect = Rect ("Invitation", entry.transform, 0f, -400f, 600f, 120f);
        entry.cost_text = Label ("unlock cost", entry.invitation_rect);
        entry.gameObject.SetActive (false);

        // Active from the start, so that its Start has run when it first shows.
        var gameover = s.gameover = ui.screen_gameover = Add<ScreenGameover> ("Gameover", canvas);
        Clips (gameover, "GameoverShow", "GameoverShowContinue", "GameoverHideContinue", "GameoverShowMenu", "GameoverHide");
        gameover.main_interface = ui;
        gameover.endings = new List<ScreenGameover.EndingCG>
        {
            new ScreenGameover.EndingCG { name = "crash", appears_in_random = true, cg = Frames ("crash ending") },
            new ScreenGameover.EndingCG { name = "police", appears_in_random = false, cg = Frames ("police ending") },
        };
        gameover.cg_bg = Add<Image> ("ending", gameover.transform);
        gameover.countdown_text = Label ("countdown", gameover.transform);
        ui.text_final_score = Label ("final score", gameover.transform, "0m");

        var levelup = s.levelup = gameover.screen_level_up = Add<ScreenGameoverLevelup> ("Levelup", gameover.transform);
        Clips (levelup, "GameoverShowLevelup", "GameoverLevelup", "GameoverHideLevelup");
        levelup.levelupFill = Rect ("level bar", levelup.transform, 0f, 0f, 600f, 40f);
        levelup.level_text = Label ("level", levelup.transform);
        levelup.reward_credit_text = Label ("reward", levelup.transform);

        var option = s.option = ui.screen_option = Add<ScreenOption> ("Options", canvas);
        Clips (option, "ShowScreenOption", "HideScreenOption");
        option.main_interface = ui;
        option.level = Label ("level", option.transform);
        option.credit = Label ("points", option.transform);
        option.volume = Add<Slider> ("volume", option.transform);
        s.confirm = option.screen_confirm = Add<ScreenConfirm> ("Confirm", option.transform);
        Label ("question", s.confirm.transform, "Clear all saved data?");

        s.store = ui.screen_iap = s.iap.screen_iap = Add<ScreenIAP> ("Store Screen", canvas);
        Clips (s.store, "IAPShow", "IAPIdle", "IAPHide", "IAPFailure", "IAPSuccess");
        ui.screen_tutorial = Add<ScreenTutorial> ("Tutorial", canvas);
        Clips (ui.screen_tutorial, "Tutorial");

        var purchase = s.purchase = ui.screen_purchase_character = Add<ScreenPurchaseCharacter> ("Purchase Character", canvas);
        Clips (purchase, "ShowPurchaseCharacter", "HidePurchaseCharacter");
        purchase.name = Label ("name", purchase.transform);
        purchase.cost = Label ("cost", Rect ("cost row", purchase.transform, 0f, 0f, 600f, 100f));
        purchase.surplus = Label ("your points", Rect ("points row", purchase.transform, 0f, -120f, 600f, 100f));
        s.popup = purchase.purchase_failed = Add<ScreenPopup> ("Popup", canvas);
        Clips (s.popup, "PopupShow", "PopupHide");
        Label ("message", s.popup.transform, "Not enough points");

        s.credits = Add<ScreenCredit> ("Credits", canvas);
        Clips (s.credits, "ShowCredit", "HideCredit");
        Label ("credits", s.credits.transform, "Thanks for playing");

        foreach (Component screen in new Component[] { levelup, option, s.confirm, s.store, ui.screen_tutorial, purchase, s.popup, s.credits })
        {
            screen.gameObject.SetActive (false);
        }

        // The road: the player, and the chunks of road that LevelRunner copies, kept inactive.
        var runner = s.runner = ui.level_runner = Add<LevelRunner> ("Level", r);
        runner.main_interface = ui;
        var player = s.player = runner.player = Add<PlayerControl> ("Player", runner.transform, typeof (SpriteRendererAnimAddon), typeof (Rigidbody2D));
        player.transform.localPosition = new Vector3 (0f, -6f, 0f);
        player.GetComponent<BoxCollider2D> ().size = new Vector2 (0.9f, 1.8f);
        player.GetComponent<SpriteRendererAnimAddon> ().sprites = new Sprite[0];
        player.honk_soundpool = honk;
        player.rectTransformBlocklist.Add (options_button);
        player.driveby_collider = Add<PlayerDrivebyCollider> ("Driveby", player.transform);
        player.driveby_collider.GetComponent<BoxCollider2D> ().isTrigger = true;
        player.driveby_collider.GetComponent<BoxCollider2D> ().size = new Vector2 (3.5f, 2.4f);

        var prefabs = Make ("Prefabs", r).transform;
        var town = Rect ("Town", prefabs, 0f, 0f, 11.25f, 20f);
        Car (town, "Car", 0.9f, 4f, 2.5f, driveby);
        Car (town, "Oncoming Car", -0.9f, 7f, -3.5f, driveby);
        Car (town, "Van", 2.7f, -2f, 3f, driveby).gameObject.AddComponent<RandomDifficulty> ().difficulty = 2;
        Car (town, "Bus", -2.7f, 2f, -4.5f, driveby).gameObject.AddComponent<RandomDifficulty> ().difficulty = 3;
        var highway = Rect ("Highway", prefabs, 0f, 0f, 11.25f, 20f);
        Car (highway, "Truck", 2.7f, 3f, 2f, driveby).can_stop = false;
        Car (highway, "Police", 0.9f, 8f, 3.5f, driveby).ending_name = "police";
        Car (highway, "Oncoming Car", -0.9f, 0f, -4f, driveby);
        var works = Rect ("Works", prefabs, 0f, 0f, 11.25f, 20f);
        var tanker = Car (works, "Tanker", 0.9f, 6f, 1.5f, driveby);
        tanker.explode_on_crash = true;
        tanker.dead_sprite = new Sprite ("wreck");
        tanker.dead_sound = explosion;
        Car (works, "Oncoming Car", -2.7f, 5f, -4f, driveby);
        Car (works, "Car", 2.7f, 8f, 2.5f, driveby).gameObject.AddComponent<RandomDifficulty> ().difficulty = 2;
        runner.chunk_prefabs = new List<RectTransform> { town, highway, works };
        foreach (var chunk in runner.chunk_prefabs)
        {
            chunk.gameObject.SetActive (false);
        }
        return s;
    }

    static GameObject Make (string name, Transform parent, params Type[] types)
    {
        var go = new GameObject (name);
        go.transform.SetParent (parent);
        foreach (var type in types)
        {
            go.AddComponent (type);
        }
        return go;
    }

    static T Add<T> (string name, Transform parent, params Type[] more) where T : Component
    {
        return Make (name, parent, more.Prepend (typeof (T)).ToArray ()).GetComponent<T> ();
    }

    static RectTransform Rect (string name, Transform parent, float x, float y, float width, float height, params Type[] more)
    {
        var rect = Add<RectTransform> (name, parent, more);
        rect.localPosition = new Vector3 (x, y, 0f);
        rect.sizeDelta = new Vector2 (width, height);
        return rect;
    }

    static Text Label (string name, Transform parent, string text = "")
    {
        var label = Rect (name, parent, 0f, 0f, 400f, 80f, typeof (Text)).GetComponent<Text> ();
        label.text = text;
        return label;
    }

    // Every clip that the scripts play on it, each a short one.
    static void Clips (Component component, params string[] names)
    {
        foreach (var name in names)
        {
            component.GetComponent<Animation> ().AddClip (new AnimationClip (0.25f), name);
        }
    }

    static Sprite[] Frames (string name)
    {
        return new[] { new Sprite (name + " 1"), new Sprite (name + " 2") };
    }

    static SoundPool Pool (string name, Transform parent)
    {
        var pool = Add<SoundPool> (name, parent);
        pool.sounds = new[] { new AudioClip (name.ToLowerInvariant (), 1f) };
        return pool;
    }

    static AudioSource Music (string name, Transform parent, string clip)
    {
        var source = Add<AudioSource> (name, parent);
        source.clip = new AudioClip (clip, 60f);
        source.playOnAwake = false;
        return source;
    }

    static SingletonGlobal.Character Character (string code, string name, int cost, bool special_ost)
    {
        return new SingletonGlobal.Character
        {
            code = code,
            name = name,
            unlocked_by_default = cost == 0,
            unlocked = cost == 0,
            special_ost = special_ost,
            unlock_cost = cost,
            display = new Sprite (code),
            sprites = Frames (code).ToList (),
        };
    }

    static AIControl Car (Transform chunk, string name, float x, float y, float vy, SoundPool driveby)
    {
        var car = Add<AIControl> (name, chunk, typeof (SpriteRendererAnimAddon));
        car.transform.localPosition = new Vector3 (x, y, 0f);
        car.GetComponent<BoxCollider2D> ().size = new Vector2 (0.9f, 1.8f);
        car.GetComponent<SpriteRendererAnimAddon> ().sprites = Frames (name.ToLowerInvariant ());
        car.vy = vy;
        car.can_honk = true;
        car.driveby_sound = driveby;
        return car;
    }
}
