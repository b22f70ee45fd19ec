/*
 * Checks what the map editor shows before any command runs.
 */
using System.Linq;
using Xunit;

public class HostTests
{
    [Fact]
    public void MapEditorStartsOnMapOne()
    {
        Play.Start( "Scenes/MapEditor" );
        // Cells come row by row: i = 6 gives x = 6 % 4 = 2 and y = -(6 / 4) = -1, so
        // "Empty@2,-1:0".
        Assert.Equal( Enumerable.Range( 0, 16 ).Select( i => "Empty@" + i % 4 + "," + -( i / 4 ) + ":0" ), Play.On( Play.Map.m_PipePointParent ) );
        Assert.Equal( new[] { "StartPoint@-1,0:0" }, Play.On( Play.Map.m_StartPointParent ) );
        Assert.Equal( new[] { "EndPoint@4,-3:0" }, Play.On( Play.Map.m_EndPointParent ) );
        Assert.Equal( "你打开了一个第 1关的地图", Play.DoingText );
    }
}
