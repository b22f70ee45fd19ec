/*
 * Keeps the level layouts stored in StreamingAssets/MapData.xml in step with the scene-side map
 * held by CCreateMap.Instance. The root MapData element holds one Pass per level, tagged with a
 * MapID attribute. Each Pass contains StartPoint and EndPoint lists of Point elements, plus Model
 * and Rotate grids whose Array rows carry Pos1, Pos2, ... attributes. Every public method except
 * GetMapCount reloads the file before working on the shared XmlDocument, and most save it back
 * afterwards. MapIDs are treated as 1-based positions in document order, and deleting, swapping
 * and moving levels all rewrite them so that the Nth Pass carries MapID N.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;


public class EditMap : MonoBehaviour {


    /****************************单例回调*********************************/

    private static EditMap _instance;
    /// <summary>
    /// Set by the first EditMap to wake; later copies remove themselves, so this refers to that
    /// first instance and stays null until some Awake has run.
    /// </summary>
    public static EditMap Instance
    {
        get { return _instance;}
    }

    /*********************************************************************/

    /********************************数据********************************/
    private int m_RotateCount;                                      //重置角度数
    private string m_XmlPath = string.Empty;                        //Xml文件路径
    private XmlDocument m_XmlDoc=new XmlDocument();                 //Xml文档
    /// <summary>
    /// CreateNewMapData uses both sizes to build its grids. SaveMapData and GetMapData bound
    /// columns by m_MapSizeX only, while their row count follows the number of Array elements in
    /// the file.
    /// </summary>
    private int m_MapSizeX = 4;                                     //地图行数    用来定义创建新的地图模型(非空)
    private int m_MapSizeY = 4;                                     //地图列数    用来定义创建新的地图模型(非空)
    private string m_MapModeName = "Empty";                         //地图管道方块模型名称(非空)
    //节点名称
    private string Node_MapData = "MapData";
    private string Node_Pass = "Pass";
    /// <summary>
    /// This is an attribute on each Pass, not an element. Every lookup reads it with int.Parse, so
    /// a Pass whose MapID is not an integer makes those lookups throw.
    /// </summary>
    private string Node_Pass_MapID = "MapID";

    private string Node_Model = "Model";
    private string Node_Rotate = "Rotate";
    private string Node_Array = "Array";
    private string Node_Pos = "Pos";
    /*********************************************************************/


    /***********************************回调函数***********************************/

    private void Awake()
    {
        // A second EditMap removes only its own component, leaving its GameObject and _instance as
        // they were.
        if (_instance != null)
        {
            Destroy(transform.gameObject.GetComponent<EditMap>());
            return;
        }
        else
        {
            _instance = this;
        }

    }

	void Start () {
        // The path is set only here, and the methods that reload the document read it, so Start
        // must have run before they are called.
        m_XmlPath = Application.dataPath + "/StreamingAssets/MapData.xml";
        m_XmlDoc.Load(m_XmlPath);
    }

    void Update () {
    }
    /***************************************************************************/
    /// <summary>
    /// 查看是否有地图数据
    /// </summary>
    /// <param name="_PassId"></param>
    /// <returns></returns>
    private bool HaveMapData(int _PassId)
    {
        // Reloading first means the search, and any edit the caller makes next, work on the saved
        // file; unsaved in-memory changes are discarded.
        m_XmlDoc.Load(m_XmlPath);
        XmlNodeList MapList = m_XmlDoc.SelectSingleNode(Node_MapData).ChildNodes;
        foreach(XmlElement xlm in MapList)
        {
            // Returns at the first Pass whose MapID matches.
            if(int.Parse(xlm.GetAttribute(Node_Pass_MapID))==_PassId)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 创建新的地图数据--->编辑模式下默认生成 高：4  宽：4 的地图数据
    /// </summary>
    /// <param name="_PassId"></param>
    public void CreateNewMapData(int _PassId)
    {
        // HaveMapData has just reloaded the document, so the new Pass is added to the current file
        // contents. An existing MapID leaves the file untouched.
        if(!HaveMapData(_PassId))
        {
            XmlNode MapData = m_XmlDoc.SelectSingleNode(Node_MapData);
            XmlElement Pass = m_XmlDoc.CreateElement(Node_Pass);
            Pass.SetAttribute(Node_Pass_MapID, _PassId.ToString());
            // The default start point sits at (-1, 0) and the end point at (4, -3), both with
            // rotation 0.
            XmlElement StartPoint = m_XmlDoc.CreateElement("StartPoint");
            XmlElement v = m_XmlDoc.CreateElement("Point");
            v.SetAttribute("Name", "StartPoint");
            v.SetAttribute("PosX", "-1");
            v.SetAttribute("PosY", "0");
            v.SetAttribute("Rotate", "0");
            StartPoint.AppendChild(v);
            Pass.AppendChild(StartPoint);
            XmlElement EndPoint = m_XmlDoc.CreateElement("EndPoint");
            XmlElement v1 = m_XmlDoc.CreateElement("Point");
            v1.SetAttribute("Name", "EndPoint");
            v1.SetAttribute("PosX", "4");
            v1.SetAttribute("PosY", "-3");
            v1.SetAttribute("Rotate", "0");
            EndPoint.AppendChild(v1);
            Pass.AppendChild(EndPoint);
            //生成地图模型
            XmlElement mapModel = m_XmlDoc.CreateElement(Node_Model);
            // Builds m_MapSizeY Array rows, each with attributes Pos1 to Pos{m_MapSizeX}. With the
            // defaults this gives 4 rows of Pos1 to Pos4, every cell holding "Empty".
            for (int j = 1; j <= m_MapSizeY; j++)
            {
                XmlElement Array = m_XmlDoc.CreateElement(Node_Array);
                for (int i=1;i<=m_MapSizeX;i++)
                {
                    Array.SetAttribute(Node_Pos + i, m_MapModeName);
                }
                mapModel.AppendChild(Array);
            }
            Pass.AppendChild(mapModel);
            //生成重置角度
            XmlElement mapRotate = m_XmlDoc.CreateElement(Node_Rotate);
            // The Rotate grid has the same shape as the Model grid, so both can be indexed by the
            // same row and column.
            for(int j=1;j<=m_MapSizeY;j++)
            {
                XmlElement Array = m_XmlDoc.CreateElement(Node_Array);
                for(int i=1;i<=m_MapSizeX;i++)
                {
                    Array.SetAttribute(Node_Pos+i,m_RotateCount.ToString());
                }
                mapRotate.AppendChild(Array);
            }
            Pass.AppendChild(mapRotate);

            // The new Pass is appended after every existing one whatever its MapID, so document
            // order matches the ids only when _PassId is one past the current last id.
            MapData.AppendChild(Pass);
            m_XmlDoc.Save(m_XmlPath);
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// 删除指定关卡的地图数据
    /// </summary>
    /// <param name="_PassId"></param>
    public void DeleteMapData(int _PassId)
    {
        if(!HaveMapData(_PassId))
        {
            return;
        }
        else
        {
            XmlNodeList MapList = m_XmlDoc.SelectSingleNode(Node_MapData).ChildNodes;
            // MapData is the root element, so DocumentElement is the same node the list came from.
            XmlElement MapData = m_XmlDoc.DocumentElement;
            foreach (XmlElement xml in MapList)
            {
                if (int.Parse(xml.GetAttribute(Node_Pass_MapID)) == _PassId)
                {
                    // The Pass is removed from the live ChildNodes list while the foreach is still
                    // enumerating it, which is why the loop breaks right after the first match.
                    MapData.RemoveChild(xml);
                    m_XmlDoc.Save(m_XmlPath);
                    break;
                }
            }
            // Closes the gap left in the numbering, working on the in-memory document without
            // reloading it.
            MapIDSortRank();
        }
    }
    /// <summary>
    /// 对删除数据后的地图进行重新排列
    /// </summary>
    private void MapIDSortRank()
    {
        // Walks the Pass elements in document order and gives them MapIDs 1, 2, 3 and so on; for
        // example, ids 1, 2, 4, 5 left after deleting 3 become 1, 2, 3, 4. The file is written
        // only when at least one id changed.
        int SortID = 1;
        bool isRank = false;
        XmlNodeList MapList = m_XmlDoc.SelectSingleNode(Node_MapData).ChildNodes;
        XmlElement MapData = m_XmlDoc.DocumentElement;
        foreach (XmlElement xml in MapList)
        {
            if(int.Parse(xml.GetAttribute(Node_Pass_MapID)) !=SortID)
            {
                xml.SetAttribute(Node_Pass_MapID, SortID.ToString());
                isRank = true;
            }
            SortID++;
        }
        if(isRank)
        {
            m_XmlDoc.Save(m_XmlPath);
        }
    }
    /// <summary>
    /// 保存地图数据--->保存 模型数据  和  重置角度数据 
    /// </summary>
    /// <param name="_passId"></param>
    public void SaveMapData(int _passId)
    {
        m_XmlDoc.Load(m_XmlPath);
        XmlNodeList MapList = m_XmlDoc.SelectSingleNode(Node_MapData).ChildNodes;
        // Copies the scene-side map from CCreateMap.Instance into the matching Pass. If no Pass
        // has that MapID, nothing is written.
        foreach (XmlElement xml in MapList)
        {
            if (int.Parse(xml.GetAttribute(Node_Pass_MapID)) == _passId)
            {
                foreach(XmlElement pass in xml)
                {
                    if(pass.Name.Equals("StartPoint"))
                    {
                        // Children are copied to a list before removal because removing them while
                        // enumerating the element would disturb the enumeration. All old points
                        // are dropped and replaced with one Point per m_startPoint entry.
                        List<XmlElement> PointList = new List<XmlElement>();
                        foreach(XmlElement point in pass)
                        {
                            PointList.Add(point);
                        }
                        for(int start=0;start<PointList.Count;start++)
                        {
                            pass.RemoveChild(PointList[start]);
                        }
                        foreach(PointValue value in CCreateMap.Instance.m_startPoint)
                        {
                            XmlElement v = m_XmlDoc.CreateElement("Point");
                            v.SetAttribute("Name",value.m_name);
                            // Positions are written with the Vector2 float ToString and read back
                            // by GetMapData with int.Parse, so only whole-number positions load
                            // again.
                            v.SetAttribute("PosX",value.m_Pos.x.ToString());
                            v.SetAttribute("PosY",value.m_Pos.y.ToString());
                            v.SetAttribute("Rotate",value.m_RotateCount.ToString());
                            pass.AppendChild(v);
                        }
                    }
                    if(pass.Name.Equals("EndPoint"))
                    {
                        List<XmlElement> PointList = new List<XmlElement>();
                        foreach (XmlElement point in pass)
                        {
                            PointList.Add(point);
                        }
                        for (int start = 0; start < PointList.Count; start++)
                        {
                            pass.RemoveChild(PointList[start]);
                        }
                        // The end points get the same drop-and-replace treatment, taken from
                        // m_endPoint.
                        foreach (PointValue value in CCreateMap.Instance.m_endPoint)
                        {
                            XmlElement v = m_XmlDoc.CreateElement("Point");
                            v.SetAttribute("Name", value.m_name);
                            v.SetAttribute("PosX", value.m_Pos.x.ToString());
                            v.SetAttribute("PosY", value.m_Pos.y.ToString());
                            v.SetAttribute("Rotate", value.m_RotateCount.ToString());
                            pass.AppendChild(v);
                        }
                    }

                    if (pass.Name.Equals(Node_Model))
                    {
                        // ArrayId counts Array rows in file order and is the first index into
                        // m_MapPipeName. Each row rewrites Pos1 to Pos{m_MapSizeX} from columns 0
                        // to m_MapSizeX-1.
                        int ArrayId=0;
                        foreach (XmlElement Array in pass)
                        {
                            for (int i = 0; i < m_MapSizeX; i++)
                            {
                                Array.SetAttribute(Node_Pos+(i+1), CCreateMap.Instance.m_MapPipeName[ArrayId, i]);
                            }
                            ArrayId++;
                        }
                    }
                    if (pass.Name.Equals(Node_Rotate))
                    {
                        int ArrayId = 0;
                        foreach (XmlElement Rotate in pass)
                        {
                            for (int i = 0; i < m_MapSizeX; i++)
                            {
                                // Rotations are stored as integers, one per cell, aligned by row
                                // and column with the Model grid.
                                Rotate.SetAttribute(Node_Pos + (i + 1), CCreateMap.Instance.m_MapPipeRotationZ[ArrayId, i].ToString());
                            }
                            ArrayId++;
                        }
                    }
                }
                // Saves once, after every section of the first matching Pass has been rewritten.
                m_XmlDoc.Save(m_XmlPath);
                return;
            }
        }
    }
    /// <summary>
    /// 读取指定关卡的地图数据
    /// </summary>
    /// <param name="_passId"></param>
    public void GetMapData(int _passId)
    {
        // Works as the reverse of SaveMapData: it reads the matching Pass into CCreateMap.Instance
        // and does not save.
        m_XmlDoc.Load(m_XmlPath);
        XmlNodeList MapList = m_XmlDoc.SelectSingleNode(Node_MapData).ChildNodes;
        foreach(XmlElement xml in MapList)
        {
            if (int.Parse(xml.GetAttribute(Node_Pass_MapID)) == _passId)
            {
                foreach(XmlElement pass in xml)
                {
                    if(pass.Name.Equals("StartPoint"))
                    {
                        foreach (XmlElement point in pass)
                        {
                            string name = point.GetAttribute("Name");
                            Vector2 Pos = new Vector2(int.Parse(point.GetAttribute("PosX")), int.Parse(point.GetAttribute("PosY")));
                            int rotate = int.Parse(point.GetAttribute("Rotate"));
                            PointValue value = new PointValue(name, Pos, rotate);
                            // Points are appended to whatever m_startPoint already holds, so
                            // loading twice without clearing it leaves duplicate entries;
                            // m_endPoint behaves the same way.
                            CCreateMap.Instance.m_startPoint.Add(value);
                        }
                    }
                    if (pass.Name.Equals("EndPoint"))
                    {
                        foreach (XmlElement point in pass)
                        {
                            string name = point.GetAttribute("Name");
                            Vector2 Pos = new Vector2(int.Parse(point.GetAttribute("PosX")), int.Parse(point.GetAttribute("PosY")));
                            int rotate = int.Parse(point.GetAttribute("Rotate"));
                            PointValue value = new PointValue(name, Pos, rotate);
                            CCreateMap.Instance.m_endPoint.Add(value);
                        }
                    }

                    if (pass.Name.Equals(Node_Model))
                    {
                        int ArrayId = 0;
                        foreach (XmlElement Array in pass)
                        {
                            for(int i=0;i<m_MapSizeX;i++)
                            {
                                // A cell with no PosN attribute is skipped and keeps its previous
                                // value in m_MapPipeName, so a short row in the file leaves the
                                // rest of that row unchanged.
                                if(Array.HasAttribute(Node_Pos+(i+1)))
                                {
                                   CCreateMap.Instance.m_MapPipeName[ArrayId, i] = Array.GetAttribute(Node_Pos + (i + 1));
                                }
                                
                            }
                            ArrayId++;
                        }
                    }
                    if(pass.Name.Equals(Node_Rotate))
                    {
                        int ArrayId = 0;
                        foreach (XmlElement Rotate in pass)
                        {
                            for (int i = 0; i < m_MapSizeX; i++)
                            {
                                if (Rotate.HasAttribute(Node_Pos + (i + 1)))
                                {
                                    // The stored text must be an integer, or int.Parse throws.
                                    CCreateMap.Instance.m_MapPipeRotationZ[ArrayId, i] = int.Parse(Rotate.GetAttribute(Node_Pos + (i + 1)));
                                }
                            }
                            ArrayId++;
                        }
                    }
                }
                // Stops after the first Pass with that MapID.
                return;
            }
        }
    }

    /// <summary>
    /// 获取地图数量
    /// </summary>
    /// <returns></returns>
    public int GetMapCount()
    {
        // Uses the in-memory document as it was last loaded or edited, without reloading. It
        // returns the MapID of the last Pass in document order, or 0 if there is none. That equals
        // the level count only while ids run 1 to N in order, as MapIDSortRank, SwopMapData and
        // SortMapData leave them.
        XmlNodeList MapList = m_XmlDoc.SelectSingleNode(Node_MapData).ChildNodes;
        int id = 0;
        foreach(XmlElement xml in MapList)
        {
             id = int.Parse(xml.GetAttribute(Node_Pass_MapID));
        }
        return id;
    }


    /// <summary>
    /// 交换下标为A与B的地图数据
    /// </summary>
    /// <param name="_passIdA">下标A</param>
    /// <param name="_passIdB">下标B</param>
    public void SwopMapData(int _passIdA,int _passIdB)
    {
        m_XmlDoc.Load(m_XmlPath);
        XmlNodeList MapList = m_XmlDoc.SelectSingleNode(Node_MapData).ChildNodes;
        // Each id is treated as a 1-based position, so index id-1 must hold the Pass with that id.
        // MapList1 keeps the original order so every old child can be removed, while MapList_ gets
        // reordered. Ids outside 1 to count throw from the List indexer.
        List<XmlElement> MapList_=new List<XmlElement>();
        List<XmlElement> MapList1 = new List<XmlElement>();
        foreach (XmlElement Pass in MapList)
        {
            MapList1.Add(Pass);
            MapList_.Add(Pass);
        }
        // Each element first takes the other's id, then the two swap slots. For example, A=1 and
        // B=3 turn [P1, P2, P3] into [P3, P2, P1] with ids 1, 2, 3.
        MapList_[_passIdA-1].SetAttribute(Node_Pass_MapID, _passIdB.ToString());
        MapList_[_passIdB - 1].SetAttribute(Node_Pass_MapID, _passIdA.ToString());
        XmlElement xmlm = MapList_[_passIdA - 1];
        MapList_[_passIdA - 1] = MapList_[_passIdB - 1];
        MapList_[_passIdB - 1] = xmlm;
        XmlElement MapData = m_XmlDoc.SelectSingleNode(Node_MapData) as XmlElement;
        // Removing every child and appending them again in list order is how the XML order
        // actually changes.
        for(int i=0;i<MapList1.Count;i++)
        {
            MapData.RemoveChild(MapList1[i]);
        }
        foreach(XmlElement Pass in MapList_)
        {
            MapData.AppendChild(Pass);
        }
        m_XmlDoc.Save(m_XmlPath);
    }

    /// <summary>
    /// 重新排序地图数据
    /// </summary>
    /// <param name="_TargetId">目标下标</param>
    /// <param name="_NeedChangeId">需要被替换进行排序的下标</param>
    public void SortMapData(int _TargetId, int _NeedChangeId)
    {
        m_XmlDoc.Load(m_XmlPath);
        XmlNodeList MapList = m_XmlDoc.SelectSingleNode(Node_MapData).ChildNodes;
        // Moves the Pass at position _NeedChangeId so it ends up directly after the entry that was
        // at position _TargetId, shifting the entries in between by one. When the two ids are
        // equal, neither branch runs and the document is rewritten unchanged.
        List<XmlElement> MapList_=new List<XmlElement>();
        List<XmlElement> MapList1 = new List<XmlElement>();
        foreach(XmlElement Pass in MapList)
        {
            MapList1.Add(Pass);
            MapList_.Add(Pass);
        }
        XmlElement NeedChangeIdElement = MapList_[_NeedChangeId - 1];
        // Moving a level up: with _TargetId=2 and _NeedChangeId=5, [P1..P5] becomes [P1, P2, P5,
        // P3, P4], and the entries from index _TargetId onward are renumbered 3, 4, 5.
        if (_NeedChangeId > _TargetId)
        {
            for (int i = _NeedChangeId - 1; i > _TargetId; i--)
            {
                MapList_[i] = MapList_[i - 1];
            }
            MapList_[_TargetId] = NeedChangeIdElement;
            for (int i = _TargetId; i < _NeedChangeId; i++)
            {
                MapList_[i].SetAttribute(Node_Pass_MapID, (i + 1).ToString());
            }
        }
        else if (_NeedChangeId < _TargetId)
        {
            // Moving a level down: with _NeedChangeId=2 and _TargetId=5, P3 to P5 shift one slot
            // left and take ids 2 to 4, then P2 goes into the last slot with id 5, giving [P1, P3,
            // P4, P5, P2].
            for (int i = _NeedChangeId - 1; i < _TargetId - 1; i++)
            {
                MapList_[i] = MapList_[i + 1];
                MapList_[i].SetAttribute(Node_Pass_MapID, (i + 1).ToString());
            }
            MapList_[_TargetId - 1] = NeedChangeIdElement;
            MapList_[_TargetId - 1].SetAttribute(Node_Pass_MapID, _TargetId.ToString());
        }
        // Rebuilds the children the same way as SwopMapData: remove all of them, then append them
        // in the new order.
        XmlElement MapData = m_XmlDoc.SelectSingleNode(Node_MapData) as XmlElement;
        for(int i=0;i<MapList1.Count;i++)
        {
            MapData.RemoveChild(MapList1[i]);
        }
        foreach(XmlElement Pass in MapList_)
        {
            MapData.AppendChild(Pass);
        }
        m_XmlDoc.Save(m_XmlPath);
    }
}
