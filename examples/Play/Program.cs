// The start: loads the first scene and plays the player's commands, one a line, printing the screen
// after each (the host's part: Unity would show the scenes and feed the taps).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // With no argument the prefs file defaults to "pool.prefs"; play runs in real time here.
        Start(args.Length > 0 ? args[0] : "pool.prefs", realTime: true);
        Console.WriteLine(Screen());
        string line;
        // The loop ends at the end of input, or as soon as a command has made the host report a
        // quit. QuitRequested is tested before ReadLine, so no further line is read after "quit".
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Execute(line));
        }
        // A quit that already happened is not repeated; only the end of input leads to this call.
        if (!Host.QuitRequested) Application.Quit();
    }

    /// <summary>A fresh start of the game, as when the player opens it.</summary>
    public static void Start(string prefsFile, bool realTime)
    {
        // The host is reset first, so the scene registration and the Loader start below run
        // against fresh host state.
        Host.Reset(prefsFile);
        Host.RealTime = realTime;
        Host.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Scenes.Register();
        Host.Start("Loader");
        // Start returns after a single frame, so Main's first Screen call reads the state after
        // that frame.
        Host.RunFrames(1);
    }

    /// <summary>Plays one command and returns the screen after it.</summary>
    public static string Execute(string line)
    {
        // The line is split into at most two parts, the command word and the rest: "type my name"
        // gives "type" and "my name". With no space, the argument is "".
        var words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                // Target gives null for an unknown name, so a misspelt name is reported and the
                // game is left untouched.
                if (Target(argument) is GameObject clicked) Host.Click(clicked); else return "nothing named " + argument;
                break;
            case "drag":
                var parts = argument.Split(' ');
                // Split always yields at least one element, so parts[0] exists even for an empty
                // argument. The second word is the horizontal drag distance, parsed with the
                // invariant culture so that "12.5" reads the same under any locale.
                if (!(Target(parts[0]) is GameObject dragged) || parts.Length < 2) return "usage: drag NAME DX";
                Host.Press(dragged);
                Host.Drag(float.Parse(parts[1], CultureInfo.InvariantCulture));
                Host.Release();
                break;
            case "key":
                if (argument != "escape") return "only the back key: key escape";
                Host.Key(KeyCode.Escape);
                break;
            case "type":
                if (!Host.Type(argument)) return "no keyboard is open";
                break;
            case "wait":
                Host.RunSeconds(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "pot":
                var pot = argument.Split(' ');
                // Balls and pockets are found by name. "pot 3 1" looks up "ball3" and "pocket1"
                // and reports a contact between the ball's collider and the first collider under
                // the pocket.
                var ball = Target("ball" + pot[0]);
                var pocket = pot.Length > 1 ? Target("pocket" + pot[1]) : null;
                if (ball == null || pocket == null) return "usage: pot BALL POCKET (a ball in play, a pocket 0-5)";
                Host.Contact(ball.GetComponent<Collider>(), pocket.GetComponentInChildren<Collider>());
                break;
            case "touch":
                // "touch" always uses ball0, the cue ball, as the first collider of the contact.
                var cue = Target("ball0");
                var other = Target("ball" + argument);
                if (cue == null || other == null) return "usage: touch BALL";
                Host.Contact(cue.GetComponent<Collider>(), other.GetComponent<Collider>());
                break;
            case "player":
                if (!Host.ConnectPlayer()) return "no table is hosted";
                break;
            case "quit":
                Application.Quit();
                return "bye";
            default:
                return "commands: click NAME, drag NAME DX, key escape, type TEXT, wait SECONDS, pot BALL POCKET, touch BALL, player, quit";
        }
        // Every command that did not return early is followed by six frames before the screen is
        // read. Usage errors return earlier and leave the game as it was.
        Host.RunFrames(6);
        return Host.QuitRequested ? "the game quit" : Screen();
    }

    static GameObject Target(string name) { return Host.Find(name); }

    /// <summary>What the player sees: texts, what can be tapped, the open popup and the table.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        // The list is materialized once because it is walked twice below, for texts and for
        // buttons.
        var active = Host.ActiveObjects().ToList();
        // Only non-empty texts are printed, with their newlines turned into spaces so each one
        // stays on a single line.
        foreach (var text in active.Select(g => g.GetComponent<TextMesh>()).Where(t => t != null && t.text != ""))
            screen.AppendLine("  " + text.name + ": \"" + text.text.Replace("\n", " ") + "\"");
        // A button is an active object with a non-trigger collider, some MonoBehaviour and layer
        // 0. This leaves out balls (layer 8), cushions (9) and pocket triggers (10).
        var buttons = active.Where(g => g.GetComponent<Collider>() is Collider c && !c.isTrigger && g.GetComponent<MonoBehaviour>() != null && g.layer == 0);
        screen.AppendLine("  buttons: " + string.Join(", ", buttons.Select(g => g.name)));
        var popups = PopupController.instance;
        if (popups != null)
        {
            // Only the first active popup in this fixed order is reported. For the win/lose popup
            // the banner sprite's name is appended.
            var open = new[] { popups.popup1btn, popups.popup2btn, popups.popupWinLoose, popups.tutorialGO, popups.aiLevelGO }.FirstOrDefault(p => p.activeSelf);
            if (open != null) screen.AppendLine("  popup: " + open.name + (open == popups.popupWinLoose ? " (" + popups.winLooseRend.sprite.name + ")" : ""));
        }
        if (TouchScreenKeyboard.visible) screen.AppendLine("  keyboard: open");
        var cue = UnityEngine.Object.FindObjectOfType<CueController>();
        if (cue != null)
        {
            var forward = cue.cuePivot.forward;
            // The aim is atan2(x, z) of the pivot's forward, in degrees from +z toward +x. Forward
            // (0,0,1) prints 0.0 and forward (1,0,0) prints 90.0. Balls that are out are not
            // listed.
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "  table: balls {0} | aim {1:F1} deg | last force {2:F2}{3}{4}",
                string.Join(" ", cue.ballControllers.Where(b => !b.ballIsOut).Select(b => b.id)),
                Math.Atan2(forward.x, forward.z) * 180 / Math.PI, cue.lastForce,
                cue.cueFSMController.moveInTable ? " | ball in hand" : "",
                VsAIModeManager.vsAImode ? (VsAIModeManager.aiControl ? " | computer's turn" : " | your turn") : ""));
        }
        return screen.ToString().TrimEnd();
    }
}
