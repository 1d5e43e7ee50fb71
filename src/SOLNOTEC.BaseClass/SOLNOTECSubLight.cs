/*
 * Holds the display and dimming state of one light channel as plain settable properties, with no
 * logic tying them together. A new instance starts shown, absent, off, at level 0, and with its
 * own fresh SOLNOTECScale, so scale is non-null until a caller assigns null.
 */
namespace SOLNOTEC.BaseClass
{
    public class SOLNOTECSubLight
    {
        bool _isPresent;
        /// <summary>
        /// Starts true, unlike the other flags, so a light is shown by default even before
        /// isPresent is set.
        /// </summary>
        bool _isShown = true;
        bool _hasLevel;
        bool _isOn;
        double _level;
        SOLNOTECScale _scale = new SOLNOTECScale();

        public SOLNOTECSubLight() { }

        public bool isPresent
        {
            get { return _isPresent; }
            set { _isPresent = value; }
        }

        public bool isShown
        {
            get { return _isShown; }
            set { _isShown = value; }
        }

        public bool hasLevel
        {
            get { return _hasLevel; }
            set { _hasLevel = value; }
        }

        public bool isOn
        {
            get { return _isOn; }
            set { _isOn = value; }
        }

        public double level
        {
            get { return _level; }
            set { _level = value; }
        }

        public SOLNOTECScale scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
    }
}
