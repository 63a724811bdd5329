/*
 * Reads console lines without end, splits each into words and turns the known commands into
 * protocol objects, which it raises through the static ObjectSend event for Program to send over
 * its current connection. connect and list call into Program directly, set keeps values in a
 * dictionary, and help prints usage. Any exception while a line is handled, such as a missing word
 * or a non-numeric number, is reported as Bad command, and reading goes on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GCSi.protocols;

namespace GBi
{
    class Cmd
    {
        public delegate void ObjectSendHandler(ObjectIdentifier o);
        private static ObjectSendHandler objectSend;
        /// <summary>
        /// Add and remove are synchronized on the type, so subscribers registered from different
        /// threads don't lose each other.
        /// </summary>
        public static event ObjectSendHandler ObjectSend
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                objectSend += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                objectSend -= value;
            }
        }
        static Dictionary<String, String> _variables;

        public static void Listen()
        {
            // The dictionary is created anew on each Listen call, so set values last only for that
            // call.
            _variables = new Dictionary<String, String>();
            while (true)
            {
                String cmd = Console.ReadLine();
                // At the end of the input the bot stops reading and plays on until it is ended.
                if (cmd == null)
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
                // Splits on single spaces into at most 10 parts; the tenth part keeps the rest of
                // the line, spaces included.
                String[] sp = cmd.Split(new char[] { ' ' }, 10);
                try
                {
                    parse(sp);
                }
                catch (Exception)
                {
                    Console.WriteLine("Bad command");
                }
            }
        }
        private static void parse(String[] sp)
        {
            // An empty line gives one empty word and matches no case; unknown commands are
            // likewise ignored without a message.
            switch (sp[0])
            {
                case "set":
                    // A set with any other word count is ignored; a name already present has its
                    // value overwritten.
                    if (sp.Length == 3)
                    {
                        if (!_variables.ContainsKey(sp[1]))
                        {
                            _variables.Add(sp[1], sp[2]);
                        }
                        else _variables[sp[1]] = sp[2];
                    }
                    break;
                case "join":
                    // For example join g1 NORTH sends side 0; an unknown side word makes getside
                    // return -1, which is sent as it is.
                    ObjectIdentifier sendobj = new ObjectIdentifier("Okey_Game_Join",
                        "Destination_App", sp[1], getside(sp[2]));
                    if(objectSend!=null)objectSend(sendobj);
                    break;
                case "connect":
                    Program.connect(sp[1], Convert.ToInt32(sp[2]));
                    break;
                case "login":
                    LoginIdentifier login = new LoginIdentifier()
                    {
                        UserName = sp[1]
                    };
                    ObjectIdentifier loginobj = new ObjectIdentifier("Connection_Login", login);
                    if(objectSend!=null)objectSend(loginobj);
                    break;
                case "list":
                    // Program.bot stays null until a Login_Success arrives, so list before that
                    // throws and prints Bad command.
                    foreach (ApplicationIdentifier ai in Program.bot.Applications)
                        Console.Write(ai + "\n");
                    break;
                case "changestate":
                    ObjectIdentifier cs = new ObjectIdentifier("Okey_Change_State",
                        "Destination_App", sp[1], Convert.ToInt32(sp[2]));
                    if (objectSend != null) objectSend(cs);
                    break;
                case "send":
                    Object data = null;
                    // Only the exact word int converts sp[5]; any other datatype sends sp[5] as a
                    // string, and any words after sp[5] are not sent.
                    if (sp[4] == "int")
                        data = Convert.ToInt32(sp[5]);
                    else
                        data = sp[5];

                    ObjectIdentifier message = new ObjectIdentifier()
                    {
                        Request = sp[1],
                        dID = sp[2],
                        Destination = sp[3],
                        Data = data
                    };
                    if (objectSend != null) objectSend(message);
                    break;
                case "help":
                    Console.WriteLine("join did [NORTH|EAST|WEST|SOUTH]");
                    Console.WriteLine("login name");
                    Console.WriteLine("connect host port");
                    Console.WriteLine("list");
                    Console.WriteLine("changestate did state");
                    Console.WriteLine("send request did[int] dest[Destination_App|Destinatino_Client] datatype[string|int] data");
                    break;
            }
        }
        /// <summary>
        /// Maps side words, case-sensitively, to NORTH 0, WEST 1, SOUTH 2 and EAST 3; anything else
        /// gives -1.
        /// </summary>
        private static int getside(String s)
        {
            switch (s)
            {
                case "NORTH":
                    return 0;
                case "SOUTH":
                    return 2;
                case "WEST":
                    return 1;
                case "EAST":
                    return 3;
                default:
                    return -1;
            }
        }
    }
}
