// A stand-in for the Unity engine, which can't be had here: objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead( Object o ) => o is null || o.destroyed;
        public static bool operator ==( Object a, Object b ) => ReferenceEquals( a, b ) || ( a is null || b is null ) && Dead( a ) && Dead( b );
        public static bool operator !=( Object a, Object b ) => !( a == b );
        public static implicit operator bool( Object o ) => !Dead( o );
        public override bool Equals( object o ) => base.Equals( o );
        public override int GetHashCode() => base.GetHashCode();

        // A copy at the root named "<name>(Clone)", with its components and children.
        public static T Instantiate<T>( T original ) where T : Object
        {
            // Only a GameObject can be copied here; given a component this throws, whereas Unity
            // copies the component's object and returns the matching component.
            GameObject copy = Copy( original as GameObject );
            copy.name = original.name + "(Clone)";
            return copy as T;
        }

        static GameObject Copy( GameObject original )
        {
            GameObject copy = new GameObject( original.name ) { tag = original.tag, activeSelf = original.activeSelf };
            Transform from = original.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            foreach( Component c in original.components.Where( c => !( c is Transform ) ) )
                copy.Attach( (Component)c.Copy() );
            foreach( Transform child in from.children )
                Copy( child.gameObject ).transform.SetParent( to );
            return copy;
        }

        // Carried out at the end of the frame.
        public static void Destroy( Object obj ) => Engine.doomed.Add( obj );

        public static void DontDestroyOnLoad( Object target ) => ( target as GameObject ?? ( (Component)target ).gameObject ).kept = true;

        internal object Copy() => MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;

        public GameObject( string name )
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add( this );
        }

        public bool activeInHierarchy => activeSelf && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy );

        /// <summary>
        /// Only the flag changes; Unity also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive( bool value ) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Attach( new T() );

        internal Component Attach( Component c )
        {
            c.gameObject = this;
            components.Add( c );
            if( c is MonoBehaviour script )
            {
                script.started = false;
                Engine.scripts.Add( script );
                // Awake runs here even on an inactive object; Unity waits until the object becomes
                // active.
                script.Call( "Awake" );
            }
            return c;
        }

        public static GameObject Find( string name ) => all.FirstOrDefault( o => o.name == name && o.activeInHierarchy );
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print( object message ) => Debug.Log( message );

        // Awake, Start and Update are found by name, as Unity does.
        internal void Call( string method )
        {
            MethodInfo m = GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes );
            if( m != null )
                Engine.Safely( () => m.Invoke( this, null ) );
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_Euler;
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3( 1, 1, 1 );

        public void SetParent( Transform p )
        {
            parent?.children.Remove( this );
            parent = p;
            p?.children.Add( this );
        }

        public int childCount => children.Count;
        public Transform GetChild( int index ) => children[ index ];

        public Vector3 position
        {
            // Parent rotation and scale are ignored here; Unity applies both.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion localRotation
        {
            get { return new Quaternion { eulerAngles = m_Euler }; }
            set { localEulerAngles = value.eulerAngles; }
        }

        // Turns are kept within 0 and 360, as Unity reads them back.
        public Vector3 localEulerAngles
        {
            get { return m_Euler; }
            set { m_Euler = new Vector3( value.x, value.y, ( value.z % 360 + 360 ) % 360 ); }
        }

        public void Rotate( Vector3 eulers ) => localEulerAngles = m_Euler + eulers;
    }
}
