/*
 * Lets the user pick up a map tile, drag it with the mouse, turn it in quarter steps with Q and E,
 * and drop it on another tile to swap the two. Pointer down starts the drag, Update moves and
 * turns the held tile, and pointer up looks for a tile under the cursor to swap places and grid
 * coordinates with. Map changes go through the shared CCreateMap instance fetched in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EditGridAttribute : MonoBehaviour ,  
    IPointerDownHandler, 
    IPointerUpHandler
{
    /// <summary>
    /// Set only by OnPointerDown; Update and OnPointerUp act only while it is true.
    /// </summary>
    private bool m_isDraging = false;
    public Vector3 m_StartPosition;
    [HideInInspector]
    public int m_ID;
    public int m_PosX;
    public int m_PosY;
    /// <summary>
    /// Quarter turns, kept in the range 0 to 3.
    /// </summary>
    public int m_RotateCount = 0;

    public string m_ObjectName = string.Empty;

    public CCreateMap m_CreateMap;


    public void OnPointerDown( PointerEventData eventData )
    {
        // Presses are ignored while the map reports it is creating.
        if( m_CreateMap.m_isCreating )
            return;

        m_isDraging = true;
        m_StartPosition = transform.localPosition;
        // Lowers z by 3 while held; the earlier local position is saved so the tile can be put
        // back or swapped on release.
        transform.localPosition = new Vector3( transform.position.x, transform.position.y, transform.position.z - 3 );
        m_CreateMap.m_DoingText.text = "你正手持一个管道，(Q-E旋转该管道)";
    }
    public void OnPointerUp( PointerEventData eventData )
    {
        if( !m_isDraging )
            return;

        m_isDraging = false;
        m_CreateMap.m_DoingText.text = "你放下了手中的管道";

        Vector3 mousePos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
        // A zero direction returns every 2D collider at the cursor point, which can include the
        // held tile itself, skipped by the ID check.
        RaycastHit2D[] brt = Physics2D.RaycastAll( mousePos, Vector2.zero );

        bool isChanged = false;
        foreach( RaycastHit2D child in brt )
        {
            GameObject beUsed = child.transform.gameObject;
            if( beUsed.GetComponent<EditGridAttribute>() )
            {
                EditGridAttribute it = beUsed.GetComponent<EditGridAttribute>();
                // 如果不是自己
                if( it.m_ID != m_ID )
                {
                    isChanged = true;
                    transform.localPosition = beUsed.transform.localPosition;
                    beUsed.transform.localPosition = m_StartPosition;
                    // The start position now records the tile's new spot.
                    m_StartPosition = transform.localPosition;


                    // 更新OtherGridScript的数值

                    m_CreateMap.ChangeArrayPos( this.GetComponent<EditGridAttribute>(), it );

                    // Grid cells are swapped so later rotations are written to the tile's new
                    // cell.
                    int tmpX = m_PosX;
                    m_PosX = it.m_PosX;
                    it.m_PosX = tmpX;
                    int tmpY = m_PosY;
                    m_PosY = it.m_PosY;
                    it.m_PosY = tmpY;
                }
            }
        }
        // With no other tile under the cursor, the tile returns to where it was picked up.
        if( !isChanged )
            transform.localPosition = m_StartPosition;
    }
    // Use this for initialization
    void Start()
    {
        m_CreateMap = CCreateMap.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if( m_isDraging == true )
        {
            Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
            // Follows the cursor in x and y but keeps the lowered z.
            transform.position = new Vector3( ray.origin.x, ray.origin.y, transform.position.z );
            if( Input.GetKeyDown( KeyCode.E ) )
            {
                m_RotateCount++;
                // Turning past 3 wraps to 0; the z angle is -90 times the count, so a count of 2
                // gives -180.
                m_RotateCount = m_RotateCount % 4;
                // 存到管道类的二维数组内
                m_CreateMap.m_MapPipeRotationZ[ m_PosY , m_PosX ] = m_RotateCount;

                Vector3 curVector = transform.localEulerAngles;
                curVector.z = -90 * m_RotateCount;
                transform.localEulerAngles = curVector;
            }
            if( Input.GetKeyDown( KeyCode.Q ) )
            {
                m_RotateCount--;
                // 如果小于0 , 数值不应为负数
                if( m_RotateCount < 0 )
                {
                    // Turning back from 0 gives 3, which is -270 degrees.
                    m_RotateCount = 3;
                }
                // 存到管道类的二维数组内
                m_CreateMap.m_MapPipeRotationZ[ m_PosY, m_PosX ] = m_RotateCount;

                Vector3 curVector = transform.localEulerAngles;
                curVector.z = -90 * m_RotateCount;
                transform.localEulerAngles = curVector;

            }
        }

    }
}
