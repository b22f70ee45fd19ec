/*
 * Each test starts the map editor through Play and drives it with mouse, key and call commands. It
 * reads the board back as "name@x,y:turn" strings, then saves and reopens the map to check that
 * the change reached the file. Board cells run x from 0 to 3 and y from 0 to -3. m_MapPipe and
 * m_MapPipeRotationZ are indexed as [-y, x], so the cell at (2,-1) is [1,2].
 */
using System.Linq;
using Xunit;

// Place pipes and points, delete points, drag and turn pieces on the map editor's board; each kept by a save.
public class BoardTests
{
    /// <summary>
    /// Writes the open map to the file and reads it back, so later asserts see only what was saved.
    /// </summary>
    static void SaveAndReopen() => Play.Do( "call CreateMap SaveMapById", "call CreateMap RestoreMapById" );

    [Fact]
    public void PlaceAPipeOrThrowItAway()
    {
        Play.Start( "Scenes/MapEditor" );
        // A pushed piece is held under m_CreateNewPointParent and follows the pointer exactly,
        // without snapping to a cell.
        Play.Do( "call CreateMap PushNewGrid Straight", "mouse 2.3 -1.2" );
        Assert.Equal( new[] { "Straight@2.3,-1.2:0" }, Play.On( Play.Map.m_CreateNewPointParent ) );
        // Press 1 drops the held piece without touching the board. A plain press at the same spot
        // then places a new one snapped to the cell, so 2.3,-1.2 becomes 2,-1.
        Play.Do( "press 1" );
        Assert.Empty( Play.On( Play.Map.m_CreateNewPointParent ) );
        Assert.Equal( "Empty@2,-1:0", Play.PieceAt( 2, -1 ) );
        Play.Do( "call CreateMap PushNewGrid Straight", "press" );
        Assert.Equal( "Straight@2,-1:0", Play.PieceAt( 2, -1 ) );
        Assert.Equal( "Straight", Play.Map.m_MapPipe[ 1, 2 ].m_ObjectName );
        SaveAndReopen();
        Assert.Equal( "Straight@2,-1:0", Play.PieceAt( 2, -1 ) );
        // Placing replaces the cell's piece rather than adding one, so the 4 by 4 board still has
        // 16.
        Assert.Equal( 16, Play.Map.m_PipePointParent.childCount );
    }

    [Fact]
    public void PlacePointsOnFreeMarkersOnly()
    {
        Play.Start( "Scenes/MapEditor" );
        // Pushing the StartPoint after the Straight leaves a single held piece. Pressing on board
        // cell (1,-1) or on the existing start at (-1,0) places nothing.
        Play.Do( "call CreateMap PushNewGrid Straight", "call CreateMap PushStartPoint StartPoint", "mouse 1 -1", "press", "release", "mouse -1 0", "press" );
        Assert.Equal( "Empty@1,-1:0", Play.PieceAt( 1, -1 ) );
        Assert.Single( Play.Map.m_startPoint );
        Assert.Single( Play.On( Play.Map.m_CreateNewPointParent ) );
        // The start point lands at (2,1). The end point pressed at (3,3) is not placed, and press
        // 1 drops it.
        Play.Do( "mouse 2 1", "press", "call CreateMap PushEndPoint EndPoint", "mouse 3 3", "press", "press 1" );
        Assert.Empty( Play.On( Play.Map.m_CreateNewPointParent ) );
        Play.Do( "call CreateMap PushEndPoint EndPoint", "mouse 4 0", "press" );
        SaveAndReopen();
        Assert.Equal( new[] { "StartPoint@-1,0:0", "StartPoint@2,1:0" }, Play.On( Play.Map.m_StartPointParent ) );
        Assert.Equal( new[] { "EndPoint@4,-3:0", "EndPoint@4,0:0" }, Play.On( Play.Map.m_EndPointParent ) );
    }

