/*
 * Runs the example game headlessly under xUnit: a static constructor registers the scenes once,
 * then each test loads a scene, sets the held input, advances frames with Run and asserts on
 * transforms, UI text, audio and pool state. Time scale, held keys and the active scene are
 * global, so Load resets speed and input before loading, and assembly-wide parallelization is
 * turned off so tests never share that state at once. Find searches by type on every call, so
 * helpers such as Player and UI always see the objects of the scene loaded last.
 */
using System;
using System.IO;
using System.Linq;
using ProBuilder2.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scenes and runs frames as the example does.
public class GameTests
{
    /// <summary>
    /// Runs once before any test, so every scene name passed to LoadScene is already registered.
    /// </summary>
    static GameTests()
    {
        Scenes.Register();
        // The scripts log every frame.
        Console.SetError(TextWriter.Null);
    }

    // Loads a scene at full speed with nothing held; in the Game scene the player gets HP enough
    // that stray walls do not end a long run.
    static void Load(string scene = "Game", params string[] tileName)
    {
        // An earlier test may leave time scaled or keys held; resetting both here keeps each test
        // independent of the order tests run in.
        Time.timeScale = 1;
        Hold();
        // Tests call this outside a frame, so the scene loads at once and the Find calls just
        // below already see its objects.
        SceneManager.LoadScene(scene);
        if (scene == "Game")
            Player.maxHp = 100;
        if (tileName.Length > 0)
            Find<LevelController>().tileName = tileName;
    }

    /// <summary>
    /// Hold with no keys releases everything; the second argument to Host.Hold is left empty here,
    /// and only one test fills it directly.
    /// </summary>
    static void Hold(params KeyCode[] keys) => Host.Hold(keys, new float[0]);

    /// <summary>
    /// Each Host.Frame is one simulated frame, so every expected speed in these tests is counted in
    /// frames, for example 5 units of climb per 60 frames.
    /// </summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Host.Frame();
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static PlayerController Player => Find<PlayerController>();
    static UIManager UI => Find<UIManager>();
    /// <summary>
    /// Only active children of the pool count, ordered by height, so Tiles[0] is the lowest tile
    /// still in play and Tiles.Last() the highest.
    /// </summary>
    static Transform[] Tiles => Find<Pool>().transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OrderBy(t => t.position.y).ToArray();

    static void MovePlayerTo(Vector3 position)
    {
        Player.transform.position = position;
        // One frame lets the scripts and triggers react to the new position before the caller
        // asserts.
        Run(1);
    }

    [Fact]
    public void StartLaysTilesFadesGameplayMusicInAndShowsTheGamePanel()
    {
        Load();
        Transform exit = Find<Pool>().transform.Cast<Transform>().First(t => t.name == "TileFloorBase[0]").GetComponent<TileFloorManager>().nextTileSpawnPosition.transform;
        // Turned before the first frame so that the tile spawned at this exit can be checked for
        // copying its rotation.
        exit.rotation = Quaternion.Euler(0, 90, 0);
        Run(1);
        Assert.Equal("TileFloorBase[0]", Tiles[0].name);
        // Four active tiles spaced 20 units apart, starting at 8.
        Assert.Equal(new[] { 8f, 28f, 48f, 68f }, Tiles.Select(t => MathF.Round(t.position.y, 3)));
        Assert.Equal(exit.rotation.y, Tiles[1].rotation.y, 3);
        AudioSource music = Find<MusicManager>().GetComponent<AudioSource>();
        Assert.StartsWith("Gameplay", music.clip.name);
        float volume = music.volume;
        Run(30);
        Assert.True(music.isPlaying && music.volume > volume);
        Assert.True(UI.gameCanvas.activeSelf && !UI.extraLifeCanvas.activeSelf && !UI.DeathCanvas.activeSelf);
    }

