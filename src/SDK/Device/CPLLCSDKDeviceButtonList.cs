using System;
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK.Extension;

namespace SOLNOTEC.SDK.Device
{
    // shows a list-button device as a list on the platform's UI and hands a press of an entry to the device
    public abstract class CPLLCSDKDeviceButtonList
    {
        public Action<string> onConsole;

        ICPLLCOwner _owner;
        SOLNOTECListButtonsDevice _device;
        protected CPLLCSDKExtensionUIButtonList _list;

        public CPLLCSDKDeviceButtonList(ICPLLCOwner owner, SOLNOTECListButtonsDevice device, string item, int number)
        {
            _owner = owner;
            _device = device;
            // newList runs inside this constructor, before any subclass constructor body and
            // before a caller can set onConsole.
            _list = newList(item, number);
        }

        public SOLNOTECListButtonsDevice device() { return _device; }
        public ICPLLCOwner owner() { return _owner; }

        protected abstract CPLLCSDKExtensionUIButtonList newList(string item, int number);

        // the UI's entry : a press of entry index
        public void press(int index)
        {
            onConsole?.Invoke(string.Format("CPLLCSDKDeviceButtonList({0})::press({1})", device().Name, index));
            // values gives null for an index outside the list, and that null is handed to setPress
            // as it is.
            device().setPress(index, _list.values(index));
        }
    }
}
