// Stand-in for GemCard's APDU types (APDUCommand, APDUParam, APDUResponse): an ISO 7816-4 command,
// the values that update one, and a card's answer (data followed by the status bytes SW1 SW2).
using System;
using System.Linq;

namespace GemCard
{
    public class APDUCommand
    {
        public APDUCommand(byte cla, byte ins, byte p1, byte p2, byte[] data, byte le)
        {
            Class = cla;
            Ins = ins;
            P1 = p1;
            P2 = p2;
            Data = data;
            Le = le;
        }

        public byte Class { get; private set; }
        public byte Ins { get; private set; }
        public byte P1 { get; private set; }
        public byte P2 { get; private set; }
        public byte[] Data { get; private set; }
        public byte Le { get; private set; }

        /// <summary>Takes the values that the parameter sets.</summary>
        public void Update(APDUParam param)
        {
            if (param.P1.HasValue) P1 = param.P1.Value;
            if (param.P2.HasValue) P2 = param.P2.Value;
            if (param.Data != null) Data = param.Data;
        }
    }

    public class APDUParam
    {
        public byte? P1 { get; set; }
        public byte? P2 { get; set; }
        public byte[] Data { get; set; }
    }

    public class APDUResponse
    {
        public APDUResponse(byte[] raw)
        {
            if (raw.Length > 2) Data = raw.Take(raw.Length - 2).ToArray();
            SW1 = raw[raw.Length - 2];
            SW2 = raw[raw.Length - 1];
        }

        public byte[] Data { get; private set; }
        public byte SW1 { get; private set; }
        public byte SW2 { get; private set; }
        public ushort Status => (ushort)((SW1 << 8) | SW2);

        public override string ToString()
        {
            return (Data != null ? "Data=" + BitConverter.ToString(Data) + " " : "") + "SW=" + Status.ToString("X4");
        }
    }
}
