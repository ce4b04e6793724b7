/*
 * Tests the level scripts in scenes: each test builds objects in a setup callback passed to
 * Level.Load, then advances time with Level.Run or Engine.Frame, or moves the mouse with
 * Level.Drag and Level.Drop, and checks positions, camera state, time scale or scene names.
 * Objects made inside a callback are stored in locals declared before it, so later assertions can
 * reach them. Destroyed objects are checked with ==, because UnityEngine.Object overloads it so
 * that a destroyed object equals null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScriptsTests
{
    [Fact]
    public void LevelInfoLaysTwoRowsOfBoxesAndPutsEachEventOnItsOwnBox()
    {
        GameObject box = new GameObject("Box"), tile = new GameObject("Tile");
        box.AddComponent<Box>();
        tile.AddComponent<Action>();
        Level.Load(() =>
        {
            LevelInfo info = new GameObject("LevelInfo").AddComponent<LevelInfo>();
            info.emptyBox = box;
            // The same tile is listed three times, yet three distinct tile positions are expected,
            // so each duplicate still needs its own box.
            info.allEvents = new List<GameObject> { tile, tile, tile };
            info.sizeGrid = 3;
            info.posYGrid = 1;
        });
        var boxes = Object.FindObjectsOfType<Box>().Select(b => (Vector2)b.transform.position).ToList();
        var tiles = Object.FindObjectsOfType<Action>().Select(a => (Vector2)a.transform.position).ToList();
        Assert.Equal(12, boxes.Count);
        // Six columns at x 0, 2, …, 10, each with one box at y 1 and one at y -2, make the twelve
        // boxes counted above.
        Assert.True(boxes.ToHashSet().SetEquals(new[] { 0, 2, 4, 6, 8, 10 }.SelectMany(x => new[] { new Vector2(x, 1), new Vector2(x, -2) })));
        Assert.Equal(3, tiles.Distinct().Count());
        // A tile position counts only if it lies exactly on a box.
        Assert.All(tiles, t => Assert.Contains(t, boxes));
    }

    [Fact]
    public void ATileDraggedWhilePausedSnapsToABoxTradesWithATileOrGoesHome()
    {
        Transform a = null, b = null;
        Level.Load(() =>
        {
            Level.Manager();
            foreach (float x in new[] { 0f, 2f, 4f }) Level.Thing("Box", x, 0).AddComponent<Box>().gameObject.tag = "Box";
            a = Level.Thing("A", 0, 0, true, "Action").AddComponent<ItemDragHandler>().transform;
            b = Level.Thing("B", 2, 0, true, "Action").AddComponent<ItemDragHandler>().transform;
        });
        Level.Run(1.1f);
        // The drop point (4.2, 0.1) is nearest the box at (4, 0), so A is expected to snap there.
        Level.Drag(new Vector2(0, 0), new Vector2(4.2f, 0.1f));
        Level.Drop();
        Level.Run(0.5f);
        Assert.Equal(new Vector2(4, 0), (Vector2)a.position);

        // Dropping A on B's box swaps them: A takes (2, 0) and B moves to A's old box at (4, 0).
        Level.Drag(new Vector2(4, 0), new Vector2(2, 0));
        Level.Drop();
        Assert.Equal(new Vector2(2, 0), (Vector2)a.position);
        Assert.Equal(new Vector2(4, 0), (Vector2)b.position);

        // (4, 3) is on no box, so B is expected back where it started.
        Level.Drag(new Vector2(4, 0), new Vector2(4, 3));
        Level.Drop();
        Assert.Equal(new Vector2(4, 0), (Vector2)b.position);

        Level.Drag(new Vector2(2, 0), new Vector2(2, 0));
        Input.mousePosition = Level.Screen(new Vector2(3.4f, 0));
        Engine.Frame();
        Level.Drop();
        Assert.Equal(new Vector2(2, 0), (Vector2)a.position);
    }

    [Fact]
    public void HoldingTheRightButtonWhilePausedPansTheCameraAlongX()
    {
        Level.Load(() => Level.Manager());
        // The trailing 1 selects the right button; the pointer moves both up and right, but only
        // the camera's x may change.
        Level.Drag(new Vector2(0, 0), new Vector2(1, 1), 1);
        Level.Drop(1);
        Assert.True(Camera.main.transform.position.x > 0.2f);
        Assert.Equal(0, Camera.main.transform.position.y);
    }

    [Fact]
    public void LevelManagerZoomsToThePauseViewAndCyclesTheSpeed()
    {
        LevelManager level = null;
        Level.Load(() => level = Level.Manager());
        Level.Run(1.1f);
        Assert.Equal(5, Camera.main.orthographicSize);
        // timeScale is read after each of four SpeedUp calls: 1, 2, 3, then back to 1.
        var speeds = Enumerable.Range(0, 4).Select(i => { level.SpeedUp(); return Time.timeScale; }).ToList();
        Assert.Equal(new[] { 1f, 2f, 3f, 1f }, speeds);
        Assert.Equal(">", level.textButton.text);
    }

    [Fact]
    public void GameManagerOutlivesLoadsAndLevelManagerLoadsScenesThroughIt()
    {
        Level.Load(() => Level.Manager());
        GameManager first = GameManager.Instance;
        string name = Level.Load(() => Level.Manager());
        // A second load must still leave exactly one GameManager, the one from the first load.
        Assert.Same(first, Object.FindObjectsOfType<GameManager>().Single());

        LevelManager level = LevelManager.Instance;
        // The reload shows only after a frame, when the old LevelManager compares equal to null.
        level.ReloadScene();
        Engine.Frame();
        Assert.True(level == null);
        Assert.Equal(name, SceneManager.GetActiveScene().name);
        // An empty Menu scene is registered so BackToMenu has a scene to load.
        Engine.AddScene("Menu", () => { });
        LevelManager.Instance.BackToMenu("Menu");
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(GameManager.Instance == first);
    }

    [Fact]
    public void EnemiesPatrolToTheFirstPointWaitThenToTheSecond()
    {
        // dynamic lets one loop set the same fields on Enemies1 and Enemies2.
        var enemies = new List<dynamic>();
        Level.Load(() =>
        {
            enemies.Add(Level.Enemy<Enemies1>(0));
            enemies.Add(Level.Enemy<Enemies2>(0));
            foreach (dynamic enemy in enemies)
            {
                enemy.firstPosition = Level.Thing("First", 2, 0.5f).transform;
                enemy.secondPosition = Level.Thing("Second", -2, 0.5f).transform;
                enemy.speed = 2;
                enemy.stopTime = 0.5f;
            }
        });
        // Starting at x 0 with speed 2, an enemy reaches x 2 after 1 s; at 1.4 s it is still in
        // its 0.5 s stop; it leaves at 1.5 s and covers the 4 units to x -2 in 2 s, arriving at
        // 3.5 s, before the 3.6 s reached here.
        Level.Run(1.1f);
        Assert.All(enemies, e => Assert.Equal(2, e.transform.position.x));
        Level.Run(0.3f);
        Assert.All(enemies, e => Assert.Equal(2, e.transform.position.x));
        Level.Run(2.2f);
        Assert.All(enemies, e => Assert.Equal(-2, e.transform.position.x));
    }

    [Fact]
    public void ButtonPressedByThePlayerFlipsItsPlatforms()
    {
        var pressed = new Sprite();
        Button button = null;
        Transform foot = null;
        Level.Load(() =>
        {
            button = Level.Thing("Button", 0, 0).AddComponent<Button>();
            button.gameObject.AddComponent<AudioSource>();
            button.gameObject.AddComponent<SpriteRenderer>();
            button.pressedButton = pressed;
            button.platforms = new List<GameObject> { new GameObject("On"), new GameObject("Off") };
            button.platforms[1].SetActive(false);
            // The foot starts at x 3, away from the button, so the press comes only when it moves
            // onto it.
            foot = Level.Thing("Foot", 3, 0, true, "Player").transform;
        });
        foot.position = new Vector3(0, 0, 0);
        Engine.Frame();
        Assert.True(button.GetComponent<AudioSource>().isPlaying);
        Assert.Same(pressed, button.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new[] { false, true }, button.platforms.Select(p => p.activeSelf));
        // Stepping off and back on counts as a second press, which flips each platform back.
        foreach (float x in new[] { 3f, 0f })
        {
            foot.position = new Vector3(x, 0, 0);
            Engine.Frame();
        }
        Assert.Equal(new[] { true, false }, button.platforms.Select(p => p.activeSelf));
    }

    [Fact]
    public void ABulletThatCollidesIsRemovedASecondLater()
    {
        GameObject bullet = null;
        Level.Load(() =>
        {
            Level.Thing("Block", 0.5f, 0, false);
            bullet = Object.Instantiate(Level.Bullet, new Vector3(0, 0, 0), Quaternion.identity);
        });
        // The bullet must last about a second after it hits the block at x 0.5: it still exists at
        // 0.9 s and is gone by 1.1 s.
        Level.Run(0.9f);
        Assert.True(bullet != null);
        Level.Run(0.2f);
        Assert.True(bullet == null);
    }
}
