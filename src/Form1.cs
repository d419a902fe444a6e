/*
 * Reads one RFID card through a serial-attached reader once, when the form loads, and then closes
 * the form, which ends the program. The serial port comes from the first command-line argument,
 * and COM8 is used when there is none. The card is connected, requested and read in that order,
 * with each step running only if the previous status was STATUS_SUCCESS. Block data is written to
 * the console, and progress is appended to Label1 and to Debug output.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using CT_NFCm_Lib;
using CT_NFCm_Lib.ParaDataStructure;
using rfidtype2.My;

namespace rfidtype2
{
    public partial class Form1 : Form
    {
        private SerialPort sp;

        /// <summary>
        /// Holds the reader connection state that every later library call takes by reference, so
        /// the same instance must flow from connect_Dev through close_Dev.
        /// </summary>
        private CT_NFCm CT_NFCm;

        private StatusCode Status;

        private Ctx Ctx;

        private T14443aRequest Request;

        private T15693Inventory[] Inventory;

        private T15693RdWr[] param;

        private MifareS50RdWr MifareS50RdWr;

        private string comver;

        public Form1()
        {
            // The handler is attached here but runs only when the form is first shown, which
            // happens after InitializeComponent has created Label1.
            Load += Form1_Load;
            CT_NFCm = new CT_NFCm();
            Inventory = new T15693Inventory[64];
            param = new T15693RdWr[64];
            InitializeComponent();


        }

        [STAThread]
        public static void Main()
        {
            Application.Run(new Form1());
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            base.Text = "RFID Reader";
            // The argument is only the port number, so an argument of "3" yields "COM3".
            if (MyProject.Application.CommandLineArgs.Count > 0)
            {
                Label1.Text = "COM=COM" + MyProject.Application.CommandLineArgs[0];
                comver = "COM" + MyProject.Application.CommandLineArgs[0];
            }
            else
            {
                Label1.Text = "COM=COM8";
                comver = "COM8";
            }

            // The returned code is cast to StatusCode so that both its number and its name can be
            // printed.
            Status = (StatusCode)CT_NFCm.connect_Dev(ref Ctx, comver, 0);
            Debug.Print($"StatusCode:{(int)Status}({Status.ToString()})");

            Label1.Text = Label1.Text + "\r\nconnect " + $"StatusCode:{(int)Status}({Status.ToString()})";
            if (Status == StatusCode.STATUS_SUCCESS)
            {
                // This try makes sure close_Dev still runs when the request or a read throws,
                // because the exception is logged and then swallowed.
                try
                {
                    Status = (StatusCode)CT_NFCm.iso14443a_Request(ref Ctx, ref Request);
                    Debug.Print($"StatusCode:{(int)Status}({Status.ToString()})");

                    Label1.Text = Label1.Text + ",Request," + $"StatusCode:{(int)Status}({Status.ToString()})";
                    if (Status == StatusCode.STATUS_SUCCESS)
                    {
                        // Each byte becomes two hex characters, so a CardIDLength of 4 keeps 8
                        // characters. A length greater than the array throws, and the outer catch
                        // handles it.
                        Debug.Print($"CardID:{BitConverter.ToString(Request.CardID).Replace("-", "").Substring(0, Request.CardIDLength * 2)}");

                        Debug.Print($"CardIDLength:{Request.CardIDLength}");

                        Debug.Print($"CardClassSAK:{Request.CardClassSAK.ToString("X2")}");

                        Debug.Print($"CardClassATQA:{BitConverter.ToString(Request.CardClassATQA).Replace("-", "")}");

                        Debug.Print($"CardClassType:{Request.CardClassType.ToString()}");

                        Label1.Text = Label1.Text + ",CardID," + BitConverter.ToString(Request.CardID).Replace("-", "").Substring(0, Request.CardIDLength * 2);

                        // This compares the enum member's name as an exact, case-sensitive string,
                        // and a result of 0 means the names match.
                        if (Operators.CompareString(Request.CardClassType.ToString(), "NXP_Mifare_1K", TextCompare: false) == 0)
                        {
                            byte[] dataOut = new byte[16];

                            Array.Resize(ref MifareS50RdWr.CardID, 10);

                            // A 4-byte UID is copied whole. A 7-byte UID copies bytes 3 to 6 into
                            // positions 0 to 3. Any other length copies nothing.
                            if (Ctx.CardIDLength == 4)
                                Array.Copy(Ctx.UID, 0, MifareS50RdWr.CardID, 0, Ctx.CardIDLength);
                            else if (Ctx.CardIDLength == 7)
                                Array.Copy(Ctx.UID, 3, MifareS50RdWr.CardID, 0, Ctx.CardIDLength - 3);

                            MifareS50RdWr.KeyType = MifareClassic_KeyType.KEY_A_MODE;

                            MifareS50RdWr.Index = MifareClassic1K_BlockIndex.Block1;

                            MifareS50RdWr.Key = new byte[6] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

                            // Reads the 16 bytes of Block1 into dataOut, after authenticating with
                            // key A and the key set above.
                            Status = (StatusCode)CT_NFCm.mifareS50_Rd(ref Ctx, ref MifareS50RdWr, dataOut);

                            Debug.Print($"StatusCode:{(int)Status}({Status.ToString()})");

                            if (Status == StatusCode.STATUS_SUCCESS)
                            {
                                Debug.Print($"Auth. Key Type:{MifareS50RdWr.KeyType.ToString()}");

                                // The key is masked here rather than printed.
                                Debug.Print("Key Value:******");

                                Debug.Print($"Block Index:{MifareS50RdWr.Index.ToString()}");

                                Debug.Print($"Read Block Data:{BitConverter.ToString(dataOut).Replace("-", "")}");

                                Console.WriteLine("Memory Data," + BitConverter.ToString(dataOut).Replace("-", ""));
                            }
                        }
                        else
                        {
                            try
                            {
                                // Reads from address 4 into a 4-byte buffer on cards that are not
                                // Mifare 1K.
                                byte addr = 4;

                                byte[] dataOut = new byte[4];

                                Status = (StatusCode)CT_NFCm.mifareUL_Rd(ref Ctx, addr, dataOut);

                                Debug.Print($"StatusCode:{(int)Status}({Status.ToString()})");

                                Label1.Text = Label1.Text + "\r\nmifareUL_Rd " + $"StatusCode:{(int)Status}({Status.ToString()})";
                                if (Status == StatusCode.STATUS_SUCCESS)
                                {
                                    Debug.Print("Read Block");

                                    Debug.Print($"Memory Address:{addr:X2}");

                                    Debug.Print($"Memory Data:{BitConverter.ToString(dataOut).Replace("-", "")}");

                                    Label1.Text = Label1.Text + "Memory Data," + BitConverter.ToString(dataOut).Replace("-", "");

                                    Console.WriteLine("Memory Data," + BitConverter.ToString(dataOut).Replace("-", ""));
                                }
                            }
                            catch (Exception ex)
                            {
                                // Records and then clears the Visual Basic error state, so the
                                // exception is only logged.
                                ProjectData.SetProjectError(ex);
                                Debug.Print(ex.ToString());
                                ProjectData.ClearProjectError();
                            }
                        }


                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Debug.Print(ex.ToString());
                    ProjectData.ClearProjectError();
                }

                // Runs only when the connection succeeded, and it runs whether or not the card
                // steps succeeded.
                Status = (StatusCode)CT_NFCm.close_Dev(ref Ctx);
                Debug.Print($"StatusCode:{(int)Status}({Status.ToString()})");

                Label1.Text = Label1.Text + ",close," + $"StatusCode:{(int)Status}({Status.ToString()})";
            }
            // Runs in every case, so the window closes right after loading and Application.Run
            // returns.
            Close();
        }
    }
}
