// The host's part, which the editor and the engine would do: the prefabs, the three build scenes,
// and the player's key presses and button clicks, run on the stand-in engine of stubs/UnityEngine.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Makes the prefabs and the build scenes (0 Menu, 1 Credits, 2 RalrinixTest, which MapManager
    /// builds from mapText) and loads Menu.
    /// </summary>
    public static void Build(string mapName, string mapText)
    {
        // Clears the scenes, objects and timers from any earlier Build, so tests can call Build
        // again and again.
        Engine.Reset();
        // These objects are made while no scene is active, so the engine does not run them or find
        // them; they serve only as copies to instantiate. StaticWall already gets its Collider2D
        // as T, so false avoids adding a second one.
        Transform staticWall = Prefab<Collider2D>("StaticWall", false);
        Transform movableWall = Prefab<Collider2D>("MovableWall", false);
        Transform spawn = Prefab<Spawner>("Spawn", false);
        Transform exit = Prefab<Exit>("Exit");
        Transform player = Prefab<PlayerMovement>("Player");
        PlayerMovement movement = player.GetComponent<PlayerMovement>();
        movement.moveSpeed = 6.25f;
        movement.animator = player.gameObject.AddComponent<Animator>();
        movement.rigidbody = player.gameObject.AddComponent<Rigidbody2D>();
        // This is made before any scene too, so it is outside the scene's objects like the
        // prefabs.
        movement.CheckpointTransform = new GameObject("Checkpoint").transform;
        Transform coin = Prefab<Coin>("Coin");
        coin.GetComponent<Coin>().rotateSpeed = 5;
        Transform tree = Prefab<Tree>("Tree", false);
        tree.gameObject.AddComponent<SpriteRenderer>();
        tree.GetComponent<Tree>().spriteArray = new[] { new Sprite(), new Sprite(), new Sprite() };
        Transform chest = Prefab<Chest>("Chest");
        Transform trap = Prefab<Trap>("Trap");
        // Both trap kinds get the same StaticWall prefab as the map; the tests check for walls
        // named after the traps.
        trap.GetComponent<Trap>().StaticWallTransform = staticWall;
        Transform delayedTrap = Prefab<TrapDelayed>("TrapDelayed");
        delayedTrap.GetComponent<TrapDelayed>().StaticWallTransform = staticWall;

        // One action serves Menu and Credits, so each load of either scene makes a fresh "Buttons"
        // object for Step to find by name.
        Action buttons = () => new GameObject("Buttons").AddComponent<MenuButtonFunctions>();
        Engine.scenes.Add(("Menu", buttons));
        Engine.scenes.Add(("Credits", buttons));
        // The order of Add calls fixes the build indices 0, 1 and 2. This action runs each time
        // the level scene loads, after the old scene's objects are destroyed, so a new HUD and map
        // are built from the captured mapName and mapText.
        Engine.scenes.Add(("RalrinixTest", () =>
        {
            GameObject hud = new GameObject("LevelManager");
            LevelManager level = hud.AddComponent<LevelManager>();
            // All five Text components sit on one object, where GetComponent would return only the
            // first, so each field keeps its own one.
            level.CoinFoundText = hud.AddComponent<Text>();
            level.ChestFoundText = hud.AddComponent<Text>();
            level.NumberOfResetText = hud.AddComponent<Text>();
            level.CheckPointUsedText = hud.AddComponent<Text>();
            level.TimerText = hud.AddComponent<Text>();
            MapManager map = new GameObject("MapManager").AddComponent<MapManager>();
            map.margin = 1;
            map.mapName = mapName;
            map.mapp = new TextAsset(mapText);
            map.MapOrigin = new GameObject("MapOrigin");
            map.StaticWallTransform = staticWall;
            map.MovableWallTransform = movableWall;
            map.SpawnTransform = spawn;
            map.ExitTransform = exit;
            map.PlayerTransform = player;
            map.CoinTransform = coin;
            map.TreeTransform = tree;
            map.ChestTransform = chest;
            map.TrapTransform = trap;
            map.DelayedTrapTransform = delayedTrap;
            GameObject fog = new GameObject("PlayerFog");
            fog.transform.localScale = new Vector3(20, 20, 1);
            PlayerFog playerFog = fog.AddComponent<PlayerFog>();
            playerFog.downScale = 0.5f;
            playerFog.upScale = 1;
            playerFog.limitScale = 4;
        }));
        // LoadScene only records the pending scene; the Frame that follows makes Menu at its end.
        SceneManager.LoadScene("Menu");
        Engine.Frame();
    }

    /// <summary>
    /// Runs one step: a button of the active scene, then one frame; or KEY*N, that KeyCode held for
    /// N frames (1 where N is not given), then one frame with it released (None*N only waits N
    /// frames). Returns the line that tells what the player sees.
    /// </summary>
    public static string Step(string step)
    {
        string[] parts = step.Split('*');
        // Any step that is not a KeyCode name, such as "Play" or "Quit", is sent as a message to
        // the active scene's buttons.
        if (!Enum.TryParse(parts[0], out KeyCode key))
        {
            // In the level scene there is no Buttons object, so the null check skips the message
            // and only a frame runs.
            GameObject.Find("Buttons")?.SendMessage(step);
            Engine.Frame();
            return Line();
        }
        // The key is absent from the previous frame's set, so GetKeyDown reports it only in the
        // first held frame.
        Engine.held.Add(key);
        // For example, "RightArrow*16" holds the key for 16 frames and then adds one release
        // frame, 17 in all, while "None*8" runs just 8. A bad count makes int.Parse throw.
        for (int frame = parts.Length > 1 ? int.Parse(parts[1]) : 1; frame > 0; frame--)
        {
            Engine.Frame();
        }
        Engine.held.Clear();
        // The release frame is where GetKeyUp sees the key let go.
        if (key != KeyCode.None)
        {
            Engine.Frame();
        }
        return Line();
    }

    private static string Line()
    {
        string scene = SceneManager.GetActiveScene().name;
        GameObject player = GameObject.Find("Player");
        // Menu and Credits have no Player, so the line is only the scene name.
        if (player == null)
        {
            return scene;
        }
        // This assumes the LevelManager and PlayerFog objects exist whenever a Player does.
        LevelManager level = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        Vector3 position = player.transform.position;
        // For example: "RalrinixTest | <timer> | ... | player (2.5, -1) facing 4 | fog 4". The
        // "0.##" format drops trailing zeros and rounds to two places.
        return string.Join(" | ", scene, level.TimerText.text, level.CoinFoundText.text, level.ChestFoundText.text,
            level.NumberOfResetText.text, level.CheckPointUsedText.text,
            $"player ({position.x:0.##}, {position.y:0.##}) facing {player.GetComponent<Animator>().GetInteger("Direction")}",
            $"fog {GameObject.Find("PlayerFog").transform.localScale.x:0.##}");
    }

    private static Transform Prefab<T>(string name, bool collider = true) where T : Component, new()
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<T>();
        if (collider)
        {
            prefab.AddComponent<Collider2D>();
        }
        return prefab.transform;
    }

    public static void Main(string[] args)
    {
        // The map file's name without its extension becomes the map name. Each further argument is
        // one step, printed as "step: line", and the run stops after the step that quit.
        Build(Path.GetFileNameWithoutExtension(args[0]), File.ReadAllText(args[0]));
        foreach (string step in args.Skip(1))
        {
            Console.WriteLine(step + ": " + Step(step));
            if (Engine.quit)
            {
                return;
            }
        }
    }
}