    [Fact]
    public void PlayerClimbsSteersWithinBoundsTiltsAndTheCameraFollowsOnY()
    {
        Load();
        Run(60);
        // Climb speed at the start: about 5 units in 60 frames.
        Assert.Equal(5, Player.transform.position.y, 1);
        Hold(KeyCode.D);
        Run(30);
        Assert.Equal(2, Player.transform.position.x, 1);
        Assert.Equal(Quaternion.Euler(0, -45, 0).y, Player.transform.rotation.y, 3);
        Run(120);
        // After 150 frames held right the player stops between 3.5 and 3.6 on x, so steering is
        // bounded.
        Assert.InRange(Player.transform.position.x, 3.5f, 3.6f);
        // No keys with 100 in the second argument brings the player back to about x 1.5 and
        // reverses the tilt.
        Host.Hold(new KeyCode[0], new[] { 100f });
        Run(30);
        Assert.InRange(Player.transform.position.x, 1.4f, 1.6f);
        Assert.Equal(Quaternion.Euler(0, 45, 0).y, Player.transform.rotation.y, 3);
        Transform rig = Find<CameraSmooth>().transform;
        // The rig keeps its own x and z and follows only the player's height.
        Assert.Equal((0f, -15f), (rig.position.x, rig.position.z));
        Assert.InRange(rig.position.y - Player.transform.position.y, 0, 2);
    }

    [Fact]
    public void ClimbSpeedGrowsByTheBonusStepEachInterval()
    {
        Load();
        // After 601 frames the same 60 frames climb 6 units instead of 5, so one bonus step has
        // been added.
        Run(601);
        float y = Player.transform.position.y;
        Run(60);
        Assert.Equal(6, Player.transform.position.y - y, 1);
    }

    [Fact]
    public void PassingATileExitSpawnsTheNextPieceAndDisablesThePassedTile()
    {
        Load();
        Run(1);
        Transform passed = Tiles[0];
        // Height 28 is where the second tile sits; reaching it passes the first tile's exit, so
        // the stack shifts up by one tile to 28 through 88.
        MovePlayerTo(new Vector3(3.5f, 28, 0));
        Assert.False(passed.gameObject.activeSelf);
        Assert.Equal(new[] { 28f, 48f, 68f, 88f }, Tiles.Select(t => MathF.Round(t.position.y, 3)));
    }

    [Fact]
    public void PoolHandsOutItsCopiesInTurnThenTheOldestAgain()
    {
        Load();
        Run(1);
        // Five distinct copies, then the sixth spawn returns the first again and becomes the
        // highest active tile.
        GameObject[] spawned = Enumerable.Range(0, 6).Select(i => Pool.Spawn("TileWalls")).ToArray();
        Assert.Equal(5, spawned.Take(5).Distinct().Count());
        Assert.Same(spawned[0], spawned[5]);
        Assert.Equal(Tiles.Last(), spawned[5].transform);
    }

    [Fact]
    public void HeightTriggerMovesThePlayerToItsLaneAndTiltsItForAWhile()
    {
        Load("Game", "TileSwitch");
        Run(1);
        // Height 30 lies inside the second tile, where the height trigger of TileSwitch sits.
        MovePlayerTo(new Vector3(3.5f, 30, 0));
        Run(20);
        Assert.Equal(Quaternion.Euler(45, 0, 0).x, Player.transform.rotation.x, 3);
        Run(40);
        // After 60 frames in all the player has reached lane z 1 and the tilt has returned to
        // zero.
        Assert.Equal(1, Player.transform.position.z);
        Assert.Equal(0, Player.transform.rotation.x, 3);
        Player.HeightController(2);
        Run(60);
        Assert.Equal(-1, Player.transform.position.z);
    }

    [Fact]
    public void BouncingWallTurnsAtItsWorldBoundsSpinnerTurnsAndReuseResetsTheWall()
    {
        Load("Game", "TileWalls");
        Run(1);
        BouncingWall wall = Find<BouncingWall>();
        Vector3 start = wall.transform.localPosition;
        float min = 0, max = 0;
        // Tracks the wall's extreme world x over 300 frames; it should turn near -3 and near 2.
        for (int i = 0; i < 300; i++)
        {
            Run(1);
            min = Math.Min(min, wall.transform.position.x);
            max = Math.Max(max, wall.transform.position.x);
        }
        Assert.InRange(min, -3.1f, -3);
        Assert.InRange(max, 2, 2.1f);
        Assert.NotEqual(0, Find<RotateOnAxis>().transform.rotation.z, 3);

        GameObject tile = wall.transform.parent.gameObject;
        // Spawns until the pool hands this wall's tile out again, which should restore the wall's
        // starting local position.
        while (Pool.Spawn("TileWalls") != tile) { }
        Assert.Equal(start, wall.transform.localPosition);
    }