    [Fact]
    public void DeletePointsButTheLastOfEach()
    {
        Play.Start( "Scenes/MapEditor" );
        Play.Do( "call CreateMap PushStartPoint StartPoint", "mouse 0 -4", "press" );
        // With the delete tool, (-1,0) is removed, while (0,-4) and (4,-3) stay because each is
        // then the only point of its kind.
        Play.Do( "call CreateMap DeletePoint", "mouse -1 0", "press", "mouse 0 -4", "press", "mouse 4 -3", "press", "press 1" );
        Assert.Equal( new[] { "StartPoint@0,-4:0" }, Play.On( Play.Map.m_StartPointParent ) );
        Assert.Equal( new[] { "EndPoint@4,-3:0" }, Play.On( Play.Map.m_EndPointParent ) );
        // After press 1, pressing the remaining start point leaves it in place.
        Play.Do( "mouse 0 -4", "press" );
        SaveAndReopen();
        Assert.Equal( new[] { "StartPoint@0,-4:0" }, Play.On( Play.Map.m_StartPointParent ) );
        // m_startPoint follows the deletions too and holds only (0,-4).
        Assert.Equal( new[] { new UnityEngine.Vector2( 0, -4 ) }, Play.Map.m_startPoint.Select( p => p.m_Pos ) );
    }

    [Fact]
    public void DragSwapsTwoPiecesOrGoesBack()
    {
        // Map 2 holds a Cross at (0,0) with one turn, shown as 270 degrees.
        Play.Start( "Scenes/MapEditor", "Cross" );
        Play.Do( "set MapList 2", "call CreateMap OpenMapById", "mouse 0 0", "press", "mouse 1.6 -2.2" );
        Assert.Equal( "Cross@1.6,-2.2:270", Play.On( Play.Map.m_PipePointParent ).Single( p => p.StartsWith( "Cross" ) ) );
        // Released at (7,7), off the board, the piece returns to its own cell.
        Play.Do( "mouse 7 7", "release" );
        Assert.Equal( "Cross@0,0:270", Play.PieceAt( 0, 0 ) );
        // Dropped on (2,-2), it trades places with the Empty there, and m_MapPipe[2,2] stores its
        // own indices as its position.
        Play.Do( "mouse 0 0", "press", "mouse 2 -2", "release" );
        Assert.Equal( "Cross@2,-2:270", Play.PieceAt( 2, -2 ) );
        Assert.Equal( "Empty@0,0:0", Play.PieceAt( 0, 0 ) );
        Assert.Equal( ( 2, 2 ), ( Play.Map.m_MapPipe[ 2, 2 ].m_PosX, Play.Map.m_MapPipe[ 2, 2 ].m_PosY ) );
        Assert.Equal( "Empty", Play.Map.m_MapPipe[ 0, 0 ].m_ObjectName );
        SaveAndReopen();
        Assert.Equal( "Cross@2,-2:270", Play.PieceAt( 2, -2 ) );
        Assert.Equal( "Empty@0,0:0", Play.PieceAt( 0, 0 ) );
    }

    [Fact]
    public void TurnAHeldPiece()
    {
        Play.Start( "Scenes/MapEditor" );
        Play.Do( "mouse 1 -3", "press", "key E", "key E" );
        Assert.Equal( 2, Play.Map.m_MapPipeRotationZ[ 3, 1 ] );
        // E adds one turn per key and Q takes one away, wrapping within 0 to 3, so 2 - 3 gives 3.
        // n turns show as (360 - 90n) mod 360: 1 is 270, 2 is 180, 3 is 90.
        Play.Do( "key Q", "key Q", "key Q", "release" );
        Assert.Equal( "Empty@1,-3:90", Play.PieceAt( 1, -3 ) );
        Assert.Equal( 3, Play.Map.m_MapPipeRotationZ[ 3, 1 ] );
        SaveAndReopen();
        Assert.Equal( "Empty@1,-3:90", Play.PieceAt( 1, -3 ) );
    }
}
