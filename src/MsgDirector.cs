/*
 * Runs the stage intro card and the scripted tutorial steps of certain levels, polled from Update
 * during Intro and Play. In single mode the Intro phase shows stage number, description and
 * achievement goals, counts up fDtime and hands over to Play after about three seconds, or sooner
 * on a key press. In Play it hides that UI each frame and advances a step counter, nStage_count,
 * on timers or scene conditions. fDtime is one timer shared by all phases and is reset at step
 * changes. Multiplayer shows a result panel and switches to Play after one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MsgDirector : InitializeBase
{
    public Gunner gunner;
    public GameObject whiteScreen;
    public GameObject blackScreen;
    public Text stage;
    public Text stage_num;
    public Text stage_desc;
    public string[] stage_num_texts = new string[0];

    public TextMesh[] textmeshs;
    public GameObject Tuto_msg1, Tuto_msg2, Tuto_msg3;
    public GameObject Result_Multi;
    public GameObject AchievementsDesc;

    public GameObject animation;

    public string btnNum;
    public float fOpeningtime = 2f;
    public float fDtime;
    public float fSmoothSpeed = 2f;

    public bool bIntrofirstplay;
    public bool bIngamefirstplay;

    /// <summary>
    /// Static, so the step is shared by every instance and survives this object being recreated.
    /// </summary>
    public static int nStage_count;

    GameObject TipBox4;

    public BigPress BigPress;

    GameObject Temp;

    public override void InitializeStart()
    {
        if (GameManager.GM == GameMode.SINGLE)
        {
            blackScreen.SetActive(true);
        }

        // Only past step 2 is the timer cleared; at lower steps a running fDtime carries into the
        // restarted level.
        if (nStage_count > 2)
        {
            fDtime = 0;
        }
        Player.bPlayable = true;
        CameraScript.CameraToPlayerActive = true;

        Tuto_msg1.SetActive(false);
        Tuto_msg2.SetActive(false);
        Tuto_msg3.SetActive(false);

    }
    /// <summary>
    /// Fills the achievement panel from an AchievementsManager object found by name, blanking each
    /// slot whose condition is None; without that object the panel is hidden, and later fades check
    /// activeSelf to skip it.
    /// </summary>
    void Start()
    {
        gunner = (Gunner)GameObject.FindObjectOfType(typeof(Gunner));

        GameObject achievementsManagerObject = GameObject.Find("AchievementsManager");
        if (achievementsManagerObject != null)
        {
            AchievementsDesc.SetActive(true);
            var achiev = achievementsManagerObject.GetComponent<AchievementsManager>();
            if (achiev.AchievementsCondition1.condition != AchievementsCondition.None)
            {
                AchievementsDesc.transform.Find("Achievement1Title").GetComponent<Text>().text = achiev.AchievementsCondition1.GetTitleText();
                AchievementsDesc.transform.Find("Achievement1Value").GetComponent<Text>().text = achiev.AchievementsCondition1.value.ToString();
            }
            else
            {
                AchievementsDesc.transform.Find("Achievement1Title").GetComponent<Text>().text = string.Empty;
                AchievementsDesc.transform.Find("Achievement1Value").GetComponent<Text>().text = string.Empty;
            }

            if (achiev.AchievementsCondition2.condition != AchievementsCondition.None)
            {
                AchievementsDesc.transform.Find("Achievement2Title").GetComponent<Text>().text = achiev.AchievementsCondition2.GetTitleText();
                AchievementsDesc.transform.Find("Achievement2Value").GetComponent<Text>().text = achiev.AchievementsCondition2.value.ToString();
            }
            else
            {
                AchievementsDesc.transform.Find("Achievement2Title").GetComponent<Text>().text = string.Empty;
                AchievementsDesc.transform.Find("Achievement2Value").GetComponent<Text>().text = string.Empty;
            }
        }
        else
        {
            AchievementsDesc.SetActive(false);
        }
    }

    void Update()
    {
        if (GameManager.me.GS == GameState.Intro || GameManager.me.GS == GameState.Play)
        {
            StageDriect();
        }
    }

    /// <summary>
    /// Single mode shows nLevel - 1 and description stage_num_texts[nLevel - 2], so level 10 shows
    /// 9 with entry 8; a missing entry is caught and logged, and the fades still run. Texts fade in
    /// over half a second, hold fOpeningtime seconds, vanish at once, then the black cover fades
    /// out over one second. Multi mode shows the white screen and result panel for two seconds,
    /// then fades the panel over two.
    /// </summary>
    public IEnumerator StageOpening()
    {
        if (GameManager.GM == GameMode.SINGLE)
        {
            try
            {
                stage_num.text = (GameManager.nLevel - 1).ToString();
                stage_desc.text = stage_num_texts[GameManager.nLevel - 2];
            }
            catch
            {
                Debug.Log("텍스트 에러 고치길");
            }

            iTween.FadeTo(stage.gameObject,  iTween.Hash("alpha", 1, "time", 0.5f));
            iTween.FadeTo(stage_num.gameObject, iTween.Hash("alpha", 1, "time", 0.5f));
            iTween.FadeTo(stage_desc.gameObject, iTween.Hash("alpha", 1, "time", 0.5f));
            if(AchievementsDesc.activeSelf)
            {
                iTween.FadeTo(AchievementsDesc.gameObject, iTween.Hash("alpha", 1, "time", 0.5f));
            }
                yield return new WaitForSeconds(fOpeningtime); //열려서 보일 스테이지
                iTween.FadeTo(stage.gameObject, iTween.Hash("alpha", 0.0f, "time", 0.0f));
                iTween.FadeTo(stage_num.gameObject, iTween.Hash("alpha", 0, "time", 0.0f));
                iTween.FadeTo(stage_desc.gameObject, iTween.Hash("alpha", 0.0f, "time", 0.0f));
                if (AchievementsDesc.activeSelf)
                {
                    iTween.FadeTo(AchievementsDesc.gameObject, iTween.Hash("alpha", 0f, "time", 0.0f));
                }
            iTween.FadeTo(blackScreen, iTween.Hash("alpha", 0f, "time", 1f));
        }
        else if (GameManager.GM == GameMode.MULTI1vs1)
        {
            whiteScreen.SetActive(true);
            Result_Multi.SetActive(true);
            yield return new WaitForSeconds(2f);
            iTween.FadeTo(Result_Multi, iTween.Hash("alpha", 0, "time", 2f));
        }
    }

    public void StageDriect()
    {
        if (GameManager.GM == GameMode.SINGLE)
        {
            if (GameManager.me.GS == GameState.Intro && bIntrofirstplay == true)
            {
                // A key press hides the texts, adds 0.2 s to the intro timer and cuts 2 s from
                // fOpeningtime, so from the default 2 the hold drops to 0, and each further press
                // subtracts another 2.
                if (Input.anyKeyDown || Input.GetButtonDown(btnNum))
                {
                    stage.GetComponent<Text>().color = new Color(0, 0, 0, 0);
                    stage_num.GetComponent<Text>().color = new Color(255, 255, 255, 0);
                    stage_desc.GetComponent<Text>().color = new Color(255, 255, 255, 0);
                    fDtime += 0.2f;
                    fOpeningtime = fOpeningtime - 2;
                }

                // The opening is messaged on every intro frame, not once.
                SendMessage("StageOpening"); //연다
                fDtime += Time.deltaTime;
                // Past 0.8 s in the scene with build index 2, the intro Animator is found by name
                // and IntroAni set; the stored field is used later to turn it off.
                if (fDtime > 0.8f)
                {
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2)
                    {
                        animation = GameObject.Find("animation");
                        animation.GetComponent<Animator>().SetBool("IntroAni", true);
                    }
                }
                // Past 3 s the intro ends: flag, timer and hold time are reset and the state goes
                // to Play.
                if (fDtime > 3f)
                {
                    bIntrofirstplay = false;
                    fDtime = 0;
                    fOpeningtime = 2f;
                    GameManager.me.GS = GameState.Play;
                }
            }
            else if (GameManager.me.GS == GameState.Intro && bIntrofirstplay == false && GameManager.me.GS != GameState.Play)
            {
                GameManager.me.GS = GameState.Play;
            }

            // Intro UI is hidden on every Play frame before the step logic runs.
            if (GameManager.me.GS == GameState.Play)
            {
                blackScreen.SetActive(false);
                stage.gameObject.SetActive(false);
                stage_num.gameObject.SetActive(false);
                stage_desc.gameObject.SetActive(false);

                AchievementsDesc.SetActive(false);

                // BigPress step 0 shows TipBox4 for 2 s. It is looked up only while
                // bIngamefirstplay is true, and GameObject.Find returns only active objects, so
                // the lookup must happen before the first SetActive(false).
                if (BigPress)
                {
                    switch (nStage_count)
                    {
                        case 0:
                            if (bIngamefirstplay == true)
                            {
                                
                              TipBox4 = GameObject.Find("TipBox4");
                              
                                bIngamefirstplay = false;
                            }

                            TipBox4.SetActive(true);
                            fDtime += Time.deltaTime;
                            Tuto_msg1.SetActive(false);

                            if (fDtime > 2f)
                            {
                                fDtime = 0;
                                TipBox4.SetActive(false);
                                nStage_count = 1;
                            }
                            break;

                        case 1:

                            break;
                    }
                }

                // In build index 2 the player stays locked while the object named animation is
                // active; step 0 waits 20 s of Play time, then clears IntroAni, deactivates it and
                // unlocks through step 1.
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2)
                {
                    if (Temp == null)
                    {
                        Temp = GameObject.Find("animation");
                    }
                    if (Temp && Temp.activeSelf == true)
                    {

                        Player.bPlayable = false;
                    }

                    else
                    {
                        Player.bPlayable = true;
                    }


                    switch (nStage_count)
                    {
                        case 0:

                            fDtime += Time.deltaTime;
                            if (fDtime > 20f)
                            {
                                animation.GetComponent<Animator>().SetBool("IntroAni", false);


                                if (animation && animation.activeSelf == true)
                                {
                                    animation.SetActive(false);
                                }

                                nStage_count = 1;
                            }
                            break;
                        case 1:
                            Player.bPlayable = true;
                            break;
                    }
                    
                }

                //스테이지 1-10 일때
                if (GameManager.nLevel == 10)
                {
                    // Step 0 shows msg1 until the gunner holds a bullet; step 1 locks the player
                    // and pans the camera; step 2 pans back; step 3 restores camera follow.
                    switch (nStage_count)
                    {
                        case 0:
                            Tuto_msg1.SetActive(true);
                            fDtime += Time.deltaTime;
                            // The 1 s counts from the start of step 0, so a pickup after that
                            // advances at once, while an earlier one hides msg1 and waits until
                            // fDtime passes 1.
                            if (gunner != null && gunner.nBullet_cnt >= 1)
                            {
                                Tuto_msg1.SetActive(false);
                                if (fDtime > 1f)
                                {
                                    fDtime = 0;
                                    nStage_count = 1;
                                }
                            }
                            
                            break;
                        case 1:
                            fDtime += Time.deltaTime;
                            // With a per-frame delta as t, Slerp and Lerp cover a fraction of the
                            // remaining gap each frame, about one sixtieth at 60 fps, so the
                            // camera eases toward (-6, 0.5, -3) and size 3 without an exact
                            // finish.
                            Camera.main.transform.position = Vector3.Slerp(Camera.main.transform.position,new Vector3(-6,0.5f,-3), Time.smoothDeltaTime);
                            Player.bPlayable = false;
                            CameraScript.CameraToPlayerActive = false;
                            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 3, Time.deltaTime);
                            // msg2 appears after 1 s of panning; at 5 s the messages are hidden,
                            // control returns and step 2 begins.
                            if (fDtime > 1)
                            {

                                Tuto_msg2.SetActive(true);
                            }

                            if (fDtime> 5)
                            {
                                fDtime = 0;
                                Tuto_msg3.SetActive(false);
                                Tuto_msg2.SetActive(false);
                                Player.bPlayable = true;
                                nStage_count = 2;
                            }
                            break;
                        case 2:
                            fDtime += Time.deltaTime;//다음 단계 대사.
                            Tuto_msg3.SetActive(true);
					        // Step 2 eases back toward (-10, 0, -3) at size 5.1 for 5 s with msg3
					        // shown; camera follow stays off until step 3.
					        Camera.main.transform.position = Vector3.Slerp(Camera.main.transform.position,new Vector3(-10,0,-3), Time.smoothDeltaTime);
                            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 5.1f, Time.deltaTime);
                            if (fDtime > 5)
                            {
                                fDtime = 0;
                                nStage_count = 3;
                                Tuto_msg3.SetActive(false);
                            }
                            break;
                        case 3:
                            CameraScript.CameraToPlayerActive = true;
                            break;
                    }
                }
                    //스테이지 1-13 일때
                else if (GameManager.nLevel == 13)
                {
                    switch (nStage_count)
                    {
                        // Step 0 holds msg1 until Find no longer returns an ElecHole. A destroyed
                        // object compares equal to null, so Find runs again and comes back empty;
                        // an ElecHole that is only deactivated stays referenced and keeps the step
                        // at 0. With none in the scene the step advances at once.
                        case 0:
                            Tuto_msg1.SetActive(true);
                            if (Temp == null)
                            {
                                Temp = GameObject.Find("ElecHole");
                            }
                            if (!Temp)
                            {
                                nStage_count = 1;
                            }
                            break;

                        // From step 1, msg1 is hidden whenever msg2 is not active.
                        case 1:
                            if (Tuto_msg2.activeSelf == false)
                            {
                                Tuto_msg1.SetActive(false);
                            }
                            break;
                    }
                }
                    //스테이지 1-14 일때
                else if (GameManager.nLevel == 14)
                {
                    switch (nStage_count)
                    {
                        case 0:
                            Tuto_msg1.SetActive(true);
                            fDtime += Time.deltaTime;
                            // msg1 shows for 7 s before the same hide rule as level 13 applies.
                            if (fDtime > 7f)
                            {
                                fDtime = 0;
                                nStage_count = 1;
                            }
                            break;

                        case 1:
                            if (Tuto_msg2.activeSelf == false)
                            {
                                Tuto_msg1.SetActive(false);
                            }
                            break;
                    }
                }
                    //스테이지 2-1 일때
                else if (GameManager.nLevel == 24)
                {
                    switch (nStage_count)
                    {
                        case 0:
                            Tuto_msg1.SetActive(true);
                            Tuto_msg2.SetActive(false);
                            fDtime += Time.deltaTime;
                            // Step 0 ends after 14.7 s, or at once when bIngamefirstplay is
                            // already false.
                            if (fDtime > 14.7f || bIngamefirstplay == false)
                            {
                                nStage_count = 1;
                            }
                            break;

                        case 1:
                            // Swaps msg1 for msg2; on the first run it also loads the Dawn_small
                            // clip from Resources into the SoundManager's AudioSource and plays
                            // it, then clears bIngamefirstplay so later runs skip step 0's wait.
                            if (Tuto_msg2.activeSelf == false)
                            {
                                Tuto_msg1.SetActive(false);
                                Tuto_msg2.SetActive(true);
                                if (bIngamefirstplay == true)
                                {
                                    SoundManager.me.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/BGM/Dawn_small");
                                    SoundManager.me.GetComponent<AudioSource>().Play();
                                    bIngamefirstplay = false;
                                }
                            }
                            break;

                    }
                }
                    //스테이지 3-4 일떄  
                else if (GameManager.nLevel == 39)
                {
                    // Same two steps as level 24, without the music change.
                    switch (nStage_count)
                    {
                        case 0:
                            Tuto_msg1.SetActive(true);
                            Tuto_msg2.SetActive(false);
                            fDtime += Time.deltaTime;
                            if (fDtime > 14.7f || bIngamefirstplay == false)
                            {
                                nStage_count = 1;
                            }
                            break;

                        case 1:
                            if (Tuto_msg2.activeSelf == false)
                            {
                                Tuto_msg1.SetActive(false);
                                Tuto_msg2.SetActive(true);
                                if (bIngamefirstplay == true)
                                    bIngamefirstplay = false;
                            }
                            break;

                    }
                }
            }
        }
        else if (GameManager.GM == GameMode.MULTI1vs1)
        {
            // Multi mode waits 1 s of Intro or Play frames before forcing Play; fDtime is not
            // reset, so it keeps growing afterward.
            fDtime += Time.deltaTime;
            if (fDtime > 1f)
            {
                bIntrofirstplay = false;
                GameManager.me.GS = GameState.Play;
            }
        }
    }

}
