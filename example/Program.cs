/*
 * Makes the box, the four action tiles and the fireworks before any frame, so they stay prefabs,
 * and uses one builder for both Livello1 and Livello2. After loading, it pans with the right
 * button, drags tiles between boxes with the left button, speeds up twice and plays. It then
 * prints each new player trigger and each start of the music until Player.Instance changes or 3000
 * frames pass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static System.Console;

/// <summary>
/// Does the engine's part: loads a level built in code, arranges its tiles as a player would,
/// presses Play and prints what happens until the next level loads or the level starts again.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameObject box = Level.Thing("Box", 0, 0);
        box.tag = "Box";
        box.AddComponent<Box>();
        var tiles = new List<GameObject>();
        foreach (azione a in new[] { azione.Hit, azione.ChangeMusic, azione.Jump, azione.Stop })
        {
            GameObject tile = Level.Thing(a.ToString(), 0, 0, true, "Action");
            tile.AddComponent<Action>().ActionName = a;
            tile.AddComponent<ItemDragHandler>();
            tiles.Add(tile);
        }
        var fireworks = new GameObject("Fuochi");

        System.Action build = () =>
        {
            Level.Player();
            LevelInfo info = new GameObject("LevelInfo").AddComponent<LevelInfo>();
            info.emptyBox = box;
            info.allEvents = tiles;
            info.sizeGrid = 3;
            info.posXGrid = 2;
            info.posYGrid = 0.5f;
            Wall wall = Level.Thing("Wall", 15, 0.5f).AddComponent<Wall>();
            wall.rock = new GameObject("Rock");
            wall.rock.AddComponent<Animator>().enabled = false;
            Level.Enemy<Enemies1>(18);
            Level.End(22, "Livello2", fireworks);
        };
        // Reaching the end loads Livello2, which is the same level built again.
        Engine.AddScene("Livello2", build);
        Level.Load(build, "Livello1");
        Level.Run(1.1f);
        WriteLine("Livello1 loaded, paused; tiles at " + Tiles());

        // Button 1 gets no OnMouseDown from the engine, so no tile is picked up.
        Level.Drag(new Vector2(0, 0), new Vector2(2, 0), 1);
        Level.Drop(1);
        WriteLine("Right button held: camera panned to " + Camera.main.transform.position);

        // Tiles come back in the order they joined the scene.
        Action[] placed = Object.FindObjectsOfType<Action>();
        Level.Drag(placed[0].transform.position, placed[1].transform.position);
        Level.Drop();
        WriteLine($"Dragged {placed[0].ActionName} onto {placed[1].ActionName}: " + Tiles());
        // The predicate reads positions as the loop reaches each tile, so it sees where earlier
        // drags left them.
        foreach (Action needed in placed.Where(a => a.transform.position.y < 0 || a.ActionName == azione.Hit))
        {
            // This takes the first box above y 0 whose position equals no tile's exactly; if none
            // is left, First throws InvalidOperationException.
            Vector2 free = Object.FindObjectsOfType<Box>().Select(b => (Vector2)b.transform.position)
                .First(p => p.y > 0 && placed.All(a => !p.Equals((Vector2)a.transform.position)));
            Level.Drag(needed.transform.position, free);
            Level.Drop();
            WriteLine($"Dragged {needed.ActionName} onto the free box at {(Vector3)free}: " + Tiles());
        }

        LevelManager.Instance.SpeedUp();
        LevelManager.Instance.SpeedUp();
        WriteLine($"SpeedUp twice: button {LevelManager.Instance.textButton.text}, timeScale {Time.timeScale}");

        LevelManager.Instance.PlayScene();
        WriteLine("Play");
        Player player = Player.Instance;
        List<string> done = player.GetComponent<Animator>().triggers;
        AudioSource music = GameManager.Instance.audioMixer;
        // 3000 frames are 60 s of real time at 0.02 s each. A reload or the next level makes a new
        // Player.Instance, which ends the loop.
        for (int seen = 0, frame = 0; Player.Instance == player && frame < 3000; frame++)
        {
            // This is sampled before the frame, so the frame in which the music starts can be told
            // apart.
            bool playing = music.isPlaying;
            Engine.Frame();
            // seen counts the triggers already printed, so each one is printed once as the
            // Animator list grows.
            for (; seen < done.Count; seen++)
                WriteLine($"  player at {player.transform.position}: {done[seen]}");
            if (music.isPlaying && !playing)
                WriteLine($"  player at {player.transform.position}: ChangeMusic, Enemies1 awake: {Object.FindObjectsOfType<Enemies1>().Count(e => e.GetComponent<BoxCollider2D>().enabled)}");
        }
        WriteLine(SceneManager.GetActiveScene().name + " loaded");
    }

    static string Tiles() => string.Join(", ", Object.FindObjectsOfType<Action>().Select(a => $"{a.ActionName} {a.transform.position}"));
}
