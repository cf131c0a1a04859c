/*
 * Drives FormTableWindow through its public setup calls and its real controls: each test builds a
 * subnet or host table, then reads the form's single DataGridView, clicks the first item of a
 * top-level menu, or works the save dialog from a timer. Each test gets a new form, disposed
 * afterwards. Parallel runs are switched off for the assembly, so tests using the shared clipboard
 * and modal dialogs run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenbeRen.Tests
{
    public class FormTableWindowTests : IDisposable
    {
        private FormTableWindow form = new FormTableWindow();

        public void Dispose()
        {
            this.form.Dispose();
        }

        private DataGridView Grid()
        {
            return this.form.Controls.OfType<DataGridView>().Single();
        }

        private void ClickMenu(string menu)
        {
            // Menus are matched by text including the ampersand, and only the first dropdown item
            // is clicked, so these tests expect copy-all and save to come first under Edit and
            // File.
            this.form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single(m => m.Text == menu).DropDownItems[0].PerformClick();
        }

        private void SubnetTable()
        {
            this.form.InitAsSubnetList();
            // A /26 gives blocks of 64 addresses, so the four subnets are expected to start at .0,
            // .64, .128 and .192.
            this.form.MakeSubnets("192.168.1.0", "26", "4", "255.255.255.192", "62");
        }

        [Fact]
        public void SubnetTableListsEachSubnet()
        {
            this.SubnetTable();
            DataGridViewRowCollection rows = this.Grid().Rows;
            Assert.Equal(4, rows.Count);
            // Row 1 begins 64 addresses after the base; the wildcard is the inverted mask, and the
            // usable range leaves out the network and broadcast addresses.
            Assert.Equal(new object[] { "192.168.1.64", "255.255.255.192", "0.0.0.63", "62", "192.168.1.65 - 192.168.1.126", "192.168.1.127" },
                rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.Equal("192.168.1.192", rows[3].Cells[0].Value);
        }

        [Fact]
        public void HostTableMarksNetworkAndBroadcastAndTakesRemarks()
        {
            this.form.InitAsIPList();
            // Six hosts are asked for, but the /29 mask gives eight rows: the network and
            // broadcast addresses get rows too.
            this.form.MakeHosts("10.0.0.0", "6", "255.255.255.248");
            DataGridView grid = this.Grid();
            Assert.Equal(8, grid.Rows.Count);
            Assert.Equal(new object[] { "10.0.0.0", "255.255.255.248", "Network Address" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            // Ordinary host rows get an empty remark, not null.
            Assert.Equal("", grid.Rows[3].Cells[2].Value);
            Assert.Equal(new object[] { "10.0.0.7", "255.255.255.248", "Broadcast Address" }, grid.Rows[7].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.True(grid.Columns["ip"].ReadOnly && grid.Columns["mask"].ReadOnly);
            Assert.False(grid.Columns["remarks"].ReadOnly);
        }

        [Fact]
        public void CopyAllPutsHeaderAndRowsOnClipboard()
        {
            this.SubnetTable();
            this.ClickMenu("&Edit");
            // Splitting on either line ending and dropping empty entries ignores a trailing
            // newline, so five lines means the header plus four rows.
            string[] lines = Clipboard.GetText().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(5, lines.Length);
            Assert.Contains("Network\tMask\tWildcard Mask\t#Hosts\tUsable Range\tBroadcast", lines[0]);
            Assert.Contains("192.168.1.192\t255.255.255.192\t0.0.0.63\t62\t192.168.1.193 - 192.168.1.254\t192.168.1.255", lines[4]);
        }

        // Clicks File > Save; while the dialog is open, returns its proposed file name and
        // either saves to path or, with path null, cancels.
        private string Save(string path)
        {
            string proposed = null;
            // PerformClick on the File item does not return while the modal dialog is open, so a
            // WinForms timer, which ticks through the dialog's message loop, works the dialog
            // instead.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                // Until a second visible form appears, each tick returns and polling goes on.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != this.form && f.Visible);
                if (dialog == null)
                {
                    return;
                }
                // Stopped first so no later tick acts on the dialog again.
                timer.Stop();
                // Only the dialog's controls and their direct children are searched for the
                // ComboBox holding a .txt name.
                Control name = dialog.Controls.OfType<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.OfType<Control>()))
                    .First(c => c is ComboBox && c.Text.EndsWith(".txt"));
                proposed = name.Text;
                if (path == null)
                {
                    ((Button)dialog.CancelButton).PerformClick();
                    return;
                }
                // Putting a full path in the name box makes the dialog save there.
                name.Text = path;
                ((Button)dialog.AcceptButton).PerformClick();
            };
            timer.Start();
            this.ClickMenu("&File");
            // By now the dialog has closed and the menu click has returned.
            timer.Dispose();
            return proposed;
        }

        [Fact]
        public void SaveWritesTableUnderProposedName()
        {
            this.form.InitAsIPList();
            // A /30 mask gives four rows, so the file should hold a header plus four lines.
            this.form.MakeHosts("10.0.0.0", "2", "255.255.255.252");
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

            // Host tables propose the base IP followed by "_hosts.txt".
            Assert.Equal("10.0.0.0_hosts.txt", this.Save(path));

            string[] lines = File.ReadAllLines(path).Where(l => l != "").ToArray();
            File.Delete(path);
            Assert.Equal(5, lines.Length);
            Assert.Contains("IP\tMask\tRemarks", lines[0]);
            Assert.Contains("10.0.0.3\t255.255.255.252\tBroadcast Address", lines[4]);
        }

        [Fact]
        public void CancelledSaveWritesNothing()
        {
            this.SubnetTable();
            // Subnet tables propose the base IP followed by "_subnets.txt".
            Assert.Equal("192.168.1.0_subnets.txt", this.Save(null));

            // the dialog opens in the last folder saved to, else in the current one
            Assert.DoesNotContain(new[] { Path.GetTempPath(), Environment.CurrentDirectory }, dir => File.Exists(Path.Combine(dir, "192.168.1.0_subnets.txt")));
        }
    }
}
