/*
 * Turns extended debug logging on or off for a driver module and keeps it in step with flag files.
 * The constructor sets the state from atStart and starts the logger if that state is on. Start
 * reads the driver version from the assembly and begins watching two flag files in the key folder:
 * one named after the assembly and one development flag. On any file change, setIt recomputes the
 * state as atStart or either flag set, and only when it differs prints to the console, starts or
 * stops the logger and raises onChanged. Dispose disposes both watchers and stops the logger.
 */
using System;
using System.Reflection;
using SOLNOTEC.Support;
using Crestron.SimplSharp;

namespace SOLNOTEC.License
{
    public class SOLNOTECDebugSwitch : IDisposable
    {
        public Action<bool> onChanged;
        public Action<string, Exception> onException;
        public Action<string> onConsole;

        bool _isOn;
        SOLNOTECLogger _Logger = new SOLNOTECLogger();
        Assembly _assembly;
        string _module;
        bool _atStart;
        /// <summary>
        /// Placeholder shown until Start reads the embedded version; Start puts it back when no
        /// version is found.
        /// </summary>
        string _driverVersion = "x.x.x.x";
        SOLNOTECFileFlag _fileKey;
        SOLNOTECFileFlag _fileDevelopment;

        public SOLNOTECDebugSwitch(Assembly assembly, string module, bool atStart)
        {
            _assembly = assembly;
            _module = module;
            _atStart = atStart;
            setIsOn(atStart);
            // This calls the private start, not Start: it only runs the logger, and no file
            // watchers exist until Start is called.
            if (isOn) start();
        }

        public SOLNOTECLogger Logger { get { return _Logger; } }
        private void setLogger(SOLNOTECLogger logger) { _Logger = logger; }
        public bool isOn { get { return _isOn; } }
        private void setIsOn(bool value) { _isOn = value; }
        public string driverVersion { get { return _driverVersion; } }
        private void setDriverVersion(string version) { _driverVersion = version; }

        public void Dispose()
        {
            onConsole?.Invoke("Dispose ... logger, file keys");
            _fileKey?.Dispose();
            _fileDevelopment?.Dispose();
            Logger?.Stop();
        }

        public void Start()
        {
            string assemblyName = _assembly.GetName().Name;
            setDriverVersion(SOLNOTECLicenseFiles.driverVersion(_assembly));
            if (driverVersion == string.Empty) setDriverVersion("x.x.x.x");
            onConsole?.Invoke("Start : " + assemblyName); // driver is about to load
            if (_atStart) CrestronConsole.PrintLine("{0} Driver Version {1} : Extended debugging json logs are on", _module, driverVersion);

            // monitor license folder files for a matching SU key and flag entry (use the prg name) or a development context flag (hint : use an empty file) 
            _fileKey = new SOLNOTECFileFlag(SOLNOTECLicenseFolders.cKey, assemblyName);
            _fileDevelopment = new SOLNOTECFileFlag(SOLNOTECLicenseFolders.cKey, SOLNOTECLicenseFolders.cDevelopment);
            // Both watchers share the same handlers, so a change in either file leads to the same
            // recomputation in setIt.
            foreach (SOLNOTECFileFlag file in new SOLNOTECFileFlag[] { _fileKey, _fileDevelopment })
            {
                file.onException = setException;
                file.onChanged = fileDidChange;
                file.Start();
            }
        }

        public void Log(string message)
        {
            Logger.Log(message);
        }

        void setIt()
        {
            onConsole?.Invoke("setIt");
            // atStart pins logging on, so removing the flag files never turns it off; a watcher
            // that is still null before Start counts as not set.
            bool onWithFlags = _atStart || (_fileKey?.isSet ?? false) || (_fileDevelopment?.isSet ?? false);
            if (onWithFlags == isOn) return; // settings are not changing

            CrestronConsole.PrintLine("{0} Driver Version {1} Extended debugging json logs are {2}", _module, driverVersion, onWithFlags ? "On" : "Off");
            setIsOn(onWithFlags);
            if (onWithFlags) start(); else Logger.Stop();
            onChanged?.Invoke(onWithFlags);
        }

        void start()
        {
            Logger.Start();
            // The display hook is only filled when empty, so a handler a caller already assigned
            // is kept; log prints the module name, the words Driver Version and then the message.
            if (Logger.displayMessage is null) Logger.displayMessage = log;
        }

        private void setException(string method, Exception exception)
        {
            onException?.Invoke(method, exception);
        }

        private void fileDidChange(bool value)
        {
            setIt();
        }

        private void log(string message)
        {
            CrestronConsole.PrintLine("{0} Driver Version {1}", _module, message);
        }
    }
}
