/*
 * Tests Whois.lookup against a local whois server that an xUnit class fixture starts once for the
 * class and stops afterwards. Given a server, lookup returns a list of lines; without one it
 * returns a single string, which the tests expect to come from the server in the WhoisServer
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using WebTools;
using Xunit;

namespace RenbeRen.Tests
{
    // Runs stubs/whois_server.py on 127.0.0.1:43 and points the WhoisServer setting at it.
    public class WhoisServerStandIn : IDisposable
    {
        private Process server;

        public WhoisServerStandIn()
        {
            // The script is found five directories above the test output folder.
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/whois_server.py");
            this.server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.GetFullPath(script) + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Reading the first output line waits until the server reports it is listening, so no
            // lookup runs before then; any other line fails the fixture.
            Assert.Equal("listening on 127.0.0.1:43", this.server.StandardOutput.ReadLine());
            RenbeRen.Properties.Settings.Default["WhoisServer"] = "127.0.0.1";
        }

        public void Dispose()
        {
            this.server.Kill();
            // Waits until the killed process has ended.
            this.server.WaitForExit();
        }
    }

    public class WhoisTests : IClassFixture<WhoisServerStandIn>
    {
        [Fact]
        public void LookupReturnsMatchingRecordOrNoMatch()
        {
            // The query is lower case while the reply names TEST-NET-1.
            List<string> lines = Whois.lookup("test-net-1", Whois.RecordType.domain, "127.0.0.1");
            Assert.Equal(5, lines.Count);
            Assert.Equal("NetRange:       192.0.2.0 - 192.0.2.255", lines[0]);
            Assert.Equal("NetName:        TEST-NET-1", lines[2]);

            // An unknown name yields a single "No match" line.
            Assert.Equal(new[] { "No match found for TEST-NET-9." }, Whois.lookup("TEST-NET-9", Whois.RecordType.domain, "127.0.0.1"));
        }

        [Fact]
        public void OmittedOrEmptyServerAsksTheSettingsServer()
        {
            string text = Whois.lookup("TEST-NET-2", Whois.RecordType.domain);
            Assert.StartsWith("NetRange:       198.51.100.0 - 198.51.100.255\nCIDR:           198.51.100.0/24\n", text);
            // Joining the empty-server lines with "\n" after each, the last included, must rebuild
            // the string exactly.
            Assert.Equal(string.Concat(Whois.lookup("TEST-NET-2", Whois.RecordType.domain, "").Select(line => line + "\n")), text);
        }
    }
}
