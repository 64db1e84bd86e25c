using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part only. It registers and loads the scene "Main", steps the frames
/// and takes one command a line from standard input until quit or the end of the input; then it
/// saves PlayerPrefs, as Unity does when a game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.Register("Main", MainScene.Build);
        SceneManager.LoadScene("Main");
        Frames(3);
        Console.WriteLine("Commands: wait S | tap | drag A B | press NAME | show | quit");
        Commands();
        PlayerPrefs.Save();
    }

    static void Commands()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "quit":
                    return;
                case "wait":
                    Frames(Math.Max(1, (int)Math.Round(float.Parse(argument) / Engine.deltaTime)));
                    break;
                case "tap":
                    Vector3 spot = new Vector3(0, 0.5f);
                    Drag(spot, spot, false);
                    break;
                case "drag":
                    string[] points = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Drag(Point(points[0]), Point(points[1]), true);
                    break;
                case "press":
                    Press(argument);
                    break;
                case "show":
                    Show();
                    Frames(1);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>p0..p4, h0..h2, bin or x,y in world units.</summary>
    static Vector3 Point(string name)
    {
        if (name == "bin")
        {
            return UnityEngine.Object.FindObjectOfType<Garbage>().transform.position;
        }
        if (name.Length == 2 && (name[0] == 'p' || name[0] == 'h'))
        {
            List<Slot> slots = name[0] == 'p' ? SlotPlayer.GetSlots() : SlotHangar.GetSlots();
            return slots[name[1] - '0'].transform.position;
        }
        string[] xy = name.Split(',');
        return new Vector3(float.Parse(xy[0]), float.Parse(xy[1]));
    }

    /// <summary>Press on from, move to to over a few frames, release there.</summary>
    static void Drag(Vector3 from, Vector3 to, bool showBin)
    {
        Camera camera = Camera.main;
        Input.Press(camera.WorldToScreenPoint(from));
        Frames(1);
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = camera.WorldToScreenPoint(from + (to - from) * (i / 5f));
            Frames(1);
        }
        if (showBin)
        {
            Animator bin = UnityEngine.Object.FindObjectOfType<Garbage>().GetComponent<Animator>();
            Console.WriteLine("  before the release: bin animator trigger " + (bin.lastTrigger ?? "-"));
        }
        Input.Release();
        Frames(2);
    }

    /// <summary>A click as a pointer gives it: a press at the button's screen place, a frame, then
    /// the release with the button's OnClick, and a frame.</summary>
    static void Press(string name)
    {
        if (!MainScene.buttons.TryGetValue(name, out Button button))
        {
            Console.WriteLine("no button " + name + "; buttons: " + string.Join(" ", MainScene.buttons.Keys));
        }
        else if (!button || !button.gameObject.activeInHierarchy || !button.interactable)
        {
            Console.WriteLine(name + " can't be clicked");
        }
        else
        {
            Input.Press(button.transform.position);
            Frames(1);
            Input.Release();
            button.onClick.Invoke();
            Frames(1);
        }
    }

    static string SlotName(Slot slot)
    {
        if (!slot)
        {
            return "none";
        }
        int player = SlotPlayer.GetSlots().IndexOf(slot);
        return player >= 0 ? "p" + player : "h" + SlotHangar.GetSlots().IndexOf(slot);
    }

    static void Show()
    {
        Console.WriteLine($"coins {Hangar.coins} | hangar level {Hangar.levelHangar} | experience {Hangar.expHangar} | wave {ManagerWaves.numberWave} | mode {Hangar.GetGameMode()} | camera {Camera.main.transform.position}");
        Console.WriteLine("slots " + string.Join(" | ", SlotPlayer.GetSlots().Concat(SlotHangar.GetSlots()).Select(s => SlotName(s) + " " + s.GetComponent<SpriteRenderer>().sprite.name)));
        Console.WriteLine("flying " + string.Join(", ", Engine.SceneObjects.Where(o => o.transform.parent == null && o.name.EndsWith("(Clone)") && o.GetComponent<Spaceship>() == null && o.GetComponent<EnemyShip>() == null && o.GetComponent<Boss>() == null)
            .GroupBy(o => o.name.Replace("(Clone)", "")).Select(g => g.Key + " x" + g.Count())));
        foreach (Spaceship ship in UnityEngine.Object.FindObjectsOfType<Spaceship>())
        {
            Console.WriteLine($"ship {ship.name.Replace("(Clone)", "")} level {ship.level + 1} slot {SlotName(ship.GetSlot())} at {(Vector2)ship.transform.position}{(ship.IsMove() ? " moving" : "")}");
        }
        foreach (EnemyShip enemy in UnityEngine.Object.FindObjectsOfType<EnemyShip>())
        {
            Console.WriteLine($"enemy HP {enemy.healthPoint:0.#} at {(Vector2)enemy.transform.position} healthbar {(enemy.GetComponentInChildren<Healthbar>() ? "shown" : "hidden")}");
        }
        foreach (Boss boss in UnityEngine.Object.FindObjectsOfType<Boss>())
        {
            Console.WriteLine($"boss HP {boss.healthPoint:0.#} at {(Vector2)boss.transform.position} healthbar {(boss.GetComponentInChildren<Healthbar>() ? "shown" : "hidden")}");
        }
        foreach (GameObject o in Engine.SceneObjects.Where(o => o.activeInHierarchy))
        {
            List<string> shown = new List<string>();
            if (o.GetComponent<TMP_Text>() is TMP_Text text && text.text != "")
            {
                shown.Add("text \"" + text.text + "\"" + (text.geometryUpdates > 0 ? " shaken " + text.geometryUpdates + " times" : ""));
            }
            if (o.GetComponent<Button>() is Button button && button)
            {
                shown.Add(button.interactable ? "button on" : "button off");
            }
            if (o.GetComponent<Image>() is Image image && image && image.sprite)
            {
                shown.Add("image " + image.sprite.name);
            }
            if (o.GetComponent<Slider>() is Slider s && s)
            {
                shown.Add($"slider {s.value}/{s.maxValue}");
            }
            if (o.GetComponent<Animator>() is Animator animator && animator && (animator.lastTrigger != null || animator.lastPlayed != null))
            {
                shown.Add($"animator trigger {animator.lastTrigger ?? "-"} played {animator.lastPlayed ?? "-"}");
            }
            if (shown.Count > 0)
            {
                Console.WriteLine($"  {Path(o.transform)}: {string.Join(", ", shown)}");
            }
        }
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
