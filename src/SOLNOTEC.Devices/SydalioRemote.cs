/*
 * Drives the remotes of a Sydalio controller by building six-byte press frames and passing them to
 * an onSend callback. Link parses a list of remote numbers, drops zeros and duplicates, caps the
 * list at maxRemotes, creates one SydalioRemote per number, marks the controller linked, and
 * reports each remote between onBegin and onEnd. Each remote forwards its button presses and
 * setChannel calls to the controller's press, which range-checks them, encodes the frame with send
 * and calls onSend. onSend must be assigned before any press; otherwise the frame is only logged
 * and an error is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLNOTEC.BaseClass;
using SOLNOTEC.Support;

namespace SOLNOTEC.Devices
{
    public class SydalioRemote : SOLNOTECListButtonsDevice
    {
        public const int cChannel = 2;

        private SOLNOTECSydalio _controller;

        /// <summary>
        /// Created by the controller's initRemote, which passes itself in so that every call on the
        /// remote is routed back to that controller's press.
        /// </summary>
        internal SydalioRemote(SOLNOTECSydalio controller, int remote)
        {
            setController(controller);
            Number = remote;
            ID = string.Format("SydalioRemote_{0}", remote);
            Name = string.Format("Remote {0}", remote);
            Manufacturer = "Sydalio";
            Model = "RFL-03";
            isInitialized = true;
        }

        public SOLNOTECSydalio Controller { get { return _controller; } }
        private void setController(SOLNOTECSydalio controller) { _controller = controller; }
        public override string ToString() { return string.Format("{0} (#{1})", Name, Number); }

        public override void setPress(int index, string[] values)
        {
            Controller.onConsole?.Invoke(string.Format("Remote {0} @ {1}", Number, index));

            // The channel is taken from the third element of values. A null or shorter array gives
            // an empty string, which fails TryParse, so the error names the button as index + 1.
            string chlStr = values != null && values.Length > 2 ? values[2] : string.Empty;
            if (!int.TryParse(chlStr, out int chl))
            {
                Controller.onError?.Invoke(string.Format("{0} button {1} @{2} not an integer", Name, index + 1, chlStr));
                return;
            }

            Controller.press(Number, chl);
        }

        public void setChannel(int channel)
        {
            Controller.onConsole?.Invoke(string.Format("Remote {0} set @ {1}", Number, channel));
            Controller.press(Number, channel);
        }
    }

    // Outgoing Byte Stream - 6 bytes
    //
    // Byte 0       Command Number (84 - press)
    //
    // Byte 1       Remote Address High Byte
    // Byte 2       Remote Address Low Byte
    // 
    // Byte 3       Channel High Byte
    // Byte 4       Channel Low Byte
    // 
    // Byte 5       Checksum: the 8-bit sum of bytes 0 to 4

    public class SOLNOTECSydalio : SOLNOTECBaseActions
    {
        public const byte cmdPress = 84;
        public const int maxRemotes = 50;

        public Action<byte[]> onSend;

        public List<SydalioRemote> Remotes { get; private set; } = new List<SydalioRemote>();
        private void setRemotes(List<SydalioRemote> remotes) { Remotes = remotes; }
        public override string ToString() { return "Sydalio"; }

        public void Link(string remotes)
        {
            onConsole?.Invoke("Link : " + remotes);

            try
            {
                List<int> allRemotes = SOLNOTECString.toEvents(remotes) ?? new List<int>();
                // Zero means not linked and is removed; Distinct keeps first occurrences in order,
                // so 3,0,3,7 becomes 3,7.
                List<int> okRemotes = allRemotes.Where(r => r != 0).Distinct().ToList();

                // not linked from remote - blank or 0
                if (okRemotes.Count == 0)
                {
                    onError?.Invoke("Link : [" + remotes + "] not a valid candidate to begin linking");
                    return;
                }

                // cap remote list at maximum allowed
                if (okRemotes.Count > maxRemotes)
                {
                    onError?.Invoke(string.Format("Link :{0} remotes [ {1} ] is more than the max of {2}", okRemotes.Count, remotes, maxRemotes));
                    // Take keeps the first maxRemotes numbers in input order, so linking still
                    // goes ahead with the excess dropped after the error.
                    okRemotes = okRemotes.Take(maxRemotes).ToList();
                }

                // Replaces the whole list, so a second Link discards the earlier remotes instead
                // of merging with them.
                setRemotes(okRemotes.Select(remote => initRemote(remote)).ToList());
                isLinked = true;

                onBegin?.Invoke();
                foreach (SydalioRemote remote in Remotes) onAdd?.Invoke(remote);
                onEnd?.Invoke();
            }
            catch (Exception e) { onException?.Invoke("Link", e); }
        }

        public static byte[] send(byte command, int remote, int channel)
        {
            // Big-endian 16-bit fields. Example: remote 300 (0x012C) and channel 5 give bytes 84,
            // 1, 44, 0, 5 and checksum 84+1+44+0+5 = 134. The masks keep only the low 16 bits, so
            // press range-checks first.
            byte[] sendBytes = new byte[6] { command, (byte)((remote & 0xFF00) >> 8), (byte)(remote & 0x00ff), (byte)((channel & 0xFF00) >> 8), (byte)(channel & 0x00FF), 0 };
            // The sum is an int; the byte cast keeps its low 8 bits in the default unchecked
            // context, so a sum of 300 becomes 44.
            sendBytes[5] = (byte)(sendBytes[0] + sendBytes[1] + sendBytes[2] + sendBytes[3] + sendBytes[4]); // checksum
            return sendBytes;
        }

        public void press(int remote, int channel)
        {
            onConsole?.Invoke(string.Format("press {0} {1}", remote, channel));
            // Remote must be 1..65535 and channel 0..65535 to fit the two-byte fields; remote 0 is
            // refused, matching its removal in Link.
            if (remote < 1 || remote > UInt16.MaxValue || channel < 0 || channel > UInt16.MaxValue)
            {
                onError?.Invoke(string.Format("press : values out of UInt16 range : remote {0} channel {1}", remote, channel));
                return;
            }

            byte[] sendBytes = send(cmdPress, remote, channel);
            // Logged before the handler check, so the frame is visible even when it can't be sent.
            onConsole?.Invoke(SOLNOTECDump.Hex("Send", sendBytes));

            if (onSend is null)
            {
                onError?.Invoke("press : onSend handler needed");
                return;
            }

            // Handler exceptions are reported through onException and not rethrown, so a failed
            // send never reaches the remote's caller.
            try { onSend(sendBytes); }
            catch (Exception ex) { onException?.Invoke("press:onSend", ex); }
        }

        private SydalioRemote initRemote(int remote) { return new SydalioRemote(this, remote); }
    }
}
