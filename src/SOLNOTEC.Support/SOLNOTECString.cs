using System;
using System.Collections.Generic;
using System.Globalization;

namespace SOLNOTEC.Support
{
    public static class SOLNOTECString
    {
        // the whole numbers of a list such as "1,2,3" or "1 2 3" : null when blank or not all whole numbers
        public static List<int> toEvents(string text)
        {
            List<int> events = new List<int>();
            foreach (string part in (text ?? string.Empty).Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // NumberStyles.None refuses signs, spaces and separators. A value such as "-1", or
                // one past int.MaxValue, therefore makes the whole list null. Zero is kept.
                if (!int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out int number)) return null;
                events.Add(number);
            }
            return events.Count == 0 ? null : events;
        }
    }
}
