using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The player starts at (3,-1): a trap and a delayed trap to its left, a coin and a chest to its right.
    // The player walks a cell in 8 frames.
    private const string Map = "SSSSSSS\r\nSdDPCcS\r\nSMVVVES\r\nSTVVVVS\r\nSSSSSSS";

    private static LevelManager Play(string map = Map)
    {
        // Build loads Menu; the Play click sets the level as the pending scene, and the engine
        // makes it only at the end of that frame.
        Game.Build("Test", map);
        Game.Step("Play");
        // "None" is a single frame with no release frame, so this frame is where the new level's
        // behaviours run Start.
        Game.Step("None");
        return GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }

    private static Vector3 PlayerPosition() => GameObject.Find("Player").transform.position;

    private static int Facing() => GameObject.Find("Player").GetComponent<Animator>().GetInteger("Direction");

    private static void AssertAt(float x, float y, Vector3 position)
    {
        // A tolerance is used because positions are floats built up from many per-frame steps.
        Assert.Equal(x, position.x, 0.001f);
        Assert.Equal(y, position.y, 0.001f);
    }

    // Lines may also end in LF, and the last row may end in a newline.
    [Theory]
    [InlineData(Map)]
    [InlineData(Map + "\r\n")]
    [InlineData("SSSSSSS\nSdDPCcS\nSMVVVES\nSTVVVVS\nSSSSSSS")]
    public void PlayBuildsTheLevelFromTheMap(string map)
    {
        Play(map);
        string[] rows = Map.Split("\r\n");
        // Each map character maps to the name prefix of the object placed for it; characters not
        // listed here, such as V, must leave their cell empty.
        string names = "S:StaticWall_,M:MovableWallSpawn_,P:PlayerSpawn,E:Exit_,C:Coin_,T:Tree_,c:Chest_,D:Trap_,d:TrapDelayed_";
        for (int row = 0; row < rows.Length; row++)
        {
            for (int column = 0; column < rows[row].Length; column++)
            {
                // Only objects whose names carry a cell tag "[x,y]" count, so the Player itself is
                // left out here and checked below.
                string[] here = Engine.objects.Where(o => o.name.Contains('[') && o.transform.position.x == column && o.transform.position.y == -row).Select(o => o.name).ToArray();
                string prefix = names.Split(',').FirstOrDefault(n => n[0] == rows[row][column])?.Substring(2);
                Assert.Equal(prefix == null ? new string[0] : new[] { prefix + "[" + column + "," + -row + "]" }, here);
            }
        }
        Assert.Single(Engine.objects, o => o.name == "Player");
        AssertAt(3, -1, PlayerPosition());
    }

    [Fact]
    public void ArrowKeysMoveThePlayerAndSetItsFacing()
    {
        Play();
        // At 6.25 units a second and 0.02 s a frame, the player moves 0.125 a frame, so 8 held
        // frames cover exactly one cell. The release frame after each step must leave it on that
        // cell.
        foreach ((string step, float x, float y, int facing) in new[] { ("DownArrow*8", 3f, -2f, 1), ("LeftArrow*8", 2f, -2f, 4), ("UpArrow*8", 2f, -1f, 3), ("RightArrow*8", 3f, -1f, 2), ("None*8", 3f, -1f, 2) })
        {
            Game.Step(step);
            AssertAt(x, y, PlayerPosition());
            Assert.Equal(facing, Facing());
        }
        // Up and Left are held together for a single frame, with no release frame; the player must
        // then face 4, the Left facing.
        Engine.held.UnionWith(new[] { KeyCode.UpArrow, KeyCode.LeftArrow });
        Engine.Frame();
        Assert.Equal(4, Facing());
    }

    [Fact]
    public void EDropsACheckpointAndEAgainTakesThePlayerBack()
    {
        LevelManager level = Play();
        Game.Step("DownArrow*8");
        Game.Step("E");
        AssertAt(3, -2, GameObject.Find("Checkpoint").transform.position);
        Assert.Equal("Checkpoint used", level.CheckPointUsedText.text);
        // Without the checkpoint the player would stand at (4,-2) after this walk, so (3,-2) below
        // shows it was moved back.
        Game.Step("RightArrow*8");
        Game.Step("E");
        AssertAt(3, -2, PlayerPosition());
        Assert.Null(GameObject.Find("Checkpoint"));
        Assert.Equal("Checkpoint not used", level.CheckPointUsedText.text);
    }

    [Fact]
    public void CoinsAndChestsAreCountedAndRemoved()
    {
        LevelManager level = Play();
        Transform coin = GameObject.Find("Coin_[4,-1]").transform;
        float angle = coin.eulerAngles.y;
        Game.Step("None");
        // The coin turns by rotateSpeed on its y angle once per frame.
        Assert.Equal(angle + coin.GetComponent<Coin>().rotateSpeed, coin.eulerAngles.y);
        // Sixteen frames walk from column 3 to column 5, over the coin at column 4 and the chest
        // at column 5.
        Game.Step("RightArrow*16");
        Assert.Equal("Coins: 1", level.CoinFoundText.text);
        Assert.Equal("Chests: 1", level.ChestFoundText.text);
        Assert.Null(GameObject.Find("Coin_[4,-1]"));
        Assert.Null(GameObject.Find("Chest_[5,-1]"));
    }

    [Fact]
    public void TrapsDropAWallAtOnceAndDelayedTrapsAfterASecond()
    {
        Play();
        Game.Step("LeftArrow*8");
        Assert.NotNull(GameObject.Find("Trap_StaticWall_[2,-1]"));
        // The delayed trap goes off in the second of the step's 9 frames; a second is 50 frames.
        Game.Step("LeftArrow*8");
        // Say the delayed trap fires in frame k. Seven frames of the previous step remain, and
        // None adds no release frame, so this step ends at k+49, one frame short of the 50.
        Game.Step("None*42");
        Assert.Null(GameObject.Find("Trap_StaticWall_[1,-1]"));
        // This reaches k+51, past the invoke that was due at k+50.
        Game.Step("None*2");
        Assert.NotNull(GameObject.Find("Trap_StaticWall_[1,-1]"));
    }

    [Fact]
    public void RCountsAResetClearsTheCountersAndBuildsTheLevelAgain()
    {
        LevelManager level = Play();
        // The names are sorted so that the check compares the set of objects and ignores their
        // creation order.
        string[] names = Engine.objects.Select(o => o.name).OrderBy(n => n).ToArray();
        Game.Step("RightArrow*16");
        Game.Step("E");
        // This walk passes over both traps after the coin, the chest and the checkpoint have been
        // used, so the reset must undo all of them.
        Game.Step("LeftArrow*24");
        Game.Step("R");
        Assert.Equal(names, Engine.objects.Select(o => o.name).OrderBy(n => n));
        AssertAt(3, -1, PlayerPosition());
        Assert.Equal(new[] { "Coins: 0", "Chests: 0", "Resets: 1", "Checkpoint not used" },
            new[] { level.CoinFoundText.text, level.ChestFoundText.text, level.NumberOfResetText.text, level.CheckPointUsedText.text });
    }

    [Fact]
    public void TheExitTurnsTheTimerYellowAndLoadsMenu()
    {
        LevelManager level = Play();
        Game.Step("DownArrow*8");
        // From (3,-2), sixteen frames reach (5,-2), which is the E cell of the map. The level's
        // Text is still held after the scene changes, so its colour can be read.
        Game.Step("RightArrow*16");
        Assert.Equal(Color.yellow, level.TimerText.color);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheTimerShowsWholeMinutesAndSecondsSinceTheLevelStarted()
    {
        LevelManager level = Play();
        // 2980 frames of 0.02 s are about 59.6 s, shown as 0:59; 20 more frames bring it to 60 s,
        // shown as 1:00.
        Game.Step("None*2980");
        Assert.Equal("0:59", level.TimerText.text);
        Game.Step("None*20");
        Assert.Equal("1:00", level.TimerText.text);
    }

    [Fact]
    public void TheFogShrinksToItsLimitAndGrowsWhileSpaceIsHeld()
    {
        Play();
        Transform fog = GameObject.Find("PlayerFog").transform;
        Game.Step("None*40");
        // Forty frames are enough for the fog to fall from its starting scale of 20 to its limit
        // of 4 set in Game.Build. Ten frames of holding Space then bring it to 14.
        Assert.Equal(4f, fog.localScale.x);
        Game.Step("Space*10");
        Assert.Equal(14f, fog.localScale.x);
        Game.Step("None*40");
        Assert.Equal(4f, fog.localScale.x);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuitEndsTheRun()
    {
        Game.Build("Test", Map);
        // Quit only sets the engine's flag, so later steps still run here; only Game.Main stops on
        // it.
        Game.Step("Quit");
        Assert.True(Engine.quit);
        foreach ((string button, string scene) in new[] { ("Credits", "Credits"), ("Menu", "Menu"), ("Play", "RalrinixTest") })
        {
            Game.Step(button);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
        Game.Build("Test", Map);
        Game.Step("Credits");
        // Pressing Credits a second time, while already on the Credits scene, loads the level
        // scene.
        Game.Step("Credits");
        Assert.Equal("RalrinixTest", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EachTreeShowsOneOfItsSprites()
    {
        Play();
        // The sprite is picked at random, so the test only checks that it is one of the tree's
        // three sprites.
        Game.Step("None");
        GameObject tree = GameObject.Find("Tree_[1,-3]");
        Assert.Contains(tree.GetComponent<SpriteRenderer>().sprite, tree.GetComponent<Tree>().spriteArray);
    }
}
