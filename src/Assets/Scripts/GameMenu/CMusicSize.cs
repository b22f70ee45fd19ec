/*
 * Drives the volume of the audio source on the object named GameLoading from a slider while music
 * is on, and a button toggles mute and swaps the switch icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMusicSize : MonoBehaviour {

    private AudioSource m_music;
    public Slider m_musicVol;
    public Image m_musickaiguan;
    public Sprite m_on;
    public Sprite m_off;
    public bool m_musicOnOrOff = true;
    // Use this for initialization
    void Start () {
        GameObject music = GameObject.Find("GameLoading");
        m_music = music.GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        if (m_musicOnOrOff)
        {
            // Slider changes made while muted are not applied until music is switched back on,
            // when the next frame pushes the current value.
            m_music.volume = m_musicVol.value;
        }
    }
    public void MusicOfforOn()
    {
        if (m_musicOnOrOff == true)
        {
            m_music.mute = true;
            m_musicOnOrOff = false;
            m_musickaiguan.sprite = m_off;
        }
        else if (m_musicOnOrOff == false)
        {
            m_music.mute = false;
            m_musicOnOrOff = true;
            m_musickaiguan.sprite = m_on;
         }
    }
}
