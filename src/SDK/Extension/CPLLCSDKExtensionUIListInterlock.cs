/*
 * Adds a current entry to the UI button list. Current starts empty, and only setMode changes it.
 */
namespace SOLNOTEC.SDK.Extension
{
    // the interlocked list : one current entry at the most
    public class CPLLCSDKExtensionUIListInterlock : CPLLCSDKExtensionUIButtonList
    {
        string _current = string.Empty;

        public CPLLCSDKExtensionUIListInterlock(ICPLLCOwner owner, string coverType, int unused, string item, int number) : base(owner, coverType, unused, item, number) { }

        public string Current { get { return _current; } }

        public void setMode(string mode)
        {
            // A mode that names no entry clears Current. For example, "Channel 9" in a list of
            // three entries gives an empty Current.
            _current = _entries.Exists(entry => entry[0] == mode) ? mode : string.Empty;
        }
    }
}
