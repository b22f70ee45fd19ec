/*
 * Tracks the map number from the shared loading manager and reloads the game scene for a chosen or
 * next map.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CLevel : MonoBehaviour {

    public int m_level;

    // Use this for initialization
    void Start () {
        m_level = GameLoadingManager.Instance.m_MapId;
    }

    // Update is called once per frame
    void Update () {
	
	}
    public void ChangeMapId(int _id)
    {
        // Stores the id in the shared manager first, because the reloaded scene reads it back in
        // Start.
        GameLoadingManager.Instance.SetMapId(_id);
        m_level = _id;
        SceneManager.LoadScene("Scenes/Game");
    }

    public void nextLevel ()
    {
        ChangeMapId(m_level + 1);
    }

    public void menu ()
    {
        SceneManager.LoadScene("Scenes/GameMenu");
    }


    

}
