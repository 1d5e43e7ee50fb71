using System.Collections.Generic;

namespace SOLNOTEC.SDK.Extension
{
    // the UI's list : entry n (from 1) is named "{item} {n}" and holds the values {name, coverType, n}
    public class CPLLCSDKExtensionUIButtonList
    {
        protected List<string[]> _entries = new List<string[]>();

        public CPLLCSDKExtensionUIButtonList(ICPLLCOwner owner, string coverType, int unused, string item, int number)
        {
            // A number of zero or less gives an empty list. With item "Channel" and number 3,
            // entry index 2 is {"Channel 3", coverType, "3"}.
            for (int n = 1; n <= number; n++) _entries.Add(new string[] { string.Format("{0} {1}", item, n), coverType, n.ToString() });
        }

        public string[] values(int index)
        {
            // Gives null, rather than throwing, for an index outside 0 to Count - 1.
            return index >= 0 && index < _entries.Count ? _entries[index] : null;
        }
    }
}
