/*
 * Sends one HID report to a device chosen by vendor and product ID and reads one report back,
 * using HidSharp. WriteRead opens a new stream on each call and stores the reply, its length and a
 * status text in static fields shared by all instances. Close releases the last stream.
 */
using HidSharp;

namespace hidupglib
{
    public class HidUpg
	{
        public static int VID = 0x3210;
        public static int PID = 0x0002;
        private HidDeviceLoader loader = new HidDeviceLoader();  
        public static int count = 0;
        public static byte[] bytes = new byte[0x40];
        public static string status = "";
        private HidStream stream;
        private int cnt = 0;

        public byte[] WriteRead(int Vid, int Pid, byte[] cmd)
        {
            HidDevice device = loader.GetDeviceOrDefault(Vid, Pid, null, null);

            try
            {

                // A missing device leaves device null, so this call throws into the outer catch.
                if (device.TryOpen(out stream))
                {
                    using (stream)
                    {
                        try
                        {
                            stream.Write(cmd);
                        }
                        catch
                        {
                            throw;
                        }

                        // Replaces the shared static array, so earlier returned arrays keep their
                        // contents.
                        bytes = new byte[device.MaxInputReportLength];
                        try
                        {
                            status = "USB HID чтение.";
                            count = stream.Read(bytes, 0, bytes.Length);
                            // Returns the shared static buffer; count holds the bytes actually
                            // read.
                            return bytes;
                        }
                        catch
                        {
                            throw;
                        }
                    }
                }
               
            }
            catch
            {

                // Errors from opening, writing or reading land here, and the method returns null.
                status = "USB HID отключен.";
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
               
            }


            return null;

        }
        
        private HidDevice GetDevice(int Vid, int Pid)
        {
            return loader.GetDeviceOrDefault(Vid, Pid, null, null);

        }

        public bool Close()
        {
            if (stream != null)
            {
                stream.Close();
                stream.Dispose();
            }
            // Returns false in every case.
            return false; 
        }
           
    }
}
