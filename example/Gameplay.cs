// Does Unity's part for the Gameplay scene, and no more: it builds the scene in code, wired as the
// inspector would, runs its frames and takes button presses as typed commands, one a line:
// "wait SECONDS", or the name of a public LevelManage method with its string argument if it takes one.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Gameplay
{
    /// <summary>
    /// The LevelManage from the latest Build. Command invokes buttons on it and Status reads its
    /// fields. Each Load replaces it.
    /// </summary>
    public static LevelManage levelManage;

    /// <summary>dotnet run --project example -- LEVEL COLOR</summary>
    public static void Main(string[] args)
    {
        // args[0] is the level number and args[1] the colour index. Open stores them in
        // PlayerPrefs before the first Load builds the scene.
        Open(int.Parse(args[0]), int.Parse(args[1]));
        string line;
        // Command sets requested to null before each command, so the loop ends at end of input or
        // right after a command asks for Main_Menu.
        while (SceneManager.requested != "Main_Menu" && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>The main menu's part: it saves the level and colour chosen, then loads Gameplay.</summary>
    public static void Open(int level, int color)
    {
        PlayerPrefs.SetInt("LevelNo", level);
        PlayerPrefs.SetInt("Color", color);
        Load();
    }

    public static string Command(string line)
    {
        // The split count of 2 keeps everything after the first space as one argument. So "wait
        // 1.5" gives ["wait", "1.5"], and an argument that contains spaces stays whole.
        string[] words = line.Trim().Split(' ', 2);
        // DeclaredOnly limits the lookup to methods LevelManage declares itself, so inherited
        // MonoBehaviour methods can't be typed as commands. An unknown name gives null.
        MethodInfo button = typeof(LevelManage).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        // Clearing it first means that any load request seen after the call came from this
        // command.
        SceneManager.requested = null;
        try
        {
            if (words[0] == "wait")
            {
                // The invariant culture makes "0.5" parse the same under any machine locale.
                PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else if (button != null)
            {
                // A method with a parameter gets the text after its name, unconverted. It gets
                // null when nothing follows the name, through ElementAtOrDefault.
                button.Invoke(levelManage, button.GetParameters().Length == 0 ? null : new object[] { words.ElementAtOrDefault(1) });
            }
            else
            {
                return "unknown command: " + line;
            }
        }
        catch (TargetInvocationException e)
        {
            // Reflection wraps an exception thrown inside the button. Logging the inner exception
            // keeps the loop running and still returns the status line.
            PlayerLoop.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
        // A button that reloads Gameplay gets a fresh build here. Open isn't called again, so the
        // level and colour come from whatever PlayerPrefs now holds.
        if (SceneManager.requested == "Gameplay")
        {
            Load();
        }
        else if (SceneManager.requested == "Main_Menu")
        {
            PlayerLoop.Log("left Gameplay for Main_Menu, which is not part of this project");
        }
        return Status();
    }

    static string Status()
    {
        // When no Timer is found, the timer column shows "-".
        Timer timer = Component.FindObjectOfType<Timer>();
        Transform followed = levelManage.Rcccam.GetComponent<RCC_Camera>().playerCar;
        return string.Format(CultureInfo.InvariantCulture,
            "timeScale {0} | LevelNo {1} | UnlockLevels {2} | timer {3} | health {4} | message {5} | camera follows {6} | ambulance at {7}",
            Time.timeScale, PlayerPrefs.GetInt("LevelNo"), PlayerPrefs.GetInt("UnlockLevels"),
            timer == null ? "-" : timer.Minutes + ":" + timer.Seconds.ToString("00"),
            levelManage.Ambulance.GetComponent<Ambulance>().HealthBar.fillAmount, levelManage.messageText.text,
            followed == null ? "-" : followed.gameObject.name, levelManage.Ambulance.transform.position);
    }

    static void Load()
    {
        // The old objects are cleared before Build, so two LevelManage objects don't coexist.
        // Start runs only after every field is wired.
        PlayerLoop.Clear();
        levelManage = Build();
        PlayerLoop.Start();
    }

    /// <summary>
    /// One object for each field of LevelManage; ten for each array indexed by level, and as many
    /// fires as the code uses. Objects that the code turns on start off.
    /// </summary>
    static LevelManage Build()
    {
        LevelManage lm = new GameObject("LevelManage").AddComponent<LevelManage>();
        lm.gameObject.AddComponent<AudioSource>();
        foreach (FieldInfo field in typeof(LevelManage).GetFields())
        {
            string name = field.Name;
            if (field.FieldType == typeof(GameObject))
            {
                GameObject go = Inactive(name);
                field.SetValue(lm, go);
                // Any GameObject field whose name ends in "cam", in any letter case, gets a sound
                // named "Crash".
                if (name.ToLower().EndsWith("cam"))
                {
                    AudioSource sound = go.AddComponent<AudioSource>();
                    sound.clip = new AudioClip { name = "Crash" };
                    // The code turns on each cutscene camera's sound but level 7's, which it plays.
                    sound.enabled = !name.EndsWith("_cutscene_Cam") || name.StartsWith("L7");
                }
            }
            else if (field.FieldType == typeof(GameObject[]))
            {
                // Example: a field named "L4_Fire" gets 3 objects, "L2_Fire" gets 2, and "Levels"
                // gets 10, one per level index.
                int count = !name.Contains("Fire") ? 10 : name.StartsWith("L4") || name.StartsWith("L7") ? 3 : 2;
                field.SetValue(lm, Enumerable.Range(0, count).Select(i => Inactive(name + i)).ToArray());
            }
            else if (field.FieldType == typeof(Image))
            {
                Image bar = new GameObject(name).AddComponent<Image>();
                // The bar starts empty.
                bar.fillAmount = 0;
                field.SetValue(lm, bar);
            }
            else if (field.FieldType == typeof(Text))
            {
                field.SetValue(lm, new GameObject(name).AddComponent<Text>());
            }
            else if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(lm, new AudioClip { name = name });
            }
        }
        lm.textures = Enumerable.Range(0, 4).Select(i => new Texture { name = "Color" + i }).ToArray();
        // gamObject refers to the same object as Ambulance.
        lm.gamObject = lm.Ambulance;
        // Ambulance is switched back on after Inactive made it, unlike most built objects.
        lm.Ambulance.SetActive(true);
        lm.Ambulance.AddComponent<Ambulance>().HealthBar = new GameObject("HealthBar").AddComponent<Image>();
        foreach (string part in new[] { "Body", "Cabin", "Doors" })
        {
            new GameObject(part).AddComponent<MeshRenderer>().transform.parent = lm.Ambulance.transform;
        }
        lm.AmbulanceSoundon.SetActive(true);
        lm.AmbulanceSoundon.AddComponent<PoliceLights>().activeLight = true;
        lm.Rcccam.AddComponent<RCC_Camera>();
        lm.fadeout.AddComponent<Animation>();
        lm.ObjectiveShow.AddComponent<Animation>();
        lm.ObjectiveHide_Btn.AddComponent<Animation>();
        for (int i = 0; i < 10; i++)
        {
            // Every start point gets a distinct position. Level 0 is at (100, 0, 0) and level 9 at
            // (1000, 0, 90).
            lm.Level_Start_Point[i].transform.position = new Vector3(100 * (i + 1), 0, 10 * i);
            lm.Levels[i].tag = "LevelL";
            // Every level's limit starts at 2:00, since Seconds stays 0.
            lm.Levels[i].AddComponent<Timer>().Minutes = 2;
        }
        // The SoundManager gets its own AudioSource, which is the source its soundon method
        // enables.
        new GameObject("SoundManager").AddComponent<SoundManager>().gameObject.AddComponent<AudioSource>();
        return lm;
    }

    static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
