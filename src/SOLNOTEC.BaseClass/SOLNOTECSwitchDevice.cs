namespace SOLNOTEC.BaseClass
{
    public class SOLNOTECSwitchDevice : SOLNOTECBaseDevice
    {
        SOLNOTECSwitchCat _category;
        bool _isDimmable;
        bool _hasIntRamp;
        double _I;
        SOLNOTECScale _IScale = new SOLNOTECScale();
        long _TT;
        /// <summary>
        /// Defaults to 1, so TTdevice equals TT until a unit is set; a zero or negative unit turns
        /// the conversion off in both directions.
        /// </summary>
        long _TTUnitMS = 1;

        public SOLNOTECSwitchDevice() { }

        public SOLNOTECSwitchCat Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public bool isDimmable
        {
            get { return _isDimmable; }
            set { _isDimmable = value; }
        }

        public bool hasIntRamp
        {
            get { return _hasIntRamp; }
            set { _hasIntRamp = value; }
        }

        public double I
        {
            get { return _I; }
            set { _I = value; }
        }

        public SOLNOTECScale IScale
        {
            get { return _IScale; }
            set { _IScale = value; }
        }

        public long TT // all actions take milliseconds regardless of device setting
        {
            get { return _TT; }
            set { _TT = value; }
        }

        public long TTunitMs
        {
            get { return _TTUnitMS; }
            set { _TTUnitMS = value; }
        }

        /// <summary>
        /// Example: with TT 2500 and TTunitMs 100 the getter returns 25, and setting 25 stores TT
        /// 2500. Integer division truncates, so TT 2599 also reads back as 25.
        /// </summary>
        public long TTdevice
        {
            get
            {
                // convert to native device units when a unit is set
                if (TTunitMs > 0) return TT / TTunitMs;
                return TT;
            }

            set
            {
                // convert from device units back to milliseconds when a unit is set
                TT = TTunitMs <= 0 ? value : value * TTunitMs;
            }
        }

        public void setOn(long fade) // units given are in "milliseconds"
        {
            onConsole?.Invoke(string.Format("{0} setOn {1}", Name, fade));
            // TT must be stored before the call below because the override takes no arguments and
            // reads TT itself; setOff and setI follow the same order.
            TT = fade;
            setOn();
        }

        public void setOff(long fade)
        {
            onConsole?.Invoke(string.Format("{0} setOff {1}", Name, fade));
            TT = fade;
            setOff();
        }

        public void setI(double i, long fade)
        {
            onConsole?.Invoke(string.Format("{0} setI {1}% TT : {2} ms", Name, i, fade));
            I = i;
            TT = fade;
            setI();
        }

        /// <summary>
        /// Empty hooks: on a device that doesn't override them, a call is logged by the timed
        /// wrappers and then does nothing.
        /// </summary>
        public virtual void setOn() { }
        public virtual void setOff() { }
        public virtual void setI() { }
        public virtual void setIntUp() { }
        public virtual void setIntDown() { }
        public virtual void setIntStop() { }
    }
}
