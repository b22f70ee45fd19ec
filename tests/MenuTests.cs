/*
 * Each test loads a menu scene through Play and calls the menu, settings and level scripts with
 * call commands. Where panels slide, it lets frames run first. It then checks objects found by
 * name: their positions, whether they are active, an audio source's volume and mute, a chosen
 * level number, or Engine.Quit.
 */
using UnityEngine;
using Xunit;

// The menu's panels, music settings and draggable piece, and the level choice.
public class MenuTests
{
    static Vector3 At( string name ) => GameObject.Find( name ).transform.position;

    /// <summary>
    /// Positions after sliding are compared within 30 units, not exactly.
    /// </summary>
    static void Near( float x, float y, Vector3 p ) => Assert.True( Vector3.Distance( new Vector3( x, y, 0 ), p ) < 30, p.ToString() );

    [Fact]
    public void IntroductionSlidesInAndBack()
    {
        Play.Start( "Scenes/GameMenu" );
        // After 300 frames, the text sits at the centre with its return button below it, and the
        // start button has moved off to the left.
        Play.Do( "call Menu Introduce", "frames 300" );
        Near( 0, 0, At( "IntroduceText" ) );
        Near( 0, -200, At( "IntroduceReturn" ) );
        Near( -600, 0, At( "StartButton" ) );
        // ReturnMenu reverses the slide, sending the return button off to the right.
        Play.Do( "call Menu ReturnMenu", "frames 300" );
        Near( 0, 100, At( "StartButton" ) );
        Near( 600, -200, At( "IntroduceReturn" ) );
    }

    [Fact]
    public void ProducerSlidesInAndBack()
    {
        Play.Start( "Scenes/GameMenu" );
        // Producer slides in the same way, moving the exit button off to the left.
        Play.Do( "call Menu Producer", "frames 300" );
        Near( 0, 0, At( "ProducerText" ) );
        Near( -600, 0, At( "ExitButton" ) );
        Play.Do( "call Menu ReturnMenu2", "frames 300" );
        Near( 0, -200, At( "ExitButton" ) );
        Near( 600, -200, At( "ProducerText" ) );
    }

    [Fact]
    public void SettingsPanelTakesTheMenusPlace()
    {
        Play.Start( "Scenes/GameMenu" );
        Play.Do( "call Menu GameSet" );
        Assert.NotNull( GameObject.Find( "Volume" ) );
        // GameObject.Find returns null for inactive objects, so a null here means neither menu
        // object is showing.
        Assert.Null( GameObject.Find( "MenuObject" ) ?? GameObject.Find( "MenuImage" ) );
        Play.Do( "call Menu GameMenu" );
        Assert.Null( GameObject.Find( "GameSet" ) );
        Assert.NotNull( GameObject.Find( "StartButton" ) );
        Assert.NotNull( GameObject.Find( "MenuImage" ) );
    }

    [Fact]
    public void MusicFollowsTheSliderAndSwitchesOffAndOn()
    {
        Play.Start( "Scenes/GameMenu" );
        AudioSource music = GameObject.Find( "GameLoading" ).GetComponent<AudioSource>();
        // The slider value becomes the volume of the GameLoading audio source.
        Play.Do( "call Menu GameSet", "set Volume 0.4" );
        Assert.Equal( 0.4f, music.volume );
        UnityEngine.UI.Image image = GameObject.Find( "MusicSwitch" ).GetComponent<UnityEngine.UI.Image>();
        // Each switch flips mute and swaps the button sprite between off and on.
        Play.Do( "call GameSet MusicOfforOn" );
        Assert.True( music.mute );
        Assert.Equal( "off", image.sprite.name );
        Play.Do( "call GameSet MusicOfforOn" );
        Assert.False( music.mute );
        Assert.Equal( "on", image.sprite.name );
    }

    [Fact]
    public void LogoFollowsThePointerWhileHeld()
    {
        Play.Start( "Scenes/GameMenu" );
        // The logo, pressed at (300,-300), follows the pointer to (100,50) and stays there after
        // release.
        Play.Do( "mouse 300 -300", "press", "mouse 100 50", "release", "mouse 0 0" );
        Assert.Equal( new Vector3( 100, 50, 0 ), At( "Logo" ) );
        // A later press at (0,0) followed by a move leaves the logo where it was.
        Play.Do( "press", "mouse 20 20" );
        Assert.Equal( new Vector3( 100, 50, 0 ), At( "Logo" ) );
    }

    [Fact]
    public void StartLoadsTheLevelsAndExitEndsTheRun()
    {
        Play.Start( "Scenes/GameMenu" );
        // Starting loads the level scene in place of the menu.
        Play.Do( "call Menu GameStart" );
        Assert.NotNull( GameObject.Find( "Level" ) );
        Assert.Null( GameObject.Find( "Menu" ) );
        Play.Start( "Scenes/GameMenu" );
        Play.Do( "call Menu Exit" );
        Assert.True( Engine.Quit );
    }

    [Fact]
    public void ChosenLevelIsKeptThroughTheLoad()
    {
        Play.Start( "Scenes/SceneMenu" );
        // The chosen level reaches m_level after one frame, and nextLevel adds one to it.
        Play.Do( "call Level ChangeMapId 3", "frames 1" );
        Assert.Equal( 3, GameObject.Find( "Level" ).GetComponent<CLevel>().m_level );
        Play.Do( "call Level nextLevel", "frames 1" );
        Assert.Equal( 4, GameObject.Find( "Level" ).GetComponent<CLevel>().m_level );
        // menu loads the menu scene back.
        Play.Do( "call Level menu" );
        Assert.NotNull( GameObject.Find( "Menu" ) );
    }
}
