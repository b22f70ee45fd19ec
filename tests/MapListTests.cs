/*
 * Each test seeds the file through Play.Start, which adds maps 2 and up, each with a named first
 * piece turned once more per map. It then calls CCreateMap's map-list commands and checks the file
 * with Play.Passes, the board with PieceAt and On, and the status line with DoingText. The
 * dropdown's index is the map number, so three maps give four options. Index 0 opens an empty
 * board and saves nothing.
 */
using System.IO;
using Xunit;

// Open, step, create, save, restore, delete, swap and move maps in the map editor.
public class MapListTests
{
    [Fact]
    public void OpenShowsTheChosenMap()
    {
        Play.Start( "Scenes/MapEditor", "Straight", "Corner" );
        Play.Do( "set MapList 3", "call CreateMap OpenMapById" );
        // Map 3 was seeded with two turns, which show as 180 degrees.
        Assert.Equal( "Corner@0,0:180", Play.PieceAt( 0, 0 ) );
        Assert.Equal( "Empty@3,-3:0", Play.PieceAt( 3, -3 ) );
        Assert.Equal( 16, Play.Map.m_PipePointParent.childCount );
        Assert.Equal( new[] { "StartPoint@-1,0:0" }, Play.On( Play.Map.m_StartPointParent ) );
        Assert.Equal( "你打开了一个第 3关的地图", Play.DoingText );
        // Index 0 clears the board, start and end points included.
        Play.Do( "set MapList 0", "call CreateMap OpenMapById" );
        Assert.Equal( 0, Play.Map.m_PipePointParent.childCount + Play.Map.m_StartPointParent.childCount + Play.Map.m_EndPointParent.childCount );
    }

    [Fact]
    public void StepIsHeldWithinTheMaps()
    {
        Play.Start( "Scenes/MapEditor", "Straight" );
        // From map 1, a step of +1 opens map 2, whose Straight has one turn and shows as 270.
        Play.Do( "call CreateMap ChangeMapListOpen 1" );
        Assert.Equal( "Straight@0,0:270", Play.PieceAt( 0, 0 ) );
        // The dropdown clamps to 0 through options.Count - 1. With two maps that is 0 to 2, so a
        // second +1 stays at 2.
        Play.Do( "call CreateMap ChangeMapListOpen 1" );
        Assert.Equal( 2, Play.Map.m_MapList.value );
        Assert.Equal( "第 2 关", Play.Map.m_MapList.captionText.text );
        // Three steps of -1 go 2, 1, 0 and then stay at 0, leaving the board empty.
        Play.Do( "call CreateMap ChangeMapListOpen -1", "call CreateMap ChangeMapListOpen -1", "call CreateMap ChangeMapListOpen -1" );
        Assert.Equal( 0, Play.Map.m_MapList.value );
        Assert.Equal( 0, Play.Map.m_PipePointParent.childCount );
    }

    [Fact]
    public void CreateAppendsAnEmptyMapAndOpensIt()
    {
        Play.Start( "Scenes/MapEditor", "Straight" );
        // The new map takes the next number, 3, with an Empty first piece. It is opened at once,
        // as index 3 among 4 options.
        Play.Do( "call CreateMap CreateMapById" );
        Assert.Equal( "1:Empty 2:Straight 3:Empty", Play.Passes() );
        Assert.Equal( 4, Play.Map.m_MapList.options.Count );
        Assert.Equal( 3, Play.Map.m_MapList.value );
        Assert.Equal( "Empty@0,0:0", Play.PieceAt( 0, 0 ) );
        Assert.Equal( new[] { "EndPoint@4,-3:0" }, Play.On( Play.Map.m_EndPointParent ) );
        Assert.Equal( "你创建了第 3关的地图，诺,就现在这张", Play.DoingText );
    }

