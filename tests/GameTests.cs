using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The player starts at (3,-1): a trap and a delayed trap to its left, a coin and a chest to its right.
    private const string Map = "SSSSSSS\r\nSdDPCcS\r\nSMVVVES\r\nSTVVVVS\r\nSSSSSSS";

    private static LevelManager Play()
    {
        Game.Build("Test", Map);
        Game.Step("Play");
        Game.Step("None");
        return GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }

    private static Vector3 PlayerPosition() => GameObject.Find("Player").transform.position;

    private static void AssertAt(float x, float y, Vector3 position)
    {
        Assert.Equal(x, position.x, 0.001f);
        Assert.Equal(y, position.y, 0.001f);
    }

    [Fact]
    public void PlayBuildsTheLevelFromTheMap()
    {
        Play();
        string[] rows = Map.Split("\r\n");
        string names = "S:StaticWall_,M:MovableWallSpawn_,P:PlayerSpawn,E:Exit_,C:Coin_,T:Tree_,c:Chest_,D:Trap_,d:TrapDelayed_";
        for (int row = 0; row < rows.Length; row++)
        {
            for (int column = 0; column < rows[row].Length; column++)
            {
                string[] here = Engine.objects.Where(o => o.name.Contains('[') && o.transform.position.x == column && o.transform.position.y == -row).Select(o => o.name).ToArray();
                string prefix = names.Split(',').FirstOrDefault(n => n[0] == rows[row][column])?.Substring(2);
                Assert.Equal(prefix == null ? new string[0] : new[] { prefix + "[" + column + "," + -row + "]" }, here);
            }
        }
        Assert.Single(Engine.objects, o => o.name == "Player");
        AssertAt(3, -1, PlayerPosition());
    }
}
