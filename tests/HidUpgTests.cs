/*
 * Checks HidUpg against a device that echoes each command, reading the results from HidUpg's
 * static bytes, count and status fields right after each call.
 */
using System.Linq;
using hidupglib;
using Xunit;

public class HidUpgTests
{
    [Fact]
    public void WriteReadReturnsTheReplyToEachCommand()
    {
        var hid = new HidUpg();
        foreach (var cmd in new[] { new byte[] { 0, 1, 2, 3 }, new byte[] { 0, 9, 8 } })
        {
            byte[] reply = hid.WriteRead(HidUpg.VID, HidUpg.PID, cmd);
            // Assert.Same requires the returned array to be the shared static buffer itself, not a
            // copy.
            Assert.Same(HidUpg.bytes, reply);
            Assert.Equal(cmd.Length, HidUpg.count);
            // Only the first count bytes are compared; for example, command {0,9,8} must give
            // count 3 and those three bytes back.
            Assert.Equal(cmd, reply.Take(HidUpg.count));
            Assert.Equal("USB HID чтение.", HidUpg.status);
        }
    }

    [Fact]
    public void WriteReadWithNoDeviceReturnsNull()
    {
        Assert.Null(new HidUpg().WriteRead(0x1234, 0x5678, new byte[] { 0, 1 }));
        Assert.Equal("USB HID отключен.", HidUpg.status);
        // A null command gives null and the same status as a missing device.
        Assert.Null(new HidUpg().WriteRead(HidUpg.VID, HidUpg.PID, null));
        Assert.Equal("USB HID отключен.", HidUpg.status);
    }

    [Fact]
    public void CloseAfterWriteReadReturnsFalse()
    {
        var hid = new HidUpg();
        hid.WriteRead(HidUpg.VID, HidUpg.PID, new byte[] { 0, 1 });
        Assert.False(hid.Close());
    }
}
