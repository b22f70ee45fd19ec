// The host: plays the Unity engine's part for the game's scripts, through the engine stand-in in stubs/UnityEngine.
// It builds each scene's objects in code, runs the frames, and turns typed commands into mouse, keys and button clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Scene and asset folder come from the first two arguments or the defaults; each line of
    /// standard input then runs as a command until input ends or Quit is set, which is tested
    /// before each read.
    /// </summary>
    public static void Main( string[] args )
    {
        Start( args.Length > 0 ? args[ 0 ] : "Scenes/GameMenu", args.Length > 1 ? args[ 1 ] : "src/Assets" );
        string line;
        while( !Engine.Quit && ( line = Console.ReadLine() ) != null )
            Command( line );
    }

    // Clears what an earlier start left, makes the game's first object, loads the scene and runs its first frame.
    public static void Start( string scene, string assets )
    {
        Application.dataPath = assets;
        // Scenes/SceneMenu and Scenes/Game share the Level builder; each builder is wrapped to
        // print "scene <name>" first, so the output marks every load.
        foreach( KeyValuePair<string, Action> build in new Dictionary<string, Action> { [ "Scenes/MapEditor" ] = MapEditor, [ "Scenes/GameMenu" ] = GameMenu, [ "Scenes/SceneMenu" ] = Level, [ "Scenes/Game" ] = Level } )
            Engine.Scenes[ build.Key ] = () => { Console.WriteLine( "scene " + build.Key ); build.Value(); };
        // Clear(true) also drops objects kept by DontDestroyOnLoad and resets Quit, so a repeated
        // Start begins from nothing.
        Engine.Clear( true );
        // Built before the scene: Awake runs inside AddComponent, makes this the instance and
        // marks it kept, so later scene loads leave it in place.
        GameObject loading = new GameObject( "GameLoading" );
        loading.AddComponent<AudioSource>();
        loading.AddComponent<GameLoadingManager>();
        Engine.Load( scene );
        Engine.Frame();
    }

    public static void Command( string line )
    {
        string[] word = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
        if( word.Length == 0 )
            return;
        // One frame follows unless frames or show changes it; presses, releases and keys are seen
        // in that frame, since Frame clears them at its end.
        int frames = 1;
        // A bad number, a missing word or a null from Find throws in here; the exception is
        // printed and the frames below still run.
        Engine.Safely( () =>
        {
            switch( word[ 0 ] )
            {
                // The camera maps screen x and y straight to world ones, so these are world
                // coordinates; the invariant culture keeps "1.5" a decimal in any locale.
                case "mouse": Input.mousePosition = new Vector3( Number( word[ 1 ] ), Number( word[ 2 ] ), 0 ); break;
                case "press": Input.Press( word.Length > 1 ? int.Parse( word[ 1 ] ) : 0 ); break;
                case "release": Input.Release(); break;
                case "key": Input.Key( Enum.Parse<KeyCode>( word[ 1 ] ) ); break;
                case "call": Call( GameObject.Find( word[ 1 ] ), word[ 2 ], word.Length > 3 ? word[ 3 ] : null ); break;
                // The text is the raw line after its second space, inner spaces kept: "type
                // SortTarget 2 5" writes "2 5".
                case "type": GameObject.Find( word[ 1 ] ).GetComponent<InputField>().text = line.Split( ' ', 3 )[ 2 ]; break;
                case "set": Set( GameObject.Find( word[ 1 ] ), word[ 2 ] ); break;
                case "frames": frames = int.Parse( word[ 1 ] ); break;
                // Runs no frame, so what is printed is the state the last command left.
                case "show": frames = 0; GameObject.all.Where( o => o.transform.parent == null ).ToList().ForEach( o => Show( o.transform, "" ) ); break;
                default: Console.WriteLine( "unknown command: " + word[ 0 ] ); break;
            }
        } );
        for( int i = 0; i < frames && !Engine.Quit; ++i )
            Engine.Frame();
    }

    static float Number( string s ) => float.Parse( s, CultureInfo.InvariantCulture );

    // What a UI button does: a public method of a script on the object, with a whole number or an object as its argument.
    static void Call( GameObject target, string method, string arg )
    {
        // Scripts are tried in the order they were added; the first whose type has a public method
        // of that name is invoked and the search ends.
        foreach( MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList() )
        {
            // GetMethod by name alone also finds static methods and throws when the name is
            // overloaded; Safely prints that.
            MethodInfo m = script.GetType().GetMethod( method );
            if( m == null )
                continue;
            ParameterInfo[] p = m.GetParameters();
            // Only the first parameter is filled: an int takes arg parsed ("3" gives 3), any other
            // type the first object so named, inactive ones too; First throws when there is none.
            object[] args = p.Length == 0 ? null : new object[] { p[ 0 ].ParameterType == typeof( int ) ? int.Parse( arg ) : GameObject.all.First( o => o.name == arg ) };
            m.Invoke( script, args );
            return;
        }
        Console.WriteLine( "no method " + method + " on " + target.name );
    }

    /// <summary>
    /// A Dropdown takes a whole number, clamped to its options and shown in its caption; otherwise
    /// the object must hold a Slider, or the missing component throws.
    /// </summary>
    static void Set( GameObject target, string value )
    {
        if( target.GetComponent<Dropdown>() )
            target.GetComponent<Dropdown>().value = int.Parse( value );
        else
            target.GetComponent<Slider>().value = Number( value );
    }

    static void Show( Transform t, string indent )
    {
        // An inactive object is skipped with everything below it, active children included.
        if( !t.gameObject.activeSelf )
            return;
        GameObject o = t.gameObject;
        // For example "  Title (0, 200, 0) z0": indent, name, tag unless Untagged, local position,
        // z turn.
        string line = indent + o.name + ( o.tag == "Untagged" ? "" : " #" + o.tag ) + " " + t.localPosition + " z" + t.localEulerAngles.z;
        if( o.GetComponent<Text>() ) line += " text=" + o.GetComponent<Text>().text;
        if( o.GetComponent<InputField>() ) line += " text=" + o.GetComponent<InputField>().text;
        if( o.GetComponent<Dropdown>() ) line += " value=" + o.GetComponent<Dropdown>().value;
        if( o.GetComponent<Slider>() ) line += " value=" + o.GetComponent<Slider>().value;
        if( o.GetComponent<Image>() ) line += " sprite=" + o.GetComponent<Image>().sprite?.name;
        if( o.GetComponent<AudioSource>() ) line += " volume=" + o.GetComponent<AudioSource>().volume + " mute=" + o.GetComponent<AudioSource>().mute;
        Console.WriteLine( line );
        for( int i = 0; i < t.childCount; ++i )
            Show( t.GetChild( i ), indent + "  " );
    }

    static GameObject Make( string name, Transform parent = null, float x = 0, float y = 0, float z = 0 )
    {
        GameObject o = new GameObject( name );
        o.transform.SetParent( parent );
        o.transform.localPosition = new Vector3( x, y, z );
        return o;
    }

    // The scenes, built in code with just what their scripts are given; art is blank.
    static void MapEditor()
    {
        Make( "Main Camera", null, 0, 0, -10 ).AddComponent<Camera>();
        GameObject createMap = Make( "CreateMap", null, 0, 0, -1 );
        createMap.AddComponent<EditMap>();
        CCreateMap map = createMap.AddComponent<CCreateMap>();
        Transform board = Make( "Board" ).transform;
        map.m_PipePointParent = Make( "PipePoints", board ).transform;
        map.m_StartPointParent = Make( "StartPoints", board ).transform;
        map.m_EndPointParent = Make( "EndPoints", board ).transform;
        map.m_CreateNewPointParent = Make( "NewPoint", board ).transform;
        // Markers sit at z 1 under Board, so RaycastAll, which sorts hits by z, lists them after
        // colliders with smaller z on the same point.
        Transform markers = Make( "Markers", board, 0, 0, 1 ).transform;
        // Each pass rings a 4×4 grid at x 0..3, y 0..-3; i = 0 gives (-1, 0), (4, 0), (0, 1) and
        // (0, -4), sixteen markers in all.
        for( int i = 0; i < 4; ++i )
        {
            foreach( Vector2 p in new[] { new Vector2( -1, -i ), new Vector2( 4, -i ), new Vector2( i, 1 ), new Vector2( i, -4 ) } )
            {
                GameObject marker = Make( "Marker", markers, p.x, p.y );
                marker.tag = "PointPos";
                marker.AddComponent<BoxCollider2D>();
            }
        }
        // Under an inactive root the templates escape Find, show and raycasts, yet each stays
        // active itself, so an Instantiate copy, placed at the root, is live at once.
        GameObject prefabs = Make( "Prefabs" );
        prefabs.SetActive( false );
        // m_AllObject gets them in this order, Empty at 0 to Cross at 5, each with a collider that
        // copies keep.
        foreach( string name in new[] { "Empty", "StartPoint", "EndPoint", "Straight", "Corner", "Cross" } )
            map.m_AllObject.Add( Make( name, prefabs.transform ).AddComponent<BoxCollider2D>().gameObject );
        // The dropdown needs its caption Text, because setting its value writes the chosen
        // option's text there whenever it has options.
        map.m_MapList = Make( "MapList" ).AddComponent<Dropdown>();
        map.m_MapList.captionText = Make( "Caption", map.m_MapList.transform ).AddComponent<Text>();
        map.m_DoingText = Make( "DoingText" ).AddComponent<Text>();
        map.m_SwopFirstNumber = Make( "SwopFirst" ).AddComponent<InputField>();
        map.m_SwopSecondNumber = Make( "SwopSecond" ).AddComponent<InputField>();
        map.m_SortNeedChangeNumber = Make( "SortNeedChange" ).AddComponent<InputField>();
        map.m_SortTargetNumber = Make( "SortTarget" ).AddComponent<InputField>();
    }

    static void GameMenu()
    {
        Make( "Main Camera", null, 0, 0, -10 ).AddComponent<Camera>();
        CMenu menu = Make( "Menu" ).AddComponent<CMenu>();
        menu.m_gameMenuobject = Make( "MenuObject" );
        Transform buttons = menu.m_gameMenuobject.transform;
        menu.m_gameMenu = Make( "Title", buttons, 0, 200 ).transform;
        menu.m_gameStartButton = Make( "StartButton", buttons, 0, 100 ).transform;
        menu.m_gameIntroduceButton = Make( "IntroduceButton", buttons, 0, 0 ).transform;
        menu.m_gameProducerButton = Make( "ProducerButton", buttons, 0, -100 ).transform;
        menu.m_gameExitButton = Make( "ExitButton", buttons, 0, -200 ).transform;
        menu.m_MenuImage = Make( "MenuImage" );
        menu.m_gameIntroduceText = Make( "IntroduceText", null, 600, 0 ).transform;
        menu.m_gameIntroduceReturn = Make( "IntroduceReturn", null, 600, -200 ).transform;
        menu.m_gameProducerText = Make( "ProducerText", null, 600, 0 ).transform;
        menu.m_gameProducerReturn = Make( "ProducerReturn", null, 600, -200 ).transform;
        menu.m_menuButtonExit = Make( "MenuButtonExit", null, -600, 0 ).transform;
        menu.m_IntroduceMove = Make( "IntroduceMove", null, 0, -200 ).transform;
        menu.m_IntroduceTextMove = Make( "IntroduceTextMove" ).transform;
        menu.m_gameSet = Make( "GameSet" );
        // GameSet starts inactive: CMusicSize's Awake runs at once inside AddComponent, but its
        // Start waits for the first frame after GameSet is made active.
        menu.m_gameSet.SetActive( false );
        CMusicSize music = menu.m_gameSet.AddComponent<CMusicSize>();
        music.m_musicVol = Make( "Volume", menu.m_gameSet.transform ).AddComponent<Slider>();
        music.m_musicVol.value = 1;
        music.m_musickaiguan = Make( "MusicSwitch", menu.m_gameSet.transform ).AddComponent<Image>();
        music.m_musickaiguan.sprite = music.m_on = new Sprite { name = "on" };
        music.m_off = new Sprite { name = "off" };
        // The collider lets a press within half a unit of (300, -300) hit the Logo.
        Make( "Logo", null, 300, -300 ).AddComponent<CMove>().gameObject.AddComponent<BoxCollider2D>();
    }

    static void Level()
    {
        Make( "Main Camera", null, 0, 0, -10 ).AddComponent<Camera>();
        Make( "Level" ).AddComponent<CLevel>();
    }
}
