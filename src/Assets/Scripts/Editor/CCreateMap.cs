/*
 * Runs a level editor for a 4x4 pipe grid with start and end points, and drives level management
 * through a dropdown. One prefab at a time is held under a holder transform: it follows the mouse
 * each frame and is dropped onto a grid slot with a left click or discarded with a right click.
 * Placed pipes are kept in m_MapPipe and their names in m_MapPipeName. Start and end points are
 * kept as PointValue lists. Loading, saving and reordering levels go through EditMap.Instance, and
 * after each of them the board is rebuilt from the name, rotation and point fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CCreateMap : MonoBehaviour
{

    static CCreateMap _instance;

    public static CCreateMap Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Keeps the first instance as the singleton. A later instance removes only its own CCreateMap
    /// component, so its GameObject stays in the scene.
    /// </summary>
    void Awake()
    {
        if( _instance != null )
        {
            Destroy( transform.gameObject.GetComponent<CCreateMap>() );
            return;
        }
        _instance = this;
    }

    [Header("所有可以创建的物体")]
    public List<GameObject> m_AllObject = new List<GameObject>();

    [Header("创建格子的父类")]
    public Transform m_PipePointParent;
    public Transform m_StartPointParent;
    public Transform m_EndPointParent;
    /// <summary>
    /// Holds the one object that is currently being carried. ClearNewGrid empties it before
    /// anything new is picked up.
    /// </summary>
    public Transform m_CreateNewPointParent;
    GameObject m_CreatingObject;

    public Dropdown m_MapList;
    public Text m_DoingText;

    // 记录地图二维数组中的物体名字
    public string[,] m_MapPipeName = new string[ 4, 4 ];
    /// <summary>
    /// Quarter turns per cell. Each one rotates by -90 degrees around Z, so 1 is a clockwise
    /// quarter turn and 2 is a half turn.
    /// </summary>
    public int[,] m_MapPipeRotationZ = new int[ 4, 4 ];
    public EditGridAttribute[,] m_MapPipe = new EditGridAttribute[ 4, 4 ];
    public List< PointValue > m_startPoint = new List<PointValue>() ;
    public List<PointValue> m_endPoint = new List<PointValue>();

    [Header( "交换的文本" )]
    public InputField m_SwopFirstNumber;
    public InputField m_SwopSecondNumber;

    [Header("插入的文本")]
    public InputField m_SortNeedChangeNumber;
    public InputField m_SortTargetNumber;


    /// <summary>
    /// Each of these flags picks one mode in Update. The Push methods and DeletePoint set and clear
    /// them.
    /// </summary>
    public bool m_isCreating = false;
    bool m_isCreatingStartPoint = false;
    bool m_isCreatingEndPoint = false;
    bool m_isDeletePoint = false;
    // Use this for initialization
    void Start()
    {
        // Builds the list first so that index 1, the first level, exists before it is selected and
        // opened.
        UpdataMapList();
        m_MapList.value = 1;
        OpenMapById();
    }

    // Update is called once per frame
    void Update()
    {
        // 如果就准备创建新的物体(锅盖上由空格子移回初始位置)
        if( m_isCreating )
        {
            m_DoingText.text = "你正拿着一个管道 (鼠标右键取消扔了)";
            // 如果把它拿在手上
            if( m_CreatingObject != null )
            {
                // 跟随鼠标走 
                Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
                m_CreatingObject.transform.position = new Vector3( ray.origin.x, ray.origin.y, transform.position.z );
                if( Input.GetMouseButtonDown( 0 ) )
                {
                    // 鼠标左键创建新方格
                    PushGrid();
                }

                // 取消创建新方格
                if( Input.GetMouseButtonDown( 1 ) )
                {
                    ClearNewGrid();
                    m_isCreating = false;
                }
            }
            // 就没有拿锅盖
            else
            {
                m_DoingText.text = "你把管道扔了";
                m_isCreating = false;
            }
        }


        // 创建起点
        if( m_isCreatingStartPoint )
        {
            m_DoingText.text = "你正拿着一个充满水的水龙头，(鼠标右键扔了)";
            // 如果把它拿在手上
            if( m_CreatingObject != null )
            {
                // 跟随鼠标走 
                Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
                m_CreatingObject.transform.position = new Vector3( ray.origin.x, ray.origin.y, transform.position.z );
                if( Input.GetMouseButtonDown( 0 ) )
                {
                    PushPoint(1);
                }
                // 取消创建新方格
                if( Input.GetMouseButtonDown( 1 ) )
                {
                    ClearNewGrid();
                    m_isCreatingStartPoint = false;
                }
            }
            // 就没有拿锅盖
            else
            {
                m_DoingText.text = "你扔了水龙头";
                m_isCreatingStartPoint = false;
            }
        }
        // 创建终点
        if( m_isCreatingEndPoint )
        {
            m_DoingText.text = "你正拿着一个存水的井，(鼠标右键扔了)";
            // 如果把它拿在手上
            if( m_CreatingObject != null )
            {
                // 跟随鼠标走 
                Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
                m_CreatingObject.transform.position = new Vector3( ray.origin.x, ray.origin.y, transform.position.z );
                if( Input.GetMouseButtonDown( 0 ) )
                {
                    PushPoint( 2 );
                }
                // 取消创建新方格
                if( Input.GetMouseButtonDown( 1 ) )
                {
                    ClearNewGrid();
                    m_isCreatingEndPoint = false;
                }
            }
            // 就没有拿锅盖
            else
            {
                m_DoingText.text = "你把井盖扔了。。。";
                m_isCreatingEndPoint = false;
            }
        }
        // 删除点
        if( m_isDeletePoint )
        {
            m_DoingText.text = "你正准备删一个水龙头或井盖，(鼠标右键取消)";
            if( Input.GetMouseButtonDown( 0 ) )
            {
                Updata_DeletePoint();
            }
            // 取消创建新方格
            if( Input.GetMouseButtonDown( 1 ) )
            {
                m_DoingText.text = "你取消删龙头井盖了";
                m_isDeletePoint = false;
            }
        }


    }
    /// <summary>
    /// Refused while a start, end or delete mode is active. The point methods instead switch every
    /// other mode off themselves.
    /// </summary>
    public void PushNewGrid( GameObject _NeedCreateObject )
    {
        if( m_isCreatingStartPoint || m_isCreatingEndPoint || m_isDeletePoint )
            return;

        m_isCreating = true;
        // Destroy is deferred to the end of the frame, so the old held object is removed but the
        // new one parented below is not caught by this loop.
        ClearNewGrid();
        m_CreatingObject = Instantiate( _NeedCreateObject );
        m_CreatingObject.transform.SetParent( m_CreateNewPointParent );
        // z = -3 puts the held object in front of the grid inside the holder.
        m_CreatingObject.transform.localPosition = new Vector3( 0, 0, -3 );
        m_CreatingObject.transform.localScale = new Vector3( 1, 1, 1 );
        m_CreatingObject.transform.localRotation = Quaternion.identity;

    }//----------------------------------------------------------------
    public void PushStartPoint( GameObject _StartPoint )
    {
        m_isCreating = false;
        m_isCreatingStartPoint = true;
        m_isCreatingEndPoint = false;
        m_isDeletePoint = false;
        ClearNewGrid();
        m_CreatingObject = Instantiate( _StartPoint );
        m_CreatingObject.transform.SetParent( m_CreateNewPointParent );
        m_CreatingObject.transform.localPosition = new Vector3( 0, 0, -3 );
        m_CreatingObject.transform.localScale = new Vector3( 1, 1, 1 );
        m_CreatingObject.transform.localRotation = Quaternion.identity;
    }//----------------------------------------------------------------
    public void PushEndPoint( GameObject _EndPoint )
    {
        m_isCreating = false;
        m_isCreatingStartPoint = false;
        m_isCreatingEndPoint = true;
        m_isDeletePoint = false;
        ClearNewGrid();
        m_CreatingObject = Instantiate( _EndPoint );
        m_CreatingObject.transform.SetParent( m_CreateNewPointParent );
        m_CreatingObject.transform.localPosition = new Vector3( 0, 0, -3 );
        m_CreatingObject.transform.localScale = new Vector3( 1, 1, 1 );
        m_CreatingObject.transform.localRotation = Quaternion.identity;
    }//----------------------------------------------------------------
    public void DeletePoint()
    {
        m_isCreatingStartPoint = false;
        m_isCreatingEndPoint = false;
        m_isDeletePoint = true;
        ClearNewGrid();
    }
    //----------------------------------------------------------------
    void ClearNewGrid()
    {
        for( int i = 0; i < m_CreateNewPointParent.transform.childCount; ++i )
        {
            GameObject tmp = m_CreateNewPointParent.transform.GetChild( i ).gameObject;
            Destroy( tmp );
        }
    }
    //----------------------------------------------------------------
    void PushGrid()
    {
        // RaycastAll with a zero direction returns every 2D collider under the cursor point.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
        RaycastHit2D[] brt = Physics2D.RaycastAll( mousePos, Vector2.zero );
        foreach( RaycastHit2D child in brt )
        {
            GameObject beUsed = child.transform.gameObject;
            // The first hit that carries EditGridAttribute is the target slot. If no hit has one,
            // the pipe stays in hand.
            if( beUsed.GetComponent<EditGridAttribute>() )
            {
                EditGridAttribute it = beUsed.GetComponent<EditGridAttribute>();
                EditGridAttribute newit = null;
                if( !m_CreatingObject.GetComponent<EditGridAttribute>() )
                {
                    m_CreatingObject.AddComponent<EditGridAttribute>();
                }
                newit = m_CreatingObject.GetComponent<EditGridAttribute>();
                m_CreatingObject.transform.SetParent( m_PipePointParent );
                m_CreatingObject.transform.localPosition = beUsed.transform.localPosition;
                // The held pipe takes over the slot's identity and grid coordinates, and the slot
                // object is destroyed below.
                newit.m_StartPosition = it.m_StartPosition;
                newit.m_ID = it.m_ID;
                newit.m_PosX = it.m_PosX;
                newit.m_PosY = it.m_PosY;
                // 放进二维数组
                m_MapPipe[newit.m_PosY, newit.m_PosX] = newit;
                // 记录物体的名字
                string newname = m_CreatingObject.name;
                string currectname = string.Empty;
                // Cuts the name at the first '(' to remove the suffix that Instantiate appends.
                // For example, "Elbow(Clone)" becomes "Elbow", which matches a prefab name in
                // m_AllObject.
                for( int i = 0; i < newname.Length; ++i )
                {
                    if( newname[i].ToString() == "(" )
                        break;
                    else
                        currectname += newname[i];
                }
                newit.m_ObjectName = currectname;
                m_MapPipeName[ newit.m_PosY , newit.m_PosX ] = currectname;

                m_CreatingObject = null;
                Destroy( beUsed );
                m_isCreating = false;

                break;
            }
        }
    }//----------------------------------------------------------------
    void PushPoint(int _type )
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
        RaycastHit2D[] brt = Physics2D.RaycastAll( mousePos, Vector2.zero );
        foreach( RaycastHit2D child in brt )
        {
            GameObject beUsed = child.transform.gameObject;
            // Only objects tagged "PointPos" can hold a start or end point.
            if( beUsed.tag != "PointPos" )
                continue;

            // The slot's local position, truncated to int, becomes the point's grid coordinate.
            int tmpPosX = (int)beUsed.transform.localPosition.x;
            int tmpPosY = (int)beUsed.transform.localPosition.y;

            bool isSameAlready = false ;
            foreach( var rt in m_startPoint )
            {
                if( tmpPosX == rt.m_Pos.x && tmpPosY == rt.m_Pos.y )
                {
                    isSameAlready = true;
                }
            }
            foreach( var rt in m_endPoint )
            {
                if( tmpPosX == rt.m_Pos.x && tmpPosY == rt.m_Pos.y )
                {
                    isSameAlready = true;
                }
            }
            // A slot already used by any start or end point is rejected, and the search moves on
            // to the next hit.
            if( isSameAlready )
                continue;
            // 开始加入物体
            if(_type == 1 )
                m_CreatingObject.transform.SetParent( m_StartPointParent );
            else
                m_CreatingObject.transform.SetParent( m_EndPointParent );

            m_CreatingObject.transform.localPosition = beUsed.transform.localPosition;

            // 记录物体的名字
            string newname = m_CreatingObject.name;
            string currectname = string.Empty;
            for( int i = 0; i < newname.Length; ++i )
            {
                if( newname[i].ToString() == "(" )
                    break;
                else
                    currectname += newname[i];
            }
            Vector2 posvector = new Vector2( tmpPosX, tmpPosY );

            // New points always start with zero rotation.
            PointValue point = new PointValue( currectname, posvector , 0 );
            if( _type == 1 )
                m_startPoint.Add( point );
            else
                m_endPoint.Add( point );

            m_CreatingObject = null;
            // Both point modes are cleared, whichever type was placed.
            m_isCreatingStartPoint = false;
            m_isCreatingEndPoint = false;
            break;
        }
    }
    void Updata_DeletePoint()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
        RaycastHit2D[] brt = Physics2D.RaycastAll( mousePos, Vector2.zero );
        foreach( RaycastHit2D child in brt )
        {
            GameObject beUsed = child.transform.gameObject;
            if( beUsed.transform.parent == m_StartPointParent )
            {
                // Deleting is skipped when this would leave no start point under the parent. The
                // same holds for end points below.
                if( m_StartPointParent.childCount <= 1 )
                    continue;
                int tmpPosX = (int)beUsed.transform.localPosition.x;
                int tmpPosY = (int)beUsed.transform.localPosition.y;
                foreach( var rt in m_startPoint )
                {
                    if( tmpPosX == rt.m_Pos.x && tmpPosY == rt.m_Pos.y )
                    {
                        // Returning right after Remove ends the foreach before it can advance over
                        // the changed list.
                        m_startPoint.Remove( rt );
                        Destroy( beUsed );
                        return;
                    }
                }
            }
            if( beUsed.transform.parent == m_EndPointParent )
            {
                if( m_EndPointParent.childCount <= 1 )
                    continue;
                int tmpPosX = (int)beUsed.transform.localPosition.x;
                int tmpPosY = (int)beUsed.transform.localPosition.y;
                foreach( var rt in m_endPoint )
                {
                    if( tmpPosX == rt.m_Pos.x && tmpPosY == rt.m_Pos.y )
                    {
                        m_endPoint.Remove( rt );
                        Destroy( beUsed );
                        return;
                    }
                }
            }
            // Only the first hit that is not skipped by the count check is examined.
            break;
        }

    }

    //========================================================
    public void UpdataMapList()
    {
        m_MapList.options.Clear();
        Dropdown. OptionData na = new Dropdown.OptionData();
        na.text = "未命名";
        m_MapList.options.Add( na);

        int tmp = EditMap.Instance.GetMapCount();
        for(int i = 1; i <= tmp ; ++i )
        {
            Dropdown.OptionData it = new Dropdown.OptionData();
            it.text = "第 " + i + " 关";
            m_MapList.options.Add( it );
        }
        // Only the caption is reset here. The selected value is left to callers, which set it and
        // refresh the caption where needed.
        m_MapList.captionText.text = m_MapList.options[ 0 ].text;
    }

    public void OpenMapById()
    {
        int getval = m_MapList.value;
        // The board is always cleared, so choosing index 0 leaves an empty board.
        ClearMap();
        if( getval == 0 )
            return;
        // 开始读取代码
        EditMap.Instance.GetMapData( getval );
        // Rebuilds the scene from the name, rotation and point fields as they stand after
        // GetMapData returns.
        CreatePipeMap();
        CreatePointMap();
        m_DoingText.text = "你打开了一个第 " + getval + "关的地图";
    }
    public void SaveMapById()
    {
        int getval = m_MapList.value;
        if( getval == 0 )
            return;
        // Copies names and rotations from the live grid into the arrays before SaveMapData is
        // called.
        UpdataMapPipeName();
        EditMap.Instance.SaveMapData( getval );
        m_DoingText.text = "你悄悄保存了第 " + getval + "关的地图";
    }
    public void CreateMapById()
    {
        // The new level gets number count+1. For example, with 3 levels, level 4 is created and
        // index 4 is selected and opened.
        int tmp = EditMap.Instance.GetMapCount();
        EditMap.Instance.CreateNewMapData( tmp + 1 );
        UpdataMapList();
        m_MapList.value = tmp + 1;
        OpenMapById();
        m_DoingText.text = "你创建了第 " + (tmp+1) + "关的地图，诺,就现在这张";
    }
    public void DeleteMapById()
    {
        if( m_MapList.value == 0 )
            return;
        EditMap.Instance.DeleteMapData( m_MapList.value );
        int tmp = EditMap.Instance.GetMapCount();
        // After the delete, the same index now holds what was level val+1. If the last level was
        // deleted, val exceeds the new count and is clamped: with 3 levels, deleting 3 gives tmp
        // 2, so level 2 is selected.
        int val = m_MapList.value;
        UpdataMapList();
        m_DoingText.text = "你残忍的删了第 " + val + "关的地图,现在是原本第" + (val+1) + "关的地图,现已前排" ;

        if( val > tmp )
        {
            val = tmp;
            m_DoingText.text = "你残忍的删了最后一张地图，现在是第 " + val + "关的地图";
        }
        m_MapList.value = val;
        // Set explicitly because UpdataMapList reset the caption to option 0.
        m_MapList.captionText.text = m_MapList.options[m_MapList.value].text;
        OpenMapById();
    }
    public void RestoreMapById()
    {
        OpenMapById();
    }
    /// <summary>
    /// Steps the selection by _add and clamps it to [0, count]. For example, with 5 levels, 5 + 1
    /// becomes 5 and 0 - 1 becomes 0.
    /// </summary>
    public void ChangeMapListOpen(int _add)
    {
        int tmp = EditMap.Instance.GetMapCount();
        m_MapList.value += _add;
        if( m_MapList.value > tmp )
        {
            m_MapList.value = tmp;
        }
        if( m_MapList.value <= 0 )
        {
            m_MapList.value = 0;
        }
        OpenMapById();
    }
    public void SwopMapById()
    {
        // Non-numeric text makes int.Parse throw, so nothing below runs. A 0 in either field is
        // treated as no request.
        int first = int.Parse( m_SwopFirstNumber.text );
        int second = int.Parse( m_SwopSecondNumber.text );
        if( first == 0 || second == 0 )
            return;
        if(first == second )
        {
            m_DoingText.text = "你在逗我?";
            return;
        }
        if( first > EditMap.Instance.GetMapCount() || second > EditMap.Instance.GetMapCount() )
        {
            print( "交换的时候有一个值大于了最大地图个数" );
            m_DoingText.text = "交换的时候有一个值大于了最大地图个数";
            return;
        }
        EditMap.Instance.SwopMapData( first, second );
        // Reopens the current index because its contents may have been swapped.
        OpenMapById();
        m_DoingText.text = "你交换了第" + first + " 关和第" + second + "关的地图";
    }
    public void SortMapById()
    {
        // Only the level being moved is checked for 0, so a target of 0 is passed on to
        // SortMapData.
        int target = int.Parse( m_SortTargetNumber.text );
        int second = int.Parse( m_SortNeedChangeNumber.text );
        if(  second == 0 )
            return;
        if( second == target )
        {
            m_DoingText.text = "你在逗我?";
            return;
        }
        if( second > EditMap.Instance.GetMapCount() || target > EditMap.Instance.GetMapCount() )
        {
            print( "排序的时候有一个值大于了最大地图个数" );
            m_DoingText.text = "排序的时候有一个值大于了最大地图个数";
            return;
        }
        EditMap.Instance.SortMapData( target, second );
        OpenMapById();
        m_DoingText.text = "你把第" + second + " 关放到第" + target + "关地图后面";
    }
    //------------------------------------------------------------------------
    void ClearMap()
    {
        m_startPoint.Clear();
        m_endPoint.Clear();
        m_MapPipe = new EditGridAttribute[ 4, 4 ];
        for( int i = 0; i < m_PipePointParent.transform.childCount; ++i )
        {
            GameObject tmp = m_PipePointParent.transform.GetChild( i ).gameObject;
            Destroy( tmp );
        }
        for( int i = 0; i < m_StartPointParent.transform.childCount; ++i )
        {
            GameObject tmp = m_StartPointParent.transform.GetChild( i ).gameObject;
            Destroy( tmp );
        }
        for( int i = 0; i < m_EndPointParent.transform.childCount; ++i )
        {
            GameObject tmp = m_EndPointParent.transform.GetChild( i ).gameObject;
            Destroy( tmp );
        }

    }
    void CreatePipeMap()
    {
        // 注意看方向
        int tmpCount = 0;
        // Walks all 16 cells row by row. A cell whose name has no matching prefab, including an
        // unset name, is logged and skipped.
        for( int i = 0; i < 4; ++i )
        {
            for( int j = 0; j < 4; ++j )
            {
                GameObject mount = null;
                foreach( GameObject rt in m_AllObject )
                {
                    if( rt == null )
                        continue;
                    if( rt.name == m_MapPipeName[ i, j ] )
                    {
                        mount = rt;
                        break;
                    }
                }
                if( mount == null )
                {
                    print( "未创建— m_MapPipeName[" + i + "," + j + "]的名字为 : " + m_MapPipeName[i,j] );
                    continue;
                }
                GameObject tmp = Instantiate( mount );
                tmp.transform.SetParent( m_PipePointParent );
                // Column j becomes x and row i becomes -y. For example, cell [1,2] is placed at
                // (2, -1).
                tmp.transform.localPosition = new Vector3( j , -i , 0 );
                tmp.transform.localScale = new Vector3( 1, 1, 1 );
                tmp.transform.localRotation = Quaternion.identity;
                tmp.transform.Rotate( new Vector3( 0,0, -90 * m_MapPipeRotationZ[i,j] ));
                if( !tmp.GetComponent<EditGridAttribute>())
                {
                    tmp.AddComponent<EditGridAttribute>();
                }
                EditGridAttribute it = tmp.GetComponent<EditGridAttribute>();
                m_MapPipe[ i, j] = it;
                it.m_StartPosition = tmp.transform.localPosition;
                // IDs count only the cells that were created. If cell [0,0] is skipped, cell [0,1]
                // gets ID 0.
                it.m_ID = tmpCount;
                it.m_ObjectName = m_MapPipeName[i,j];
                it.m_PosX = j;
                it.m_PosY = i;
                it.m_RotateCount = m_MapPipeRotationZ[i, j];
                tmpCount++;
            }
        }
    }//------------------------------------------------------------------------
    void CreatePointMap()
    {
        foreach( PointValue rt in m_startPoint )
        {
            GameObject mount = null;
            foreach( GameObject it in m_AllObject )
            {
                if( it == null )
                    continue;
                if( it.name == rt.m_name )
                {
                    mount = it;
                    break;
                }
            }
            if( mount == null )
            {
                print("未创建 CreateMap类中 m_startPoint的名字为 : " + rt.m_name );
                continue;
            }
            GameObject tmp = Instantiate( mount );
            tmp.transform.SetParent( m_StartPointParent );
            // Point positions are used as stored, without the row negation applied to pipes.
            tmp.transform.localPosition = new Vector3( rt. m_Pos.x, rt.m_Pos.y , 0 );
            tmp.transform.localScale = new Vector3( 1, 1, 1 );
            tmp.transform.localRotation = Quaternion.identity;
            tmp.transform.Rotate( new Vector3( 0, 0, -90 * rt.m_RotateCount ) );
        }
        foreach( PointValue rt in m_endPoint )
        {
            GameObject mount = null;
            foreach( GameObject it in m_AllObject )
            {
                if( it == null )
                    continue;
                if( it.name == rt.m_name )
                {
                    mount = it;
                    break;
                }
            }
            if( mount == null )
            {
                print( "未创建 CreateMap类中 m_startPoint的名字为 : " + rt.m_name );
                continue;
            }
            GameObject tmp = Instantiate( mount );
            tmp.transform.SetParent( m_EndPointParent );
            tmp.transform.localPosition = new Vector3( rt.m_Pos.x, rt.m_Pos.y, 0 );
            tmp.transform.localScale = new Vector3( 1, 1, 1 );
            tmp.transform.localRotation = Quaternion.identity;
            tmp.transform.Rotate( new Vector3( 0, 0, -90 * rt.m_RotateCount ) );
        }
    }//------------------------------------------------------------------------
    /// <summary>
    /// Swaps only the two array entries. The m_PosX and m_PosY fields of the components are left
    /// unchanged.
    /// </summary>
    public void ChangeArrayPos( EditGridAttribute _a, EditGridAttribute _b )
    {
        EditGridAttribute temp = m_MapPipe[ _a.m_PosY , _a.m_PosX ];

        m_MapPipe[ _a.m_PosY, _a.m_PosX ] = m_MapPipe[ _b.m_PosY, _b.m_PosX ];
        m_MapPipe[ _b.m_PosY, _b.m_PosX ] = temp;
    }//------------------------------------------------------------------------
    public void UpdataMapPipeName()
    {
        for( int i = 0; i < 4; ++i )
        {
            for( int j = 0; j < 4; ++j )
            {
                // Empty cells keep whatever name and rotation the arrays already hold.
                if( m_MapPipe[ i, j ] == null )
                    continue;
                m_MapPipeName[ i, j ] = m_MapPipe[ i, j ].m_ObjectName;
                m_MapPipeRotationZ[ i, j ] = m_MapPipe[ i, j ].m_RotateCount;
            }
        }
    }  
    //-------------------------------------------------------------------
}

/// <summary>
/// A serializable record of a start or end point: the prefab name, integer grid coordinates stored
/// in a Vector2, and a quarter-turn count that is applied as -90 degrees each.
/// </summary>
[System.Serializable]
public struct PointValue
{
    public string m_name;
    public Vector2 m_Pos;
    public int m_RotateCount;
    public PointValue( string _name , Vector2 _pos , int _rotatecount )
    {
        m_name = _name;
        m_Pos = _pos;
        m_RotateCount = _rotatecount;
    }
}
