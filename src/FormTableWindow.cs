/*
 * Builds a read-only table window that lists either the hosts of one network or a run of
 * equal-sized subnets, with menu actions to copy or save the table. Callers first pick a column
 * layout with InitAsIPList or InitAsSubnetList, then fill the table with the matching MakeHosts or
 * MakeSubnets call. The helpers convert dotted addresses to packed 32-bit integers or 32-character
 * bit strings and back. The fill methods also set remember_query, which Save uses as the default
 * file name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.IO;



namespace RenbeRen
{
    public class FormTableWindow : Form
    {
        /// <summary>
        /// Set by MakeHosts or MakeSubnets to the base address plus "_hosts" or "_subnets"; Save
        /// appends ".txt" to form the suggested file name.
        /// </summary>
        public string remember_query;

        /// <summary>
        /// Owns the context menu created in InitializeComponent, so Dispose frees it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DataGridView dataGridView1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem copyAllToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem splitToolStripMenuItem;
        private ToolStripMenuItem joinToolStripMenuItem;


        private static string IPAddrToBinary(string input)
        {
            return String.Join("", input.Split('.').Select(x => Convert.ToString(int.Parse(x), 2).PadLeft(8, '0')));
        }

        /// <summary>
        /// Reads four 8-bit slices of a 32-character bit string and right-aligns each octet to
        /// width 3, e.g. "  1", so addresses line up in a fixed-width font.
        /// </summary>
        static string StringBinaryToIP(string input)
        {
            byte b1 = Convert.ToByte(input.Substring(0, 8), 2);
            byte b2 = Convert.ToByte(input.Substring(8, 8), 2);
            byte b3 = Convert.ToByte(input.Substring(16, 8), 2);
            byte b4 = Convert.ToByte(input.Substring(24, 8), 2);

            string s1 = Convert.ToString(b1);
            string s2 = Convert.ToString(b2);
            string s3 = Convert.ToString(b3);
            string s4 = Convert.ToString(b4);

            s1 = s1.PadLeft(3, ' ');
            s2 = s2.PadLeft(3, ' ');
            s3 = s3.PadLeft(3, ' ');
            s4 = s4.PadLeft(3, ' ');

            return s1 + "." + s2 + "." + s3 + "." + s4;
        }

        string IntToIp(uint d)
        {
            uint b1 =  (byte)(d);
            uint b2 =  (byte)(d >> 8);
            uint b3 =  (byte)(d >> 16);
            uint b4 = (byte)(d >> 24);

            return b4.ToString() + "." + b3.ToString() + "." + b2.ToString() + "." + b1.ToString();
        }
        uint ipToUInt(uint first, uint second, uint third, uint fourth)
        {
            // Packs four octets into one integer with the first one highest, e.g. 192,168,1,1
            // gives 3232235777; incrementing the result steps to the next address.
            return (first << 24) | (second << 16) | (third << 8) | fourth;
        }
        static string StringBinaryToIP_nospacy(string input)
        {
            byte b1 = Convert.ToByte(input.Substring(0, 8), 2);
            byte b2 = Convert.ToByte(input.Substring(8, 8), 2);
            byte b3 = Convert.ToByte(input.Substring(16, 8), 2);
            byte b4 = Convert.ToByte(input.Substring(24, 8), 2);

            string s1 = Convert.ToString(b1);
            string s2 = Convert.ToString(b2);
            string s3 = Convert.ToString(b3);
            string s4 = Convert.ToString(b4);

            return s1 + "." + s2 + "." + s3 + "." + s4;
        }

        public FormTableWindow()
        {
            InitializeComponent();
        }
        public void InitAsSubnetList()
        {
            dataGridView1.Columns.Add("network", "Network");
            dataGridView1.Columns.Add("mask", "Mask");
            dataGridView1.Columns.Add("wildcard", "Wildcard Mask");
            dataGridView1.Columns.Add("numhosts", "#Hosts");
            dataGridView1.Columns.Add("usablerange", "Usable Range");
            dataGridView1.Columns.Add("broadcast", "Broadcast");




            dataGridView1.Columns["network"].ReadOnly = true;
            dataGridView1.Columns["mask"].ReadOnly = true;
            dataGridView1.Columns["wildcard"].ReadOnly = true;
            dataGridView1.Columns["numhosts"].ReadOnly = true;
            dataGridView1.Columns["usablerange"].ReadOnly = true;
            dataGridView1.Columns["broadcast"].ReadOnly = true;

        }
        /// <summary>
        /// Remarks is the only editable column, for user notes beside each address.
        /// </summary>
        public void InitAsIPList()
        {
            dataGridView1.Columns.Add("ip", "IP");
            dataGridView1.Columns.Add("mask", "Mask");
            dataGridView1.Columns.Add("remarks", "Remarks");

            dataGridView1.Columns["ip"].ReadOnly = true;
            dataGridView1.Columns["mask"].ReadOnly = true;
            dataGridView1.Columns["remarks"].ReadOnly = false;
        }

        public void MakeHosts ( string baseIP, string numhosts, string mask)
        {

            String[] pieces = baseIP.Split('.');
            uint ip = ipToUInt(Convert.ToUInt32(pieces[0]), Convert.ToUInt32(pieces[1]), Convert.ToUInt32(pieces[2]), Convert.ToUInt32(pieces[3]));

            remember_query = baseIP + "_hosts";

            uint nh = Convert.ToUInt32(numhosts);

            dataGridView1.Rows.Add(IntToIp(ip), mask, "Network Address");
            // Hosts start one past the network address; after the loop ip sits one past the last
            // host, which is the broadcast.
            ip += 1;
            for (int i = 0; i < nh; i++)
            {
              
                dataGridView1.Rows.Add(IntToIp(ip), mask, "");
                ip++;
            }
            dataGridView1.Rows.Add(IntToIp(ip), mask, "Broadcast Address");




            dataGridView1.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridView1.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

        } 

        /// <summary>
        /// Each subnet occupies nh + 2 addresses and subnets are laid end to end from baseIP.
        /// </summary>
        public void MakeSubnets(string baseIP, string cidr, string numSubnets, string mask, string numhosts)  
        {
            remember_query = baseIP + "_subnets";

            String[] pieces = baseIP.Split('.');
            uint ip = ipToUInt(Convert.ToUInt32(pieces[0]), Convert.ToUInt32(pieces[1]), Convert.ToUInt32(pieces[2]), Convert.ToUInt32(pieces[3]));

            uint nsn = Convert.ToUInt32(numSubnets);
            uint nh = Convert.ToUInt32(numhosts);


            string wildcard = StringBinaryToIP_nospacy(IPAddrToBinary(mask).Replace("0", "2").Replace("1", "0").Replace("2", "1"));

       



            for (int i = 0; i < nsn; i++)
            {

                dataGridView1.Rows.Add(IntToIp(ip), mask, wildcard, Convert.ToString(nh),
                    IntToIp(ip + 1) + " - " + IntToIp(ip + nh), IntToIp(ip + nh + 1));


               
                ip += (nh + 2);
                
            }
            dataGridView1.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

        }




        private void copyAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // GetClipboardContent copies only selected cells, so the whole grid is selected first
            // and the selection cleared afterwards; headers are included.
            dataGridView1.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridView1.SelectAll();
            Clipboard.SetDataObject(dataGridView1.GetClipboardContent());
            dataGridView1.ClearSelection();

        }

        /// <summary>
        /// Reuses the clipboard copy to produce tab-separated text, so the clipboard holds the
        /// table after saving too.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.FileName = remember_query + ".txt";
            saveFileDialog1.Filter = "Text File | *.txt";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                StreamWriter sw = new StreamWriter(saveFileDialog1.OpenFile());
                dataGridView1.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
                dataGridView1.SelectAll();
                Clipboard.SetDataObject(dataGridView1.GetClipboardContent());
                dataGridView1.ClearSelection();

                sw.Write(Clipboard.GetText(TextDataFormat.Text));
                sw.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspending layout and wrapping the grid in BeginInit/EndInit lets all properties be set
        /// before the controls lay themselves out.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle alternatingRowsStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            this.dataGridView1 = new DataGridView();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.copyAllToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.splitToolStripMenuItem = new ToolStripMenuItem();
            this.joinToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            alternatingRowsStyle.BackColor = Color.FromArgb(240, 240, 255);
            this.dataGridView1.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.BorderStyle = BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = defaultCellStyle;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.Location = new Point(0, 28);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new Size(1090, 608);
            this.dataGridView1.TabIndex = 0;

            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.fileToolStripMenuItem,
                this.editToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(1090, 28);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";

            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.saveToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(44, 24);
            this.fileToolStripMenuItem.Text = "&File";

            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
            this.saveToolStripMenuItem.Size = new Size(159, 24);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);

            this.editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.copyAllToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new Size(47, 24);
            this.editToolStripMenuItem.Text = "&Edit";

            this.copyAllToolStripMenuItem.Name = "copyAllToolStripMenuItem";
            this.copyAllToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
            this.copyAllToolStripMenuItem.Size = new Size(185, 24);
            this.copyAllToolStripMenuItem.Text = "&Copy All";
            this.copyAllToolStripMenuItem.Click += new EventHandler(this.copyAllToolStripMenuItem_Click);

            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.splitToolStripMenuItem,
                this.joinToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(109, 52);

            this.splitToolStripMenuItem.Name = "splitToolStripMenuItem";
            this.splitToolStripMenuItem.Size = new Size(108, 24);
            this.splitToolStripMenuItem.Text = "Split";

            this.joinToolStripMenuItem.Name = "joinToolStripMenuItem";
            this.joinToolStripMenuItem.Size = new Size(108, 24);
            this.joinToolStripMenuItem.Text = "Join";

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1090, 636);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormTableWindow";
            this.ShowIcon = false;
            this.Text = "Visual Subnet Calculator - Table View";
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }



    

}
