// Stand-in for GemCard (the PC/SC smart-card reader library, CardNative over winscard.dll): a device.
// No reader is attached here: CardNative lists the readers a caller put in CardNative.Readers (none unless told).
// A caller puts a card (its UID) in a reader with InsertCard and takes it out with RemoveCard; the readers
// watched with StartCardEvents raise OnCardInserted / OnCardRemoved. Transmit answers from the card in the
// connected reader: GET DATA (INS CA) gives its UID with status 90 00, other commands 6D 00 (not supported).
// Connect to a reader with no card, or Transmit with no connection, fails as PC/SC does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GemCard
{
    public delegate void CardInsertedEventHandler(string reader);
    public delegate void CardRemovedEventHandler(string reader);

    public enum SHARE { Shared = 2 }
    public enum PROTOCOL { T0orT1 = 3 }
    public enum DISCONNECT { Unpower = 2 }

    public class CardNative
    {
        /// <summary>The readers attached to this machine (none unless a caller adds one).</summary>
        public static readonly List<string> Readers = new List<string>();

        private static readonly Dictionary<string, byte[]> cards = new Dictionary<string, byte[]>();
        private static event Action<string, bool> CardChanged;

        private string watchedReader;
        private string connectedReader;

        public event CardInsertedEventHandler OnCardInserted;
        public event CardRemovedEventHandler OnCardRemoved;

        /// <summary>Puts a card with the given UID in the reader.</summary>
        public static void InsertCard(string reader, byte[] uid)
        {
            lock (cards) cards[reader] = uid;
            CardChanged?.Invoke(reader, true);
        }

        /// <summary>Takes the card out of the reader.</summary>
        public static void RemoveCard(string reader)
        {
            lock (cards) cards.Remove(reader);
            CardChanged?.Invoke(reader, false);
        }

        public string[] ListReaders()
        {
            return Readers.ToArray();
        }

        public void StartCardEvents(string reader)
        {
            if (!Readers.Contains(reader))
                throw new Exception("Unknown reader: " + reader);
            watchedReader = reader;
            CardChanged += RaiseCardEvent;
        }

        public void StopCardEvents()
        {
            CardChanged -= RaiseCardEvent;
            watchedReader = null;
        }

        public void Connect(string reader, SHARE share, PROTOCOL protocol)
        {
            lock (cards)
            {
                if (!Readers.Contains(reader))
                    throw new Exception("SCardConnect error: unknown reader " + reader);
                if (!cards.ContainsKey(reader))
                    throw new Exception("SCardConnect error: no smart card in " + reader);
            }
            connectedReader = reader;
        }

        public void Disconnect(DISCONNECT disposition)
        {
            connectedReader = null;
        }

        public APDUResponse Transmit(APDUCommand command)
        {
            byte[] uid;
            lock (cards)
            {
                if (connectedReader == null || !cards.TryGetValue(connectedReader, out uid))
                    throw new Exception("SCardTransmit error: no card connected");
            }
            if (command.Ins != 0xCA)
                return new APDUResponse(new byte[] { 0x6D, 0x00 });
            return new APDUResponse(uid.Concat(new byte[] { 0x90, 0x00 }).ToArray());
        }

        private void RaiseCardEvent(string reader, bool inserted)
        {
            if (reader != watchedReader) return;
            if (inserted) OnCardInserted?.Invoke(reader);
            else OnCardRemoved?.Invoke(reader);
        }
    }
}
