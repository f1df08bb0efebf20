/*
 * Shows one DataTable in a grid with a binding navigator and OK and Cancel buttons. Init stores
 * the adapter, the binding source, the table and the two settings delegates, and binds the grid
 * and the navigator to that same binding source. Init therefore has to run before OK, ReadACF or
 * WriteACF. OK commits pending edits and writes the table through the adapter. ReadACF and
 * WriteACF carry the window place and each column's width under keys built from one name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;


namespace WFDialogsProtoLibs
   {
   /// <summary>
   /// Общая основа диалогов-справочников с одной таблицей: грид, навигатор, OK и Отмена. Таблица,
   /// её адаптер и источник привязки приходят от вызывающего через Init.
   /// </summary>
   public class CommonGridDlg : Form
      {
      protected OleDbDataAdapter m_DataAdapter;
      protected BindingSource    m_BS;
      protected DataTable        m_Table;

      private AcfGetIntEventHandler   m_AcfGetIntEvent;
      private AcfWriteIntEventHandler m_AcfWriteIntEvent;

      public CommonGridDlg()
         {
         InitializeComponent();
         }

      public void Init(ref OleDbDataAdapter DataAdapter, ref BindingSource BS, DataTable Table,
                       AcfGetIntEventHandler AcfGetIntEvent, AcfWriteIntEventHandler AcfWriteIntEvent)
         {
         m_DataAdapter = DataAdapter;
         m_BS = BS;
         m_Table = Table;
         m_AcfGetIntEvent = AcfGetIntEvent;
         m_AcfWriteIntEvent = AcfWriteIntEvent;

         dgv.DataSource = m_BS;
         bn.BindingSource = m_BS;
         }

      private void bOK_Click(object sender, EventArgs e)
         {
         // Правки таблицы пишутся в базу здесь: редактор сам эту таблицу не сохраняет.
         dgv.EndEdit();
         // The grid's own edit is ended just before this, so a typed cell value is in the row when
         // the binding source commits it to the table. Update then sends the table's added,
         // changed and deleted rows.
         m_BS.EndEdit();
         m_DataAdapter.Update(m_Table);
         }

      /// <summary>
      /// Место и размер окна и ширины колонок грида из настроек, под ключами от Name.
      /// </summary>
      protected void ReadACF(string Name)
         {
         ProtoLibUtils.ReadFormPlace(this, Name, m_AcfGetIntEvent);
         // For Name CategoryDlg and column Category the key is
         // CategoryDlg.dgv.ColumnWidth.Category.
         string dgvColWidth = Name + ".dgv.ColumnWidth.";
         foreach (DataGridViewColumn col in dgv.Columns)
            col.Width = m_AcfGetIntEvent(dgvColWidth + col.Name, col.Width);
         }

      protected void WriteACF(string Name)
         {
         ProtoLibUtils.WriteFormPlace(this, Name, m_AcfWriteIntEvent);
         // Uses the same key form as ReadACF, so the next read finds these widths.
         string dgvColWidth = Name + ".dgv.ColumnWidth.";
         foreach (DataGridViewColumn col in dgv.Columns)
            m_AcfWriteIntEvent(dgvColWidth + col.Name, col.Width);
         }

      private void InitializeComponent()
         {
         this.dgv = new DataGridView();
         this.bn = new BindingNavigator();
         this.bnPositionItem = new ToolStripTextBox();
         this.bnCountItem = new ToolStripLabel();
         this.bnAddNewItem = new ToolStripButton();
         this.bnDeleteItem = new ToolStripButton();
         this.pnlButtons = new Panel();
         this.bOK = new Button();
         this.bCancel = new Button();
         ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.bn)).BeginInit();
         this.bn.SuspendLayout();
         this.pnlButtons.SuspendLayout();
         this.SuspendLayout();
         // 
         // dgv
         // 
         // Записи добавляет навигатор, как в гридах редактора
         this.dgv.AllowUserToAddRows = false;
         this.dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.dgv.Dock = DockStyle.Fill;
         this.dgv.Name = "dgv";
         this.dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
         this.dgv.MultiSelect = false;
         this.dgv.TabIndex = 0;
         // 
         // bn: добавление и удаление ведут подклассы, сам навигатор строк не добавляет и не удаляет
         // 
         this.bn.AddNewItem = null;
         this.bn.DeleteItem = null;
         this.bn.CountItem = this.bnCountItem;
         this.bn.CountItemFormat = "из {0}";
         this.bn.PositionItem = this.bnPositionItem;
         this.bn.Dock = DockStyle.Bottom;
         this.bn.Items.AddRange(new ToolStripItem[] {
         this.bnPositionItem,
         this.bnCountItem,
         this.bnAddNewItem,
         this.bnDeleteItem});
         this.bn.Name = "bn";
         this.bn.TabIndex = 1;
         // 
         // bnPositionItem
         // 
         this.bnPositionItem.AutoSize = false;
         this.bnPositionItem.Name = "bnPositionItem";
         this.bnPositionItem.Size = new Size(50, 23);
         this.bnPositionItem.Text = "0";
         // 
         // bnCountItem
         // 
         this.bnCountItem.Name = "bnCountItem";
         this.bnCountItem.Text = "из {0}";
         // 
         // bnAddNewItem
         // 
         this.bnAddNewItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
         this.bnAddNewItem.Name = "bnAddNewItem";
         this.bnAddNewItem.Text = "Добавить";
         // 
         // bnDeleteItem
         // 
         this.bnDeleteItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
         this.bnDeleteItem.Name = "bnDeleteItem";
         this.bnDeleteItem.Text = "Удалить";
         // 
         // pnlButtons
         // 
         this.pnlButtons.Controls.Add(this.bOK);
         this.pnlButtons.Controls.Add(this.bCancel);
         this.pnlButtons.Dock = DockStyle.Bottom;
         this.pnlButtons.Name = "pnlButtons";
         this.pnlButtons.Size = new Size(484, 32);
         this.pnlButtons.TabIndex = 2;
         // 
         // bOK
         // 
         this.bOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         this.bOK.DialogResult = DialogResult.OK;
         this.bOK.Location = new Point(316, 4);
         this.bOK.Name = "bOK";
         this.bOK.Size = new Size(75, 23);
         this.bOK.TabIndex = 0;
         this.bOK.Text = "OK";
         this.bOK.UseVisualStyleBackColor = true;
         this.bOK.Click += new EventHandler(this.bOK_Click);
         // 
         // bCancel
         // 
         this.bCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         this.bCancel.DialogResult = DialogResult.Cancel;
         this.bCancel.Location = new Point(397, 4);
         this.bCancel.Name = "bCancel";
         this.bCancel.Size = new Size(75, 23);
         this.bCancel.TabIndex = 1;
         this.bCancel.Text = "Отмена";
         this.bCancel.UseVisualStyleBackColor = true;
         // 
         // CommonGridDlg
         // 
         this.ClientSize = new Size(484, 361);
         this.Controls.Add(this.dgv);
         this.Controls.Add(this.bn);
         this.Controls.Add(this.pnlButtons);
         this.MinimizeBox = false;
         this.Name = "CommonGridDlg";
         this.ShowInTaskbar = false;
         this.StartPosition = FormStartPosition.Manual;
         ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.bn)).EndInit();
         this.bn.ResumeLayout(false);
         this.bn.PerformLayout();
         this.pnlButtons.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();
         }

      protected DataGridView      dgv;
      protected BindingNavigator  bn;
      protected ToolStripTextBox  bnPositionItem;
      protected ToolStripLabel    bnCountItem;
      protected ToolStripButton   bnAddNewItem;
      protected ToolStripButton   bnDeleteItem;
      private Panel               pnlButtons;
      private Button              bOK;
      private Button              bCancel;
      }
   }
