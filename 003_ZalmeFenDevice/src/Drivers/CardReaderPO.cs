/*
 * Holds a card reader's port and type; CreateDevice opens it through the factory under
 * \CardReader\ named by that type, or DEMO in demo mode.
 */
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("CardReader")]
    [Serializable]
    public class CardReaderPO : PersistenceObject
    {
        public int Port { get; set; }
        public CardReaderType CardReaderType { get; set; }
        public override Enum Type => CardReaderType;
        public override bool CreateDevice()
        {
            string devicePath = "\\CardReader\\" + GetEnumDes(CardReaderType);
            return OpenDevice(devicePath);
        }
    }
}
