// The start: does the host's part, building scene 0 in code and playing it from typed input
// through the engine stand-in's frame loop. README.md gives the input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static GameObject player => Engine.objects.First(o => o.GetComponent<movePlayer>() != null);

    /// <summary>Registers scene 0 and loads it, as the game does when it starts.</summary>
    public static void Start()
    {
        Engine.scenes[0] = BuildScene0;
        Engine.quit = false;
        Engine.Load(0);
    }

    /// <summary>Scene 0: a standable floor, wall and ceiling, the main camera and the player.</summary>
    public static void BuildScene0()
    {
        Plane(new Vector3(0, 0, 0), Vector3.up);
        Plane(new Vector3(0, 0, 20), new Vector3(0, 0, -1));
        Plane(new Vector3(0, 20, 0), new Vector3(0, -1, 0));
        new GameObject { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject dot = new GameObject();
        dot.AddComponent<MeshRenderer>().enabled = false;
        GameObject body = new GameObject();
        body.transform.position = new Vector3(0, 1, 0);
        body.AddComponent<Rigidbody>();
        body.AddComponent<movePlayer>();
        body.AddComponent<gravity>();
        body.AddComponent<slinging>();
        body.AddComponent<aimer>().prefab = dot;
        body.AddComponent<options>();
    }

    static void Plane(Vector3 position, Vector3 normal)
    {
        GameObject plane = new GameObject { tag = "standable" };
        plane.transform.position = position;
        plane.AddComponent<Collider>().normal = normal;
    }

    /// <summary>
    /// Plays one line of input: "look YAW PITCH" turns the player and the camera; "[N] [KEY ...]"
    /// holds the keys for N frames (1 by default). False once Application.Quit was called.
    /// </summary>
    public static bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 3 && words[0] == "look")
        {
            float yaw = float.Parse(words[1], CultureInfo.InvariantCulture);
            player.transform.rotation = Quaternion.Euler(0, yaw, 0);
            Camera.main.transform.rotation = Quaternion.Euler(float.Parse(words[2], CultureInfo.InvariantCulture), yaw, 0);
            return true;
        }
        int frames = 1;
        if (words.Length > 0 && int.TryParse(words[0], out int count))
        {
            frames = count;
            words = words[1..];
        }
        KeyCode[] held = words.Select(w => Enum.Parse<KeyCode>(w, true)).ToArray();
        for (int i = 0; i < frames; i++)
        {
            if (!Engine.Frame(held))
            {
                return false;
            }
        }
        return true;
    }

    static string Status()
    {
        int dots = Engine.objects.Count(o => o.GetComponent<MeshRenderer>()?.enabled == true);
        return string.Format(CultureInfo.InvariantCulture,
            "frame {0} pos {1} vel {2} grounded {3} wall {4} ceiling {5} stretching {6} slinging {7} bouncing {8} charge {9:F2} dots {10}",
            Engine.frameCount, player.transform.position, player.GetComponent<Rigidbody>().velocity,
            movePlayer.grounded, movePlayer.touchWall, movePlayer.ceiling, slinging.stretching, slinging.isSlinging,
            slinging.isBouncing, player.GetComponent<slinging>().getChargeStrength(), dots);
    }

    static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            bool playing = Play(line);
            Console.WriteLine(Status());
            if (!playing)
            {
                Console.WriteLine("quit");
                return;
            }
        }
    }
}
