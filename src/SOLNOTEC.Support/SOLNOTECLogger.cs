using System;

namespace SOLNOTEC.Support
{
    // hands each message to displayMessage while started, drops it while stopped
    public class SOLNOTECLogger
    {
        public Action<string> displayMessage;

        /// <summary>
        /// Starts stopped, so messages logged before Start are dropped.
        /// </summary>
        bool _isStarted;

        public void Start() { _isStarted = true; }
        public void Stop() { _isStarted = false; }

        public void Log(string message)
        {
            if (_isStarted) displayMessage?.Invoke(message);
        }
    }
}
