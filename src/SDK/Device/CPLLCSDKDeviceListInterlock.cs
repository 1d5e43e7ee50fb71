/*
 * Replaces the button list's factory so it builds an interlock list, then exposes that list's
 * Current value and mode setter, logging each call through onConsole first.
 */
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK.Extension;

namespace SOLNOTEC.SDK.Device
{
    public class CPLLCSDKDeviceListInterlock :CPLLCSDKDeviceButtonList
    {
        public CPLLCSDKDeviceListInterlock(ICPLLCOwner owner,SOLNOTECListButtonsDevice device,string item,int number=10):base(owner,device,item,number){}

        protected override CPLLCSDKExtensionUIButtonList newList(string item, int number)
        {
            onConsole?.Invoke($"CPLLCSDKDeviceListInterlock({device().Name})::newList({item},{number})");
            return new CPLLCSDKExtensionUIListInterlock(owner(), owner().coverType, 100, item, number);
        }
        /// <summary>
        /// Yields an empty string when _list is null or is not an interlock list.
        /// </summary>
        public string Current => (_list as CPLLCSDKExtensionUIListInterlock)?.Current ?? string.Empty;
        /// <summary>
        /// Does nothing beyond logging when _list is not an interlock list.
        /// </summary>
        public void setMode(string mode) {
            onConsole?.Invoke($"CPLLCSDKDeviceListInterlock({device().Name})::mode({mode}");
            (_list as CPLLCSDKExtensionUIListInterlock)?.setMode(mode);
        }
    }
}
