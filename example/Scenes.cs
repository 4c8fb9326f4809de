// The scenes as Unity would load them: blank placeholders for the art, each script wired as its
// fields say. Tests load the same scenes.
using System.Linq;
using ProBuilder2.Common;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the Game and Highlight scenes in code, setting each script's fields by hand and using
/// blank objects where art would be. Register hands both builders to Host by name, and the host
/// program calls it before the first load. Every object comes from Make and every collider from
/// Box. Tile prefabs are left inactive, so they get no messages while they serve as pool entries.
/// Press and Status read the live scene through FindObjectOfType, so they see only active objects.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Local y of a tile's exit and of its exit trigger, measured from the tile's origin at default
    /// scale; a tile at y 40 has its exit at y 60.
    /// </summary>
    const float TileLength = 20;

    /// <summary>
    /// Host looks builders up by these names, so loading a name that was never registered throws
    /// KeyNotFoundException.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Game", Game);
        Host.RegisterScene("Highlight", Highlight);
    }

    public static void Game()
    {
        GameObject player = Make("Player", null, 0, 0, 0);
        // This is the tag that the gate's DeactivationTrigger lists in SwitchTile.
        player.tag = "Player";
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.maxHp = 3;
        controller.vSpeedBase = 5;
        controller.hSpeedBase = 4;
        controller.bonusIntervalTimer = 10;
        controller.vSpeedBonusIncrease = 20;
        controller.hSpeedBonusIncrease = 20;
        controller.rotationSpeed = 360;
        controller.verticaRotationTimer = 0.5f;
        // A solid box: Host pairs two boxes only when at least one is a trigger, so the player and
        // its detection child never pair with each other, but each meets every trigger.
        Box(player, Vector3.one, false);
        // A child at the player's origin, so it moves with the player.
        GameObject detection = Make("DamageDetection", player.transform, 0, 0, 0);
        detection.AddComponent<PlayerDamageDetection>().player = controller;
        Box(detection, Vector3.one * 0.5f, false);

        // The rig starts at (0, 2, -15), the same as its offset, measured from the origin where
        // the player starts.
        CameraSmooth rig = Make("CameraRig", null, 0, 2, -15).AddComponent<CameraSmooth>();
        rig.offset = new Vector3(0, 2, -15);
        rig.speed = 5;
        GameObject camera = Make("Main Camera", rig.transform, 0, 0, 0);
        // Camera.main looks for this tag, and Status reads the camera's position through it.
        camera.tag = "MainCamera";
        rig.actualCamera = camera.AddComponent<Camera>();

        LevelController level = Make("Level", null, 0, 0, 0).AddComponent<LevelController>();
        level.initialTileToSpawn = 4;
        // Each name here is also the tag of a pool entry below; TileFloorBase is pooled but not
        // listed.
        level.tileName = new[] { "TileWalls", "TileSwitch" };
        Pool pool = Make("Pool", null, 0, 0, 0).AddComponent<Pool>();
        pool.poolEntries = new[]
        {
            new Pool.PoolEntry { tag = "TileFloorBase", element = Tile("TileFloorBase"), amount = 1 },
            new Pool.PoolEntry { tag = "TileWalls", element = WallsTile(), amount = 5 },
            new Pool.PoolEntry { tag = "TileSwitch", element = SwitchTile(), amount = 5 },
        };

        Make("GameController", null, 0, 0, 0).AddComponent<GameController>();
        UIManager ui = Make("UI", null, 0, 0, 0).AddComponent<UIManager>();
        ui.gameCanvas = Make("GameCanvas", ui.transform, 0, 0, 0);
        ui.timerText = Text("Score", ui.gameCanvas);
        ui.timeMultiplierBase = 10;
        // Status reads coin[0], so this array needs at least one element.
        ui.coin = new[] { new Coin { coinText = Text("Coins", ui.gameCanvas) } };
        ui.coinBonusIncreaseTimer = 5;
        ui.coinBonusText = Text("Bonus", ui.gameCanvas);
        // Status prints this Image's fillAmount.
        ui.coinBonusImage = Make("BonusFill", ui.gameCanvas.transform, 0, 0, 0).AddComponent<Image>();
        // Press uses this panel for accept and deny, and Status reports extra-life while it is
        // active.
        ui.extraLifeCanvas = Make("ExtraLifeCanvas", ui.transform, 0, 0, 0);
        // Press uses this panel for play, and Status reports death while it is active and
        // extra-life is not.
        ui.DeathCanvas = Make("DeathCanvas", ui.transform, 0, 0, 0);
        ui.scoreValue = Text("FinalScore", ui.DeathCanvas);
        ui.coinValue = Text("FinalCoins", ui.DeathCanvas);

        GameObject music = Make("Music", null, 0, 0, 0);
        // Status finds the MusicManager and takes the AudioSource from the same object, printing
        // its clip name and volume while it plays.
        music.AddComponent<AudioSource>();
        MusicManager musicManager = music.AddComponent<MusicManager>();
        // Bare clips that carry only names, which are what the status line shows.
        musicManager.audioClipsGameplay = new[] { new AudioClip { name = "Gameplay1" }, new AudioClip { name = "Gameplay2" } };
        musicManager.audioClipDeath = new AudioClip { name = "Death" };
    }

    public static void Highlight()
    {
        GameObject camera = Make("Main Camera", null, 0, 0, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Status prints this object's position as the cursor.
        Make("Cursor", null, 0, 0, 0).AddComponent<HighlightNearestFace>();
    }

    // An inactive tile prefab: a trigger at its exit, the exit marker and a coin.
    static GameObject Tile(string name)
    {
        GameObject tile = Make(name, null, 0, 0, 0);
        // Made inactive before any component is added; while it stays inactive, neither it nor its
        // children get Start or Update, and FindObjectOfType skips them.
        tile.SetActive(false);
        TileFloorManager manager = tile.AddComponent<TileFloorManager>();
        // The trigger sits at the exit: 10 by 1 by 10, centred TileLength above the tile's origin.
        Box(tile, new Vector3(10, 1, 10), true).center = new Vector3(0, TileLength, 0);
        manager.nextTileSpawnPosition = Make("Exit", tile.transform, 0, TileLength, 0);
        CoinBehaviour coin = Make("Coin", tile.transform, 0, 4, 0).AddComponent<CoinBehaviour>();
        coin.coinValue = 1;
        coin.mesh = Make("Mesh", coin.transform, 0, 0, 0);
        // The ParticleSystem sits on the coin object itself, beside the CoinBehaviour.
        coin.particleFx = coin.gameObject.AddComponent<ParticleSystem>();
        // A 1-unit trigger: with the player's 1-unit box, Overlaps needs the centres less than (1
        // + 1) / 2 = 1 apart on every axis.
        Box(coin.gameObject, Vector3.one, true);
        // The coin is the only entry here; SwitchTile appends its gate after it.
        manager.objectsToActivateOnEnabling = new[] { coin.gameObject };
        return tile;
    }

    static GameObject WallsTile()
    {
        GameObject tile = Tile("TileWalls");
        // Wall tags each wall and gives it a 2 by 1 by 1 trigger; this one sits halfway up the
        // tile, at y 10.
        BouncingWall bouncing = Wall("BouncingWall", tile, 0, 10, 0).AddComponent<BouncingWall>();
        bouncing.speed = 3;
        // Two units right of centre near the exit, at y 16, turning about z at speed 90.
        RotateOnAxis spinner = Wall("Spinner", tile, 2, 16, 0).AddComponent<RotateOnAxis>();
        spinner.speed = 90;
        spinner.axis = RotateOnAxis.Axis.z;
        return tile;
    }

    static GameObject SwitchTile()
    {
        GameObject tile = Tile("TileSwitch");
        GameObject gate = Make("Gate", tile.transform, 0, 7, 0);
        // Lists only the Player tag, the tag the player object gets in Game.
        gate.AddComponent<DeactivationTrigger>().triggerTag = new[] { "Player" };
        Box(gate, Vector3.one * 2, true);
        TileFloorManager floor = tile.GetComponent<TileFloorManager>();
        // Append yields a new sequence, so the result is stored back; the coin stays first and the
        // gate follows.
        floor.objectsToActivateOnEnabling = floor.objectsToActivateOnEnabling.Append(gate).ToArray();
        // Height triggers are placed at y 2 with height 0 and at y 17 with height 1.
        Height(tile, 2, 0);
        Height(tile, 17, 1);

        // Midway between the two switch walls at y 9 and y 13.
        SwitchManager manager = Make("Switches", tile.transform, 0, 11, 0).AddComponent<SwitchManager>();
        manager.Deactivationdistance = 3;
        // One wall at (-2, 9) that starts up, and one at (2, 13) that does not.
        manager.switchWall = new[] { Switch(tile, -2, 9, true), Switch(tile, 2, 13, false) };
        return tile;
    }

    static SwitchWall Switch(GameObject tile, float x, float y, bool startUp)
    {
        // startUp picks the starting z: -1 when it is set, 1 otherwise.
        SwitchWall wall = Wall("SwitchWall", tile, x, y, startUp ? -1 : 1).AddComponent<SwitchWall>();
        wall.zHigherPosition = 1;
        wall.zLowerPosition = -1;
        wall.speed = 2;
        wall.pauseTime = 1.5f;
        wall.startUp = startUp;
        return wall;
    }

    static void Height(GameObject tile, float y, int height)
    {
        // Named Height0 or Height1 after the height it sets.
        GameObject trigger = Make("Height" + height, tile.transform, 0, y, 0);
        trigger.AddComponent<PlayerHightTriggerControl>().height = height;
        Box(trigger, new Vector3(10, 1, 10), true);
    }

    static GameObject Wall(string name, GameObject tile, float x, float y, float z)
    {
        GameObject wall = Make(name, tile.transform, x, y, z);
        // Every wall made here carries the Wall tag.
        wall.tag = "Wall";
        Box(wall, new Vector3(2, 1, 1), true);
        return wall;
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        // Parent first: the parent setter keeps the new object's world point, the origin, and only
        // then does localPosition place it relative to the parent; in the other order the offset
        // would end up as a world position.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Size is in local units; BoxCollider scales it by the object's localScale.
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static TextMeshProUGUI Text(string name, GameObject panel)
    {
        return Make(name, panel.transform, 0, 0, 0).AddComponent<TextMeshProUGUI>();
    }

    // The button of the panel that shows; false when that panel is not shown.
    public static bool Press(string button)
    {
        // FindObjectOfType finds only active objects, so in Highlight, or when the UI is inactive,
        // ui is null and the null-conditional leaves panel null.
        UIManager ui = Object.FindObjectOfType<UIManager>();
        // play goes to the death panel; every other button goes to the extra-life panel.
        GameObject panel = button == "play" ? ui?.DeathCanvas : ui?.extraLifeCanvas;
        // Checks the panel's own flag, not whether its parents are active.
        if (panel == null || !panel.activeSelf)
            return false;
        if (button == "accept")
            ui.ExtraLifeAccepted();
        else if (button == "deny")
            ui.ExtraLifeDenied();
        else
            ui.Play();
        return true;
    }

    public static string Status()
    {
        // Scaled game time to two decimals; 60 frames at timeScale 1 give t=1.00.
        string time = $"t={Time.time:F2}";
        if (SceneManager.GetActiveScene().name == "Highlight")
        {
            pb_Object plane = Object.FindObjectOfType<pb_Object>();
            // A face counts as blue only when every one of its distinct vertices is exactly
            // Color.blue; with no plane there are no blue faces.
            pb_Face[] blue = plane == null ? new pb_Face[0] : plane.faces.Where(f => f.distinctIndices.All(i => plane.colors[i].Equals(Color.blue))).ToArray();
            // Centre of the first blue face: the sum of its distinct vertices divided by 4, added
            // to the plane's position without rotation or scale; corners (0,0,0), (1,0,0), (0,0,1)
            // and (1,0,1) give an offset of (0.50,0.00,0.50).
            string centre = blue.Length == 0 ? "none" : V(plane.transform.position + blue[0].distinctIndices.Aggregate(Vector3.zero, (c, i) => c + plane.vertices[i]) / 4);
            return $"{time} cursor={V(Object.FindObjectOfType<HighlightNearestFace>().transform.position)} blue={centre} blueFaces={blue.Length}";
        }

        // Every scene other than Highlight is read as Game, and each lookup below expects that
        // scene's objects to be active.
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        UIManager ui = Object.FindObjectOfType<UIManager>();
        AudioSource music = Object.FindObjectOfType<MusicManager>().GetComponent<AudioSource>();
        // When both panels are active, extra-life is reported.
        string panel = ui.extraLifeCanvas.activeSelf ? "extra-life" : ui.DeathCanvas.activeSelf ? "death" : "game";
        // Direct children of the Pool object that are active themselves, lowest world y first,
        // each written as name@y; copies made by Instantiate carry (Clone) in their names.
        string tiles = string.Join(",", Object.FindObjectOfType<Pool>().transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf).OrderBy(t => t.position.y).Select(t => $"{t.name}@{t.position.y:F1}"));
        return $"{time} player={V(player.transform.position)} hp={player.currentHp} score={ui.timerText.text} coins={ui.coin[0].coinText.text}"
            + $" bonus={ui.coinBonusText.text} fill={ui.coinBonusImage.fillAmount:F2} panel={panel} final={ui.scoreValue.text}/{ui.coinValue.text}"
            + $" music={(music.isPlaying ? $"{music.clip.name}@{music.volume:F2}" : "none")} camera={V(Camera.main.transform.position)} tiles={tiles}";
    }

    /// <summary>
    /// Two decimals per axis; under the invariant culture the decimal mark is a dot, so the commas
    /// only separate the axes.
    /// </summary>
    static string V(Vector3 v) => $"({v.x:F2},{v.y:F2},{v.z:F2})";
}
