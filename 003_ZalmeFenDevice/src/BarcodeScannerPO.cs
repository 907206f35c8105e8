/*
 * Settings record for a barcode scanner that holds a serial port name, an IP address and port, and
 * the scanner model. Type reports the model, and CreateDevice passes \BarcodeScanner\ plus the
 * model's GetEnumDes text to OpenDevice and returns that result.
 */
using ZalmeFen.Device.Drivers;
using System;

namespace ZalmeFen.Device
{
    [Serializable]
    [NamePO("BarcodeScanner")]
    public class BarcodeScannerPO : PersistenceObject
    {
        public override Enum Type
        {
            get { return BarcodeScannerType; }
        }

        public string SPortName { get; set; }

        public BarcodeScannerType BarcodeScannerType { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }

        public override bool CreateDevice()
        {
            string devicetype = @"\BarcodeScanner\" + GetEnumDes(BarcodeScannerType);
            return OpenDevice(devicetype);
        }
    }
}