    [Fact]
    public void SwitchWallTravelsBetweenItsEndsUntilItsManagerFreezesIt()
    {
        Load("Game", "TileSwitch");
        Run(1);
        SwitchWall wall = Find<SwitchWall>();
        // The wall reaches z 1 after 80 frames, z -1 after 160, and is mid-travel at 200.
        Run(80);
        Assert.Equal(1, wall.transform.position.z);
        Run(80);
        Assert.Equal(-1, wall.transform.position.z);
        Run(40);
        Assert.InRange(wall.transform.position.z, -0.9f, 0.9f);
        // Touching the manager should leave the wall resting at z 1 after another 120 frames.
        MovePlayerTo(Find<SwitchManager>().transform.position);
        Run(120);
        Assert.Equal(1, wall.transform.position.z);
    }

    [Fact]
    public void GateClosesWhenThePlayerEntersAndOpensWhenItsTileIsReused()
    {
        Load("Game", "TileSwitch");
        Run(1);
        GameObject gate = Find<DeactivationTrigger>().gameObject;
        MovePlayerTo(gate.transform.position);
        Assert.False(gate.activeSelf);
        // Cycles the pool until the gate's own tile is reused, which should reactivate the gate.
        while (Pool.Spawn("TileSwitch") != gate.transform.parent.gameObject) { }
        Assert.True(gate.activeSelf);
    }

    [Fact]
    public void CoinAddsItsValueTimesTheGrowingBonusHidesItsMeshAndPlaysItsParticles()
    {
        Load();
        Run(1);
        // The bonus starts at x0, its image is half filled after 151 frames, and it shows x2 after
        // 631.
        Assert.Equal("x0", UI.coinBonusText.text);
        Run(150);
        Assert.Equal(0.5f, UI.coinBonusImage.fillAmount, 1);
        Assert.Equal("0", UI.coin[0].coinText.text);
        Run(480);
        Assert.Equal("x2", UI.coinBonusText.text);
        int coins = int.Parse(UI.coin[0].coinText.text);

        CoinBehaviour coin = Tiles[1].Cast<Transform>().Select(t => t.GetComponent<CoinBehaviour>()).First(c => c != null);
        MovePlayerTo(coin.transform.position);
        // With the bonus at x2 one coin raises the count by 2.
        Assert.Equal("" + (coins + 2), UI.coin[0].coinText.text);
        Assert.False(coin.mesh.activeSelf);
        Assert.True(coin.particleFx.isPlaying);
    }

    [Fact]
    public void ScoreIsSecondsTimesAMultiplierRisingEveryBaseTimesTen()
    {
        Load();
        Run(310);
        // Score checkpoints after 310 and 730 frames.
        Assert.Equal("500", UI.timerText.text);
        Run(420);
        Assert.Equal("2400", UI.timerText.text);
    }

    [Fact]
    public void AtZeroHpThePlayerWaitsOnTheExtraLifePanelAndAcceptRevivesIt()
    {
        Load("Game", "TileWalls");
        Run(1);
        // Two HP is not enough to survive one wall hit, which brings HP to 0.
        Player.currentHp = 2;
        MovePlayerTo(Find<BouncingWall>().transform.position);
        Assert.Equal(0, Player.currentHp);
        float y = Player.transform.position.y;
        Run(120);
        Assert.True(UI.extraLifeCanvas.activeSelf);
        // The player does not climb while the extra-life panel is shown.
        Assert.Equal(y, Player.transform.position.y);

        UI.ExtraLifeAccepted();
        // Accepting revives with 1 HP and lifts the player 5 units.
        Assert.Equal((1f, y + 5), (Player.currentHp, Player.transform.position.y));
        Assert.False(UI.extraLifeCanvas.activeSelf);
        Run(31);
        // Within 31 frames time runs at normal speed again, and climbing then resumes at 5 units
        // per 60 frames.
        Assert.Equal(1, Time.timeScale);
        y = Player.transform.position.y;
        Run(60);
        Assert.Equal(5, Player.transform.position.y - y, 1);
    }

