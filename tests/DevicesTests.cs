/*
 * Tests linking and pressing through SOLNOTECSydalio and the device helpers built on it. xUnit
 * builds a fresh instance for each test, so sydalio starts new every time. Sent frames collect in
 * sent, and every other callback adds a short string to events in call order. Parallel runs are
 * off for the whole assembly, because the licence tests share folders, console output and
 * environment variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLNOTEC.BaseClass;
using SOLNOTEC.Devices;
using SOLNOTEC.SDK;
using SOLNOTEC.SDK.Device;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DevicesTests
{
    class Owner : ICPLLCOwner { public string coverType { get { return "Remote"; } } }

    readonly List<string> events = new List<string>();
    readonly List<byte[]> sent = new List<byte[]>();
    readonly SOLNOTECSydalio sydalio = new SOLNOTECSydalio();

    public DevicesTests()
    {
        sydalio.onSend = bytes => sent.Add(bytes);
        sydalio.onError = message => events.Add("error " + message);
        sydalio.onException = (method, exception) => events.Add("exception " + method);
        sydalio.onBegin = () => events.Add("begin");
        sydalio.onAdd = device => events.Add("add " + device.Number);
        sydalio.onEnd = () => events.Add("end");
    }

    [Fact]
    public void Link_makes_each_remote_once_without_zero()
    {
        // Zero and the repeated 2 are expected to be dropped, with one onAdd per remaining remote
        // between begin and end.
        sydalio.Link("1,2,0,2,3");
        Assert.True(sydalio.isLinked);
        Assert.Equal(new[] { 1, 2, 3 }, sydalio.Remotes.Select(r => r.Number));
        Assert.Equal(new[] { "begin", "add 1", "add 2", "add 3", "end" }, events);
    }

    [Theory]
    [InlineData("")]
    [InlineData("0")]
    [InlineData("1,x")]
    public void Link_refuses_a_list_with_no_remote(string remotes)
    {
        // A list that is blank, holds only zero or contains a non-number is refused as a whole. So
        // "1,x" links not even remote 1, and a single error starting with "Link" is reported.
        sydalio.Link(remotes);
        Assert.False(sydalio.isLinked);
        Assert.Empty(sydalio.Remotes);
        Assert.StartsWith("error Link", Assert.Single(events));
    }

    [Fact]
    public void Link_caps_at_the_maximum()
    {
        // Sixty numbers give an error first, yet the first 50 are still linked.
        sydalio.Link(string.Join(" ", Enumerable.Range(1, 60)));
        Assert.StartsWith("error", events[0]);
        Assert.Equal(Enumerable.Range(1, 50), sydalio.Remotes.Select(r => r.Number));
    }

    [Fact]
    public void Press_sends_the_frame_with_its_checksum()
    {
        // The expected last byte is the sum of the five bytes before it: 0x54+0+1+0+5 = 0x5A.
        // Remote 300 and value 258 appear big-endian as 01 2C and 01 02, and
        // 0x54+0x01+0x2C+0x01+0x02 = 0x84.
        sydalio.press(1, 5);
        sydalio.press(300, 258);
        Assert.Equal(new byte[] { 0x54, 0x00, 0x01, 0x00, 0x05, 0x5A }, sent[0]);
        Assert.Equal(new byte[] { 0x54, 0x01, 0x2C, 0x01, 0x02, 0x84 }, sent[1]);
    }

    [Fact]
    public void Press_reports_bad_values_a_missing_or_failing_sender()
    {
        // Remote 0 and a value of 70000, too big for the two bytes a frame gives it, each raise an
        // error. A throwing onSend raises an exception and a null onSend an error, and sent stays
        // empty.
        sydalio.press(0, 5);
        sydalio.press(1, 70000);
        sydalio.onSend = bytes => throw new InvalidOperationException();
        sydalio.press(1, 5);
        sydalio.onSend = null;
        sydalio.press(1, 5);
        Assert.Empty(sent);
        Assert.Equal(new[] { "error", "error", "exception", "error" }, events.Select(e => e.Split(' ')[0]));
    }

    [Fact]
    public void Remote_buttons_press_with_the_remote_number()
    {
        // setChannel(3) sends remote 7's frame. setPress takes the channel from the entry's third
        // value, so "4" is sent, while "x" raises an error that names the remote and the index
        // plus one.
        sydalio.Link("7");
        SydalioRemote remote = sydalio.Remotes[0];
        remote.setChannel(3);
        remote.setPress(0, new[] { "Channel 1", "Remote", "4" });
        remote.setPress(1, new[] { "Channel 2", "Remote", "x" });
        Assert.Equal(new byte[] { 0x54, 0, 7, 0, 3, 0x5E }, sent[0]);
        Assert.Equal(4, sent[1][4]);
        Assert.Equal(2, sent.Count);
        Assert.Equal("error Remote 7 button 2 @x not an integer", events.Last());
    }

    [Fact]
    public void Interlock_list_presses_the_remote_and_keeps_one_current_entry()
    {
        sydalio.Link("1");
        // Entry index 1 is "Channel 2" and holds 2 as its third value, which the frame carries.
        // setMode keeps only the name of an existing entry.
        CPLLCSDKDeviceListInterlock list = new CPLLCSDKDeviceListInterlock(new Owner(), sydalio.Remotes[0], "Channel", 3);
        list.press(1);
        Assert.Equal(new byte[] { 0x54, 0, 1, 0, 2, 0x57 }, Assert.Single(sent));
        list.setMode("Channel 3");
        Assert.Equal("Channel 3", list.Current);
        list.setMode("Channel 9");
        Assert.Equal("", list.Current);
    }

    class Switch : SOLNOTECSwitchDevice
    {
        public List<string> calls = new List<string>();
        public override void setOn() { calls.Add("on " + TT); }
        public override void setOff() { calls.Add("off " + TT); }
        public override void setI() { calls.Add("I " + I + " " + TT); }
    }

    [Fact]
    public void Switch_commands_keep_the_fade_and_convert_to_device_units()
    {
        // With a 100 ms unit, the commands keep TT in milliseconds while TTdevice divides it: 1500
        // gives 15, and setting 3 gives back 300. A zero unit is expected to leave TTdevice at
        // 300, equal to TT.
        Switch light = new Switch { TTunitMs = 100 };
        light.setOn(500);
        light.setOff(0);
        light.setI(40, 1500);
        Assert.Equal(new[] { "on 500", "off 0", "I 40 1500" }, light.calls);
        Assert.Equal(15, light.TTdevice);
        light.TTdevice = 3;
        Assert.Equal(300, light.TT);
        light.TTunitMs = 0;
        Assert.Equal(300, light.TTdevice);
    }
}
