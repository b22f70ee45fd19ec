// A stand-in for the Unity engine, which can't be had here: the frame, input, 2D raycasts, scenes and the event system.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

[assembly: InternalsVisibleTo( "Host" )]

namespace UnityEngine
{
    // What the engine runs: the frames, the scene loads and the end of a run; the host drives it.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool Quit;
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static string nextScene;
        static GameObject s_Pressed;

        // What a script throws is printed, and the run goes on.
        public static void Safely( Action action )
        {
            try { action(); }
            catch( Exception e ) { Console.WriteLine( e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message ); }
        }

        static bool Live( MonoBehaviour s ) => s && s.gameObject.activeInHierarchy;

        public static void Frame()
        {
            for( int i = 0; i < scripts.Count; ++i )
            {
                if( !scripts[ i ].started && Live( scripts[ i ] ) )
                {
                    scripts[ i ].started = true;
                    scripts[ i ].Call( "Start" );
                }
            }
            if( Input.down[ 0 ] )
            {
                // Presses go to the first collider hit that has a down handler itself; Unity's
                // event system takes the topmost hit and looks for a handler up through its
                // parents.
                s_Pressed = Physics2D.RaycastAll( Input.mousePosition, Vector2.zero ).Select( h => h.transform.gameObject ).FirstOrDefault( o => o.GetComponent<IPointerDownHandler>() != null );
                if( s_Pressed )
                    Safely( () => s_Pressed.GetComponent<IPointerDownHandler>().OnPointerDown( new PointerEventData() ) );
            }
            if( Input.released && s_Pressed && s_Pressed.GetComponent<IPointerUpHandler>() != null )
                Safely( () => s_Pressed.GetComponent<IPointerUpHandler>().OnPointerUp( new PointerEventData() ) );
            foreach( MonoBehaviour s in scripts.Where( s => s.started ).ToList() )
            {
                if( Live( s ) )
                    s.Call( "Update" );
            }
            foreach( Object o in doomed.ToList() )
                Remove( o );
            doomed.Clear();
            if( nextScene != null )
                Load( nextScene );
            Input.down[ 0 ] = Input.down[ 1 ] = Input.released = false;
            Input.key = null;
        }

        static void Remove( Object o )
        {
            o.destroyed = true;
            if( o is Component c )
                c.gameObject.components.Remove( c );
            if( o is MonoBehaviour script )
                scripts.Remove( script );
            if( o is GameObject g )
            {
                g.transform.SetParent( null );
                GameObject.all.Remove( g );
                g.components.ToList().ForEach( Remove );
                g.transform.children.ToList().ForEach( t => Remove( t.gameObject ) );
            }
        }

        // Every object not kept by DontDestroyOnLoad goes, and the scene is built anew.
        public static void Load( string scene )
        {
            nextScene = null;
            Clear( false );
            Scenes[ scene ]();
        }

        // Every object goes at once, kept or not, with all that is pending.
        public static void Clear( bool all )
        {
            GameObject.all.Where( o => o.transform.parent == null && ( all || !o.kept ) ).ToList().ForEach( Remove );
            if( all )
            {
                doomed.Clear();
                Quit = false;
            }
        }
    }

    public enum KeyCode { E, Q }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static readonly bool[] down = new bool[ 2 ];
        internal static bool released;
        internal static KeyCode? key;

        /// <summary>
        /// Only buttons 0 and 1 exist here, so 2 throws; Unity also accepts 2.
        /// </summary>
        public static bool GetMouseButtonDown( int button ) => down[ button ];
        public static bool GetKeyDown( KeyCode k ) => key == k;

        // Set by the host for the next frame.
        public static void Press( int button ) => down[ button ] = true;
        public static void Release() => released = true;
        public static void Key( KeyCode k ) => key = k;
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public class BoxCollider2D : Component { }

    public static class Physics2D
    {
        // Every collider (a 1×1 square) that holds the point, nearest the camera first, then in the order they were made.
        public static RaycastHit2D[] RaycastAll( Vector2 origin, Vector2 direction ) =>
            GameObject.all.Where( o => o.activeInHierarchy && o.GetComponent<BoxCollider2D>() != null
                && Math.Abs( o.transform.position.x - origin.x ) <= 0.5f && Math.Abs( o.transform.position.y - origin.y ) <= 0.5f )
            .OrderBy( o => o.transform.position.z ).Select( o => new RaycastHit2D { transform = o.transform } ).ToArray();
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    // An orthographic camera: screen x and y are world x and y.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first camera made, whatever its tag; Unity takes the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.all.Select( o => o.GetComponent<Camera>() ).FirstOrDefault( c => c != null );
        public Ray ScreenPointToRay( Vector3 p ) => new Ray { origin = new Vector3( p.x, p.y, transform.position.z ) };
        public Vector3 ScreenToWorldPoint( Vector3 p ) => new Vector3( p.x, p.y, transform.position.z + p.z );
    }

    public static class Application
    {
        public static string dataPath;
        public static void Quit() => Engine.Quit = true;
    }

    public static class Debug
    {
        public static void Log( object message ) => Console.WriteLine( message );
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
    }

    public class Sprite : Object { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute( string header ) { }
    }

    public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Carried out at the end of the frame.
        public static void LoadScene( string sceneName ) => Engine.nextScene = sceneName;
        /// <summary>
        /// Returns nothing here; Unity returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync( string sceneName ) => Engine.nextScene = sceneName;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown( PointerEventData eventData ); }
    public interface IPointerUpHandler { void OnPointerUp( PointerEventData eventData ); }
}
