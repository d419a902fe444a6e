// Stand-in for the reader maker's SDK CT_NFCm_Lib and its NFC reader, not the maker's code: only what Form1 calls.
// The reader on port P is the text file P in the current directory: line 1 the card's UID in hex, line 2 its ATQA,
// line 3 its SAK, then the card's memory in hex, line breaks ignored. An empty file is a reader with no card in its field.
using System;
using System.IO;
using System.Linq;
using CT_NFCm_Lib.ParaDataStructure;

namespace CT_NFCm_Lib
{
    public class CT_NFCm
    {
        public int connect_Dev(ref Ctx ctx, string port, int baudRate)
        {
            if (!File.Exists(port))
                return (int)StatusCode.STATUS_PORT_OPEN_FAIL;
            ctx.Port = port;
            return (int)StatusCode.STATUS_SUCCESS;
        }

        public int iso14443a_Request(ref Ctx ctx, ref T14443aRequest request)
        {
            byte[][] card = File.ReadAllLines(ctx.Port).Select(line => line.Trim()).Where(line => line != "").Select(Hex).ToArray();
            if (card.Length < 3)
                return (int)StatusCode.STATUS_NO_CARD;
            ctx.UID = card[0];
            ctx.CardIDLength = card[0].Length;
            ctx.Memory = card.Skip(3).SelectMany(line => line).ToArray();
            request.CardID = new byte[10];
            card[0].CopyTo(request.CardID, 0);
            request.CardIDLength = ctx.CardIDLength;
            request.CardClassATQA = card[1];
            request.CardClassSAK = card[2][0];
            request.CardClassType = (CardClassType)request.CardClassSAK;
            return (int)StatusCode.STATUS_SUCCESS;
        }

        public int mifareS50_Rd(ref Ctx ctx, ref MifareS50RdWr rdWr, byte[] dataOut)
        {
            int block = (int)rdWr.Index;
            byte[] keyA = ctx.Memory.Skip((block | 3) * 16).Take(6).ToArray();
            if (!rdWr.CardID.Take(4).SequenceEqual(ctx.UID.Skip(ctx.CardIDLength - 4)) || !rdWr.Key.SequenceEqual(keyA))
                return (int)StatusCode.STATUS_AUTH_FAIL;
            Array.Copy(ctx.Memory, block * 16, dataOut, 0, 16);
            return (int)StatusCode.STATUS_SUCCESS;
        }

        public int mifareUL_Rd(ref Ctx ctx, byte addr, byte[] dataOut)
        {
            if ((addr + 1) * 4 > ctx.Memory.Length)
                return (int)StatusCode.STATUS_ADDRESS_OUT_OF_RANGE;
            Array.Copy(ctx.Memory, addr * 4, dataOut, 0, 4);
            return (int)StatusCode.STATUS_SUCCESS;
        }

        public int close_Dev(ref Ctx ctx)
        {
            ctx = new Ctx();
            return (int)StatusCode.STATUS_SUCCESS;
        }

        private static byte[] Hex(string line) =>
            Enumerable.Range(0, line.Length / 2).Select(i => Convert.ToByte(line.Substring(2 * i, 2), 16)).ToArray();
    }
}

namespace CT_NFCm_Lib.ParaDataStructure
{
    public enum StatusCode { STATUS_SUCCESS = 0, STATUS_PORT_OPEN_FAIL, STATUS_NO_CARD, STATUS_AUTH_FAIL, STATUS_ADDRESS_OUT_OF_RANGE }

    // The values are the cards' SAKs.
    public enum CardClassType { NXP_Mifare_UltraLight = 0x00, NXP_Mifare_1K = 0x08 }

    public enum MifareClassic_KeyType { KEY_A_MODE }

    public enum MifareClassic1K_BlockIndex { Block1 = 1 }

    public struct Ctx
    {
        public string Port;
        public byte[] UID;
        public int CardIDLength;
        public byte[] Memory;
    }

    public struct T14443aRequest
    {
        public byte[] CardID;
        public int CardIDLength;
        public byte CardClassSAK;
        public byte[] CardClassATQA;
        public CardClassType CardClassType;
    }

    public struct MifareS50RdWr
    {
        public byte[] CardID;
        public MifareClassic_KeyType KeyType;
        public MifareClassic1K_BlockIndex Index;
        public byte[] Key;
    }

    public struct T15693Inventory { }

    public struct T15693RdWr { }
}
