// The part of a control program that loads SOLNOTEC: links Sydalio remotes and shows each as an interlock list.
// usage: dotnet run --project example -- "1,2,3" 5
using System;
using SOLNOTEC.BaseClass;
using SOLNOTEC.Devices;
using SOLNOTEC.SDK;
using SOLNOTEC.SDK.Device;
using SOLNOTEC.Support;

class Owner : ICPLLCOwner
{
    public string coverType { get { return "Remote"; } }
}

static class Program
{
    static void Main(string[] args)
    {
        string remotes = args.Length > 0 ? args[0] : "1,2,3";
        // int.Parse throws on anything but a whole number, so a bad second argument stops the
        // program before linking.
        int channel = args.Length > 1 ? int.Parse(args[1]) : 5;

        SOLNOTECSydalio sydalio = new SOLNOTECSydalio();
        sydalio.onSend = bytes => Console.WriteLine(SOLNOTECDump.Hex("Send", bytes));
        sydalio.onError = message => Console.WriteLine("Error : " + message);
        sydalio.onException = (method, exception) => Console.WriteLine("Exception : " + method + " " + exception.Message);
        sydalio.onAdd = device =>
        {
            CPLLCSDKDeviceListInterlock list = new CPLLCSDKDeviceListInterlock(new Owner(), (SOLNOTECListButtonsDevice)device, "Channel");
            // Entries are numbered from 1 but indexed from 0, so channel 5 presses entry index 4.
            list.press(channel - 1);
            // setMode must match an entry name exactly; any other text leaves Current empty.
            list.setMode("Channel " + channel);
            Console.WriteLine("{0} Current : {1}", device.Name, list.Current);
        };
        sydalio.Link(remotes);
    }
}
