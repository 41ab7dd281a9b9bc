/*
 * Runs one gameplay scene for a ten-level ambulance game: Awake reads the chosen level number and
 * paint colour from PlayerPrefs, then plays that level's scripted crash cutscene as a chain of
 * timed Invoke calls that ends by handing control to the player. Each chain's last step switches
 * from the cutscene camera to the driving camera, places the ambulance at the level's start point,
 * shows the objective text and activates the level. The stored level number (uservalue) is read
 * once and is shared by completion, timer revive and the cutscene choice. Public button handlers
 * pause, resume, restart, advance levels and handle rewarded-video revives, mostly by toggling
 * dialogues and Time.timeScale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManage : MonoBehaviour
{
    public Image HealthReviveBar;
    public Image TimerReviveHealthBar;
    public GameObject Canvas;

    public GameObject RewardedTimerVideoDialogue;
    public GameObject RewardedHealthVideoDialogue;
    public GameObject NoVideoAvailableDialogue;
    /// <summary>
    /// Indexed by level number minus one, like Levels and Level_Start_Point; level 1 uses index 0
    /// and level 10 uses index 9, so each array needs ten entries.
    /// </summary>
    public GameObject[] CompleteCutScene_On_Off;
    public GameObject L1_cutscene_Cam;
    public GameObject L1_Crash;
    public GameObject[] cutscene_Fire;

    public GameObject L2_cutscene_Cam;
    public GameObject L2_Crash;
    public GameObject[] L2_cutscene_Fire;
    public GameObject L2_accidentView;

    public GameObject L3_cutscene_Cam;
    public GameObject L3_PoliceBreakCar;
    public GameObject policeCar_cutscene;
    public GameObject[] L3_cutscene_Fire;

    public GameObject L4_cutscene_Cam;
    public GameObject L4_acidentCrash;
    public GameObject[] L4_cutscene_Fire;

    public GameObject L5_cutscene_Cam;
    public GameObject L5_Bus;

   
    public GameObject L6_cutscene_Cam;


    public GameObject L7_cutscene_Cam;
    public GameObject L7_PlaneCam;
    public GameObject[] L7_cutscene_Fire;

    public GameObject L8_cutscene_Cam;

    public GameObject L9_cutscene_Cam;

    public GameObject L10_cutscene_Cam;
    public GameObject L10_AccidentCrash;

    public GameObject AmbulanceSoundon;

    public Text messageText;
    public Text message2Text;

    public GameObject ObjectiveShow, ObjectiveHide_Btn;
    public GameObject Steacher;

    public GameObject[] Levels;
    public GameObject[] Level_Start_Point;
    public GameObject Ambulance;
    public GameObject UI_Hide, fadeout;
    public GameObject LevelCompleteDialouge;
    public GameObject Rcccam;
    public GameObject Pause_Dialouge_Box;
    public GameObject Rate_us_Dialouge;
    public AudioClip Buttonsound;
    public AudioClip planesound;
    public AudioClip CrashPlaneSound;
    public GameObject LoadingImg, Level_Field;
    private SoundManager sm;

    /// <summary>
    /// Set once in Awake from the "LevelNo" key; a missing key gives 0, which matches no level
    /// branch.
    /// </summary>
    private int uservalue;

    public GameObject gamObject;
    MeshRenderer[] meshes;
    public Texture[] textures;

    #region InapAdsScripts
    private int lightsOff;

    GameObject Car;
    GameObject CurrentLevel;
    #endregion

    /// <summary>
    /// Invoked by name from Awake, so renaming it silently breaks the call. It starts the camera's
    /// sound by enabling its AudioSource, with no Play call.
    /// </summary>
    void L1_Cut_scene_crashSound()
    {
        L1_cutscene_Cam.GetComponent<AudioSource>().enabled = true;
    }


    /// <summary>
    /// Level 1 timeline from Awake: crash sound at 3s, fire and fade at 4.5s, hand-over at 4.5 + 4
    /// = 8.5s.
    /// </summary>
    void L1_cutscene_Fire_Delay()
    {
        cutscene_Fire[0].SetActive(true);
        cutscene_Fire[1].SetActive(true);
        L1_Crash.SetActive(true);
        Invoke("L1_CutScene_CamChange", 4f);
        fadeout.SetActive(true);
        fadeout.GetComponent<Animation>().Play("Fadeout");
    }

    /// <summary>
    /// Hand-over step used in the same shape by every level: the cutscene camera goes off, the
    /// driving camera and HUD come on, and the ambulance moves to the level's start point. After
    /// this the cutscene-only objects are hidden.
    /// </summary>
    void L1_CutScene_CamChange()
    {
        L1_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
        ObjectiveHide_Btn.SetActive(true);
        messageText.text = "一辆红色的汽车被一辆轿车撞了，去拯救人民吧。";
        message2Text.text = "一辆红色的汽车被一辆轿车撞了，去拯救人民吧。";
        Ambulance.transform.position = Level_Start_Point[0].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[0].transform.rotation;
        // Points the driving camera at the ambulance; without this it follows whatever target it
        // had before.
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[0].SetActive(true);
        // Hides the objects used only by this level's cutscene now that play begins.
        CompleteCutScene_On_Off[0].SetActive(false);
        fadeout.SetActive(false);
    }
    void L2_Cut_scene_crashSound()
    {
        L2_cutscene_Cam.GetComponent<AudioSource>().enabled = true;
    }


    /// <summary>
    /// Level 2 timeline: sound at 3s, fire at 4.5s, hand-over at 4.5 + 2 = 6.5s, the shortest wait
    /// of any level.
    /// </summary>
    void L2_cutscene_Fire_Delay()
    {
        L2_cutscene_Fire[0].SetActive(true);
        L2_cutscene_Fire[1].SetActive(true);
        L2_Crash.SetActive(true);
        Invoke("L2_CutScene_CamChange", 2f);
    }

    void L2_CutScene_CamChange()
    {
        L2_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
        messageText.text = "一辆红色轿车在第五大道被翻车。据报道，有人受伤。";
        message2Text.text = "一辆红色轿车在第五大道被翻车。据报道，有人受伤。";
        Ambulance.transform.position = Level_Start_Point[1].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[1].transform.rotation;
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[1].SetActive(true);
        ObjectiveHide_Btn.SetActive(true);
        CompleteCutScene_On_Off[1].SetActive(false);
        fadeout.SetActive(false);
    }

    void L3_Cut_scene_crashSound()
    {
        L3_cutscene_Cam.GetComponent<AudioSource>().enabled = true;
    }


    /// <summary>
    /// Swaps the police car that drove in the cutscene for its wrecked version. Hand-over follows
    /// at 5 + 4 = 9s from Awake.
    /// </summary>
    void L3_cutscene_Fire_Delay()
    {
        policeCar_cutscene.SetActive(false);
        L3_PoliceBreakCar.SetActive(true);
        L3_cutscene_Fire[0].SetActive(true);
        L3_cutscene_Fire[1].SetActive(true);
        Invoke("L3_CutScene_CamChange", 4f);
        fadeout.SetActive(true);
        fadeout.GetComponent<Animation>().Play("Fadeout");
    }

    

    void L3_CutScene_CamChange()
    {
        L3_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
        ObjectiveHide_Btn.SetActive(true);
        messageText.text = "一辆警车被树撞了。去救那个警察。";
        message2Text.text = "一辆警车被树撞了。去救那个警察。";
        Ambulance.transform.position = Level_Start_Point[2].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[2].transform.rotation;
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[2].SetActive(true);
        CompleteCutScene_On_Off[2].SetActive(false);
        // The wrecked car belongs only to the cutscene and is hidden once the level objects are
        // active.
        L3_PoliceBreakCar.SetActive(false);
        fadeout.SetActive(false);
    }
    void L4_Cut_scene_crashSound()
    {
        L4_cutscene_Cam.GetComponent<AudioSource>().enabled = true;
    }


    /// <summary>
    /// Level 4 timeline: sound at 2s, fire and crash model at 3.5s, hand-over at 7.5s.
    /// </summary>
    void L4_cutscene_Fire_Delay()
    {
        L4_cutscene_Fire[0].SetActive(true);
        L4_cutscene_Fire[1].SetActive(true);
        L4_cutscene_Fire[2].SetActive(true);
        Invoke("L4_CutScene_CamChange", 4f);
        L4_acidentCrash.SetActive(true);
    }

    void L4_CutScene_CamChange()
    {
        L4_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
        ObjectiveHide_Btn.SetActive(true);
        messageText.text = "一辆黄色出租车在市中心被一辆轿车撞了。据报道，有人受伤。";
        message2Text.text = "一辆黄色出租车在市中心被一辆轿车撞了。据报道，有人受伤。";
        Ambulance.transform.position = Level_Start_Point[3].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[3].transform.rotation;
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[3].SetActive(true);
        CompleteCutScene_On_Off[3].SetActive(false);
        fadeout.SetActive(false);
    }



    /// <summary>
    /// Level 5 has no separate crash-sound step: the fade starts 9s after Awake and the hand-over
    /// follows at 13s.
    /// </summary>
    void L5_cutscene_Fire_Delay()
    {
        fadeout.SetActive(true);
        fadeout.GetComponent<Animation>().Play("Fadeout");
        Invoke("L5_CutScene_CamChange", 4f);
    }

    void L5_CutScene_CamChange()
    {
        L5_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
       
        ObjectiveHide_Btn.SetActive(true);
        messageText.text = "客车在公路外翻转。去救那个乘客吧。";
        message2Text.text = "客车在公路外翻转。去救那个乘客吧。";
        Ambulance.transform.position = Level_Start_Point[4].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[4].transform.rotation;
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[4].SetActive(true);
        // The cutscene bus that Awake showed is hidden here, once the level's own objects are
        // active.
        L5_Bus.SetActive(false);
        CompleteCutScene_On_Off[4].SetActive(false);
        fadeout.SetActive(false);
    }


    void L6_Cut_scene_crashSound()
    {
        L6_cutscene_Cam.GetComponent<AudioSource>().enabled = true;
    }


    /// <summary>
    /// Awake invokes both this and the crash sound at 5s, so the sound and fade start together and
    /// the hand-over comes at 9s.
    /// </summary>
    void L6_cutscene_Fire_Delay()
    {
        Invoke("L6_CutScene_CamChange", 4f);
        fadeout.SetActive(true);
        fadeout.GetComponent<Animation>().Play("Fadeout");
    }

    void L6_CutScene_CamChange()
    {
        L6_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
       
        ObjectiveHide_Btn.SetActive(true);
        messageText.text = "多辆汽车在越野时翻车。去拯救众民吧。";
        message2Text.text = "多辆汽车在越野时翻车。去拯救众民吧。";
        // Levels 6, 8 and 10 also show the Steacher object at hand-over; the other levels leave it
        // as it is.
        Steacher.SetActive(true);
        Ambulance.transform.position = Level_Start_Point[5].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[5].transform.rotation;
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[5].SetActive(true);
        CompleteCutScene_On_Off[5].SetActive(false);
        fadeout.SetActive(false);
    }

    

    /// <summary>
    /// Unlike the other levels, this swaps the clip and calls Play, because the same AudioSource is
    /// already playing the plane sound.
    /// </summary>
    void L7_Cut_scene_crashSound()
    {
        L7_cutscene_Cam.GetComponent<AudioSource>().clip = CrashPlaneSound;
        L7_cutscene_Cam.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Runs 2s after Awake for level 7. It moves from the plane camera to the crash camera, crash
    /// sound at 2 + 8 = 10s, fade at 11s, hand-over at 15s.
    /// </summary>
    void PlanCamOff()
    {
        // The crash camera's AudioSource plays the plane sound first; L7_Cut_scene_crashSound
        // later replaces that clip on the same source.
        L7_cutscene_Cam.GetComponent<AudioSource>().clip = planesound;
        L7_cutscene_Cam.GetComponent<AudioSource>().Play();

        L7_PlaneCam.SetActive(false);
        L7_cutscene_Cam.SetActive(true);
        L7_cutscene_Fire[0].SetActive(true);
        L7_cutscene_Fire[1].SetActive(true);
        L7_cutscene_Fire[2].SetActive(true);
        Invoke("L7_Cut_scene_crashSound", 8f);
        Invoke("L7_cutscene_Fire_Delay", 9f);

    }
    void L7_cutscene_Fire_Delay()
    {
        Invoke("L7_CutScene_CamChange", 4f);
        fadeout.SetActive(true);
        fadeout.GetComponent<Animation>().Play("Fadeout");
    }

    void L7_CutScene_CamChange()
    {
        
        L7_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
       
        ObjectiveHide_Btn.SetActive(true);
        messageText.text = "一架飞机在山顶坠毁。去救乘客吧。";
        message2Text.text = "一架飞机在山顶坠毁。去救乘客吧。";
        Ambulance.transform.position = Level_Start_Point[6].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[6].transform.rotation;
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[6].SetActive(true);
        CompleteCutScene_On_Off[6].SetActive(false);
        fadeout.SetActive(false);
    }

   

    /// <summary>
    /// Level 8 has no crash sound or fade step; the hand-over runs 10 + 4 = 14s after Awake.
    /// </summary>
    void L8_cutscene_Fire_Delay()
    {
        Invoke("L8_CutScene_CamChange", 4f);
    }

    void L8_CutScene_CamChange()
    {
        L8_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
       
        ObjectiveHide_Btn.SetActive(true);
        messageText.text = "一辆警车在山上失控了。去救军官们。";
        message2Text.text = "一辆警车在山上失控了。去救军官们。";
        Steacher.SetActive(true);
        Ambulance.transform.position = Level_Start_Point[7].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[7].transform.rotation;
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[7].SetActive(true);
        CompleteCutScene_On_Off[7].SetActive(false);
    }

    /// <summary>
    /// Level 9 hand-over runs 8 + 4 = 12s after Awake.
    /// </summary>
    void L9_cutscene_Fire_Delay()
    {
        Invoke("L9_CutScene_CamChange", 4f);
    }

    void L9_CutScene_CamChange()
    {
        L9_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
       
        ObjectiveHide_Btn.SetActive(true);
        messageText.text = "两辆车在山顶的地下通道相撞。去拯救众民吧。";
        message2Text.text = "两辆车在山顶的地下通道相撞。去拯救众民吧。";
        Ambulance.transform.position = Level_Start_Point[8].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[8].transform.rotation;
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[8].SetActive(true);
        CompleteCutScene_On_Off[8].SetActive(false);
    }

    void L10_Cut_scene_crashSound()
    {
        L10_cutscene_Cam.GetComponent<AudioSource>().enabled = true;
    }


    /// <summary>
    /// Level 10 timeline: sound at 6s, crash model at 8s, hand-over at 12s.
    /// </summary>
    void L10_cutscene_Fire_Delay()
    {
        L10_AccidentCrash.SetActive(true);
        Invoke("L10_CutScene_CamChange", 4f);
    }

    void L10_CutScene_CamChange()
    {
        L10_cutscene_Cam.SetActive(false);
        Rcccam.SetActive(true);
        Canvas.SetActive(true);
        
        ObjectiveHide_Btn.SetActive(true);
        messageText.text = "一辆车在高速公路上撞了。据报道有多人受伤。";
        message2Text.text = "一辆车在高速公路上撞了。据报道有多人受伤。";
        Steacher.SetActive(true);
        Ambulance.transform.position = Level_Start_Point[9].transform.position;
        Ambulance.transform.rotation = Level_Start_Point[9].transform.rotation;
        Rcccam.GetComponent<RCC_Camera>().playerCar = Ambulance.transform;
        Levels[9].SetActive(true);
        CompleteCutScene_On_Off[9].SetActive(false);
    }

    /// <summary>
    /// Runs before Start, so the paint and the cutscene are set up before the first frame.
    /// </summary>
    void Awake()
    {
        // A missing "Color" key gives 0, so textures[0] is used. The value must be a valid index
        // into textures.
        int textureidno = PlayerPrefs.GetInt("Color");
        meshes = gamObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer m in meshes)
        {
            // Reading .material gives each renderer its own material instance, so only these
            // meshes change texture.
            m.material.mainTexture = textures[textureidno];
        }
        uservalue = PlayerPrefs.GetInt("LevelNo");
      
        // The ifs are independent, but only one can match a given value. Each branch shows the
        // level's cutscene objects and camera, then schedules its chain by name. Any value outside
        // 1 to 10 starts no cutscene and no level.
        if (uservalue == 1)
        {
            CompleteCutScene_On_Off[0].SetActive(true);
            L1_cutscene_Cam.SetActive(true);
            Invoke("L1_Cut_scene_crashSound", 3f);
            Invoke("L1_cutscene_Fire_Delay", 4.5f);
        }
        if (uservalue == 2)
        {
            CompleteCutScene_On_Off[1].SetActive(true);
            L2_cutscene_Cam.SetActive(true);
            Invoke("L2_Cut_scene_crashSound", 3f);
            Invoke("L2_cutscene_Fire_Delay", 4.5f);
        }
        if (uservalue == 3)
        {
            policeCar_cutscene.SetActive(true);
            CompleteCutScene_On_Off[2].SetActive(true);
            L3_cutscene_Cam.SetActive(true);
            Invoke("L3_Cut_scene_crashSound", 3f);
            Invoke("L3_cutscene_Fire_Delay", 5f);
        }
        if (uservalue == 4)
        {
            CompleteCutScene_On_Off[3].SetActive(true);
            L4_cutscene_Cam.SetActive(true);
            Invoke("L4_Cut_scene_crashSound", 2f);
            Invoke("L4_cutscene_Fire_Delay", 3.5f);
        }
        if (uservalue == 5)
        {
            L5_Bus.SetActive(true);
            CompleteCutScene_On_Off[4].SetActive(true);
            L5_cutscene_Cam.SetActive(true);
            Invoke("L5_cutscene_Fire_Delay", 9f);
        }
        if (uservalue == 6)
        {
            CompleteCutScene_On_Off[5].SetActive(true);
            L6_cutscene_Cam.SetActive(true);
            Invoke("L6_Cut_scene_crashSound", 5f);
            Invoke("L6_cutscene_Fire_Delay", 5f);
        }
        if (uservalue == 7)
        {
            CompleteCutScene_On_Off[6].SetActive(true);
            L7_PlaneCam.SetActive(true);
            L7_PlaneCam.GetComponent<AudioSource>().clip = planesound;
            L7_PlaneCam.GetComponent<AudioSource>().Play();

            // Level 7 begins on a separate plane camera; PlanCamOff continues the chain.
            Invoke("PlanCamOff", 2f);
        }
        if (uservalue == 8)
        {
            CompleteCutScene_On_Off[7].SetActive(true);
            L8_cutscene_Cam.SetActive(true);
            Invoke("L8_cutscene_Fire_Delay", 10f);
        }
        if (uservalue == 9)
        {
            CompleteCutScene_On_Off[8].SetActive(true);
            L9_cutscene_Cam.SetActive(true);
            Invoke("L9_cutscene_Fire_Delay", 8f);
        }
        if (uservalue == 10)
        {
            CompleteCutScene_On_Off[9].SetActive(true);
            L10_cutscene_Cam.SetActive(true);
            Invoke("L10_Cut_scene_crashSound", 6f);
            Invoke("L10_cutscene_Fire_Delay", 8f);
        }
    }
    /// <summary>
    /// The first Timer found at Start; AfterTimerWatchVideo looks it up again before using it.
    /// </summary>
    private Timer tc;
    Ambulance vc;
    // Start is called before the first frame update
    void Start()
    {
        // The Ambulance found here is the one whose health bar AfterHealthWatchVideo refills.
        vc = FindObjectOfType<Ambulance>();
        sm = FindObjectOfType<SoundManager>();
        // Time.timeScale persists across scene loads. Resetting it here undoes a freeze left by
        // pause, completion or Restart, which reloads without resetting it.
        Time.timeScale = 1;
        tc = FindObjectOfType<Timer>();
    }

    /// <summary>
    /// Time keeps running for 1.5s after the dialogue appears; PauseDelay then freezes it. Resume
    /// cancels that step if pressed first.
    /// </summary>
    public void Pause()
    {
        GetComponent<AudioSource>().PlayOneShot(Buttonsound);
        Pause_Dialouge_Box.SetActive(true);
        Invoke("PauseDelay", 1.5f);
        // Calls a Java method named Move on the current Unity activity. The using blocks dispose
        // of both JNI references afterwards.
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                androidJavaObject.Call("Move");
            }
        }

    }


    /// <summary>
    /// Turns off the ambulance lights and stops scaled time, which also holds every pending Invoke
    /// until time resumes.
    /// </summary>
    void PauseDelay()
    {
        AmbulanceSoundon.gameObject.GetComponent<PoliceLights>().activeLight = false;
        Time.timeScale = 0;
    }
    /// <summary>
    /// Both objective panels play the same animation, and the active one is swapped 2s later. The
    /// swap uses scaled time, so it waits while the game is frozen.
    /// </summary>
    public void Objective_Show()
    {
        ObjectiveShow.GetComponent<Animation>().Play("Objective_BtnAnim");
        ObjectiveHide_Btn.GetComponent<Animation>().Play("Objective_BtnAnim");
        Invoke("Objective_Change", 2f);
    }

    void Objective_Change()
    {
        ObjectiveHide_Btn.SetActive(true);
        ObjectiveShow.SetActive(false);
    }
    /// <summary>
    /// Mirror of Objective_Show, using the hide animation and swapping the other way after 2s.
    /// </summary>
    public void Objective_Hide()
    {
        ObjectiveShow.GetComponent<Animation>().Play("Objective_hideAnim");
        ObjectiveHide_Btn.GetComponent<Animation>().Play("Objective_hideAnim");
        Invoke("ObjectiveHide_Change", 2f);
    }
    void ObjectiveHide_Change()
    {
        ObjectiveHide_Btn.SetActive(false);
        ObjectiveShow.SetActive(true);
    }
    public void Restart()
    {

        GetComponent<AudioSource>().PlayOneShot(Buttonsound);
        LevelCompleteDialouge.SetActive(false);
        // The reloaded scene's Start resets timeScale to 1, so a frozen game is unfrozen by the
        // reload.
        SceneManager.LoadScene("Gameplay");
    }
    void SoundDelay()
    {
        sm.soundon();
    }

    public void Resume()
    {
        GetComponent<AudioSource>().PlayOneShot(Buttonsound);
        // This undoes what PauseDelay did, or cancels it if Resume comes within 1.5 seconds of Pause.
        CancelInvoke("PauseDelay");
        AmbulanceSoundon.gameObject.GetComponent<PoliceLights>().activeLight = true;
        Time.timeScale = 1.0f;
        Pause_Dialouge_Box.SetActive(false);
    }

    public void MainMenu()
    {
        GetComponent<AudioSource>().PlayOneShot(Buttonsound);
        // Reset before loading because the menu scene would inherit a frozen timeScale.
        Time.timeScale = 1;
        SceneManager.LoadScene("Main_Menu");
    }

    public void Next()
    {
        // Same Java call on the Android activity as in Pause.
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                androidJavaObject.Call("Move");
            }
        }
        GetComponent<AudioSource>().PlayOneShot(Buttonsound);
        

        // Advances the stored level number; Awake in the reloaded scene reads it. For example, 4
        // becomes 5, while 10 (or anything higher) goes back to 1.
        int levelcounter = PlayerPrefs.GetInt("LevelNo");

        if (levelcounter < 10)
        {
            PlayerPrefs.SetInt("LevelNo", levelcounter + 1);
            Levels[1].SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("LevelNo", 1);
        }
        // Reloading the scene rebuilds the whole setup from the new level number.
        SceneManager.LoadScene("Gameplay");
    }

    public void onComplete()
    {
        // This unlocks the level after the one just played, and keeps any later level already
        // unlocked. Completing level 10 stores 11.
        PlayerPrefs.SetInt("UnlockLevels", Mathf.Max(PlayerPrefs.GetInt("UnlockLevels"), uservalue + 1));
        // Level 5 shows the rate dialogue first; its Later button then shows the normal completion
        // dialogue. Either path freezes time after 2s.
        if (uservalue == 5)
        {
            Rate_us_Dialouge.SetActive(true);
            Invoke("CompleteTimescaledelay", 2f);
        }
        else
        {
            LevelCompleteDialouge.SetActive(true);
            Invoke("CompleteTimescaledelay", 2f);
        }
    }
    /// <summary>
    /// Shared by onComplete and Later. The 2s delay lets the dialogue appear while time still runs,
    /// then lights and time stop.
    /// </summary>
    void CompleteTimescaledelay()
    {
        AmbulanceSoundon.gameObject.GetComponent<PoliceLights>().activeLight = false;
        Time.timeScale = 0;
    }
    /// <summary>
    /// INAPP
    /// </summary>

    public void RewardedVideoDialogueShow(string check)
    {
        // Each lookup returns one active object with the tag, or null. A null CurrentLevel makes
        // the Timer access below throw.
        Car = GameObject.FindGameObjectWithTag("traffic");
        // The Timer component is taken from the object tagged "LevelL", so the active level root
        // needs that tag.
        CurrentLevel = GameObject.FindGameObjectWithTag("LevelL");
        // "Health" and "Time" each open their dialogue. Any other string opens neither, yet still
        // stops the timer and freezes time.
        if(check== "Health")
        {
            RewardedHealthVideoDialogue.SetActive(true);
        }
        if(check == "Time")
        {
            RewardedTimerVideoDialogue.SetActive(true);
        }
        CurrentLevel.gameObject.GetComponent<Timer>().enabled = false;
        // Freezing time stops the game while the rewarded-video choice is shown.
        Time.timeScale = 0;
    }


    public void AfterTimerWatchVideo()
    {
        // Looked up again because the Timer in use can change once a level becomes active after
        // Start.
        tc = FindObjectOfType<Timer>();
        Time.timeScale = 1;
        Car = GameObject.FindGameObjectWithTag("traffic");
        CurrentLevel = GameObject.FindGameObjectWithTag("LevelL");

       
        // fillAmount runs from 0 to 1, so 1 shows the timer revive bar full.
        TimerReviveHealthBar.fillAmount = 1;
        RewardedTimerVideoDialogue.SetActive(false);
        CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        tc.revive();
        // Restores the level's full time limit by level number: 1:30 for levels 1 and 2, 2:00 for
        // 3 and 4, then 30s more per level up to 5:00 for level 10. Other values keep whatever
        // revive() left.
        if (uservalue == 1)
        {
            print("350----vbosdho");
            Time.timeScale = 1;
            tc.Minutes = 1;
            tc.Seconds = 30;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
        if (uservalue == 2)
        {
            tc.Minutes = 1;
            tc.Seconds = 30;
            Time.timeScale = 1;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
        if (uservalue == 3)
        {
            tc.Minutes = 2;
            tc.Seconds =0;
            Time.timeScale = 1;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
        if (uservalue == 4)
        {
            tc.Minutes = 2;
            tc.Seconds = 0;
            Time.timeScale = 1;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
        if (uservalue == 5)
        {
            tc.Minutes = 2;
            tc.Seconds = 30;
            Time.timeScale = 1;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
        if (uservalue == 6)
        {
            tc.Minutes = 3;
            tc.Seconds = 0;
            Time.timeScale = 1;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
        if (uservalue == 7)
        {
            tc.Minutes = 3;
            tc.Seconds = 30;
            Time.timeScale = 1;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
        if (uservalue == 8)
        {
            tc.Minutes = 4;
            tc.Seconds = 0;
            Time.timeScale = 1;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
        if (uservalue == 9)
        {
            tc.Minutes = 4;
            tc.Seconds = 30;
            Time.timeScale = 1;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
        if (uservalue == 10)
        {
            tc.Minutes = 5;
            tc.Seconds = 0;
            Time.timeScale = 1;
            CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        }
    }
    /// <summary>
    /// Refills both the revive bar and the ambulance's own health bar, re-enables the level timer
    /// and unfreezes time.
    /// </summary>
    public void AfterHealthWatchVideo()
    {
        Time.timeScale = 1;
        HealthReviveBar.fillAmount = 1;
        Car = GameObject.FindGameObjectWithTag("traffic");
        CurrentLevel = GameObject.FindGameObjectWithTag("LevelL");

        RewardedHealthVideoDialogue.SetActive(false);
        CurrentLevel.gameObject.GetComponent<Timer>().enabled = true;
        // vc comes from Start, so this needs an Ambulance in the scene at Start.
        vc.HealthBar.fillAmount = 1;
        Time.timeScale = 1;
    }

    public void OkButtonNoVideoAvailable()
    {
        // Time must run again before LevelField, or its 1.5s Invoke would never fire while frozen.
        Time.timeScale = 1;
        LevelField();
    }

    /// <summary>
    /// Shows the level-failed panel, then after 1.5s of running time shows UI_Hide and freezes the
    /// game.
    /// </summary>
    public void LevelField()
    {
        print("LevelField");
        Level_Field.SetActive(true);
        Invoke("FieldDelay", 1.5f);
    }
    void FieldDelay()
    {
        UI_Hide.SetActive(true);
        Time.timeScale = 0;
    }
    public void Message_ok()
    {
    }
    void ObjectiveDelay()
    {
    }


    public void rate_us()
    {
        // Opens the Android store URI built from this app's Application.identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    public void Later()
    {
        // Unfreezes first so the 2s CompleteTimescaledelay Invoke can fire; it then freezes again
        // behind the completion dialogue.
        Time.timeScale = 1;
        Rate_us_Dialouge.SetActive(false);
        LevelCompleteDialouge.SetActive(true);
        Invoke("CompleteTimescaledelay", 2f);
    }

    /// <summary>
    /// The lightsOff field flips between 0 and 1 on each call. The first call turns the lights off.
    /// </summary>
    public void AmbSoundOn()
    {
        // Sets the same activeLight flag that Pause, Resume and completion set, but lightsOff
        // changes only here.
        if (lightsOff == 0)
        {
            AmbulanceSoundon.gameObject.GetComponent<PoliceLights>().activeLight = false;
            lightsOff = 1;
        }
        else
        {
            AmbulanceSoundon.gameObject.GetComponent<PoliceLights>().activeLight = true;
            lightsOff = 0;
        }
    }
}
