/*
 * Drives the game end to end under xUnit: each test builds a fresh scene with the random seed
 * fixed, loads it against its own save file, and then feeds it text commands such as "play",
 * "touch x y" or "wait 2" through scene.Do. Assertions check the text those commands produce and
 * the state of scene objects afterwards. The helpers build on each other: Start loads and waits
 * out the intro, Run adds choosing the first character, Crash puts a car on the player, and Chunk
 * copies a road chunk with its cars. The later tests call single members such as Report,
 * UnlockCharacter or CheckDifficulty directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine's state is static: the tests run one at a time, each with its own saved data.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// One test for each thing a player does on the start's scene, through its commands, then the
// rules that these rest on.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so each test gets a new random file
    /// name in the temp folder; SavedProgress reuses it within one test to load the same data
    /// twice.
    /// </summary>
    readonly string save = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".json");
    Scene scene;

    DataUser Data => scene.global.data;

    /// <summary>
    /// Collects the cars under the runner each time it is read, so a car added or removed between
    /// reads is reflected.
    /// </summary>
    AIControl[] Cars => scene.runner.GetComponentsInChildren<AIControl> ();

    /// <summary>
    /// The first car that does not explode on a crash, so placing it on the player is an ordinary
    /// crash; First throws if every car explodes or none exist.
    /// </summary>
    AIControl Car => Cars.First (car => !car.explode_on_crash);

    // Loads the scene and lets the intro pass; returns what was said.
    string Start (bool skip = false, Action<Scene> before = null)
    {
        // A fixed seed makes the random choices of each run repeat from one test run to the next.
        UnityEngine.Random.InitState (1);
        scene = Scene.Build (skip);
        // The hook runs after the scene is built but before Load, so a field it sets is already in
        // place when loading starts.
        before?.Invoke (scene);
        Engine.Load (scene.root, save);
        return scene.Do ("wait 5");
    }

    /// <summary>
    /// Runs the commands in order and joins what each one produced into one string.
    /// </summary>
    string Do (params string[] lines) => string.Concat (lines.Select (scene.Do));

    // Starts a run with the first character.
    string Run (float invulnerable = 1000f)
    {
        Start ();
        // With the default of 1000 seconds a touching car cannot end the run; the tests that need
        // a crash pass 0.
        scene.player.invulnerable_duration = invulnerable;
        return Do ("play", "character 0", "wait 3");
    }

    string Crash (AIControl car)
    {
        // The car is placed exactly on the player, and two seconds give the contact time to happen
        // and play out.
        car.transform.position = scene.player.transform.position;
        return Do ("wait 2");
    }

    // A copy of a chunk of road, its cars started, outside the run.
    AIControl[] Chunk (int index)
    {
        // The copy is not part of the run, so it is activated and each car's Init is called by
        // hand.
        var chunk = UnityEngine.Object.Instantiate (scene.runner.chunk_prefabs [index]);
        chunk.gameObject.SetActive (true);
        var cars = chunk.GetComponentsInChildren<AIControl> ();
        foreach (var car in cars)
        {
            car.Init ();
        }
        return cars;
    }

    [Fact]
    public void Start_PlaysTheIntroSetsUpTheStoreOnceAndShowsTheMainMenu ()
    {
        var said = Start ();
        Assert.Contains ("anim Interface: FadeIn", said);
        Assert.Contains ("anim Store Screen: IAPHide", said);
        Assert.Contains ("sound Music: menu theme", said);
        // Of all the animation lines, the last one must be the main menu's, so nothing is animated
        // after it.
        Assert.EndsWith ("anim Interface: ShowMainMenu", said.Split ('\n').Last (line => line.StartsWith ("anim")));
        Assert.True (scene.iap.IsInitialized ());
        Assert.Equal (0.3f, scene.ui.audio_bgm.volume, 3);
        // Returning to the menu must not show the store again: it is set up only at the start.
        Assert.DoesNotContain ("IAPShow", Do ("menu", "wait 3"));
    }

    [Fact]
    public void ChooseCharacter_SwipingSnapsToAPageAndAnUnlockedOneStartsARun ()
    {
        Assert.Contains ("unlock cost: 800", Start ());
        // The pointer is pressed at x 900, moved to x 300 and released, a drag of 600 pixels to
        // the left; the assert below expects -1080 rather than -600, so the content has snapped on
        // to a page.
        Do ("play", "touch 900 1000", "touch 300 1000", "release", "wait 1");
        Assert.Equal (-1080f, scene.select.content.localPosition.x, 0);
        var said = Do ("character 0", "wait 3");
        Assert.Contains ("anim Interface: ShowIngameUI", said);
        Assert.Contains ("anim Tutorial: Tutorial", said);
        Assert.Contains ("sound Run Music: run theme", said);
        // The character's first sprite is checked by name to show that character 0 is the one now
        // driving.
        Assert.Equal ("classic 1", scene.player.GetComponent<SpriteRendererAnimAddon> ().sprites [0].name);
        Assert.NotEmpty (Cars);
    }

    [Fact]
    public void ChooseCharacter_OneWithItsOwnMusicRunsWithTheMenuMusic ()
    {
        Start ();
        // 800 points is exactly the unlock cost that the intro reports, enough to unlock the
        // truck.
        Data.points = 800;
        scene.global.UnlockCharacter ("truck");
        var said = Do ("character 2", "wait 3");
        Assert.Contains ("sound Music: menu theme", said);
        Assert.DoesNotContain ("run theme", said);
    }

    [Fact]
    public void Drive_ThePointerSteersWithinTheRoadATapBehindBrakesAndTheScoreShows ()
    {
        Run ();
        var player = scene.player;
        // The cars sit on the road, so the road is the car's parent and its y shows how far the
        // road has scrolled.
        var road = Car.transform.parent;
        float y = road.position.y;
        // After half a second the player has moved right toward the pointer but not yet to the
        // edge, and the road has moved down between 2 and 3 units.
        Do ("touch 1000 1000", "wait 0.5");
        Assert.InRange (player.transform.position.x, 0.1f, 3.8f);
        Assert.InRange (road.position.y, y - 3f, y - 2f);
        Do ("wait 3");
        // After three more seconds the player rests at offset_size, the limit of the road it can
        // steer to.
        Assert.Equal (player.offset_size, player.transform.position.x, 3);
        float cruising = player.GetElapsedSpeed ();
        // A touch near the bottom of the screen is a tap behind the car; it must lower the speed
        // below the cruising value.
        Do ("touch 914 100", "wait 1");
        Assert.True (player.GetElapsedSpeed () < cruising);
        Assert.Matches ("^[1-9][0-9]*m$", scene.ui.text_score.text);
        Assert.Equal ("1", scene.ui.text_difficulty.text);

        // Over 20 frames the player's sprite must alternate between exactly the character's two
        // frames.
        var seen = new HashSet<string> ();
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame ();
            seen.Add (player.GetComponent<SpriteRenderer> ().sprite.name);
        }
        Assert.Equal (new[] { "classic 1", "classic 2" }, seen.OrderBy (name => name));
    }

    [Fact]
    public void Drive_TheDifficultyGrowsWithTheDistance ()
    {
        Run ();
        // A short difficulty distance lets the difficulty rise within three seconds of driving.
        scene.runner.difficulty_distance = 10f;
        Do ("wait 3");
        Assert.NotEqual ("1", scene.ui.text_difficulty.text);
        Assert.True (scene.player.speed_ratio > 1f);
    }

    [Fact]
    public void Traffic_CarsComeBothWaysPlayTheirDrivebySoundAndHonkWhenPassed ()
    {
        Run ();
        // Raised to 1 so that a honk happens within the eight seconds of driving.
        scene.player.honk_chance = 1f;
        var said = Do ("wait 8");
        // vy above zero and below zero are the two directions of traffic; both must appear.
        Assert.Contains (Cars, car => car.vy > 0);
        Assert.Contains (Cars, car => car.vy < 0);
        Assert.Contains ("sound audio source: driveby", said);
        Assert.Contains ("sound audio source: honk", said);
    }

    [Fact]
    public void Crash_ACarOnThePlayerEndsTheRunWithItsEnding ()
    {
        Run (invulnerable: 0f);
        // With no continues left, the crash goes straight to the gameover and levelup screens;
        // with one, the continue screen is offered instead.
        scene.ui.continue_count = 0;
        var car = Car;
        car.ending_name = "police";
        var said = Crash (car);
        Assert.True (scene.player.IsCrashed ());
        Assert.Contains ("sound audio source: crash", said);
        Assert.Contains ("anim Gameover: GameoverShow", said);
        Assert.Contains ("anim Levelup: GameoverShowLevelup", said);
        // The named ending of the car that hit the player chooses the gameover picture.
        Assert.StartsWith ("police ending", scene.gameover.cg_bg.sprite.name);
        Assert.True (SingletonGlobal.IsPaused ());
    }

    [Fact]
    public void Continue_ARewardedAdLetsTheRunGoOn ()
    {
        Run (invulnerable: 0f);
        scene.ui.continue_count = 1;
        var car = Car;
        Assert.Contains ("anim Gameover: GameoverShowContinue", Crash (car));
        // Turned off so the same car is not still on the player when the run resumes.
        car.gameObject.SetActive (false);
        var said = Do ("ad-yes", "wait 2");
        Assert.Contains ("video rewarded", said);
        Assert.Contains ("anim Gameover: GameoverHide", said);
        Assert.False (SingletonGlobal.IsPaused ());
        Assert.False (scene.player.IsCrashed ());
        // The continue is spent: the count drops from 1 to 0.
        Assert.Equal (0, scene.ui.continue_count);
    }

    [Fact]
    public void Continue_RefusedGoesToTheMenu ()
    {
        Run (invulnerable: 0f);
        scene.ui.continue_count = 1;
        Crash (Car);
        var said = Do ("ad-no", "wait 2");
        Assert.DoesNotContain ("video", said);
        Assert.Contains ("anim Levelup: GameoverShowLevelup", said);
        // Confirming the levelup screen is what brings up the gameover menu.
        Assert.Contains ("anim Gameover: GameoverShowMenu", Do ("levelup-ok", "wait 1"));
    }

    [Fact]
    public void LevelAndPoints_TheDistanceIsReportedAndTheLevelupScreenFillsAndShowsTheReward ()
    {
        Run (invulnerable: 0f);
        scene.ui.continue_count = 0;
        Do ("wait 4");
        Car.transform.position = scene.player.transform.position;
        // Frames run one by one until the levelup screen appears, so the test does not depend on a
        // fixed delay.
        while (!scene.levelup.gameObject.activeSelf)
        {
            Engine.Frame ();
        }
        // Before it fills, the bar shows the progress so far: none on a new save.
        Assert.Equal (0f, scene.levelup.levelupFill.sizeDelta.x);
        var said = Do ("wait 3");
        // The distance driven is enough for one level: level 1 to 2, worth 100 points.
        Assert.Equal ((2, 100), (Data.level, Data.points));
        Assert.Contains ("anim Levelup: GameoverLevelup", said);
        Assert.Equal (("2", "100"), (scene.levelup.level_text.text, scene.levelup.reward_credit_text.text));
        // After filling, the bar is partway: wider than 1 and narrower than 599.
        Assert.InRange (scene.levelup.levelupFill.sizeDelta.x, 1f, 599f);
    }

    [Fact]
    public void Report_CountsOneLevelSeveralAtOnceAndStopsAtTheLast ()
    {
        Start ();
        var needed = DataUser.PROGRESS_REQUIRED;
        // needed[1] + 3 completes level 1 and leaves 3 toward the next: level 2, 100 points,
        // progress 3.
        scene.global.Report (needed [1] + 3);
        Assert.Equal ((2, 100, 3), (Data.level, Data.points, Data.progress));
        // needed[2] - 3 finishes level 2 on top of the 3 carried over, and needed[3] finishes
        // level 3 exactly: level 4, 300 points, progress 0.
        scene.global.Report (needed [2] - 3 + needed [3]);
        Assert.Equal ((4, 300, 0), (Data.level, Data.points, Data.progress));
        // A huge report stops at the last level, with progress 0 and the bar value tmp_progress
        // full at 1.
        scene.global.Report (1000000);
        Assert.Equal ((needed.Length, 0, 1f), (Data.level, Data.progress, Data.tmp_progress));
    }

    [Fact]
    public void SetupProgressRequired_ScalesAGeometricSeriesToTheTotal ()
    {
        // Three levels growing by a factor of 2 that add up to 70: 10, 20 and 40.
        DataUser.SetupProgressRequired (3, 2f, 70);
        Assert.Equal (new[] { 10, 20, 40 }, DataUser.PROGRESS_REQUIRED);
    }

    [Fact]
    public void ReplayOrMainMenu_FromTheGameoverMenu ()
    {
        Run (invulnerable: 0f);
        scene.ui.continue_count = 0;
        Crash (Car);
        var said = Do ("levelup-ok", "wait 1", "replay", "wait 3");
        Assert.Contains ("anim Gameover: GameoverHide", said);
        Assert.Contains ("anim Interface: ShowIngameUI", said);
        Assert.False (SingletonGlobal.IsPaused ());
        Assert.False (scene.player.IsCrashed ());
        Assert.Contains ("anim Interface: ShowMainMenu", Do ("menu", "wait 3"));
    }

    [Fact]
    public void Unlock_ALockedCharacterWithPointsElseTheFailurePopup ()
    {
        Start ();
        // 500 points pays for character 1 at 300, leaving 200, which is less than the 800
        // character 2 needs, so that attempt shows the failure popup.
        Data.points = 500;
        var said = Do ("play", "character 1", "wait 1", "unlock-yes", "wait 1");
        Assert.Contains ("anim Purchase Character: ShowPurchaseCharacter", said);
        Assert.Contains ("anim Character: CharacterEntryUnlock", said);
        Assert.Equal (200, Data.points);
        Assert.Contains ("anim Popup: PopupShow", Do ("character 2", "wait 1", "unlock-yes", "wait 1"));
        Assert.Contains ("anim Popup: PopupHide", Do ("popup-ok", "wait 1"));
        // Refusing the unlock shows no popup, spends nothing and leaves character 2 locked.
        said = Do ("character 2", "wait 1", "unlock-no", "wait 1");
        Assert.DoesNotContain ("Popup", said);
        Assert.Equal (200, Data.points);
        Assert.False (scene.global.characters [2].unlocked);
    }

    [Fact]
    public void UnlockCharacter_NeedsEnoughPointsAndSpendsThemOnce ()
    {
        Start ();
        var taxi = scene.global.characters [1];
        // One point short of the cost of 300 leaves the taxi locked; unlocking it a second time
        // spends nothing.
        Data.points = 299;
        scene.global.UnlockCharacter ("taxi");
        Assert.False (taxi.unlocked);
        Data.points = 300;
        scene.global.UnlockCharacter ("taxi");
        Assert.Equal ((true, 0), (taxi.unlocked, Data.points));
        Data.points = 300;
        scene.global.UnlockCharacter ("taxi");
        Assert.Equal (300, Data.points);
    }

    [Fact]
    public void Options_PauseShowLevelAndPointsAndSetTheVolume ()
    {
        Start ();
        Data.points = 42;
        var said = Do ("options", "wait 1");
        Assert.True (SingletonGlobal.IsPaused ());
        Assert.Contains ("level: 1", said);
        Assert.Contains ("points: 42 điểm", said);
        Do ("volume 0.5");
        // Setting the volume changes both the listener and the saved data; mute sets only the
        // listener to 0, and unmute brings back the saved 0.5.
        Assert.Equal ((0.5f, 0.5f), (AudioListener.volume, Data.volume));
        Do ("mute");
        Assert.Equal (0f, AudioListener.volume);
        Do ("unmute", "options-close", "wait 1");
        Assert.Equal (0.5f, AudioListener.volume);
        Assert.False (SingletonGlobal.IsPaused ());
    }

    [Fact]
    public void ResetData_ClearsTheDataAfterConfirmationAndSetsUpTheStoreAgain ()
    {
        Start ();
        Data.points = 42;
        // Refusing the confirmation leaves the data as it was.
        Do ("options", "wait 1", "reset-data", "wait 1", "confirm-no", "wait 1");
        Assert.Equal (42, Data.points);
        var said = Do ("reset-data", "wait 1", "confirm-yes", "wait 3");
        Assert.Equal (0, Data.points);
        // The reset is also written to the saved data under the key "data", which holds the points
        // at 0.
        Assert.Contains ("\"points\":0", PlayerPrefs.GetString ("data"));
        Assert.Contains ("anim Store Screen: IAPShow", said);
        Assert.True (scene.iap.IsInitialized ());
    }

    [Fact]
    public void BuyFullGame_TheUnpaidStoreShowsTheFailureAndKeepsTheBuyButton ()
    {
        Start ();
        // The store set up at the start does not sell: buying fails, nothing is granted and the
        // buy button stays.
        var said = Do ("buy", "wait 2");
        Assert.Contains ("anim Store Screen: IAPFailure", said);
        Assert.Equal ((false, 0), (Data.premium, Data.points));
        Assert.True (scene.ui.purchase_premium_button.gameObject.activeSelf);
        Assert.Contains ("anim Store Screen: IAPHide", Do ("store-ok", "wait 1"));
    }

    // A paid store, supplied by the test alone.
    class PaidStore : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// Set by the test to the game's store handler so that a purchase is reported back to it.
        /// </summary>
        public IStoreListener listener;

        public ProductCollection products { get; } = new ProductCollection (new List<Product> { new Product (new ProductDefinition ("full_game", ProductType.NonConsumable), "paid") });

        /// <summary>
        /// The purchase is completed at once, with the product looked up by its id.
        /// </summary>
        public void InitiatePurchase (string productId) => listener.ProcessPurchase (new PurchaseEventArgs (products.WithID (productId)));

        /// <summary>
        /// Returns the default, so no extension is available from this store.
        /// </summary>
        public T GetExtension<T> () where T : IStoreExtension => default;
    }

    [Fact]
    public void BuyFullGame_APaidStoreTurnsPremiumOnOnceAndAStoreWithoutItLocksIt ()
    {
        Start ();
        var paid = new PaidStore { listener = scene.iap };
        // The product already carries a receipt, so starting with this store alone turns premium
        // on and grants 500 points.
        scene.iap.OnInitialized (paid, paid);
        Assert.Equal ((true, 500), (Data.premium, Data.points));
        Assert.False (scene.ui.purchase_premium_button.gameObject.activeSelf);
        // Buying again succeeds but adds no points, and a run afterwards shows no banner.
        Assert.Contains ("anim Store Screen: IAPSuccess", Do ("buy", "wait 2"));
        Assert.Equal (500, Data.points);
        Assert.DoesNotContain ("banner", Do ("store-ok", "play", "character 0", "wait 4"));
        // Setting the store up again without the paid product takes premium away and shows the buy
        // button again.
        Do ("reset-store", "wait 2");
        Assert.False (Data.premium);
        Assert.True (scene.ui.purchase_premium_button.gameObject.activeSelf);
    }

    [Fact]
    public void Store_ThatFailsToStartStaysUninitializedAndShowsTheFailure ()
    {
        Start ();
        scene.ui.ResetIAP ();
        // The failure is reported by hand after the store is reset, so the store stays
        // uninitialized.
        scene.iap.OnInitializeFailed (InitializationFailureReason.PurchasingUnavailable);
        Assert.False (scene.iap.IsInitialized ());
        Assert.Contains ("anim Store Screen: IAPFailure", Do ("wait 1"));
    }

    [Fact]
    public void Restore_FromTheMenuAndTheOptionsAndResetTheStore ()
    {
        Start ();
        // Restoring purchases from the menu and from the options both end in the failure screen
        // with the unpaid store.
        Assert.Contains ("anim Store Screen: IAPFailure", Do ("restore", "wait 2"));
        Do ("store-ok", "wait 1", "options", "wait 1");
        Assert.Contains ("anim Store Screen: IAPFailure", Do ("options-restore", "wait 2"));
        Do ("store-ok", "wait 1", "options-close", "wait 1");
        Assert.Contains ("anim Store Screen: IAPShow", Do ("reset-store"));
        Assert.Contains ("anim Store Screen: IAPHide", Do ("wait 2"));
        Assert.True (scene.iap.IsInitialized ());
    }

    [Fact]
    public void Banner_ShowsDuringARunAndHidesInTheMenus ()
    {
        Assert.Contains ("banner shown: ca-app-pub-0000000000000000/0000000000", Run ());
        Assert.Contains ("banner hidden", Do ("menu", "wait 3"));
    }

    [Fact]
    public void SavedProgress_CarriesOverToTheNextStart ()
    {
        Start ();
        scene.global.Report (DataUser.PROGRESS_REQUIRED [1]);
        Data.points = 300;
        scene.global.UnlockCharacter ("taxi");
        Data.points = 77;
        // Quitting and starting again reuses the same save file, so the level, points and unlocked
        // taxi are read back from it.
        Engine.Quit ();
        Start ();
        Assert.Equal ((2, 77), (Data.level, Data.points));
        Assert.True (scene.global.characters [1].unlocked);
    }

    [Fact]
    public void Credits_ShowAndHide ()
    {
        Start ();
        var said = Do ("credits", "wait 1");
        Assert.Contains ("anim Credits: ShowCredit", said);
        Assert.Contains ("credits: Thanks for playing", said);
        Assert.Contains ("anim Credits: HideCredit", Do ("credits-close", "wait 1"));
    }

    [Fact]
    public void SkippedStart_GoesStraightIntoARun ()
    {
        var said = Start (skip: true);
        Assert.Contains ("anim Interface: ShowIngameUI", said);
        Assert.DoesNotContain ("IAPShow", said);
        Assert.NotEmpty (Cars);
    }

    [Fact]
    public void AdsSdk_StartsThroughThePluginsFactory ()
    {
        Assert.Contains ("ads initialized: ca-app-pub-0000000000000000~0000000000", Start ());
    }

    [Fact]
    public void EditorHelpers_DoNotRunInTheGame ()
    {
        // add_to_index is set before loading; after it the count is still 3 and the field is
        // unchanged, so the editor helper did not run.
        Start (before: s => s.global.add_to_index = 0);
        Assert.Equal ((3, 0), (scene.global.characters.Count, scene.global.add_to_index));
    }

    [Fact]
    public void RandomDifficulty_HidesWhatIsAboveTheDifficulty ()
    {
        var random = new GameObject ("car").AddComponent<RandomDifficulty> ();
        random.difficulty = 3;
        // A car whose difficulty is 3 is hidden at difficulty 2 and shown at 5; one whose
        // difficulty is 0 is shown at 0 even after being hidden.
        random.CheckDifficulty (2);
        Assert.False (random.gameObject.activeSelf);
        random.CheckDifficulty (5);
        Assert.True (random.gameObject.activeSelf);
        random.CheckDifficulty (2);
        random.difficulty = 0;
        random.CheckDifficulty (0);
        Assert.True (random.gameObject.activeSelf);
    }

    [Fact]
    public void AIControl_OnlyTheLowerOfTwoCarsBrakes ()
    {
        Start ();
        var cars = Chunk (1);
        AIControl upper = cars [0], lower = cars [1];
        upper.can_stop = true;
        // Both cars move at 3, the upper one at y 1 and the lower one at y 0 in the same lane;
        // after 0.2 seconds only the lower one has slowed.
        upper.vy = lower.vy = 3f;
        upper.transform.position = new Vector3 (2.7f, 1f, 0f);
        lower.transform.position = new Vector3 (2.7f, 0f, 0f);
        Do ("wait 0.2");
        Assert.True (lower.vy < 3f);
        Assert.Equal (3f, upper.vy);
    }

    [Fact]
    public void AIControl_AnUnseenCarRemovesAnOverlappingOffscreenCarThatCanStop ()
    {
        Start ();
        var cars = Chunk (1);
        AIControl cannot_stop = cars [0], can_stop = cars [1];
        // Both cars are put on the same spot at y 15; of the two, the one that can stop is removed
        // and the other stays.
        cannot_stop.transform.position = can_stop.transform.position = new Vector3 (2.7f, 15f, 0f);
        Do ("wait 0.2");
        Assert.True (cannot_stop.gameObject.activeSelf);
        Assert.False (can_stop.gameObject.activeSelf);
    }

    [Fact]
    public void AIControl_ACarThatExplodesDoesNotEndTheRun ()
    {
        Run (invulnerable: 0f);
        // Chunk 2's first car explodes on contact: the run goes on and the car is left as a wreck.
        var tanker = Chunk (2) [0];
        var said = Crash (tanker);
        Assert.False (scene.player.IsCrashed ());
        Assert.Equal ("wreck", tanker.GetComponent<SpriteRenderer> ().sprite.name);
        Assert.Contains ("sound audio source: explosion", said);
        Assert.DoesNotContain ("Gameover", said);
    }

    [Fact]
    public void PlayerControl_NoCrashWhileInvulnerable ()
    {
        Run ();
        Crash (Car);
        Assert.False (scene.player.IsCrashed ());
    }

    [Fact]
    public void Gameover_AnUnnamedEndingIsARandomOneNeverTheNamedOnes ()
    {
        Start ();
        for (int i = 0; i < 10; i++)
        {
            // Ten endings with an empty name all come from the crash endings, never from a named
            // one such as the police ending.
            scene.gameover.Setup (0, "");
            Assert.StartsWith ("crash ending", scene.gameover.cg_bg.sprite.name);
        }
    }
}
