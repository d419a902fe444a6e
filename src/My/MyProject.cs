/*
 * Each read of CommandLineArgs builds a new read-only copy of the process's arguments with the
 * first entry dropped, so no caller shares or changes another's list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace rfidtype2.My
{
    // What Form1 reads of VB's My namespace; Mono has no Microsoft.VisualBasic.ApplicationServices.
    internal static class MyProject
    {
        internal static class Application
        {
            // The command-line arguments, without the program itself.
            internal static ReadOnlyCollection<string> CommandLineArgs =>
                Array.AsReadOnly(Environment.GetCommandLineArgs().Skip(1).ToArray());
        }
    }
}
