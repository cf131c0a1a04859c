/*
 * Parses the command line into one of two modes, fills a FormTableWindow with a subnet table or a
 * host table from the remaining arguments, and runs it as the main window.
 */
using System;
using System.Windows.Forms;

namespace RenbeRen
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Subnet mode needs exactly six arguments and host mode exactly four; any other count
            // or first word prints usage and exits without a window.
            bool subnets = args.Length == 6 && args[0] == "subnets";
            if (!subnets && !(args.Length == 4 && args[0] == "hosts"))
            {
                Console.WriteLine("usage: RenbeRen subnets <baseIP> <cidr> <numSubnets> <mask> <hostsPerSubnet>");
                Console.WriteLine("       RenbeRen hosts <baseIP> <numHosts> <mask>");
                return;
            }

            FormTableWindow form = new FormTableWindow();
            if (subnets)
            {
                form.InitAsSubnetList();
                form.MakeSubnets(args[1], args[2], args[3], args[4], args[5]);
            }
            else
            {
                form.InitAsIPList();
                form.MakeHosts(args[1], args[2], args[3]);
            }
            // Blocks until the form closes.
            Application.Run(form);
        }
    }
}
