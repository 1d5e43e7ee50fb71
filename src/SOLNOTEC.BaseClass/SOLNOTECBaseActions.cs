/*
 * Holds the callbacks that a linking class raises, plus a settable linked flag. Nothing here
 * raises them or changes isLinked by itself.
 */
using System;

namespace SOLNOTEC.BaseClass
{
    public class SOLNOTECBaseActions
    {
        public Action<string> onConsole;
        public Action<string> onError;
        public Action<string, Exception> onException;
        public Action onBegin;
        public Action onEnd;
        public Action<SOLNOTECBaseDevice> onAdd;

        bool _isLinked;

        public bool isLinked
        {
            get { return _isLinked; }
            set { _isLinked = value; }
        }
    }
}
