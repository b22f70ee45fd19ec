/*
 * Keeps one instance that outlives scene loads and carries the chosen map id; any later copy's
 * Awake queues only its own component for destruction.
 */
using UnityEngine;

public class GameLoadingManager : MonoBehaviour
{

    static GameLoadingManager _instance;

    public static GameLoadingManager Instance
    {
        get { return _instance; }
    }

    // 选中的关卡, 跨场景保留
    public int m_MapId;

    void Awake()
    {
        if( _instance != null )
        {
            Destroy( transform.gameObject.GetComponent<GameLoadingManager>() );
            return;
        }
        _instance = this;
        DontDestroyOnLoad( gameObject );
    }

    public void SetMapId( int _id )
    {
        m_MapId = _id;
    }
}
