/*
 * Runs the game from a console. It starts a session, reads input lines on a background thread into
 * a blocking queue, and steps frames on the main thread, running each line as it arrives. Start
 * resets the host, defines layers and collision rules, and only then builds assets and loads the
 * scene. Run maps the first word to a command, and most commands are followed by one frame step so
 * their effect shows. Find, Player and Status serve the commands.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. Builds the assets and scenes, loads "Main" (or the scene
/// named on the command line), and runs frames, taking one typed command a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument names the scene; with none, "Main" is loaded.
        Start(args.Length > 0 ? args[0] : "Main");
        var lines = new BlockingCollection<string>();
        // The reader thread is a background thread, so it does not keep the process alive.
        // CompleteAdding at end of input lets the loop below finish.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!lines.IsCompleted)
        {
            // Frames run in real time until the next line arrives.
            if (lines.TryTake(out var line, (int)(Host.FrameStep * 1000)))
            {
                // Output is printed only when non-empty; wait and unknown-free commands print
                // nothing.
                var output = Run(line);
                if (output.Length > 0) Console.Write(output);
            }
            // Steps once every pass, whether or not a line arrived.
            Host.Step();
        }
    }

    /// <summary>A fresh session: the world reset, its assets and scenes built, the scene loaded.</summary>
    public static void Start(string scene)
    {
        // Order matters: layers must exist before the collision rules and before Assets.Build
        // calls Layer, which would otherwise get -1.
        Host.Reset();
        Host.ReloadDomainOf(typeof(MainManager).Assembly);
        foreach (var layer in new[] { "Player", "Enemy", "Wall", "MoveItem", "Key", "Item", "Bullet" })
        {
            if (LayerMask.NameToLayer(layer) < 0) Host.DefineLayer(layer);
        }
        // Bullets pass through the player and through each other.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Player"), true);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"), true);
        Host.BuildAssets(Assets.Build);
        Scenes.Register();
        Host.LoadScene(scene);
    }

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // The rest of the line is joined back, so names with spaces still work.
        string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : "";
        switch (words[0])
        {
            case "click":
                var button = Find(arg)?.GetComponent<Button>();
                if (button == null) return $"no button {arg}\n";
                button.onClick.Invoke();
                break;
            case "toggle":
                var toggle = Find(words[1])?.GetComponent<Toggle>();
                if (toggle == null) return $"no toggle {words[1]}\n";
                // Turns on only for the word "on"; anything else or nothing turns it off.
                toggle.isOn = words.Length > 2 && words[2] == "on";
                break;
            case "move":
                CnInputManager.SetAxis("Horizontal", Num(words[1]));
                CnInputManager.SetAxis("Vertical", Num(words[2]));
                break;
            case "aim":
                CnInputManager.SetAxis("FireHorizontal", Num(words[1]));
                CnInputManager.SetAxis("FireVertical", Num(words[2]));
                break;
            case "e":
                CnInputManager.PressButton("EButton");
                break;
            case "wait":
                // Advances time itself and returns without the extra step at the end.
                Host.RunSeconds(Num(arg));
                return "";
            case "goto":
                var target = Find(arg);
                var player = Player();
                if (target == null || player == null) return $"no {arg}\n";
                // The body is moved as well, so physics does not pull the player back.
                player.transform.position = target.transform.position;
                var rb = player.GetComponent<Rigidbody2D>();
                if (rb != null) rb.position = target.transform.position;
                break;
            case "host":
                var network = UnityEngine.Object.FindObjectOfType<MyNetworkManager>();
                if (network == null) return "no network manager\n";
                network.StartHost();
                break;
            case "status":
                return Status();
            case "list":
                var sb = new StringBuilder();
                // Substring match; an empty argument lists every active object.
                foreach (var go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
                    .Where(g => g.activeInHierarchy && g.name.Contains(arg)))
                {
                    sb.Append($"{go.name} {Pos(go.transform.position)}");
                    // Takes UI Text first, then TextMeshPro.
                    var text = go.GetComponent<Text>()?.text ?? go.GetComponent<TMPro.TMP_Text>()?.text;
                    if (!string.IsNullOrEmpty(text)) sb.Append($" \"{text}\"");
                    var audio = go.GetComponent<AudioSource>();
                    if (audio != null && audio.isPlaying) sb.Append($" playing {audio.clip.name}");
                    sb.AppendLine();
                }
                return sb.ToString();
            default:
                return $"unknown command {words[0]}\n";
        }
        // One frame, so the command's effect is visible to the next status or list.
        Host.Step();
        return "";
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static string Pos(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y);

    /// <summary>The active object of that name, or else the first whose name starts with it.</summary>
    public static GameObject Find(string name)
    {
        // Only active objects count. An exact match wins over a prefix match, and null comes back
        // when neither matches.
        var all = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();
        return all.FirstOrDefault(g => g.name == name) ?? all.FirstOrDefault(g => g.name.StartsWith(name));
    }

    /// <summary>
    /// The local player value comes first; the MainPlayer instance is the fallback.
    /// </summary>
    public static PlayerControl Player() => Assets.localPlayer.prop.Value ?? (MainPlayer.Instance != null ? MainPlayer.Instance.player : null);

    static string Status()
    {
        var p = Player();
        // The current map is the top of the map stack, or "-" when there is no manager or the
        // stack is empty.
        var map = GameManager.Instance != null && GameManager.Instance.mapDispatch.mapStack.Count > 0
            ? GameManager.Instance.mapDispatch.mapStack.Peek().name : "-";
        var sb = new StringBuilder();
        sb.AppendLine($"state {Assets.gameStatus.gameState.Value} scene {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name} map {map}");
        // Player lines are printed only when a player was found.
        if (p != null)
        {
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "hp {0}/{1} money {2} level {3} exp {4} position {5}",
                p.playerHP.Value, p.playerMaxHP.Value, p.playerMoney.Value, p.cfgCtrl.playerLevel.Value, p.cfgCtrl.playerExp.Value, Pos(p.transform.position)));
            sb.AppendLine("weapons " + string.Join(", ", p.weaponManager.weaponList.Select(w => $"{w.cfg.name} x{w.num.Value}"
                + (w == p.weaponManager.weapon.Value ? " (held)" : ""))));
            sb.AppendLine("items " + string.Join(", ", p.playerItem.itemCountDic.Select(i => $"{i.Value.cfg.name} x{i.Value.num.Value}")));
        }
        return sb.ToString();
    }
}
