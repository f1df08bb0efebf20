/*
 * Provides a grid dialog for editing the value rows of one library and parameter pair, with ID,
 * hidden ParID, SubstSort, TValue and Value columns. The constructor stores the pair, wires the
 * load, closing, added-row and toolbar handlers, and defines the columns. Every added row, whether
 * from the grid's placeholder row or from the add button, is stamped with the stored LibID and
 * ParID, while its ID is left unset here. Deletes only mark rows in m_Table, and closing with
 * Cancel or None rejects all pending changes.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Data;


namespace WFDialogsProtoLibs
   {
   public class ValueKitDlg : CommonGridDlg
      {
      /// <summary>
      /// Set once in the constructor and copied onto each new row. LibID has no grid column, so the
      /// rows' LibID comes only from here.
      /// </summary>
      protected int m_LibID = 0;
      protected int m_ParID = 0;
      public ValueKitDlg(int LibID, int ParID)
         {
         this.Load += new System.EventHandler(this.ValueKitDlg_Load);
         this.FormClosing += new FormClosingEventHandler(ValueKitDlg_FormClosing);
         this.dgv.UserAddedRow += new DataGridViewRowEventHandler(dgv_UserAddedRow);
         this.bnAddNewItem.Click += new EventHandler(bnAddNewItem_Click);
         this.bnDeleteItem.Click += new EventHandler(bnDeleteItem_Click);

         Text = "Набор значений";
         m_LibID = LibID;
         m_ParID = ParID;
         SetColumns();
         }

      private void ValueKitDlg_Load(object sender, EventArgs e)
         {
         ReadACF("ValueKitDlg");
         }


      private void ValueKitDlg_FormClosing(object sender, FormClosingEventArgs e)
         {
         WriteACF("ValueKitDlg");
         // Any result other than Cancel or None, such as OK, keeps the pending changes in m_Table.
         if(this.DialogResult == DialogResult.Cancel || this.DialogResult == DialogResult.None)
            m_Table.RejectChanges();
         }

      void SetColumns()
         {
         // Turned off so the table's LibID column and any other unlisted columns do not appear.
         dgv.AutoGenerateColumns = false;

         DataGridViewColumn IDColumn = new DataGridViewColumn();
         IDColumn.Name = "ID";
         IDColumn.HeaderText = "ID";
         IDColumn.Visible = true;
         IDColumn.ReadOnly = true;
         IDColumn.DataPropertyName = "ID";
         IDColumn.CellTemplate = new DataGridViewTextBoxCell();
         IDColumn.SortMode = DataGridViewColumnSortMode.Automatic;
         dgv.Columns.Add(IDColumn);

         DataGridViewColumn ParIDColumn = new DataGridViewColumn();
         ParIDColumn.Name = "ParID";
         ParIDColumn.HeaderText = "ParID";
         // Bound but hidden, since every row in this dialog carries the same ParID.
         ParIDColumn.Visible = false;
         ParIDColumn.ReadOnly = true;
         ParIDColumn.DataPropertyName = "ParID";
         ParIDColumn.CellTemplate = new DataGridViewTextBoxCell();
         ParIDColumn.SortMode = DataGridViewColumnSortMode.Automatic;
         dgv.Columns.Add(ParIDColumn);

         // SubstSort is editable, so the user sets the order number by hand.
         DataGridViewColumn SubstSortColumn = new DataGridViewColumn();
         SubstSortColumn.Name = "SubstSort";
         SubstSortColumn.HeaderText = "П№";
         SubstSortColumn.Visible = true;
         SubstSortColumn.ReadOnly = false;
         SubstSortColumn.DataPropertyName = "SubstSort";
         SubstSortColumn.CellTemplate = new DataGridViewTextBoxCell();
         SubstSortColumn.SortMode = DataGridViewColumnSortMode.Automatic;
         dgv.Columns.Add(SubstSortColumn);

         DataGridViewColumn TValueColumn = new DataGridViewColumn();
         TValueColumn.Name = "TValue";
         TValueColumn.HeaderText = "Текст";
         TValueColumn.Visible = true;
         TValueColumn.ReadOnly = false;
         TValueColumn.DataPropertyName = "TValue";
         TValueColumn.CellTemplate = new DataGridViewTextBoxCell();
         TValueColumn.SortMode = DataGridViewColumnSortMode.Automatic;
         dgv.Columns.Add(TValueColumn);

         DataGridViewColumn ValueColumn = new DataGridViewColumn();
         ValueColumn.Name = "Value";
         ValueColumn.HeaderText = "Значение";
         ValueColumn.Visible = true;
         ValueColumn.ReadOnly = false;
         ValueColumn.DataPropertyName = "Value";
         ValueColumn.CellTemplate = new DataGridViewTextBoxCell();
         ValueColumn.SortMode = DataGridViewColumnSortMode.Automatic;
         dgv.Columns.Add(ValueColumn);
         }

      /// <summary>
      /// Fills the foreign keys of the row that is current in the binding source. Nothing is written
      /// to the database here: OK writes the table, Cancel rejects its changes.
      /// </summary>
      void AddNewRec()
         {
         // The current row is the placeholder row the user started typing in, or the row just
         // created by AddNew.
         DataRowView drv = (DataRowView)this.m_BS.Current;
         // m_Table needs LibID and ParID columns; the view's indexer throws for an unknown column
         // name.
         drv["LibID"] = m_LibID;
         drv["ParID"] = m_ParID;
         // Commits the row to m_Table, so a later Cancel can reject it like any other change.
         drv.EndEdit();
         }

      void dgv_UserAddedRow(object sender, DataGridViewRowEventArgs e)
         {
         AddNewRec();
         }
      void bnAddNewItem_Click(object sender, EventArgs e)
         {
         m_BS.AddNew();
         AddNewRec();
         }

      void bnDeleteItem_Click(object sender, EventArgs e)
         {
         DataRowView drv = (DataRowView)m_BS.Current;
         // A row still being added is skipped without a prompt.
         if(drv.IsNew)
            return;
         if(MessageBox.Show("Выбранные записи будут удалены.", "Внимание", MessageBoxButtons.YesNo) != DialogResult.Yes)
            return;

         int id = (int)((DataRowView)m_BS.Current)["ID"];
         // All rows with the current row's ID are marked deleted, and added rows are removed
         // outright.
         DataRow[] dr = m_Table.Select("ID=" + id);
         foreach(DataRow r in dr)
            r.Delete();
         }

      }
   }
