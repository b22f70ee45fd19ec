/*
 * Slides the main menu buttons off to one side and brings an introduction or credits panel in,
 * then slides everything back, using four flags that button handlers set and Update clears. Start
 * records each element's home position; each frame Update eases the active group toward its
 * targets and ends the phase once a chosen element is close enough. Handlers refuse to start a
 * phase while its opposite still runs. Other handlers swap the settings panel with the menu, quit,
 * or load the level select scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CMenu : MonoBehaviour {

    public Transform m_gameMenu;
    public Transform m_gameStartButton;
    public Transform m_gameIntroduceButton;
    public Transform m_gameIntroduceText;
    public Transform m_gameIntroduceReturn;
    public Transform m_gameProducerButton;
    public Transform m_gameProducerText;
    public Transform m_gameProducerReturn;
    public Transform m_gameExitButton;
    public Transform m_menuButtonExit;
    public Transform m_IntroduceMove;
    public Transform m_IntroduceTextMove;
    public GameObject m_gameSet;
    public GameObject m_gameMenuobject;
    public GameObject m_MenuImage;
    /// <summary>
    /// Fraction of the remaining gap covered per frame by each Lerp, and also the divisor in the
    /// arrival checks.
    /// </summary>
    private float m_speed = 0.02f;
    float m_currentTime;
    Vector3 m_gameMenupos;
    /// <summary>
    /// Home positions captured in Start; the return phases ease back to these.
    /// </summary>
    Vector3 m_returnStart;
    Vector3 m_returnIntroduce;
    Vector3 m_returnProduce;
    Vector3 m_returnExit;
    Vector3 m_returnIntroduceButton;
    Vector3 m_returnPorduceButton;
    /// <summary>
    /// m_Introduce and m_Produce mean sliding a panel in, and the Return flags mean sliding back;
    /// Update clears each one when its phase arrives.
    /// </summary>
    bool m_Introduce;
    bool m_IntroduceReturn;
    bool m_Produce;
    bool m_ProduceReturn;

    // Use this for initialization
    void Start () {
        m_gameMenupos = m_gameMenu.transform.position;
        m_returnStart = m_gameStartButton.transform.position;
        m_returnIntroduce = m_gameIntroduceButton.transform.position;
        m_returnProduce = m_gameProducerButton.transform.position;
        m_returnExit = m_gameExitButton.transform.position;
        m_returnIntroduceButton = m_gameIntroduceReturn.transform.position;
        m_returnPorduceButton = m_gameProducerReturn.transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        // Introduction slide-in runs only while neither return phase is active.
        if (m_Introduce && m_IntroduceReturn == false && m_ProduceReturn == false)
        {
            m_gameMenu.transform.position = Vector3.Lerp(m_gameMenu.transform.position, m_menuButtonExit.transform.position, m_speed);
            m_gameStartButton.transform.position = Vector3.Lerp(m_gameStartButton.transform.position, m_menuButtonExit.transform.position, m_speed);
            m_gameIntroduceButton.transform.position = Vector3.Lerp(m_gameIntroduceButton.transform.position, m_menuButtonExit.transform.position, m_speed);
            m_gameProducerButton.transform.position = Vector3.Lerp(m_gameProducerButton.transform.position, m_menuButtonExit.transform.position, m_speed);
            m_gameExitButton.transform.position = Vector3.Lerp(m_gameExitButton.transform.position, m_menuButtonExit.transform.position, m_speed);
            // Its return button and text move to separate targets, m_IntroduceMove and
            // m_IntroduceTextMove.
            m_gameIntroduceReturn.transform.position = Vector3.Lerp(m_gameIntroduceReturn.transform.position, m_IntroduceMove.transform.position, m_speed);
            m_gameIntroduceText.transform.position = Vector3.Lerp(m_gameIntroduceText.transform.position, m_IntroduceTextMove.transform.position, m_speed);
            // Dividing by 0.02 and subtracting 999 means the phase ends once the text is within
            // 19.98 units of its target; with 2% covered per frame, a gap of 1000 units takes
            // roughly 194 frames to shrink below that.
            if ((Vector3.Distance(m_gameIntroduceText.transform.position, m_IntroduceTextMove.transform.position) / m_speed - 999) <= 0)
            {
                m_Introduce = false;
                Debug.Log(m_Introduce);
            }
        }
        // Slide-back for the introduction; the return button and text both head to the return
        // button's recorded home.
        if (m_IntroduceReturn&&m_Introduce==false)
        {
            m_gameMenu.transform.position = Vector3.Lerp(m_gameMenu.transform.position,m_gameMenupos, m_speed);
            m_gameStartButton.transform.position = Vector3.Lerp(m_gameStartButton.transform.position, m_returnStart, m_speed);
            m_gameIntroduceButton.transform.position = Vector3.Lerp(m_gameIntroduceButton.transform.position, m_returnIntroduce, m_speed);
            m_gameProducerButton.transform.position = Vector3.Lerp(m_gameProducerButton.transform.position, m_returnProduce, m_speed);
            m_gameExitButton.transform.position = Vector3.Lerp(m_gameExitButton.transform.position, m_returnExit, m_speed);
            m_gameIntroduceReturn.transform.position = Vector3.Lerp(m_gameIntroduceReturn.transform.position, m_returnIntroduceButton, m_speed);
            m_gameIntroduceText.transform.position = Vector3.Lerp(m_gameIntroduceText.transform.position, m_returnIntroduceButton, m_speed);
            // Here arrival is judged on the start button reaching its home within the same 19.98
            // units.
            if ((Vector3.Distance(m_gameStartButton.transform.position, m_returnStart) / m_speed) - 999f <= 0)
            {
                m_IntroduceReturn = false;
                Debug.Log(m_IntroduceReturn);
            }
        }
        // Credits slide-in reuses the introduction's targets for its return button and text.
        if (m_Produce && m_ProduceReturn == false&&m_IntroduceReturn==false)
        {
            m_gameMenu.transform.position = Vector3.Lerp(m_gameMenu.transform.position, m_menuButtonExit.transform.position, m_speed);
            m_gameStartButton.transform.position = Vector3.Lerp(m_gameStartButton.transform.position, m_menuButtonExit.transform.position, m_speed);
            m_gameIntroduceButton.transform.position = Vector3.Lerp(m_gameIntroduceButton.transform.position, m_menuButtonExit.transform.position, m_speed);
            m_gameProducerButton.transform.position = Vector3.Lerp(m_gameProducerButton.transform.position, m_menuButtonExit.transform.position, m_speed);
            m_gameExitButton.transform.position = Vector3.Lerp(m_gameExitButton.transform.position, m_menuButtonExit.transform.position, m_speed);
            m_gameProducerReturn.transform.position = Vector3.Lerp(m_gameProducerReturn.transform.position, m_IntroduceMove.transform.position, m_speed);
            m_gameProducerText.transform.position = Vector3.Lerp(m_gameProducerText.transform.position, m_IntroduceTextMove.transform.position, m_speed);
            // Arrival is judged on the credits return button, not its text.
            if ((Vector3.Distance(m_gameProducerReturn.transform.position, m_IntroduceMove.transform.position) / m_speed - 999f) <= 0)
            {
                m_Produce = false;
                Debug.Log(m_Produce);
            }
        }
        // Credits slide-back is gated only by its own flag; ReturnMenu2 already refuses to set it
        // while the slide-in is running.
        if (m_ProduceReturn)
        {
            m_gameMenu.transform.position = Vector3.Lerp(m_gameMenu.transform.position, m_gameMenupos, m_speed);
            m_gameStartButton.transform.position = Vector3.Lerp(m_gameStartButton.transform.position, m_returnStart, m_speed);
            m_gameIntroduceButton.transform.position = Vector3.Lerp(m_gameIntroduceButton.transform.position, m_returnIntroduce, m_speed);
            m_gameProducerButton.transform.position = Vector3.Lerp(m_gameProducerButton.transform.position, m_returnProduce, m_speed);
            m_gameExitButton.transform.position = Vector3.Lerp(m_gameExitButton.transform.position, m_returnExit, m_speed);
            m_gameProducerReturn.transform.position = Vector3.Lerp(m_gameProducerReturn.transform.position, m_returnIntroduceButton, m_speed);
            m_gameProducerText.transform.position = Vector3.Lerp(m_gameProducerText.transform.position, m_returnIntroduceButton, m_speed);
            // Ends when the credits text is within 19.98 units of that position.
            if ((Vector3.Distance(m_gameProducerText.transform.position, m_returnIntroduceButton) / m_speed - 999f) <= 0)
            {
                m_ProduceReturn = false;
                Debug.Log(m_ProduceReturn);
            }
        }
    }
    public void Introduce()
    {
        // Ignored while the introduction is still sliding back.
        if(m_IntroduceReturn==false)
        {
            m_Introduce = true;
        }
    }
    public void ReturnMenu()
    {
        // Ignored until the slide-in has cleared m_Introduce, so going back cannot start midway
        // through going out.
        if (m_Introduce == false)
        {
            m_IntroduceReturn = true;
        }
    }
    public void Producer()
    {
        // Ignored while the credits are still sliding back.
        if(m_ProduceReturn==false)
        {
            m_Produce = true;
        }
    }
    public void ReturnMenu2()
    {
        // Ignored until the credits slide-in has finished.
        if (m_Produce == false)
        {
            m_ProduceReturn = true;
        }
    }
    public void Exit()
    {
        Application.Quit();
    }
    public void GameSet()
    {
        // Hides the menu and its background image and shows the settings panel; GameMenu reverses
        // the three toggles.
        m_gameMenuobject.SetActive(false);
        m_MenuImage.SetActive(false);
        m_gameSet.SetActive(true);
    }
    public void GameMenu()
    {
        m_gameSet.SetActive(false);
        m_gameMenuobject.SetActive(true);
        m_MenuImage.SetActive(true);
    }
    public void GameStart()
    {
        // Loads asynchronously, so this menu keeps running until the new scene replaces it.
        SceneManager.LoadSceneAsync("Scenes/SceneMenu");
    }
}
