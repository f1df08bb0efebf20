/*
 * Edits parameter types (TProtoParType) in the left grid and their substitution values
 * (TProtoSubst) in the right grid, which is filtered to the type that is current. Both grids bind
 * through BindingSources over one DataSet that the caller passes in. The caller also supplies the
 * OleDb adapters that write it and callbacks that read and write int and string settings. Load
 * restores the window, the kind filter, sort orders and the last selected type and value from
 * those settings, and FormClosing saves them again. Rows are written through the adapters when
 * items are added and again on close, and m_RowUpdatedCnt sums the rows written so that closing
 * can ask whether to keep the changes. A flag mutes the selection handler while the code itself
 * moves or rebinds rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace WFDialogsProtoLibs
{
    /// <summary>
    /// The dialog is driven by event handlers wired in InitializeComponent, so most methods run on
    /// user actions rather than being called in sequence.
    /// </summary>
    public class ProtoSubstDlg : Form
    {
        /// <summary>
        /// m_PrevSubstSort is the SubstSort cell value when the cell is entered. m_NewSubstSort is
        /// the value after the edit. CellEndEdit compares the two to renumber the other rows, and
        /// either may hold DBNull.
        /// </summary>
        object m_PrevSubstSort, m_NewSubstSort;

        /// <summary>
        /// m_TypeID and m_SubstID come from the settings in ReadACF(true) and are used only by Load
        /// to reselect rows. m_RowUpdatedCnt adds up every adapter Update result for the life of
        /// the dialog. m_LibID must be above zero for types to be added or deleted.
        /// </summary>
        private int m_TypeID, m_SubstID, m_RowUpdatedCnt, m_LibID;

        /// <summary>
        /// The caller's DataSet reference is stored. The code reads the tables TProtoParType,
        /// TProtoSubst, TProtoParKind and TProtoLib from it by name.
        /// </summary>
        private DataSet m_ProtoDS;

        /// <summary>
        /// Settings callbacks; every key this form reads or writes starts with "ProtoSubstDlg."
        /// followed by a dotted path.
        /// </summary>
        private AcfGetIntEventHandler m_AcfGetIntEvent;
        private AcfWriteIntEventHandler m_AcfWriteIntEvent;
        private AcfGetStringEventHandler m_AcfGetStringEvent;
        private AcfWriteStringEventHandler m_AcfWriteStringEvent;
        private ShowAppHelpEventHandler m_ShowAppHelpEvent;

        /// <summary>
        /// The code only calls Update on these adapters and never fills the tables with them.
        /// m_DANomeclature is handed on to SelFromNomenclatureDlg.
        /// </summary>
        private OleDbDataAdapter m_DAProtoParType;
        private OleDbDataAdapter m_DAProtoSubst;
        private OleDbDataAdapter m_DANomeclature;

        private IContainer components;
        private SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Button btnOK;
        private Button btnCancel;
        private DataGridView dgvProtoParType;
        private DataGridView dgvProtoSubst;
        private TableLayoutPanel tableLayoutPanel2;
        private BindingNavigator bnProtoParType;
        private ToolStripButton bnPPTAddNewItem;
        private ToolStripLabel bindingNavigatorCountItem;
        private ToolStripButton bnPPTDeleteItem;
        private ToolStripButton bnPPTMoveFirstItem;
        private ToolStripButton bnPPTMovePreviousItem;
        private ToolStripSeparator bindingNavigatorSeparator;
        private ToolStripTextBox bindingNavigatorPositionItem;
        private ToolStripSeparator bindingNavigatorSeparator1;
        private ToolStripButton bnPPTMoveNextItem;
        private ToolStripButton bnPPTMoveLastItem;
        private ToolStripSeparator bindingNavigatorSeparator2;
        private TableLayoutPanel tableLayoutPanel3;
        private BindingNavigator bnProtoSubst;
        private ToolStripButton bnPPSAddNewItem;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton bnPPSDeleteItem;
        private ToolStripButton bnPPSMoveFirstItem;
        private ToolStripButton bnPPSMovePreviousItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripTextBox toolStripTextBox1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton bnPPSMoveNextItem;
        private ToolStripButton bnPPSMoveLastItem;
        private ToolStripSeparator toolStripSeparator3;
        private TableLayoutPanel tableLayoutPanel4;
        private Label label1;
        private ComboBox comboBoxProtoKind;
        private Button btnHelp;

        /// <summary>
        /// Sort expressions from the settings, applied to the two binding sources in Load when they
        /// are non-empty. WriteACF saves the live Sort values back, or an empty string when Sort is
        /// null.
        /// </summary>
        private string m_Sort_TProtoParType = "";
        private string m_Sort_TProtoSubst = "";

        /// <summary>
        /// IDs of the row last clicked in each grid, with -1 meaning none. SetSortOrder reselects
        /// the row with this ID after a re-sort.
        /// </summary>
        private int m_dgvProtoSubstCurrID = -1;
        private int m_dgvProtoParTypeCurrID = -1;

        /// <summary>
        /// -100 is the ID of the "all kinds" combo entry. It is also the default when no kind was
        /// saved.
        /// </summary>
        private int m_KindID = -100;

        /// <summary>
        /// Starts true so that selection changes raised while Load binds the grids are ignored.
        /// Load clears it before it calls the handler itself.
        /// </summary>
        private bool bIgnoreDGVProtoParTypeSelectionChange = true;

        /// <summary>
        /// Public so the caller can read it after the dialog closes. It becomes false only when the
        /// user answers No to the save question.
        /// </summary>
        public bool m_NeedCommit = true;

        private BindingSource m_BSProtoLib = new BindingSource();

        private BindingSource m_BSProtoParType = new AddNewBindingSource();
        private BindingSource m_BSProtoSubst = new AddNewBindingSource();

        /// <summary>
        /// The kinds with ID &gt;= 0. This list feeds the KindID combo column, and its first item
        /// gives the kind for a newly added type.
        /// </summary>
        private BindingSource m_BSProtoParKind = new BindingSource();

        /// <summary>
        /// The constructor only stores what it is given, so the caller's DataSet and adapters are
        /// shared with this form, not copied.
        /// </summary>
        public ProtoSubstDlg(int LibID, ref DataSet ProtoDS,
            ref OleDbDataAdapter DAProtoParType, ref OleDbDataAdapter DAProtoSubst, ref OleDbDataAdapter DANomeclature,
            AcfGetIntEventHandler AcfGetIntEvent, AcfWriteIntEventHandler AcfWriteIntEvent,
            AcfGetStringEventHandler AcfGetStringEvent, AcfWriteStringEventHandler AcfWriteStringEvent, ShowAppHelpEventHandler ShowAppHelpEvent)
        {
            // This must run first because it creates the navigator buttons that the lines below
            // enable and detach.
            InitializeComponent();
            m_LibID = LibID;
            m_ProtoDS = ProtoDS;
            m_DAProtoParType = DAProtoParType;
            m_DAProtoSubst = DAProtoSubst;
            m_DANomeclature = DANomeclature;
            m_AcfGetIntEvent = AcfGetIntEvent;
            m_AcfWriteIntEvent = AcfWriteIntEvent;
            m_AcfGetStringEvent = AcfGetStringEvent;
            m_AcfWriteStringEvent = AcfWriteStringEvent;
            m_ShowAppHelpEvent = ShowAppHelpEvent;
            // Adding and deleting types needs a library; with LibID 0 or below, both buttons stay
            // disabled.
            bnPPTAddNewItem.Enabled = m_LibID > 0;
            bnPPTDeleteItem.Enabled = m_LibID > 0;
            // Types are added through the navigator only, as in the editor's grids: Mono's grid adds
            // a row as soon as its new-row placeholder becomes current (Enter on the last row, a
            // type added to an empty list).
            dgvProtoParType.AllowUserToAddRows = false;
            // Without a library the navigator does not own the add button: Mono's BindingNavigator
            // enables its AddNewItem again on every refresh, whatever was set above.
            if (m_LibID <= 0) bnProtoParType.AddNewItem = null;
        }

        /// <summary>
        /// The order matters. Settings are read first because the fields they fill are used further
        /// down. Columns are built before binding because AutoGenerateColumns is off. Setting the
        /// combo index raises comboBoxProtoKind_SelectedIndexChanged, which replaces the type
        /// filter set here.
        /// </summary>
        private void ProtoSubstDlg_Load(object sender, EventArgs e)
        {
            // Restores the window size, position and splitter. It also loads m_KindID, m_TypeID,
            // m_SubstID and both sort strings for use below.
            ReadACF(true, "dgvProtoParType", ref dgvProtoParType);

            m_BSProtoParKind.DataSource = m_ProtoDS.Tables["TProtoParKind"];
            // Negative kind IDs are kept out of the combo column, matching the filter used for the
            // kind selector below.
            m_BSProtoParKind.Filter = "ID>=0";

            SetColumns();
            ProtoLibUtils.MapComboValues(dgvProtoParType);

            m_BSProtoLib.DataSource = m_ProtoDS.Tables["TProtoLib"];

            m_BSProtoParType.DataSource = m_ProtoDS.Tables["TProtoParType"];
            // A provisional filter that shows every type with a non-negative kind. It stays in
            // effect only if no combo item gets selected below.
            m_BSProtoParType.Filter = "KindID >= 0 ";

            // With no visible types there is nothing to attach values to, so the value navigator
            // is disabled.
            bnProtoSubst.Enabled = m_BSProtoParType.Count > 0;

            dgvProtoParType.DataSource = m_BSProtoParType;
            bnProtoParType.BindingSource = m_BSProtoParType;

            m_BSProtoSubst.DataSource = m_ProtoDS.Tables["TProtoSubst"];
            bnProtoSubst.BindingSource = m_BSProtoSubst;
            dgvProtoSubst.DataSource = m_BSProtoSubst;

            comboBoxProtoKind.DisplayMember = "Name";
            comboBoxProtoKind.ValueMember = "ID";

            // The combo is Sorted, so this entry need not stay at index 0. That is why the loop
            // below searches by ID, not by position.
            comboBoxProtoKind.Items.Add(new OneKind(-100, "<Все>"));
            foreach (DataRow dr in m_ProtoDS.Tables["TProtoParKind"].Rows)
            {
                if ((int)dr["ID"] >= 0)
                {
                    comboBoxProtoKind.Items.Add(new OneKind((int)dr["ID"], (string)dr["Name"]));
                }
            }

            // Selects the saved kind. If that kind no longer exists, nothing is selected and the
            // provisional filter from above remains.
            for (int i = 0; i < comboBoxProtoKind.Items.Count; i++)
            {
                if (((OneKind)comboBoxProtoKind.Items[i]).ID == m_KindID)
                {
                    comboBoxProtoKind.SelectedIndex = i;
                    break;
                }
            }

            // The sort is applied after the filter, so the row search below walks the grid in the
            // restored order.
            if (m_Sort_TProtoParType.Length > 0)
            {
                m_BSProtoParType.Sort = m_Sort_TProtoParType;
            }

            // 0 is what WriteACF saves when no type was selected, so this case skips restoring the
            // selection.
            if (m_TypeID > 0)
            {
                foreach (DataGridViewRow dr in dgvProtoParType.Rows)
                {
                    // The ID cell is cast straight to int; this relies on the column being an
                    // integer column.
                    if ((int)dr.Cells["ID"].Value == m_TypeID)
                    {
                        dr.Selected = true;
                        dgvProtoParType.CurrentCell = dr.Cells["ID"];
                        dgvProtoParType.FirstDisplayedCell = dr.Cells["ID"];
                        // Clearing the flag and calling the handler now refilters the value grid
                        // to this type before it is searched for m_SubstID.
                        bIgnoreDGVProtoParTypeSelectionChange = false;
                        dgvProtoParType_SelectionChanged(dgvProtoParType, new EventArgs());
                        break;
                    }
                }

                // The value grid's sort is restored only on this path, after its filter has been
                // set.
                if (m_Sort_TProtoSubst.Length > 0)
                {
                    m_BSProtoSubst.Sort = m_Sort_TProtoSubst;
                }
                foreach (DataGridViewRow dr in dgvProtoSubst.Rows)
                {
                    // Value is stored as double. It is cut to int to compare with the saved
                    // SubstID, which WriteACF also wrote as a truncated int. A row with no value
                    // is passed over.
                    if (dr.Cells["Value"].Value != DBNull.Value && (int)(double)dr.Cells["Value"].Value == m_SubstID)
                    {
                        dr.Selected = true;
                        dgvProtoSubst.CurrentCell = dr.Cells["Value"];
                        dgvProtoSubst.FirstDisplayedCell = dr.Cells["Value"];
                        break;
                    }
                }
            }
            // The flag is still true only when no saved type was found. The handler then still
            // runs once so that the value grid gets its ParType filter.
            if (bIgnoreDGVProtoParTypeSelectionChange)
            {
                bIgnoreDGVProtoParTypeSelectionChange = false;
                dgvProtoParType_SelectionChanged(dgvProtoParType, new EventArgs());
            }
            // Column widths are restored last, because they need the columns that SetColumns
            // created.
            ReadACF(false, "dgvProtoParType", ref dgvProtoParType);
            ReadACF(false, "dgvProtoSubst", ref dgvProtoSubst);
        }

        /// <summary>
        /// Builds both grids' columns by hand. Other code looks cells up by these Name values
        /// ("ID", "SubstSort", "Value"), and the saved width keys are made from them, so renaming a
        /// column breaks both. Programmatic sort mode means a header click does not sort by itself;
        /// the header click handlers call SetSortOrder.
        /// </summary>
        private void SetColumns()
        {
            dgvProtoParType.AutoGenerateColumns = false;

            DataGridViewColumn dgvIDCol = new DataGridViewColumn();
            dgvIDCol.Name = "ID";
            dgvIDCol.HeaderText = "ID";
            dgvIDCol.Visible = true;
            dgvIDCol.ReadOnly = true;
            dgvIDCol.DataPropertyName = "ID";
            dgvIDCol.CellTemplate = new DataGridViewTextBoxCell();
            dgvIDCol.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoParType.Columns.Add(dgvIDCol);

            DataGridViewColumn dgvNo = new DataGridViewColumn();
            dgvNo.Name = "Sort";
            dgvNo.HeaderText = "П№";
            dgvNo.Visible = true;
            dgvNo.ReadOnly = false;
            dgvNo.DataPropertyName = "Sort";
            dgvNo.CellTemplate = new DataGridViewTextBoxCell();
            dgvNo.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoParType.Columns.Add(dgvNo);

            DataGridViewColumn dgvNameCol = new DataGridViewColumn();
            dgvNameCol.Name = "Name";
            dgvNameCol.HeaderText = "Наименование";
            dgvNameCol.Visible = true;
            dgvNameCol.ReadOnly = false;
            dgvNameCol.DataPropertyName = "Name";
            dgvNameCol.CellTemplate = new DataGridViewTextBoxCell();
            dgvNameCol.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoParType.Columns.Add(dgvNameCol);

            // The kind column shows names from m_BSProtoParKind but stores the ID. Only kinds with
            // ID >= 0 are in the list.
            DataGridViewComboBoxColumn dgvKindIDCol = new DataGridViewComboBoxColumn();
            dgvKindIDCol.Name = "KindID";
            dgvKindIDCol.HeaderText = "Тип подстановки";
            dgvKindIDCol.Visible = true;
            dgvKindIDCol.ReadOnly = false;
            dgvKindIDCol.DataPropertyName = "KindID";
            dgvKindIDCol.DataSource = m_BSProtoParKind;
            dgvKindIDCol.DisplayMember = "Name";
            dgvKindIDCol.ValueMember = "ID";
            dgvKindIDCol.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoParType.Columns.Add(dgvKindIDCol);

            // The library column is read-only and shows ProtoLibCaption from TProtoLib for the
            // row's LibID.
            DataGridViewComboBoxColumn dgvLibIDCol = new DataGridViewComboBoxColumn();
            dgvLibIDCol.Name = "LibID";
            dgvLibIDCol.HeaderText = "Библиотека";
            dgvLibIDCol.Visible = true;
            dgvLibIDCol.ReadOnly = true;
            dgvLibIDCol.DataPropertyName = "LibID";
            dgvLibIDCol.DataSource = m_ProtoDS.Tables["TProtoLib"];
            dgvLibIDCol.DisplayMember = "ProtoLibCaption";
            dgvLibIDCol.ValueMember = "LibID";
            dgvLibIDCol.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoParType.Columns.Add(dgvLibIDCol);

            // dgvProtoSubst

            dgvProtoSubst.AutoGenerateColumns = false;

            // ID and ParType are hidden but present, because SetSortOrder and the mouse-click
            // handlers read Cells["ID"].
            DataGridViewColumn dgvIDCol1 = new DataGridViewColumn();
            dgvIDCol1.Name = "ID";
            dgvIDCol1.HeaderText = "ID";
            dgvIDCol1.Visible = false;
            dgvIDCol1.ReadOnly = true;
            dgvIDCol1.DataPropertyName = "ID";
            dgvIDCol1.CellTemplate = new DataGridViewTextBoxCell();
            dgvIDCol1.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoSubst.Columns.Add(dgvIDCol1);

            DataGridViewColumn dgvParTypeCol = new DataGridViewColumn();
            dgvParTypeCol.Name = "ParType";
            dgvParTypeCol.HeaderText = "ParType";
            dgvParTypeCol.Visible = false;
            dgvParTypeCol.ReadOnly = true;
            dgvParTypeCol.DataPropertyName = "ParType";
            dgvParTypeCol.CellTemplate = new DataGridViewTextBoxCell();
            dgvParTypeCol.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoSubst.Columns.Add(dgvParTypeCol);

            DataGridViewColumn dgvSubstSortCol = new DataGridViewColumn();
            dgvSubstSortCol.Name = "SubstSort";
            dgvSubstSortCol.HeaderText = "П№";
            dgvSubstSortCol.Visible = true;
            dgvSubstSortCol.ReadOnly = false;
            dgvSubstSortCol.DataPropertyName = "SubstSort";
            dgvSubstSortCol.CellTemplate = new DataGridViewTextBoxCell();
            dgvSubstSortCol.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoSubst.Columns.Add(dgvSubstSortCol);

            DataGridViewColumn dgvTValueCol = new DataGridViewColumn();
            dgvTValueCol.Name = "TValue";
            dgvTValueCol.HeaderText = "Текст";
            dgvTValueCol.Visible = true;
            dgvTValueCol.ReadOnly = false;
            dgvTValueCol.DataPropertyName = "TValue";
            dgvTValueCol.CellTemplate = new DataGridViewTextBoxCell();
            dgvTValueCol.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoSubst.Columns.Add(dgvTValueCol);

            // Code elsewhere in this form casts this column's values to double, so the Value
            // column is taken to hold doubles.
            DataGridViewColumn dgvValueCol = new DataGridViewColumn();
            dgvValueCol.Name = "Value";
            dgvValueCol.HeaderText = "Значение";
            dgvValueCol.Visible = true;
            dgvValueCol.ReadOnly = false;
            dgvValueCol.DataPropertyName = "Value";
            dgvValueCol.CellTemplate = new DataGridViewTextBoxCell();
            dgvValueCol.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoSubst.Columns.Add(dgvValueCol);

            DataGridViewColumn dgvLibIDCol1 = new DataGridViewColumn();
            dgvLibIDCol1.Name = "LibID";
            dgvLibIDCol1.HeaderText = "LibID";
            dgvLibIDCol1.Visible = false;
            dgvLibIDCol1.ReadOnly = true;
            dgvLibIDCol1.DataPropertyName = "LibID";
            dgvLibIDCol1.CellTemplate = new DataGridViewTextBoxCell();
            dgvLibIDCol1.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvProtoSubst.Columns.Add(dgvLibIDCol1);
        }

        /// <summary>
        /// Filters the value grid to the current type. Example: a current type with ID 7 gives the
        /// filter "ParType=7". A new, uncommitted type or no current row gives "ParType=-1". Delete
        /// for values is enabled only when the filter leaves rows.
        /// </summary>
        private void dgvProtoParType_SelectionChanged(object sender, EventArgs e)
        {
            if (bIgnoreDGVProtoParTypeSelectionChange) return;
            int TypeID = -1; // это будет фильтром для Value
            if (m_BSProtoParType.Current != null) // Такого быть не должно, т.к. dgvProtoSubst, которая зависит от dgvProtoParType вкл/вык из bs.Current, которое вроде null не бывает.
            {
                if (!((DataRowView)m_BSProtoParType.Current).IsNew)
                {
                    TypeID = (int)((DataRowView)m_BSProtoParType.Current)["ID"];
                    // This is the same ID field that SetSortOrder uses to reselect the type row
                    // after a sort.
                    m_dgvProtoParTypeCurrID = TypeID;
                }
            }

            m_BSProtoSubst.Filter = "ParType=" + TypeID.ToString();

            bool bEnabled = m_BSProtoSubst.Count > 0;
            bnPPSDeleteItem.Enabled = bEnabled;
            return;
        }
        /// <summary>
        /// Saves the window, the splitter, the kind filter, the selection, the sort orders and the
        /// column widths under the given prefix. FormClosing passes "ProtoSubstDlg", the prefix
        /// ReadACF reads back. If one write throws, the remaining keys are skipped and the
        /// exception text is shown.
        /// </summary>
        protected void WriteACF(string Name)
        {
            try
            {
                m_AcfWriteIntEvent(Name + ".Form.Location.X", Location.X);
                m_AcfWriteIntEvent(Name + ".Form.Location.Y", Location.Y);
                m_AcfWriteIntEvent(Name + ".Form.Width", Width);
                m_AcfWriteIntEvent(Name + ".Form.Height", Height);
                m_AcfWriteIntEvent(Name + ".SplitterDistance1", splitContainer1.SplitterDistance);
                OneKind kind = (OneKind)comboBoxProtoKind.SelectedItem;
                // No selected kind is saved as -100, the "all kinds" ID.
                m_AcfWriteIntEvent(Name + ".KindID", kind == null ? -100 : kind.ID);
                // With no selected type, 0 is saved, which Load treats as nothing to restore.
                int typeID = dgvProtoParType.SelectedRows.Count == 0 ? 0 : (int)dgvProtoParType.SelectedRows[0].Cells["ID"].Value;
                m_AcfWriteIntEvent(Name + ".TypeID", typeID);
                // Value is a double and is truncated for the int setting. Example: 12.7 is saved
                // as 12, and a missing value is saved as 0.
                double substID = dgvProtoSubst.SelectedRows.Count == 0 || dgvProtoSubst.SelectedRows[0].Cells["Value"].Value == DBNull.Value ? 0 : (double)dgvProtoSubst.SelectedRows[0].Cells["Value"].Value;
                m_AcfWriteIntEvent(Name + ".SubstID", (int)substID);

                m_AcfWriteStringEvent(Name + ".Sort_TProtoParType", m_BSProtoParType.Sort == null ? "" : m_BSProtoParType.Sort);
                m_AcfWriteStringEvent(Name + ".Sort_TProtoSubst", m_BSProtoSubst.Sort == null ? "" : m_BSProtoSubst.Sort);

                // Example key: "ProtoSubstDlg.dgvProtoParType.ColumnWidth.Name". It matches the
                // key ReadACF builds for the same grid and column.
                string dgvColWidth = Name + ".dgvProtoParType.ColumnWidth.";
                for (int i = 0; i < dgvProtoParType.Columns.Count; i++)
                {
                    m_AcfWriteIntEvent(dgvColWidth + dgvProtoParType.Columns[i].Name, dgvProtoParType.Columns[i].Width);
                }
                m_AcfWriteIntEvent(Name + ".dgvProtoParType.RowHeaderWidth", dgvProtoParType.RowHeadersWidth);

                dgvColWidth = Name + ".dgvProtoSubst.ColumnWidth.";
                for (int i = 0; i < dgvProtoSubst.Columns.Count; i++)
                {
                    m_AcfWriteIntEvent(dgvColWidth + dgvProtoSubst.Columns[i].Name, dgvProtoSubst.Columns[i].Width);
                }
                m_AcfWriteIntEvent(Name + ".dgvProtoSubst.RowHeaderWidth", dgvProtoSubst.RowHeadersWidth);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies the distance only when it falls strictly between the two panel minimums. The
        /// extent is the width for a vertical splitter and the height otherwise. Example: width 696
        /// with both minimums at 25 accepts 300 but rejects 680, because 680 is not below 671.
        /// </summary>
        private void SetSpliterDistance(SplitContainer splitCont, int Dist)
        {
            int height = ((splitCont.Orientation == Orientation.Vertical) ? splitCont.Width : splitCont.Height);
            if ((splitCont.Panel1MinSize < Dist) && (Dist < height - splitCont.Panel2MinSize))
                splitCont.SplitterDistance = Dist;
        }
        /// <summary>
        /// Has two modes. With OnInit it restores the window and loads the fields that Load uses,
        /// and dGVName and dGVTable are not used. Otherwise it restores one grid's column and
        /// row-header widths. Each read passes the current value as the default, so a missing key
        /// leaves the designer value.
        /// </summary>
        protected void ReadACF(bool OnInit, string dGVName, ref DataGridView dGVTable)
        {
            string Name = "ProtoSubstDlg";
            if (OnInit)
            {
                int x = m_AcfGetIntEvent(Name + ".Form.Location.X", this.Location.X);
                int y = m_AcfGetIntEvent(Name + ".Form.Location.Y", this.Location.Y);
                int w = m_AcfGetIntEvent(Name + ".Form.Width", this.Width);
                int h = m_AcfGetIntEvent(Name + ".Form.Height", this.Height);

                // Clamps to the primary screen's working area. The size is clamped first, so W - w
                // is never negative. Example: with a 1920-wide area, a saved x of 1800 and a width
                // of 400 give x + w = 2200, so x becomes 1520.
                int W = Screen.PrimaryScreen.WorkingArea.Width;
                int H = Screen.PrimaryScreen.WorkingArea.Height;
                if (w > W) w = W;
                if (h > H) h = H;
                if (x < 0 || (x + w) < 0) x = 0;
                if (x > W || (x + w) > W) x = W - w;
                if (y < 0 || (y + h) < 0) y = 0;
                if (y > H || (y + h) > H) y = H - h;

                this.Location = new Point(x, y);
                this.Width = w;
                this.Height = h;
                // The splitter distance goes through SetSpliterDistance, so a value that no longer
                // fits the restored size is ignored.
                SetSpliterDistance(splitContainer1, m_AcfGetIntEvent(Name + ".SplitterDistance1", splitContainer1.SplitterDistance));
                m_KindID = m_AcfGetIntEvent(Name + ".KindID", -100);
                m_TypeID = m_AcfGetIntEvent(Name + ".TypeID", 0);               
                m_SubstID = m_AcfGetIntEvent(Name + ".SubstID", 0);

                m_AcfGetStringEvent(Name + ".Sort_TProtoParType", "", out m_Sort_TProtoParType, 200);
                m_AcfGetStringEvent(Name + ".Sort_TProtoSubst", "", out m_Sort_TProtoSubst, 200);
            }
            else
            {
                string dgvName;
                string dgvColWidth = Name + "." + dGVName + ".ColumnWidth.";
                // Column widths are looked up by each column's Name, the same name WriteACF used
                // in the key.
                for (int i = 0; i < dGVTable.Columns.Count; i++)
                {
                    dgvName = dGVTable.Columns[i].Name;
                    dGVTable.Columns[dgvName].Width = m_AcfGetIntEvent(dgvColWidth + dgvName, dGVTable.Columns[i].Width);
                }
                dGVTable.RowHeadersWidth = m_AcfGetIntEvent(Name + "." + dGVName + ".RowHeaderWidth", dGVTable.RowHeadersWidth);
            }
        }

        /// <summary>
        /// IsAcceptChange first writes the pending changes through the adapters. A Cancel answer
        /// keeps the form open and skips saving the settings.
        /// </summary>
        private void ProtoSubstDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!IsAcceptChange())
            {
                e.Cancel = true;
                return;
            }
            WriteACF("ProtoSubstDlg");
        }


        /// <summary>
        /// btnOK has DialogResult.OK set in the designer, so the form's DialogResult is OK when
        /// closing begins and IsAcceptChange does not ask.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Writes value rows first and then types, and accepts each table's changes after its
        /// Update. The flag mutes the type selection handler meanwhile, and its count is added to
        /// m_RowUpdatedCnt.
        /// </summary>
        private void UpdateTables()
        {
            bIgnoreDGVProtoParTypeSelectionChange = true;
            m_RowUpdatedCnt += m_DAProtoSubst.Update(m_ProtoDS, "TProtoSubst");
            m_ProtoDS.Tables["TProtoSubst"].AcceptChanges();
            m_RowUpdatedCnt += m_DAProtoParType.Update(m_ProtoDS, "TProtoParType");
            m_ProtoDS.Tables["TProtoParType"].AcceptChanges();
            bIgnoreDGVProtoParTypeSelectionChange = false;
        }
        /// <summary>
        /// The question is asked after UpdateTables has already sent the changes through the
        /// adapters. The answer only sets DialogResult, clears m_NeedCommit, or cancels closing.
        /// Example: one value added earlier makes the count 1, so closing by Cancel asks; a count
        /// of 0 closes without asking.
        /// </summary>
        private bool IsAcceptChange()
        {
            bool ret = true;
            UpdateTables();
            if (m_RowUpdatedCnt > 0 && DialogResult != DialogResult.OK)
            {
                switch (MessageBox.Show(this, "Хотите сохранить внесенные изменения?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        DialogResult = DialogResult.OK;
                        break;
                    case DialogResult.No:
                        m_NeedCommit = false;
                        break;
                    case DialogResult.Cancel:
                        DialogResult = DialogResult.None;
                        ret = false;
                        break;
                }
            }
            return ret;
        }
        /// <summary>
        /// btnCancel has no DialogResult, so closing through it takes the prompt path whenever rows
        /// were written.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fills in the row the navigator just added. bnProtoParType.AddNewItem is assigned before
        /// the Click handler is attached, so the navigator's AddNew runs first and the new row is
        /// already Current. Pending type changes are written first.
        /// </summary>
        private void AddNewPPTRec()
        {
            m_RowUpdatedCnt += m_DAProtoParType.Update(m_ProtoDS, "TProtoParType");
            int NewID = 1;
            // The new ID is the largest ID in the whole table plus one, not only among the
            // filtered rows. Example: IDs 3, 8 and 5 give 9, and an empty table gives 1.
            DataRow[] drs = m_ProtoDS.Tables["TProtoParType"].Select("ID>=Max(ID)");
            if (drs.Length != 0)
            {
                NewID = (int)drs[0]["ID"] + 1;
            }
            DataRowView dvr = (DataRowView)m_BSProtoParType.Current;
            dvr["ID"] = NewID;
            dvr["LibID"] = m_LibID;
            // The first kind in m_BSProtoParKind, the first kind with ID >= 0 in that source's
            // order, becomes the default; this needs at least one such kind.
            dvr["KindID"] = ((DataRowView)m_BSProtoParKind[0])["ID"];
            dvr.EndEdit();
        }

        private void dgvProtoParType_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            AddNewPPTRec();
        }
        private void bnPPTAddNewItem_Click(object sender, EventArgs e)
        {
            AddNewPPTRec();
        }

        /// <summary>
        /// Asks for confirmation and then marks every TProtoParType row with the current ID as
        /// deleted. The deletion reaches the database only when UpdateTables runs on close. A new
        /// row returns early without asking.
        /// </summary>
        private void bnPPTDeleteItem_Click(object sender, EventArgs e)
        {
            DataRowView drv = (DataRowView)m_BSProtoParType.Current;
            if (drv.IsNew)
            {
                return;
            }
            if (MessageBox.Show("Выбранные записи будут удалены.", "Внимание", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            int TypeID = (int)((DataRowView)m_BSProtoParType.Current)["ID"];
            DataRow[] drs = m_ProtoDS.Tables["TProtoParType"].Select("ID=" + TypeID.ToString());
            foreach (DataRow dr in drs)
            {
                dr.Delete();
            }
        }

        /// <summary>
        /// Writes pending types and values, then links the current value row to the current type by
        /// copying that type's LibID and ID.
        /// </summary>
        private void AddNewPSRec()
        {
            m_RowUpdatedCnt += m_DAProtoParType.Update(m_ProtoDS, "TProtoParType");
            m_RowUpdatedCnt += m_DAProtoSubst.Update(m_ProtoDS, "TProtoSubst");
            DataRowView dvr = (DataRowView)m_BSProtoSubst.Current;
            dvr["LibID"] = ((DataRowView)m_BSProtoParType.Current)["LibID"];
            dvr["ParType"] = ((DataRowView)m_BSProtoParType.Current)["ID"];
            dvr.EndEdit();
        }

        /// <summary>
        /// Only rows that are not the grid's new-row placeholder count. With none selected, nothing
        /// is asked.
        /// </summary>
        private void bnPPSDeleteItem_Click(object sender, EventArgs e)
        {
            int CountSelRows = 0;
            foreach (DataGridViewRow dr in dgvProtoSubst.SelectedRows)
            {
                if (!dr.IsNewRow) CountSelRows++;
            }
            if (CountSelRows == 0) return;
            if (MessageBox.Show("Выбранные записи будут удалены.", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            // Removing the rows from the binding source deletes the bound data rows. The deletions
            // are saved on close.
            foreach (DataGridViewRow dr in dgvProtoSubst.SelectedRows)
            {
                m_BSProtoSubst.RemoveAt(dr.Index);
            }
        }

        private void dgvProtoSubst_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            AddNewPSRec();
        }

        /// <summary>
        /// Returns the largest int in the column plus one, skipping the new row and empty cells.
        /// Example: values 1, 4 and 2 give 5, and an empty grid gives 1. The cast needs the column
        /// to hold ints.
        /// </summary>
        private int GetMax(DataGridView dgv, string Field)
        {
            int i = 0;
            foreach (DataGridViewRow dr in dgv.Rows)
            {
                if (dr.IsNewRow) continue;
                if (dr.Cells[Field].Value != DBNull.Value && i < (int)dr.Cells[Field].Value)
                    i = (int)dr.Cells[Field].Value;
            }
            return ++i;
        }

        /// <summary>
        /// Adds values to the current type. Open edits are ended and pending type changes written
        /// first, so the type row is current and stored. If the type's kind has no KindTypeID, a
        /// single default row is added. Otherwise a picker dialog chosen by KindTypeID returns a
        /// list, and the type's values are made to match it.
        /// </summary>
        private void bnPPSAddNewItem_Click(object sender, EventArgs e)
        {
            if (dgvProtoParType.CurrentCell != null && dgvProtoParType.CurrentCell.IsInEditMode) dgvProtoParType.CurrentCell = null;  // если не сбросить, то после dgvProtoParType.Update(m_ProtoDS.Tables["TProtoParType"]); CurrentCell_Validating 
            if (dgvProtoSubst.CurrentCell != null && dgvProtoSubst.CurrentCell.IsInEditMode) dgvProtoSubst.CurrentCell = null;            // следующий вызов m_BSProtoParType.Current будет выдавать исключение НЕТ ТЕКУЩЕЙ ЗАПИСИ
            ProtoLibUtils.EndRowEdit(dgvProtoParType);
            DataTable changedTable = m_ProtoDS.Tables["TProtoParType"].GetChanges();        // Во время выполнения метода PositionChanged не было пока введенной новой записи, и поэтому он не заполнялся на момент 
            if (changedTable != null) m_RowUpdatedCnt += m_DAProtoParType.Update(m_ProtoDS, "TProtoParType");    // входа в bnPPSAddNewItem_Click.  Если есть какие либо не примененные в БД изменения, применяем их

            // A new value row that is still current has not been saved, so no second row is
            // started.
            if (m_BSProtoSubst.Current != null && ((DataRowView)m_BSProtoSubst.Current).IsNew) return;          // Еще не сохранена предыдущая введенная запись - уходим (m_ProtoDS.Tables["TProtoSubst"].GetChanges(); не нужно)
            int Kind = (int)((DataRowView)m_BSProtoParType.Current)["KindID"];
            DataRow[] drs = m_ProtoDS.Tables["TProtoParKind"].Select("ID = " + Kind.ToString());
            // A kind ID missing from TProtoParKind leaves nothing to add.
            if (drs.Length == 0) return;

            if (drs[0]["KindTypeID"] == DBNull.Value)
            {                
                // Adds a default row with Value 0 and the next SubstSort, and writes it at once.
                m_BSProtoSubst.AddNew();
                DataRowView dvr = (DataRowView)m_BSProtoSubst.Current;
                dvr["LibID"] = (int)((DataRowView)m_BSProtoParType.Current)["LibID"];
                dvr["ParType"] = (int)((DataRowView)m_BSProtoParType.Current)["ID"];
                dvr["Value"] = 0;
                dvr["TValue"] = "Новый элемент";
                dvr["SubstSort"] = GetMax(dgvProtoSubst, "SubstSort");
                dvr.EndEdit();
                m_RowUpdatedCnt += m_DAProtoSubst.Update(m_ProtoDS, "TProtoSubst");
            }
            else
            {
                // Collects the current type's existing values from the filtered grid. Values are
                // truncated to int, and values of 0 or less are skipped, so default rows never
                // enter the sync below.
                List<int> IDList = new List<int>();
                foreach (DataGridViewRow dr in dgvProtoSubst.Rows)
                {
                    if (dr.IsNewRow) continue;
                    if (dr.Cells["Value"].Value != DBNull.Value)
                    {
                        double ID = (double)dr.Cells["Value"].Value;
                        if (ID > 0)
                        {
                            IDList.Add((int)ID);
                        }
                    }
                }

                DialogResult dlgProto = DialogResult.Cancel;
                List<RetOutItem> retOut = new List<RetOutItem>();
                // A KindTypeID of 1 opens SelFromNomenclatureDlg and 2 opens SelFromGoodsDlg; any
                // other value returns without changes.
                if ((int)drs[0]["KindTypeID"] == 1)
                {
                    SelFromNomenclatureDlg dlg = new SelFromNomenclatureDlg(ref m_ProtoDS, ref m_DANomeclature, Kind, IDList, m_AcfGetIntEvent, m_AcfWriteIntEvent);
                    dlgProto = dlg.ShowDialog(this);
                    retOut = dlg.retOut;
                }
                else if ((int)drs[0]["KindTypeID"] == 2)
                {
                    SelFromGoodsDlg dlg = new SelFromGoodsDlg(ref m_ProtoDS, IDList, m_AcfGetIntEvent, m_AcfWriteIntEvent);
                    dlgProto = dlg.ShowDialog(this);
                    retOut = dlg.retOut;
                }
                else
                {
                    return;
                }
                // Syncs with the list the dialog returned. Example: existing {3, 5} and returned
                // {5, 9}. 3 is not returned, so its rows are deleted. 5 is found and removed from
                // retOut. That leaves {9}, which is added as a new row.
                if (DialogResult.OK == dlgProto)
                {
                    foreach (int ID in IDList)
                    {
                        bool Find = false;
                        for (int i = 0; i < retOut.Count; i++)
                        {
                            if (retOut[i].ID == ID)
                            {
                                Find = true;
                                retOut.RemoveAt(i);
                                break;
                            }
                        }
                        if (!Find)
                        {
                            // Matches on Value, ParType and LibID, so only this type's rows in
                            // this library are deleted.
                            foreach (DataRow dr in m_ProtoDS.Tables["TProtoSubst"].Select("Value=" + ID.ToString() + " and ParType=" + (int)((DataRowView)m_BSProtoParType.Current)["ID"] + " and LibID=" + (int)((DataRowView)m_BSProtoParType.Current)["LibID"]))
                            {
                                dr.Delete();
                            }
                        }
                    }
                    // Deletions are written before additions. GetMax then runs over a grid without
                    // the deleted rows.
                    m_RowUpdatedCnt += m_DAProtoSubst.Update(m_ProtoDS, "TProtoSubst");

                    // New rows get consecutive SubstSort values after the current maximum.
                    // Example: a maximum of 4 numbers the new rows 5, 6 and so on.
                    int CurIndex = GetMax(dgvProtoSubst, "SubstSort");
                    foreach (RetOutItem O in retOut)
                    {
                        if (!IDList.Contains(O.ID))
                        {
                            m_BSProtoSubst.AddNew();
                            DataRowView dvr = (DataRowView)m_BSProtoSubst.Current;
                            dvr["LibID"] = (int)((DataRowView)m_BSProtoParType.Current)["LibID"];
                            dvr["ParType"] = ((DataRowView)m_BSProtoParType.Current)["ID"];
                            dvr["Value"] = O.ID;
                            dvr["TValue"] = O.Name;
                            dvr["SubstSort"] = CurIndex++;
                            dvr.EndEdit();
                        }
                    }
                    m_RowUpdatedCnt += m_DAProtoSubst.Update(m_ProtoDS, "TProtoSubst");
                }
            }
        }

        /// <summary>
        /// Filters types to library 1 or this dialog's library. The -100 entry keeps every
        /// non-negative kind; any other entry keeps that kind only. Example: m_LibID 4 and kind 2
        /// give "(LibID=1 OR LibID=4) and KindID = 2 ".
        /// </summary>
        private void comboBoxProtoKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            OneKind kind = (OneKind)comboBoxProtoKind.SelectedItem;
            if (kind.ID == -100)
            {
                m_BSProtoParType.Filter = string.Format("(LibID={0} OR LibID={1}) and KindID >= 0", 1, m_LibID);
            }
            else
            {
                m_BSProtoParType.Filter = string.Format("(LibID={0} OR LibID={1}) and KindID = {2} ", 1, m_LibID, kind.ID);
            }
            // The value navigator is enabled only while at least one type passes the filter.
            bnProtoSubst.Enabled = m_BSProtoParType.Count > 0;
        }

        /// <summary>
        /// Shows selection colors only in the focused grid; Leave greys them out and ends any row
        /// edit.
        /// </summary>
        private void dgv_Enter(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            dgv.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            dgv.DefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
        }

        private void dgv_Leave(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            dgv.DefaultCellStyle.SelectionBackColor = SystemColors.Control;
            dgv.DefaultCellStyle.SelectionForeColor = SystemColors.WindowText;
            ProtoLibUtils.EndRowEdit(dgv);
        }

        /// <summary>
        /// Keeps SubstSort numbers distinct after one is typed in, acting only when another row
        /// already holds the new number. From m_PrevSubstSort 5 to 2, rows numbered 2 to 4 become 3
        /// to 5. From 2 to 5, rows 3 to 5 become 2 to 4. If the old value was empty, every row at
        /// or above the new number moves up by one.
        /// </summary>
        private void dgvProtoSubst_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (e.RowIndex >= 0 && e.ColumnIndex == dgv.Columns["SubstSort"].Index)
            {
                m_NewSubstSort = dgv.Rows[e.RowIndex].Cells["SubstSort"].Value;
                if (m_NewSubstSort != DBNull.Value)
                {
                    int CurIndex = (int)m_NewSubstSort;
                    object obj;
                    bool Find = false;
                    foreach (DataGridViewRow dr in dgv.Rows)
                    {
                        // The edited row and the placeholder row are excluded from both the
                        // duplicate check and the shift.
                        if (dr.Index == e.RowIndex || dr.IsNewRow) continue;
                        obj = dr.Cells["SubstSort"].Value;
                        if (obj != DBNull.Value && (int)obj == CurIndex)
                        {
                            Find = true;
                            break;
                        }
                    }
                    if (Find)
                    {
                        if (m_PrevSubstSort == DBNull.Value)
                        {
                            foreach (DataGridViewRow dr in dgv.Rows)
                            {
                                if (dr.Index == e.RowIndex || dr.IsNewRow) continue;
                                obj = dr.Cells["SubstSort"].Value;
                                if (obj != DBNull.Value && (int)obj >= CurIndex)
                                {
                                    dr.Cells["SubstSort"].Value = (int)obj + 1;
                                }
                            }
                        }
                        else
                        {
                            int PrevID = (int)m_PrevSubstSort;
                            foreach (DataGridViewRow dr in dgv.Rows)
                            {
                                if (dr.Index == e.RowIndex || dr.IsNewRow) continue;
                                obj = dr.Cells["SubstSort"].Value;
                                if (obj != DBNull.Value)
                                {
                                    if (CurIndex < PrevID)
                                    {
                                        if (CurIndex <= (int)obj && (int)obj < PrevID) dr.Cells["SubstSort"].Value = (int)obj + 1;
                                    }
                                    else if (CurIndex > PrevID)
                                    {
                                        if (PrevID < (int)obj && (int)obj <= CurIndex) dr.Cells["SubstSort"].Value = (int)obj - 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the SubstSort value before editing so that CellEndEdit can tell which direction
        /// the number moved.
        /// </summary>
        private void dgvProtoSubst_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (e.RowIndex >= 0 && e.ColumnIndex == dgv.Columns["SubstSort"].Index)
            {
                m_PrevSubstSort = dgv.Rows[e.RowIndex].Cells["SubstSort"].Value;
            }
        }

        private void dgvProtoSubst_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            SetSortOrder((DataGridView)sender, e.ColumnIndex, m_BSProtoSubst, m_dgvProtoSubstCurrID);
        }

        /// <summary>
        /// The flag mutes selection events raised while the rows re-sort. The handler then runs
        /// once, so the value filter follows the type now current.
        /// </summary>
        private void dgvProtoParType_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            bIgnoreDGVProtoParTypeSelectionChange = true;
            SetSortOrder((DataGridView)sender, e.ColumnIndex, m_BSProtoParType, m_dgvProtoParTypeCurrID);
            bIgnoreDGVProtoParTypeSelectionChange = false;
            dgvProtoParType_SelectionChanged(dgvProtoParType, new EventArgs());
        }

        /// <summary>
        /// Cycles the sort for each click on the same header: ascending, then descending, then
        /// unsorted. A different column starts at ascending. Example: "Name ASC" becomes "Name
        /// DESC" and then null. If the binding source rejects the column, the sort is cleared.
        /// Afterwards the row whose ID equals CurrID is selected again.
        /// </summary>
        private void SetSortOrder(DataGridView dgv, int ColumnIndex, BindingSource bs, int CurrID)
        {
            string ColName = dgv.Columns[ColumnIndex].Name;
            // The column name is read as the text before the first space, so this relies on Sort
            // having the form "Column DIRECTION".
            if (bs.Sort == null || bs.Sort.Substring(0, bs.Sort.IndexOf(' ')) != ColName)                           //поменяли поле сортировки 
            {
                try                                                                                                 // Если поле не сортировочное, то при bs.Sort = exColName + " ASC"; возникнет исключение
                {
                    bs.Sort = ColName + " ASC";
                }
                catch (Exception)
                {
                    bs.Sort = null;
                }
            }
            else                                                                                                    // поле сортировки то же
            {
                string SortDesc = bs.Sort.Substring(bs.Sort.IndexOf(' ')).ToUpper();
                if (SortDesc == " DESC") bs.Sort = null;                                                            // Делали по убыванию - поставили последовательность по умолчанию (s = "")
                else bs.Sort = ColName + SortDesc.Replace(" ASC", " DESC");                                         // Делали по возрастанию, ставим по убыванию
            }
            if (CurrID != -1)
            {
                if(dgv.SelectedRows.Count > 0) dgv.SelectedRows[0].Selected = false;
                foreach (DataGridViewRow dr in dgv.Rows)
                {
                    if (dr.Cells["ID"].Value != null && dr.Cells["ID"].Value != DBNull.Value && (int)dr.Cells["ID"].Value == CurrID)
                    {
                        dr.Selected = true;
                        // Keeps the current column if there is one, and otherwise uses the clicked
                        // column.
                        dgv.CurrentCell = dgv.SelectedRows[0].Cells[dgv.CurrentCell == null ? ColumnIndex : dgv.CurrentCell.ColumnIndex];
                    }
                }
            }
        }

        /// <summary>
        /// Records the ID of the selected value row for SetSortOrder, or -1 when nothing usable is
        /// selected.
        /// </summary>
        private void dgvProtoSubst_MouseClick(object sender, MouseEventArgs e)
        {
            m_dgvProtoSubstCurrID = dgvProtoSubst.SelectedRows.Count > 0 && dgvProtoSubst.SelectedRows[0].Cells["ID"].Value != null && dgvProtoSubst.SelectedRows[0].Cells["ID"].Value != DBNull.Value ? (int)dgvProtoSubst.SelectedRows[0].Cells["ID"].Value : -1;
        }

        /// <summary>
        /// Records the ID of the selected type row for SetSortOrder, or -1 when nothing usable is
        /// selected.
        /// </summary>
        private void dgvProtoParType_MouseClick(object sender, MouseEventArgs e)
        {
            m_dgvProtoParTypeCurrID = dgvProtoParType.SelectedRows.Count > 0 && dgvProtoParType.SelectedRows[0].Cells["ID"].Value != null && dgvProtoParType.SelectedRows[0].Cells["ID"].Value != DBNull.Value ? (int)dgvProtoParType.SelectedRows[0].Cells["ID"].Value : -1;
        }

        /// <summary>
        /// KeyPreview is on, so these keys reach the form before the focused control. Esc goes
        /// through btnCancel_Click and therefore through the save question.
        /// </summary>
        private void ProtoSubstDlg_KeyDown(object sender, KeyEventArgs e)         // Из окна диалога при нажатии F1 вызывается справка
        {
            if (e.KeyCode == Keys.F1)
            {
                e.Handled = true;
                btnHelp_Click(sender, e);
               return;
            }
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                btnCancel_Click(sender, e);
                return;
            }
            if (e.KeyCode == Keys.Enter && e.Control)
            {
                e.Handled = true;
                // As a click on OK, which also sets DialogResult.OK, so that closing does not ask.
                btnOK.PerformClick();
                return;
            }
        }
        private void btnHelp_Click(object sender, EventArgs e)
        {
            m_ShowAppHelpEvent();
        }

        /// <summary>
        /// Both grids use this handler. The conversion or validation message is shown on the row
        /// instead of being thrown.
        /// </summary>
        private void dgvProtoParType_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            dgv.Rows[e.RowIndex].ErrorText = e.Exception.Message;
            e.ThrowException = false;
        }

        /// <summary>
        /// components holds the two BindingNavigators created with it in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Both grids disallow user row adding and deleting, and only the type
        /// navigator is given an AddNewItem.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProtoSubstDlg));
            this.splitContainer1 = new SplitContainer();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.bnProtoParType = new BindingNavigator(this.components);
            this.bnPPTAddNewItem = new ToolStripButton();
            this.bindingNavigatorCountItem = new ToolStripLabel();
            this.bnPPTMoveFirstItem = new ToolStripButton();
            this.bnPPTMovePreviousItem = new ToolStripButton();
            this.bindingNavigatorSeparator = new ToolStripSeparator();
            this.bindingNavigatorPositionItem = new ToolStripTextBox();
            this.bindingNavigatorSeparator1 = new ToolStripSeparator();
            this.bnPPTMoveNextItem = new ToolStripButton();
            this.bnPPTMoveLastItem = new ToolStripButton();
            this.bindingNavigatorSeparator2 = new ToolStripSeparator();
            this.bnPPTDeleteItem = new ToolStripButton();
            this.dgvProtoParType = new DataGridView();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.label1 = new Label();
            this.comboBoxProtoKind = new ComboBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.bnProtoSubst = new BindingNavigator(this.components);
            this.toolStripLabel1 = new ToolStripLabel();
            this.bnPPSMoveFirstItem = new ToolStripButton();
            this.bnPPSMovePreviousItem = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripTextBox1 = new ToolStripTextBox();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.bnPPSMoveNextItem = new ToolStripButton();
            this.bnPPSMoveLastItem = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.bnPPSAddNewItem = new ToolStripButton();
            this.bnPPSDeleteItem = new ToolStripButton();
            this.dgvProtoSubst = new DataGridView();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.btnHelp = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)(this.bnProtoParType)).BeginInit();
            this.bnProtoParType.SuspendLayout();
            ((ISupportInitialize)(this.dgvProtoParType)).BeginInit();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((ISupportInitialize)(this.bnProtoSubst)).BeginInit();
            this.bnProtoSubst.SuspendLayout();
            ((ISupportInitialize)(this.dgvProtoSubst)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Location = new Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel2);
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel3);
            this.splitContainer1.Size = new Size(696, 432);
            this.splitContainer1.SplitterDistance = 297;
            this.splitContainer1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.bnProtoParType, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.dgvProtoParType, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this.tableLayoutPanel2.Size = new Size(297, 432);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // bnProtoParType
            // 
            this.bnProtoParType.AddNewItem = this.bnPPTAddNewItem;
            this.bnProtoParType.CountItem = this.bindingNavigatorCountItem;
            this.bnProtoParType.CountItemFormat = "из {0}";
            this.bnProtoParType.DeleteItem = null;
            this.bnProtoParType.Items.AddRange(new ToolStripItem[] {
            this.bnPPTMoveFirstItem,
            this.bnPPTMovePreviousItem,
            this.bindingNavigatorSeparator,
            this.bindingNavigatorPositionItem,
            this.bindingNavigatorCountItem,
            this.bindingNavigatorSeparator1,
            this.bnPPTMoveNextItem,
            this.bnPPTMoveLastItem,
            this.bindingNavigatorSeparator2,
            this.bnPPTAddNewItem,
            this.bnPPTDeleteItem});
            this.bnProtoParType.Location = new Point(0, 407);
            this.bnProtoParType.MoveFirstItem = this.bnPPTMoveFirstItem;
            this.bnProtoParType.MoveLastItem = this.bnPPTMoveLastItem;
            this.bnProtoParType.MoveNextItem = this.bnPPTMoveNextItem;
            this.bnProtoParType.MovePreviousItem = this.bnPPTMovePreviousItem;
            this.bnProtoParType.Name = "bnProtoParType";
            this.bnProtoParType.PositionItem = this.bindingNavigatorPositionItem;
            this.bnProtoParType.Size = new Size(297, 25);
            this.bnProtoParType.TabIndex = 1;
            this.bnProtoParType.Text = "bindingNavigator1";
            // 
            // bnPPTAddNewItem
            // 
            this.bnPPTAddNewItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPTAddNewItem.Image = ((Image)(resources.GetObject("bnPPTAddNewItem.Image")));
            this.bnPPTAddNewItem.Name = "bnPPTAddNewItem";
            this.bnPPTAddNewItem.RightToLeftAutoMirrorImage = true;
            this.bnPPTAddNewItem.Size = new Size(23, 22);
            this.bnPPTAddNewItem.Text = "Добавить";
            this.bnPPTAddNewItem.Click += new EventHandler(this.bnPPTAddNewItem_Click);
            // 
            // bindingNavigatorCountItem
            // 
            this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            this.bindingNavigatorCountItem.Size = new Size(36, 22);
            this.bindingNavigatorCountItem.Text = "из {0}";
            this.bindingNavigatorCountItem.ToolTipText = "Total number of items";
            // 
            // bnPPTMoveFirstItem
            // 
            this.bnPPTMoveFirstItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPTMoveFirstItem.Image = ((Image)(resources.GetObject("bnPPTMoveFirstItem.Image")));
            this.bnPPTMoveFirstItem.Name = "bnPPTMoveFirstItem";
            this.bnPPTMoveFirstItem.RightToLeftAutoMirrorImage = true;
            this.bnPPTMoveFirstItem.Size = new Size(23, 22);
            this.bnPPTMoveFirstItem.Text = "Первая запись";
            // 
            // bnPPTMovePreviousItem
            // 
            this.bnPPTMovePreviousItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPTMovePreviousItem.Image = ((Image)(resources.GetObject("bnPPTMovePreviousItem.Image")));
            this.bnPPTMovePreviousItem.Name = "bnPPTMovePreviousItem";
            this.bnPPTMovePreviousItem.RightToLeftAutoMirrorImage = true;
            this.bnPPTMovePreviousItem.Size = new Size(23, 22);
            this.bnPPTMovePreviousItem.Text = "Предыдущая запись";
            // 
            // bindingNavigatorSeparator
            // 
            this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
            this.bindingNavigatorSeparator.Size = new Size(6, 25);
            // 
            // bindingNavigatorPositionItem
            // 
            this.bindingNavigatorPositionItem.AccessibleName = "Position";
            this.bindingNavigatorPositionItem.AutoSize = false;
            this.bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
            this.bindingNavigatorPositionItem.Size = new Size(50, 23);
            this.bindingNavigatorPositionItem.Text = "0";
            this.bindingNavigatorPositionItem.ToolTipText = "Current position";
            // 
            // bindingNavigatorSeparator1
            // 
            this.bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
            this.bindingNavigatorSeparator1.Size = new Size(6, 25);
            // 
            // bnPPTMoveNextItem
            // 
            this.bnPPTMoveNextItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPTMoveNextItem.Image = ((Image)(resources.GetObject("bnPPTMoveNextItem.Image")));
            this.bnPPTMoveNextItem.Name = "bnPPTMoveNextItem";
            this.bnPPTMoveNextItem.RightToLeftAutoMirrorImage = true;
            this.bnPPTMoveNextItem.Size = new Size(23, 22);
            this.bnPPTMoveNextItem.Text = "Следующая запись";
            // 
            // bnPPTMoveLastItem
            // 
            this.bnPPTMoveLastItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPTMoveLastItem.Image = ((Image)(resources.GetObject("bnPPTMoveLastItem.Image")));
            this.bnPPTMoveLastItem.Name = "bnPPTMoveLastItem";
            this.bnPPTMoveLastItem.RightToLeftAutoMirrorImage = true;
            this.bnPPTMoveLastItem.Size = new Size(23, 22);
            this.bnPPTMoveLastItem.Text = "Последняя запись";
            // 
            // bindingNavigatorSeparator2
            // 
            this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            this.bindingNavigatorSeparator2.Size = new Size(6, 25);
            // 
            // bnPPTDeleteItem
            // 
            this.bnPPTDeleteItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPTDeleteItem.Image = ((Image)(resources.GetObject("bnPPTDeleteItem.Image")));
            this.bnPPTDeleteItem.Name = "bnPPTDeleteItem";
            this.bnPPTDeleteItem.RightToLeftAutoMirrorImage = true;
            this.bnPPTDeleteItem.Size = new Size(23, 22);
            this.bnPPTDeleteItem.Text = "Удалить";
            this.bnPPTDeleteItem.Click += new EventHandler(this.bnPPTDeleteItem_Click);
            // 
            // dgvProtoParType
            // 
            this.dgvProtoParType.AllowUserToAddRows = false;
            this.dgvProtoParType.AllowUserToDeleteRows = false;
            this.dgvProtoParType.AllowUserToResizeRows = false;
            this.dgvProtoParType.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProtoParType.Dock = DockStyle.Fill;
            this.dgvProtoParType.Location = new Point(3, 28);
            this.dgvProtoParType.MultiSelect = false;
            this.dgvProtoParType.Name = "dgvProtoParType";
            this.dgvProtoParType.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvProtoParType.Size = new Size(291, 376);
            this.dgvProtoParType.TabIndex = 2;
            this.dgvProtoParType.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dgvProtoParType_ColumnHeaderMouseClick);
            this.dgvProtoParType.DataError += new DataGridViewDataErrorEventHandler(this.dgvProtoParType_DataError);
            this.dgvProtoParType.SelectionChanged += new EventHandler(this.dgvProtoParType_SelectionChanged);
            this.dgvProtoParType.UserAddedRow += new DataGridViewRowEventHandler(this.dgvProtoParType_UserAddedRow);
            this.dgvProtoParType.Enter += new EventHandler(this.dgv_Enter);
            this.dgvProtoParType.Leave += new EventHandler(this.dgv_Leave);
            this.dgvProtoParType.MouseClick += new MouseEventHandler(this.dgvProtoParType_MouseClick);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.comboBoxProtoKind, 1, 0);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(0, 0);
            this.tableLayoutPanel4.Margin = new Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new Size(297, 25);
            this.tableLayoutPanel4.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = DockStyle.Fill;
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(94, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "Тип подстановок";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // comboBoxProtoKind
            // 
            this.comboBoxProtoKind.Dock = DockStyle.Left;
            this.comboBoxProtoKind.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxProtoKind.FormattingEnabled = true;
            this.comboBoxProtoKind.Location = new Point(103, 0);
            this.comboBoxProtoKind.Margin = new Padding(3, 0, 3, 0);
            this.comboBoxProtoKind.MaxDropDownItems = 20;
            this.comboBoxProtoKind.Name = "comboBoxProtoKind";
            this.comboBoxProtoKind.Size = new Size(191, 21);
            this.comboBoxProtoKind.Sorted = true;
            this.comboBoxProtoKind.TabIndex = 1;
            this.comboBoxProtoKind.SelectedIndexChanged += new EventHandler(this.comboBoxProtoKind_SelectedIndexChanged);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Controls.Add(this.bnProtoSubst, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.dgvProtoSubst, 0, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this.tableLayoutPanel3.Size = new Size(395, 432);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // bnProtoSubst
            // 
            this.bnProtoSubst.AddNewItem = null;
            this.bnProtoSubst.CountItem = this.toolStripLabel1;
            this.bnProtoSubst.CountItemFormat = "из {0}";
            this.bnProtoSubst.DeleteItem = null;
            this.bnProtoSubst.Items.AddRange(new ToolStripItem[] {
            this.bnPPSMoveFirstItem,
            this.bnPPSMovePreviousItem,
            this.toolStripSeparator1,
            this.toolStripTextBox1,
            this.toolStripLabel1,
            this.toolStripSeparator2,
            this.bnPPSMoveNextItem,
            this.bnPPSMoveLastItem,
            this.toolStripSeparator3,
            this.bnPPSAddNewItem,
            this.bnPPSDeleteItem});
            this.bnProtoSubst.Location = new Point(0, 407);
            this.bnProtoSubst.MoveFirstItem = this.bnPPSMoveFirstItem;
            this.bnProtoSubst.MoveLastItem = this.bnPPSMoveLastItem;
            this.bnProtoSubst.MoveNextItem = this.bnPPSMoveNextItem;
            this.bnProtoSubst.MovePreviousItem = this.bnPPSMovePreviousItem;
            this.bnProtoSubst.Name = "bnProtoSubst";
            this.bnProtoSubst.PositionItem = this.toolStripTextBox1;
            this.bnProtoSubst.Size = new Size(395, 25);
            this.bnProtoSubst.TabIndex = 2;
            this.bnProtoSubst.Text = "bindingNavigator1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(36, 22);
            this.toolStripLabel1.Text = "из {0}";
            this.toolStripLabel1.ToolTipText = "Total number of items";
            // 
            // bnPPSMoveFirstItem
            // 
            this.bnPPSMoveFirstItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPSMoveFirstItem.Image = ((Image)(resources.GetObject("bnPPSMoveFirstItem.Image")));
            this.bnPPSMoveFirstItem.Name = "bnPPSMoveFirstItem";
            this.bnPPSMoveFirstItem.RightToLeftAutoMirrorImage = true;
            this.bnPPSMoveFirstItem.Size = new Size(23, 22);
            this.bnPPSMoveFirstItem.Text = "Первая запись";
            // 
            // bnPPSMovePreviousItem
            // 
            this.bnPPSMovePreviousItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPSMovePreviousItem.Image = ((Image)(resources.GetObject("bnPPSMovePreviousItem.Image")));
            this.bnPPSMovePreviousItem.Name = "bnPPSMovePreviousItem";
            this.bnPPSMovePreviousItem.RightToLeftAutoMirrorImage = true;
            this.bnPPSMovePreviousItem.Size = new Size(23, 22);
            this.bnPPSMovePreviousItem.Text = "Предыдущая запись";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.AccessibleName = "Position";
            this.toolStripTextBox1.AutoSize = false;
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new Size(50, 23);
            this.toolStripTextBox1.Text = "0";
            this.toolStripTextBox1.ToolTipText = "Current position";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // bnPPSMoveNextItem
            // 
            this.bnPPSMoveNextItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPSMoveNextItem.Image = ((Image)(resources.GetObject("bnPPSMoveNextItem.Image")));
            this.bnPPSMoveNextItem.Name = "bnPPSMoveNextItem";
            this.bnPPSMoveNextItem.RightToLeftAutoMirrorImage = true;
            this.bnPPSMoveNextItem.Size = new Size(23, 22);
            this.bnPPSMoveNextItem.Text = "Следующая запись";
            // 
            // bnPPSMoveLastItem
            // 
            this.bnPPSMoveLastItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPSMoveLastItem.Image = ((Image)(resources.GetObject("bnPPSMoveLastItem.Image")));
            this.bnPPSMoveLastItem.Name = "bnPPSMoveLastItem";
            this.bnPPSMoveLastItem.RightToLeftAutoMirrorImage = true;
            this.bnPPSMoveLastItem.Size = new Size(23, 22);
            this.bnPPSMoveLastItem.Text = "Последняя запись";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // bnPPSAddNewItem
            // 
            this.bnPPSAddNewItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPSAddNewItem.Image = ((Image)(resources.GetObject("bnPPSAddNewItem.Image")));
            this.bnPPSAddNewItem.Name = "bnPPSAddNewItem";
            this.bnPPSAddNewItem.RightToLeftAutoMirrorImage = true;
            this.bnPPSAddNewItem.Size = new Size(23, 22);
            this.bnPPSAddNewItem.Text = "Добавить";
            this.bnPPSAddNewItem.Click += new EventHandler(this.bnPPSAddNewItem_Click);
            // 
            // bnPPSDeleteItem
            // 
            this.bnPPSDeleteItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bnPPSDeleteItem.Image = ((Image)(resources.GetObject("bnPPSDeleteItem.Image")));
            this.bnPPSDeleteItem.Name = "bnPPSDeleteItem";
            this.bnPPSDeleteItem.RightToLeftAutoMirrorImage = true;
            this.bnPPSDeleteItem.Size = new Size(23, 22);
            this.bnPPSDeleteItem.Text = "Удалить";
            this.bnPPSDeleteItem.Click += new EventHandler(this.bnPPSDeleteItem_Click);
            // 
            // dgvProtoSubst
            // 
            this.dgvProtoSubst.AllowUserToAddRows = false;
            this.dgvProtoSubst.AllowUserToDeleteRows = false;
            this.dgvProtoSubst.AllowUserToResizeRows = false;
            this.dgvProtoSubst.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProtoSubst.Dock = DockStyle.Fill;
            this.dgvProtoSubst.Location = new Point(3, 3);
            this.dgvProtoSubst.Name = "dgvProtoSubst";
            this.dgvProtoSubst.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvProtoSubst.Size = new Size(389, 401);
            this.dgvProtoSubst.TabIndex = 3;
            this.dgvProtoSubst.CellEndEdit += new DataGridViewCellEventHandler(this.dgvProtoSubst_CellEndEdit);
            this.dgvProtoSubst.CellEnter += new DataGridViewCellEventHandler(this.dgvProtoSubst_CellEnter);
            this.dgvProtoSubst.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dgvProtoSubst_ColumnHeaderMouseClick);
            this.dgvProtoSubst.DataError += new DataGridViewDataErrorEventHandler(this.dgvProtoParType_DataError);
            this.dgvProtoSubst.UserAddedRow += new DataGridViewRowEventHandler(this.dgvProtoSubst_UserAddedRow);
            this.dgvProtoSubst.Enter += new EventHandler(this.dgv_Enter);
            this.dgvProtoSubst.Leave += new EventHandler(this.dgv_Leave);
            this.dgvProtoSubst.MouseClick += new MouseEventHandler(this.dgvProtoSubst_MouseClick);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(702, 468);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnHelp);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 441);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(696, 24);
            this.panel1.TabIndex = 3;
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right));
            this.btnHelp.Location = new Point(616, 0);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new Size(75, 23);
            this.btnHelp.TabIndex = 6;
            this.btnHelp.Text = "Справка";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right));
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(454, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right));
            this.btnCancel.Location = new Point(535, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ProtoSubstDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(702, 468);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "ProtoSubstDlg";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Групповые подстановки";
            this.FormClosing += new FormClosingEventHandler(this.ProtoSubstDlg_FormClosing);
            this.Load += new EventHandler(this.ProtoSubstDlg_Load);
            this.KeyDown += new KeyEventHandler(this.ProtoSubstDlg_KeyDown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((ISupportInitialize)(this.bnProtoParType)).EndInit();
            this.bnProtoParType.ResumeLayout(false);
            this.bnProtoParType.PerformLayout();
            ((ISupportInitialize)(this.dgvProtoParType)).EndInit();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((ISupportInitialize)(this.bnProtoSubst)).EndInit();
            this.bnProtoSubst.ResumeLayout(false);
            this.bnProtoSubst.PerformLayout();
            ((ISupportInitialize)(this.dgvProtoSubst)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
