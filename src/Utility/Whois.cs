/*
 * Performs whois queries over a raw TCP connection and returns the server's reply as lines or as
 * one string. An empty server address falls back to the WhoisServer application setting.
 */
namespace WebTools
{
    public class Whois
    {
        #region RecordType enum

        public enum RecordType
        {
            domain = 0,
            nameserver,
            registrar
        }

        #endregion

        #region public static string lookup(string domainname, RecordType recordType)

        /// <summary>
        /// Uses the configured server and joins the reply lines with "\n", each line including the
        /// last ending in one.
        /// </summary>
        public static string lookup(string domainname, RecordType recordType)
        {
            System.Collections.Generic.List<string> linesreceived = lookup(domainname, recordType, RenbeRen.Properties.Settings.Default.WhoisServer);
            string result = "";
            foreach (string line in linesreceived)
            {
                result += line + "\n";
            }
            return result;
        }

        #endregion
        #region public static System.Collections.Generic.List<string> lookup(string domainname, RecordType recordType, string whois_server_address)

        /// <summary>
        /// Sends one query and blocks until the server closes the connection.
        /// </summary>
        public static System.Collections.Generic.List<string> lookup(string domainname, RecordType recordType, string whois_server_address)
        {
            if (whois_server_address == "")
            {
                whois_server_address = RenbeRen.Properties.Settings.Default.WhoisServer;
            }

            /*     Allowed ARIN Format keywords
                    "n" Domain Name Search
                    "p" Person Search
                    "g" Group Search
                    "o" Organization Search
                    "a" Point of Contact (used to be Asn) Search
                    "r" Reverse Domain Search
                    "!" Registrar Search
             */
            string request = "n " + domainname + "\r\n";

            System.Net.Sockets.TcpClient clientSocket = new System.Net.Sockets.TcpClient();
            clientSocket.Connect(whois_server_address, 43);
            byte[] Buffer = System.Text.Encoding.ASCII.GetBytes(request);
            // ASCII yields one byte per character, so request.Length equals the byte count
            // written.
            clientSocket.GetStream().Write(Buffer, 0, request.Length);

            System.IO.StreamReader sr = new System.IO.StreamReader(clientSocket.GetStream(), System.Text.Encoding.ASCII);
            
            string line;
            System.Collections.Generic.List<string> linesreceived = new System.Collections.Generic.List<string>();
            // ReadLine returns null only once the server ends the stream, which is how the end of
            // the reply is detected.
            while ((line = sr.ReadLine()) != null)
            {
                linesreceived.Add(line);
            }

         

            clientSocket.Close();

            return linesreceived;
        }

        #endregion
    }
}
