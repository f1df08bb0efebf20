/*
 * Lists rows of a DataTable as checkable items, each a RetOutItem holding the row's ID and Name.
 * Rows whose ID is in IDList start checked. The window place is read on Load and written on
 * closing under the ACF name. On closing, retOut is emptied and then, only when the dialog result
 * is OK, filled with every item still checked, so Cancel leaves it empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace WFDialogsProtoLibs
{
    /// <summary>
    /// Общая основа диалогов выбора: список элементов (ID и имя) с отметками. Элементы из IDList
    /// показаны уже выбранными; после OK retOut содержит все отмеченные элементы, прежние и новые.
    /// </summary>
    public class SelFromListDlg : Form
    {
        public List<RetOutItem> retOut = new List<RetOutItem>();

        private string m_ACFName;
        private AcfGetIntEventHandler m_AcfGetIntEvent;
        private AcfWriteIntEventHandler m_AcfWriteIntEvent;

        private CheckedListBox clbItems;
        private Panel panel1;
        private Button btnOK;
        private Button btnCancel;

        protected SelFromListDlg(string ACFName, string Caption, DataRow[] Rows, List<int> IDList,
            AcfGetIntEventHandler AcfGetIntEvent, AcfWriteIntEventHandler AcfWriteIntEvent)
        {
            InitializeComponent();
            Text = Caption;
            m_ACFName = ACFName;
            m_AcfGetIntEvent = AcfGetIntEvent;
            m_AcfWriteIntEvent = AcfWriteIntEvent;

            foreach (DataRow dr in Rows)
            {
                int ID = (int)dr["ID"];
                // Each row needs an int ID and a Name column; the cast fails on any other ID type,
                // including DBNull.
                clbItems.Items.Add(new RetOutItem(ID, dr["Name"].ToString()), IDList.Contains(ID));
            }
        }

        private void SelFromListDlg_Load(object sender, EventArgs e)
        {
            ProtoLibUtils.ReadFormPlace(this, m_ACFName, m_AcfGetIntEvent);
        }

        private void SelFromListDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            ProtoLibUtils.WriteFormPlace(this, m_ACFName, m_AcfWriteIntEvent);
            // Emptied first, so a dialog shown again keeps no earlier result.
            retOut.Clear();
            if (DialogResult == DialogResult.OK)
            {
                foreach (RetOutItem item in clbItems.CheckedItems)
                {
                    retOut.Add(item);
                }
            }
        }

        private void InitializeComponent()
        {
            this.clbItems = new CheckedListBox();
            this.panel1 = new Panel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // clbItems
            // 
            this.clbItems.CheckOnClick = true;
            this.clbItems.DisplayMember = "Name";
            this.clbItems.Dock = DockStyle.Fill;
            this.clbItems.IntegralHeight = false;
            this.clbItems.Name = "clbItems";
            this.clbItems.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(344, 32);
            this.panel1.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(176, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(257, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SelFromListDlg
            // 
            this.ClientSize = new Size(344, 401);
            this.Controls.Add(this.clbItems);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "SelFromListDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.FormClosing += new FormClosingEventHandler(this.SelFromListDlg_FormClosing);
            this.Load += new EventHandler(this.SelFromListDlg_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
