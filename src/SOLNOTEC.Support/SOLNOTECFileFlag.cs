/*
 * Polls one file's existence and reports each change. Start checks once straight away, then a
 * System.Threading.Timer checks again every second on a pool thread. Each check compares against
 * the last known state, raises onChanged only on a difference, and routes any exception to
 * onException. Dispose stops the timer.
 */
using System;
using System.Threading;

namespace SOLNOTEC.Support
{
    // watches one file : set while it is there
    public class SOLNOTECFileFlag : IDisposable
    {
        const int cPollMs = 1000;

        public Action<bool> onChanged;
        public Action<string, Exception> onException;

        string _folder;
        string _name;
        bool _isSet;
        Timer _timer;

        public SOLNOTECFileFlag(string folder, string name)
        {
            _folder = folder;
            _name = name;
        }

        public bool isSet { get { return _isSet; } }
        private void setIsSet(bool value) { _isSet = value; }

        public void Start()
        {
            // Because isSet starts false, this first check raises onChanged(true) at once when the
            // file is already there.
            check(null);
            _timer = new Timer(check, null, cPollMs, cPollMs);
        }

        public void Dispose()
        {
            _timer?.Dispose();
            _timer = null;
        }

        private void check(object state)
        {
            try
            {
                bool exists = SOLNOTECFile.Exists(_folder, _name);
                if (exists == isSet) return;
                setIsSet(exists);
                onChanged?.Invoke(exists);
            }
            catch (Exception exception) { onException?.Invoke("SOLNOTECFileFlag:check", exception); }
        }
    }
}
