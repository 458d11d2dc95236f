// The start: does Unity's part. Loads level 0, runs the frames and feeds the input that the commands ask for,
// one command a line; what the stand-in prints shows as it happens.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game
{
    /// <summary>
    /// Fixed screen point in pixels where every swipe starts; the swipe moves only along x from it.
    /// </summary>
    static readonly Vector3 center = new Vector3(384f, 512f, 0f);

    public static void Start(int seed)
    {
        // Reset takes the seed first. The levels are registered before level 0 is loaded, and one
        // Step follows so the level has stepped once before any command is read.
        Host.Reset(seed);
        Scenes.Register();
        Host.LoadLevel(0);
        Host.Step();
    }

    public static void Main()
    {
        // TickCount gives a new seed each run; Start takes any seed, so a caller can pass a fixed
        // one instead.
        Start(Environment.TickCount);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null) Do(line);
    }

    /// <summary>Runs one command; see the README for the list.</summary>
    public static void Do(string line)
    {
        // Splits into at most two parts at the first space: "tap Btn_Share" gives "tap" and
        // "Btn_Share". A blank line gives no parts and falls to the empty case.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            // InvariantCulture makes "0.5" parse the same under any locale. With no argument, one
            // second passes.
            case "wait": Host.Run(arg == "" ? 1f : float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "tap": Tap(arg); break;
            // Any argument but left, including none, swipes right.
            case "swipe": Swipe(arg == "left" ? -200f : 200f); break;
            // Escape is held for one stepped frame and released for the next, so a script polling
            // the key sees one press.
            case "key": Input.SetKey(KeyCode.Escape, true); Host.Step(); Input.SetKey(KeyCode.Escape, false); Host.Step(); break;
            case "background": Host.ApplicationPause(true); break;
            case "foreground": Host.ApplicationPause(false); break;
            case "look": Look(); break;
            case "quit": Application.Quit(); break;
            case "": break;
            default: Console.WriteLine("commands: wait [s], tap NAME, swipe left|right, key escape, background, foreground, look, quit"); break;
        }
    }

    static void Tap(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null) { Console.WriteLine("no active object " + name); return; }
        UnityEngine.UI.Button button = target.GetComponent<UnityEngine.UI.Button>();
        // A UI Button is clicked through its onClick listeners, with no pointer.
        if (button != null) { button.onClick.Invoke(); Host.Step(); return; }
        Camera cam = Camera.main;
        // Maps the target to a screen point as an orthographic view would, ignoring depth. With
        // orthographicSize 5 and aspect 0.75 the half-width is 3.75, so local x 1.875 gives (0.5 +
        // 1) / 2 = 0.75 of Screen.width.
        Vector3 local = Quaternion.Inverse(cam.transform.rotation) * (target.transform.position - cam.transform.position);
        Vector3 point = new Vector3((local.x / (cam.orthographicSize * cam.aspect) + 1f) / 2f * Screen.width,
                                    (local.y / cam.orthographicSize + 1f) / 2f * Screen.height, 0f);
        // Press on one step and release on the next, so GUIItem's GetMouseButtonUp check fires at
        // this point.
        Input.SetMouse(point, true);
        Host.Step();
        Input.SetMouse(point, false);
        Host.Step();
    }

    static void Swipe(float dx)
    {
        Input.SetMouse(center, true);
        Host.Step();
        Input.SetMouse(center + new Vector3(dx, 0f, 0f), true);
        Host.Step();
        Input.SetMouse(center + new Vector3(dx, 0f, 0f), false);
        Host.Step();
        // Moves the pointer back to the centre, still up, without a step.
        Input.SetMouse(center, false);
    }

    static void Look()
    {
        var live = Host.Objects.Where(g => g.activeInHierarchy).ToList();
        Console.WriteLine("popups: " + string.Join(", ", live.Where(g => g.name.StartsWith("Popup_") || g.name == "FreeContinue").Select(g => g.name)));
        Console.WriteLine("buttons: " + string.Join(", ", live.Where(g => g.tag == "Button" || g.GetComponent<GUIItem>() != null).Select(g => g.name)));
        // A TextMesh is read before a GUIText; empty texts are dropped.
        Console.WriteLine("texts: " + string.Join(" | ", live.Select(g => g.GetComponent<TextMesh>() != null ? g.GetComponent<TextMesh>().text
            : g.GetComponent<GUIText>() != null ? g.GetComponent<GUIText>().text : "").Where(t => t != "")));
        GameObject player = GameObject.FindWithTag("Player");
        Console.WriteLine(player != null ? "player x: " + player.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) : "player: hidden");
        Console.WriteLine("cars: " + string.Join(", ", live.Where(g => g.GetComponent<VehicleScript>() != null).Select(g => g.name + " " + g.transform.position)));
    }
}
