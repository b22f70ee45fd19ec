// A stand-in for the Unity engine, which can't be had here: the UI parts the scripts use.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
        }

        int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public Text captionText;

        // Held within the options; setting it shows its option's text in the caption.
        public int value
        {
            get { return m_Value; }
            set
            {
                m_Value = System.Math.Clamp( value, 0, System.Math.Max( options.Count - 1, 0 ) );
                if( options.Count > 0 )
                    captionText.text = options[ m_Value ].text;
            }
        }
    }
}