    [Fact]
    public void SaveWritesTheBoardAndRestoreDropsWhatWasNotSaved()
    {
        Play.Start( "Scenes/MapEditor", "Straight", "Tee" );
        // Saving map 1 changes only its own Pass in the file.
        Play.Do( "call CreateMap PushNewGrid Cross", "mouse 0 0", "press", "call CreateMap SaveMapById" );
        Assert.Equal( "1:Cross 2:Straight 3:Tee", Play.Passes() );
        Assert.Equal( "你悄悄保存了第 1关的地图", Play.DoingText );
        Play.Do( "call CreateMap PushNewGrid Corner", "mouse 0 0", "press" );
        Assert.Equal( "Corner@0,0:0", Play.PieceAt( 0, 0 ) );
        // Restoring reloads map 1 from the file, dropping the unsaved Corner.
        Play.Do( "call CreateMap RestoreMapById" );
        Assert.Equal( "Cross@0,0:0", Play.PieceAt( 0, 0 ) );
        string before = File.ReadAllText( Play.File );
        // Saving at index 0 leaves the file byte for byte the same.
        Play.Do( "set MapList 0", "call CreateMap SaveMapById" );
        Assert.Equal( before, File.ReadAllText( Play.File ) );
        // Opening map 3 and saving it at once leaves the pass list as it was.
        Play.Do( "set MapList 3", "call CreateMap OpenMapById", "call CreateMap SaveMapById" );
        Assert.Equal( "1:Cross 2:Straight 3:Tee", Play.Passes() );
    }

    [Fact]
    public void DeleteRenumbersAndOpensTheNextOrTheLast()
    {
        Play.Start( "Scenes/MapEditor", "Straight", "Corner" );
        // Deleting map 2 renumbers map 3 to 2 and opens it, its Corner still at 180.
        Play.Do( "set MapList 2", "call CreateMap DeleteMapById" );
        Assert.Equal( "1:Empty 2:Corner", Play.Passes() );
        Assert.Equal( "Corner@0,0:180", Play.PieceAt( 0, 0 ) );
        // Deleting the last map opens the one before it, here map 1.
        Play.Do( "call CreateMap DeleteMapById" );
        Assert.Equal( "1:Empty", Play.Passes() );
        Assert.Equal( 1, Play.Map.m_MapList.value );
        Assert.Equal( "Empty@0,0:0", Play.PieceAt( 0, 0 ) );
    }

    [Fact]
    public void SwapExchangesTwoMapsAndRefusesBadNumbers()
    {
        Play.Start( "Scenes/MapEditor", "Straight", "Corner" );
        // A map swapped with itself is refused.
        Play.Do( "type SwopFirst 3", "type SwopSecond 3", "call CreateMap SwopMapById" );
        Assert.Equal( "你在逗我?", Play.DoingText );
        // Map 4 is past the three maps, so the swap is refused and the file keeps its order.
        Play.Do( "type SwopSecond 4", "call CreateMap SwopMapById" );
        Assert.Equal( "交换的时候有一个值大于了最大地图个数", Play.DoingText );
        Assert.Equal( "1:Empty 2:Straight 3:Corner", Play.Passes() );
        // Maps 3 and 1 trade places, and the open board shows the Corner at 180.
        Play.Do( "type SwopSecond 1", "call CreateMap SwopMapById" );
        Assert.Equal( "1:Corner 2:Straight 3:Empty", Play.Passes() );
        Assert.Equal( "Corner@0,0:180", Play.PieceAt( 0, 0 ) );
    }

    [Fact]
    public void MovePutsAMapBehindAnotherAndRefusesBadNumbers()
    {
        Play.Start( "Scenes/MapEditor", "Straight", "Corner" );
        // Moving a map behind itself is refused, and so is a target past the last map.
        Play.Do( "type SortNeedChange 2", "type SortTarget 2", "call CreateMap SortMapById" );
        Assert.Equal( "你在逗我?", Play.DoingText );
        Play.Do( "type SortTarget 4", "call CreateMap SortMapById" );
        Assert.Equal( "排序的时候有一个值大于了最大地图个数", Play.DoingText );
        // Target 0 puts map 3 in front, giving Corner, Empty, Straight.
        Play.Do( "type SortNeedChange 3", "type SortTarget 0", "call CreateMap SortMapById" );
        Assert.Equal( "1:Corner 2:Empty 3:Straight", Play.Passes() );
        // Map 1, now Corner, goes behind map 3 and the others move up, giving Empty, Straight,
        // Corner.
        Play.Do( "type SortNeedChange 1", "type SortTarget 3", "call CreateMap SortMapById" );
        Assert.Equal( "1:Empty 2:Straight 3:Corner", Play.Passes() );
        Assert.Equal( "你把第1 关放到第3关地图后面", Play.DoingText );
    }
}
