/*
 * Sends the command given as hex-byte arguments to the HidUpg device, prints the status and any
 * reply, then closes.
 */
using System;
using System.Linq;
using hidupglib;

byte[] cmd = args.Select(a => Convert.ToByte(a, 16)).ToArray();
var hid = new HidUpg();
byte[] reply = hid.WriteRead(HidUpg.VID, HidUpg.PID, cmd);
Console.WriteLine(HidUpg.status);
if (reply != null)
    Console.WriteLine(HidUpg.count + " bytes: " + BitConverter.ToString(reply, 0, HidUpg.count));
hid.Close();
