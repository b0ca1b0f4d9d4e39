/*
 * Runs a scene in the console. Main registers and loads a scene, then loops: read keys, turn them
 * into held states, step the engine one frame, and redraw. ReadKeys and SetInput share the
 * lastSeen and repeating tables, so a key stays held only while its reports keep arriving within
 * its hold window. Draw lays sprites on a grid of whole world units and adds one line per visible
 * UI text or image, using ANSI escapes to overwrite the last frame in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part in a terminal: loads the scenes of Scenes, turns keys into Input, runs
/// one frame per step with the real delta time and draws the main camera's view as characters,
/// one cell per world unit, with the visible UI texts under it.
/// </summary>
public static class Program
{
    // A terminal reports presses and repeats, never releases: a key counts as held this long after
    // its last report, longer after the first press of a key that is held to move, jump or aim, to
    // cover the delay before repeats begin.
    const double FirstHold = 0.5, TapHold = 0.15, RepeatHold = 0.12;
    static readonly HashSet<string> heldKeys = new HashSet<string> { "left", "right", "up", "down", "a", "d", "w", "s", "space", "i", "j", "k", "l" };
    /// <summary>
    /// Time of each key's latest report. A key stays here once seen, so SetInput keeps writing
    /// false for it after it lapses.
    /// </summary>
    static readonly Dictionary<string, double> lastSeen = new Dictionary<string, double>();
    /// <summary>
    /// Whether the latest report came while the key was still held, which shortens its window to
    /// RepeatHold. It is set for a key before that key first enters lastSeen.
    /// </summary>
    static readonly Dictionary<string, bool> repeating = new Dictionary<string, bool>();

    public static void Main(string[] args)
    {
        PlayerPrefs.path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "castle-platformer", "playerprefs.txt");
        Scenes.Register();
        // An unknown name gives -1, which the Max below turns into scene 0; "Level" gives 4.
        int scene = args.Length > 0 ? Array.IndexOf(Scenes.Names, args[0]) : Scenes.Title;
        Engine.LoadScene(Math.Max(0, scene));

        // With redirected input no keys are read and the loop condition stays true.
        bool terminal = !Console.IsInputRedirected;
        if (terminal)
        {
            // Ctrl+C then arrives as a key, so ReadKeys can end the loop and the cursor gets shown
            // again.
            Console.TreatControlCAsInput = true;
            Console.CursorVisible = false;
        }
        // ANSI clear screen, once; each frame then homes the cursor and overwrites.
        Console.Write("\x1b[2J");
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (!terminal || ReadKeys(clock.Elapsed.TotalSeconds))
        {
            double now = clock.Elapsed.TotalSeconds;
            SetInput(now);
            // Capped at 0.1 s so a stall, or the load time before the first frame, becomes no huge
            // step: a 0.5 s pause steps 0.1.
            Engine.Frame((float)Math.Min(0.1, now - last));
            last = now;
            Console.Write("\x1b[H" + Draw());
            Thread.Sleep(30);
        }
        Console.CursorVisible = true;
        Console.WriteLine();
    }

    /// <summary>Takes the keys that arrived; false on Ctrl+C.</summary>
    static bool ReadKeys(double now)
    {
        while (Console.KeyAvailable)
        {
            ConsoleKeyInfo key = Console.ReadKey(true);
            if (key.Key == ConsoleKey.C && (key.Modifiers & ConsoleModifiers.Control) != 0) return false;
            string name = KeyName(key);
            if (name == null) continue;
            // Computed before lastSeen is updated, so it asks whether the previous report was
            // still live; a report inside that window is a repeat.
            repeating[name] = Held(name, now);
            lastSeen[name] = now;
        }
        return true;
    }

    static string KeyName(ConsoleKeyInfo key)
    {
        switch (key.Key)
        {
            case ConsoleKey.LeftArrow: return "left";
            case ConsoleKey.RightArrow: return "right";
            case ConsoleKey.UpArrow: return "up";
            case ConsoleKey.DownArrow: return "down";
            case ConsoleKey.Spacebar: return "space";
            case ConsoleKey.Enter: return "return";
            case ConsoleKey.Escape: return "escape";
        }
        // Letters and digits are lowercased, so Shift+A also gives "a"; other characters are
        // dropped.
        return char.IsLetterOrDigit(key.KeyChar) ? char.ToLowerInvariant(key.KeyChar).ToString() : null;
    }

    static bool Held(string name, double now)
    {
        if (!lastSeen.TryGetValue(name, out double seen)) return false;
        // Right pressed at t=0 counts until 0.5. A repeat at 0.45 marks it repeating, so it then
        // lapses 0.12 s after each report. A report after a lapse starts again with the
        // first-press window. A lone f lasts 0.15 s.
        return now - seen < (repeating[name] ? RepeatHold : heldKeys.Contains(name) ? FirstHold : TapHold);
    }

    static float Axis(double now, string negative, string positive)
    {
        return (Held(positive, now) ? 1 : 0) - (Held(negative, now) ? 1 : 0);
    }

    static void SetInput(double now)
    {
        // Every key ever reported is written, so a lapsed key reads false instead of keeping its
        // last true.
        foreach (string name in lastSeen.Keys) Input.SetKey(name, Held(name, now));
        Input.SetKey("enter", Held("return", now));
        // Arrows and WASD add before clamping: right with d gives 1, right with a gives 0.
        Input.SetAxis("Horizontal", Mathf.Clamp(Axis(now, "left", "right") + Axis(now, "a", "d"), -1, 1));
        Input.SetAxis("Vertical", Mathf.Clamp(Axis(now, "down", "up") + Axis(now, "s", "w"), -1, 1));
        Input.SetButton("Jump", Held("space", now));
        Input.SetButton("Fire1", Held("f", now));
        Input.SetButton("Fire2", Held("g", now));
        Input.SetButton("Pause", Held("p", now));
        Input.SetAxis("AbilityCycle", Axis(now, "q", "e"));
        Input.SetAxis("AimHorizontal", Axis(now, "j", "l"));
        Input.SetAxis("AimVertical", Axis(now, "i", "k"));
    }

    /// <summary>The camera's view, a character per sprite cell, then the visible texts and images.</summary>
    public static string Draw()
    {
        StringBuilder screen = new StringBuilder();
        Camera cam = Camera.main;
        if (cam != null)
        {
            // Orthographic size 10 gives 20 rows. Columns follow the screen's aspect with integer
            // division, so 1920x1080 gives 20*1920/1080 = 35.
            int rows = (int)Math.Round(cam.orthographicSize * 2);
            int cols = rows * Screen.width / Screen.height;
            char[,] cells = new char[rows, cols];
            for (int r = 0; r < rows; r++) for (int c = 0; c < cols; c++) cells[r, c] = ' ';
            // Cells sit on whole world units, where the tiles are
            int x0 = (int)Math.Ceiling(cam.transform.position.x - cols / 2f + 0.5f);
            // Top row's world y. With the camera at (-71, -9), 20 rows and 35 columns, this gives
            // floor(0.5) = 0 and x0 = ceil(-88) = -88.
            int y0 = (int)Math.Floor(cam.transform.position.y + rows / 2f - 0.5f);
            bool covered = false;
            List<SpriteRenderer> sprites = new List<SpriteRenderer>();
            foreach (GameObject go in Engine.Objects)
            {
                SpriteRenderer ren = go.GetComponent<SpriteRenderer>();
                if (ren == null || !go.activeInHierarchy || !ren.enabled || ren.sprite == null) continue;
                // The cover's sprite is blank and never drawn. While it is at least half opaque it
                // blanks every sprite, but the texts below are still listed.
                if (go.name == "BlackCover" && ren.material.color.a >= 0.5f) covered = true;
                if (ren.sprite.name != " " && ren.color.a > 0) sprites.Add(ren);
            }
            // Tiles first, the player last
            sprites.Sort((a, b) => Order(a).CompareTo(Order(b)));
            // Later sprites overwrite earlier cells, which is why ranks matter. List.Sort is not
            // stable, so sprites of one rank have no set order.
            foreach (SpriteRenderer ren in covered ? new List<SpriteRenderer>() : sprites)
            {
                Bounds b = ren.bounds;
                // A sprite covers the whole units in [min, max). A tile at x 5 spans 4.5 to 5.5,
                // giving ceil 5 to ceil(5.5)-1 = 5, one cell.
                int xFrom = (int)Math.Ceiling(b.min.x), xTo = (int)Math.Ceiling(b.max.x) - 1;
                int yFrom = (int)Math.Ceiling(b.min.y), yTo = (int)Math.Ceiling(b.max.y) - 1;
                // A sprite narrower than a unit can miss every whole unit. A 0.12 guard at x 3.3
                // gives 4 to 3, so it falls back to round(3.3) = 3.
                if (xTo < xFrom) xFrom = xTo = (int)Math.Round(b.center.x);
                if (yTo < yFrom) yFrom = yTo = (int)Math.Round(b.center.y);
                for (int y = Math.Max(yFrom, y0 - rows + 1); y <= Math.Min(yTo, y0); y++)
                {
                    // Row index y0 - y puts higher world y nearer the top, and the bounds clip to
                    // the screen. The cell takes the sprite name's first character.
                    for (int x = Math.Max(xFrom, x0); x <= Math.Min(xTo, x0 + cols - 1); x++) cells[y0 - y, x - x0] = ren.sprite.name[0];
                }
            }
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++) screen.Append(cells[r, c]);
                // ANSI erase to line end clears what a longer earlier frame left there.
                screen.Append("\x1b[K\n");
            }
        }
        foreach (GameObject go in Engine.Objects)
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            CanvasRenderer canvas = go.GetComponent<CanvasRenderer>();
            // A Text wins over an Image; an Image shows its sprite's name, such as "heart 70%".
            string shown = text != null ? text.text : image != null && image.sprite != null ? image.sprite.name : "";
            if (shown == "" || !go.activeInHierarchy || (canvas != null && canvas.GetAlpha() == 0)) continue;
            // Newlines become " / " so each object stays on one line.
            screen.Append(go.name + ": " + shown.Replace("\n", " / ") + "\x1b[K\n");
        }
        // Erases everything below the last line written.
        return screen.Append("\x1b[J").ToString();
    }

    static int Order(SpriteRenderer ren)
    {
        return ren.sprite.name == "#" ? 0 : ren.tag == "Player" ? 2 : 1;
    }
}
