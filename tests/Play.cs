using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Starts a scene through the host on a copy of MapData.xml and types commands, as a user would.
static class Play
{
    /// <summary>
    /// Path of the map file copy for the current test, set anew by each Start.
    /// </summary>
    public static string File;

    // Map 1 as shipped, then one map more for each name, with that piece at (0,0), turned once more each map.
    public static void Start( string scene, params string[] firstPieces )
    {
        // Each Start works in a fresh temp folder, so one test's saves never reach another.
        string assets = Directory.CreateTempSubdirectory().FullName;
        File = Directory.CreateDirectory( assets + "/StreamingAssets" ).FullName + "/MapData.xml";
        XDocument doc = XDocument.Load( System.AppContext.BaseDirectory + "MapData.xml" );
        for( int i = 0; i < firstPieces.Length; ++i )
        {
            // The copy is deep, so the shipped first Pass stays untouched. First piece "Straight"
            // becomes map 2 turned 1, shown as 270.
            XElement pass = new XElement( doc.Root.Element( "Pass" ) );
            pass.SetAttributeValue( "MapID", i + 2 );
            pass.Element( "Model" ).Element( "Array" ).SetAttributeValue( "Pos1", firstPieces[ i ] );
            pass.Element( "Rotate" ).Element( "Array" ).SetAttributeValue( "Pos1", i + 1 );
            doc.Root.Add( pass );
        }
        doc.Save( File );
        Host.Start( scene, assets );
    }

    public static void Do( params string[] commands )
    {
        foreach( string c in commands )
            Host.Command( c );
    }

    public static CCreateMap Map => CCreateMap.Instance;

    public static string DoingText => Map.m_DoingText.text;

    // The pieces under a parent of the board, as "name@x,y:turn".
    public static string[] On( Transform parent ) => Enumerable.Range( 0, parent.childCount ).Select( i => parent.GetChild( i ) )
        .Select( t => t.gameObject.name.Replace( "(Clone)", "" ) + "@" + t.localPosition.x + "," + t.localPosition.y + ":" + t.localEulerAngles.z ).ToArray();

    /// <summary>
    /// Single throws on no match or on more than one. The ":" keeps (2, -1) from matching (2,
    /// -1.2).
    /// </summary>
    public static string PieceAt( int x, int y ) => On( Map.m_PipePointParent ).Single( p => p.Contains( "@" + x + "," + y + ":" ) );

    // Each Pass of the file as "MapID:first piece".
    public static string Passes() => string.Join( " ", XDocument.Load( File ).Root.Elements()
        .Select( p => p.Attribute( "MapID" ).Value + ":" + p.Element( "Model" ).Element( "Array" ).Attribute( "Pos1" ).Value ) );
}