    [Fact]
    public void DenyShowsTheDeathPanelCountsUpToTheTotalsAndFadesToTheDeathMusic()
    {
        Load();
        Run(550);
        Player.currentHp = 0;
        Run(1);
        UI.ExtraLifeDenied();
        Assert.True(UI.DeathCanvas.activeSelf && !UI.gameCanvas.activeSelf && !UI.extraLifeCanvas.activeSelf);
        AudioSource music = Find<MusicManager>().GetComponent<AudioSource>();
        Run(30);
        // Thirty frames after denying, the score is still counting and the gameplay music is
        // fading out.
        Assert.InRange(int.Parse(UI.scoreValue.text), 1, 899);
        Assert.StartsWith("Gameplay", music.clip.name);
        Assert.InRange(music.volume, 0.1f, 0.9f);
        Run(300);
        // After 330 frames the score has reached 900 and the coin total matches the game panel's
        // coin count.
        Assert.Equal(("900", UI.coin[0].coinText.text), (UI.scoreValue.text, UI.coinValue.text));
        Assert.Equal("Death", music.clip.name);
        Assert.True(music.isPlaying && music.volume > 0.5f);
    }

    [Fact]
    public void PlayOnTheDeathPanelStartsAFreshRunAndEscapeQuits()
    {
        Load();
        Run(200);
        Player.currentHp = 0;
        Run(1);
        UI.ExtraLifeDenied();
        UI.Play();
        Run(1);
        // A fresh run resets HP, timer, coins and the tile stack to their starting values.
        Assert.Equal(Player.maxHp, Player.currentHp);
        Assert.Equal(("0", "0"), (UI.timerText.text, UI.coin[0].coinText.text));
        Assert.Equal(8, Tiles[0].position.y);
        Assert.True(UI.gameCanvas.activeSelf);

        bool quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Hold(KeyCode.Escape);
        Run(1);
        // Unsubscribed before the assert so the handler does not outlive this test.
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void CameraShakeMovesTheChildCameraForItsDurationThenRestsWhileTheRigFollows()
    {
        Load();
        Run(10);
        CameraSmooth rig = Find<CameraSmooth>();
        Transform camera = rig.actualCamera.transform;
        Vector3 rest = camera.localPosition;
        rig.CameraShake(0.5f, 1f);
        Run(20);
        // The child camera is displaced while the shake runs.
        Assert.NotEqual(rest, camera.localPosition);
        float y = rig.transform.position.y;
        Run(20);
        // After 40 frames the child camera is back at rest while the rig has kept climbing.
        Assert.Equal(rest, camera.localPosition);
        Assert.True(rig.transform.position.y > y);
    }

    [Fact]
    public void HighlightTintsOnlyTheFaceUnderTheWanderingPointBlue()
    {
        Load("Highlight");
        Run(1);
        Assert.Equal(new Vector3(25, 40, 0), Camera.main.transform.position);
        Assert.Equal(Quaternion.Euler(65, 0, 0).x, Camera.main.transform.rotation.x, 4);
        pb_Object plane = Find<pb_Object>();
        Transform cursor = Find<HighlightNearestFace>().transform;
        var seen = new System.Collections.Generic.HashSet<pb_Face>();
        for (int i = 0; i < 300; i++)
        {
            Run(1);
            pb_Face blue = Assert.Single(plane.faces, f => f.distinctIndices.All(v => plane.colors[v].Equals(Color.blue)));
            // Each face in the plane has its own four corners, so their mean plus the plane's
            // position is the face centre in world space.
            Vector3 centre = plane.transform.position + blue.distinctIndices.Aggregate(Vector3.zero, (c, v) => c + plane.vertices[v]) / 4;
            Assert.InRange(Math.Abs(cursor.position.x - centre.x), 0, 1);
            Assert.InRange(Math.Abs(cursor.position.z - centre.z), 0, 1);
            seen.Add(blue);
        }
        // More than one face turned blue over 300 frames, so the point does move across the plane.
        Assert.True(seen.Count > 1);
    }
}
