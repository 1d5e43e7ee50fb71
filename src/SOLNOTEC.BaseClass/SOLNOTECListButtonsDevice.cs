namespace SOLNOTEC.BaseClass
{
    // a device whose buttons are pressed from a list
    public class SOLNOTECListButtonsDevice : SOLNOTECBaseDevice
    {
        /// <summary>
        /// Does nothing in this class. values may be null when the pressed index is outside the
        /// list.
        /// </summary>
        public virtual void setPress(int index, string[] values) { }
    }
}
