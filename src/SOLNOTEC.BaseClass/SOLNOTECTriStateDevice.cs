/*
 * Holds the state and capability flags of a device that opens, closes and stops, with an optional
 * position and tilt, and declares its commands as empty virtuals. Unlike the switch device,
 * setPosition and setTiltPosition take their target as an argument and nothing here stores it, so
 * an override must update position or tilt itself.
 */
namespace SOLNOTEC.BaseClass
{
    public class SOLNOTECTriStateDevice : SOLNOTECBaseDeviceOpenCloseStop
    {
        double _position;
        bool _hasPosition;
        bool _hasTilt;
        double _tilt;
        bool _hasOpenTilt;
        bool _hasCloseTilt;
        /// <summary>
        /// A fresh instance is created per device, so positionScale is non-null after construction.
        /// </summary>
        SOLNOTECScale _positionScale = new SOLNOTECScale();

        public SOLNOTECTriStateDevice() { }

        public double position
        {
            get { return _position; }
            set { _position = value; }
        }

        public SOLNOTECScale positionScale
        {
            get { return _positionScale; }
            set { _positionScale = value; }
        }

        public bool hasPosition
        {
            get { return _hasPosition; }
            set { _hasPosition = value; }
        }

        public bool hasTilt
        {
            get { return _hasTilt; }
            set { _hasTilt = value; }
        }

        public double tilt
        {
            get { return _tilt; }
            set { _tilt = value; }
        }

        public bool hasOpenTilt
        {
            get { return _hasOpenTilt; }
            set { _hasOpenTilt = value; }
        }

        public bool hasCloseTilt
        {
            get { return _hasCloseTilt; }
            set { _hasCloseTilt = value; }
        }

        /// <summary>
        /// All command hooks are no-ops here, and none of them checks the has-flags first.
        /// </summary>
        public virtual void setOpen() { }
        public virtual void setClose() { }
        public virtual void setStop() { }
        public virtual void setPosition(double value) { }
        public virtual void setTiltOpen() { }
        public virtual void setTiltClose() { }
        public virtual void setTiltPosition(double value) { }
    }
}
