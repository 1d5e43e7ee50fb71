/*
 * Holds a device's identity and state as plain properties, each reading and writing its own field
 * with no checks. Strings start empty rather than null, Number starts at zero and isInitialized
 * starts false. The onConsole callback is only stored here.
 */
using System;

namespace SOLNOTEC.BaseClass
{
    public class SOLNOTECBaseDevice
    {
        public Action<string> onConsole;

        string _name = string.Empty;
        string _id = string.Empty;
        string _manufacturer = string.Empty;
        string _model = string.Empty;
        /// <summary>
        /// In the device tests, each linked remote's Number is its number from the Link list, such
        /// as 1, 2 and 3 for "1,2,0,2,3".
        /// </summary>
        int _number;
        bool _isInitialized;

        public SOLNOTECBaseDevice() { }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }

        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public bool isInitialized
        {
            get { return _isInitialized; }
            set { _isInitialized = value; }
        }
    }
}
