// Stand-in for the USB HID device 0x3210:0x0002, which this machine lacks: a loopback whose next
// input report repeats the output report written to it. It takes the place of HidSharp's local list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using HidSharp;

namespace hidupglib.Stubs
{
    class StandInDeviceList : DeviceList
    {
        [ModuleInitializer]
        internal static void Install()
        {
            typeof(DeviceList).GetProperty("Local").SetValue(null, new StandInDeviceList());
        }

        public override IEnumerable<Device> GetAllDevices() => new Device[] { new StandInDevice() };
        public override bool AreDriversBeingInstalled => false;
    }

    class StandInDevice : HidDevice
    {
        public override string DevicePath => "standin-3210-0002";
        public override int VendorID => 0x3210;
        public override int ProductID => 0x0002;
        public override int ReleaseNumberBcd => 0x0100;
        public override int GetMaxInputReportLength() => 65;
        public override int GetMaxOutputReportLength() => 65;
        public override int GetMaxFeatureReportLength() => 0;
        public override string GetFileSystemName() => DevicePath;
        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration config) => new LoopbackStream(this);
    }

    class LoopbackStream : HidStream
    {
        private readonly Queue<byte[]> reports = new Queue<byte[]>();
        public LoopbackStream(HidDevice device) : base(device) { }
        public override int ReadTimeout { get; set; }
        public override int WriteTimeout { get; set; }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writes only queue the report here, whereas HidSharp's HidStream sends the output
            // report to the device.
            reports.Enqueue(buffer.Skip(offset).Take(count).ToArray());
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // With nothing queued this throws at once and ignores ReadTimeout, whereas HidSharp's
            // HidStream waits up to ReadTimeout before throwing TimeoutException.
            if (reports.Count == 0) throw new TimeoutException();
            var report = reports.Dequeue();
            report.CopyTo(buffer, offset);
            return report.Length;
        }

        public override void GetFeature(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override void SetFeature(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
