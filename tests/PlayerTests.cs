/*
 * Plays small levels and checks what the scripts do. Walk loads a fresh, automatically named
 * level, which clears the previous test's scene. The level holds the player, a floor and a tile at
 * x 1.5, and the test may add more in the same builder. Walk then presses Play and runs frames.
 * Parallel runs are off because Engine, Input and Time hold static state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerTests
{
    /// <summary>Plays a level where the player walks over a tile of the given azione at x 1.5.</summary>
    static Player Walk(azione action, float seconds, System.Action<Player> more = null)
    {
        Level.Load(() =>
        {
            Player walker = Level.Player();
            Level.Thing("Tile", 1.5f, 0.5f, true, "Action").AddComponent<Action>().ActionName = action;
            more?.Invoke(walker);
        });
        Player player = Player.Instance;
        LevelManager.Instance.PlayScene();
        Level.Run(seconds);
        return player;
    }

    static bool Triggered(Component c, string trigger) => c.GetComponent<Animator>().triggers.Contains(trigger);

    [Fact]
    public void PlayStartsThePlayerTheCameraFollowsAndTilesStayPut()
    {
        GameObject tile = null;
        // A second tile at (−3, 2), off the player's path, is used for the drag check.
        Player player = Walk(azione.Crouch, 1.1f, p => (tile = Level.Thing("Tile", -3, 2, true, "Action")).AddComponent<ItemDragHandler>());
        // Speed 2 for about 1.1 s puts the player near x 2.2.
        Assert.InRange(player.transform.position.x, 2f, 2.5f);
        Assert.Equal(4, Camera.main.orthographicSize);
        // The camera is expected one unit below the player and at z −10.
        Assert.Equal(player.transform.position - new Vector3(0, 1, 10), Camera.main.transform.position);
        Level.Drag(new Vector2(-3, 2), new Vector2(-3, 4));
        // Once the level is playing, the tile is expected to stay where it is when dragged.
        Assert.Equal(new Vector2(-3, 2), (Vector2)tile.transform.position);
        // Releasing the button leaves Input's static buttons up for the next test.
        Level.Drop();
    }

    [Fact]
    public void EachTilePlaysItsActionWhenThePlayerWalksOverIt()
    {
        Assert.True(Walk(azione.Jump, 0.4f).transform.position.y > 1);
        Assert.True(Walk(azione.Hit, 0.4f).hit);
        Assert.True(Triggered(Walk(azione.Crouch, 0.4f), "Crouch"));
        // The tile's Move is expected to be the second Move trigger of the run.
        Assert.Equal(2, Walk(azione.Move, 0.4f).GetComponent<Animator>().triggers.Count(t => t == "Move"));
        Assert.Equal(-1, Walk(azione.ChangeGravity, 0.4f).GetComponent<Rigidbody2D>().gravityScale);
        Walk(azione.Shoot, 0.4f);
        // Exactly one bullet is live, moving at the bulletSpeed of 10 set in Level.Player.
        Assert.Equal(10, Object.FindObjectsOfType<proiettile>().Single().GetComponent<Rigidbody2D>().velocity.x);

        var music = new AudioClip();
        Enemies1 enemy = null;
        Walk(azione.ChangeMusic, 0.4f, p => { p.music = music; enemy = Level.Enemy<Enemies1>(8); });
        Assert.Same(music, GameManager.Instance.audioMixer.clip);
        Assert.True(GameManager.Instance.audioMixer.isPlaying);
        Assert.True(Triggered(enemy, "Sleep") && !enemy.GetComponent<BoxCollider2D>().enabled);

        Player player = Walk(azione.Stop, 0.5f);
        float x = player.transform.position.x;
        Level.Run(0.6f);
        // The player reaches the tile at 1.5 at about 0.25 s and then stops for stopTime, 1 s, so
        // it still stands at about 1.1 s.
        Assert.Equal(x, player.transform.position.x);
        Level.Run(0.6f);
        // By about 1.7 s it has walked again for about 0.45 s at speed 2, some 0.9 units.
        Assert.True(player.transform.position.x > x + 0.5f);
    }

    [Fact]
    public void HazardsDamageThePlayerAndTheLevelStartsAgain()
    {
        var punch = new Sprite();
        foreach (System.Func<MonoBehaviour> hazard in new System.Func<MonoBehaviour>[]
        {
            () => Level.Thing("Obstacle", 3, 0.5f).AddComponent<Obstacle>(),
            () => Level.Thing("Trap", 3, 0.5f).AddComponent<Trap>(),
            () => Level.Thing("Rocks", 3, 0.5f).AddComponent<Rocks>(),
            () => Level.Enemy<Enemies1>(3),
            () => { Enemies2 e = Level.Enemy<Enemies2>(3); e.punchSprite = punch; return e; },
        })
        {
            MonoBehaviour met = null;
            string scene = null;
            // met ?? leaves the reloaded level without the hazard, so the player is damaged only
            // once; scene holds the first build's name.
            Player player = Walk(azione.Crouch, 1.1f, p => { scene = SceneManager.GetActiveScene().name; met = met ?? hazard(); });
            // The damaged player is destroyed, so it compares equal to null, and the reloaded
            // level has made a new player.
            Assert.True(Triggered(player, "Damage") && player == null && Player.Instance != null);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            if (met is Enemies2) Assert.Same(punch, met.GetComponent<SpriteRenderer>().sprite);
        }
    }

    [Fact]
    public void AWallGivesWayToAHitAndDamagesOtherwise()
    {
        Wall wall = null;
        Player player = Walk(azione.Hit, 1.5f, p =>
        {
            wall = Level.Thing("Wall", 3, 0.5f).AddComponent<Wall>();
            wall.rock = new GameObject("Rock");
            wall.rock.AddComponent<Animator>().enabled = false;
        });
        Assert.False(wall.gameObject.activeSelf);
        Assert.True(wall.rock.GetComponent<Animator>().enabled);
        // The Hit is expected to be used up on the wall.
        Assert.False(player.hit);
        Assert.True(Triggered(Walk(azione.Crouch, 1.5f, p => Level.Thing("Wall", 3, 0.5f).AddComponent<Wall>()), "Damage"));
    }

    [Fact]
    public void ABulletReachingAnEnemies2RemovesBoth()
    {
        Enemies2 enemy = null;
        // The shot leaves from about x 0.5, where the player meets the tile, at 10 units a second,
        // and reaches the enemy at 6 well within the second.
        Walk(azione.Shoot, 1, p => enemy = Level.Enemy<Enemies2>(6));
        Assert.True(enemy == null);
        Assert.Empty(Object.FindObjectsOfType<proiettile>());
    }

    [Fact]
    public void ReachingTheEndBugWinsAndLoadsTheNextLevel()
    {
        var fireworks = new GameObject("Fuochi");
        EndBug end = null;
        Engine.AddScene("Next", () => { });
        Player player = Walk(azione.Crouch, 1, p => end = Level.End(2.5f, "Next", fireworks));
        float x = player.transform.position.x;
        Level.Run(0.5f);
        Assert.True(Triggered(player, "Victory"));
        Assert.Equal(x, player.transform.position.x);
        // fuochi and fuochi2 both name the one prefab, so two copies are expected.
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "Fuochi(Clone)"));
        Level.Run(1.8f);
        Assert.True(end.loadingAnimation.activeSelf && !end.canvas.activeSelf && !end.cameraMain.enabled);
        Level.Run(5);
        Assert.Equal("Next", SceneManager.GetActiveScene().name);
    }
}
