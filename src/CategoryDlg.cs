/*
 * Provides an editable grid dialog over a table of categories with ID, Sort, Category and
 * Collapsed columns, bound to m_Table through m_BS from CommonGridDlg. The constructor wires the
 * load, closing, added-row and toolbar handlers, then defines the columns itself. Added rows get
 * the next ID from rows held in memory, and deletes only mark rows in m_Table. On closing, the
 * grid settings are written back, and pending changes are rejected unless the dialog ends with a
 * result other than Cancel or None.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Data;


namespace WFDialogsProtoLibs
   {
   public class CategoryDlg : CommonGridDlg
      {
      public CategoryDlg()
         {
         // Handlers are attached before SetColumns, but they do not fire until the form loads or
         // the user acts.
         this.Load += new System.EventHandler(this.CategoryDlg_Load);
         this.FormClosing += new FormClosingEventHandler(CategoryDlg_FormClosing);
         this.dgv.UserAddedRow += new DataGridViewRowEventHandler(dgv_UserAddedRow);
         this.bnAddNewItem.Click += new EventHandler(bnAddNewItem_Click);
         this.bnDeleteItem.Click += new EventHandler(bnDeleteItem_Click);

         Text = "Категории параметров";
         SetColumns();
         }

      private void CategoryDlg_Load(object sender, EventArgs e)
         {
         ReadACF("CategoryDlg");
         }


      private void CategoryDlg_FormClosing(object sender, FormClosingEventArgs e)
         {
         WriteACF("CategoryDlg");
         // Closing through the window frame or without a set result discards all edits, additions
         // and deletions. Any other result, such as OK, leaves them pending in m_Table.
         if(this.DialogResult == DialogResult.Cancel || this.DialogResult == DialogResult.None)
            m_Table.RejectChanges();
         }

      void SetColumns()
         {
         // Without this, the grid would add a generated column for every table column next to the
         // four defined below.
         dgv.AutoGenerateColumns = false;

         DataGridViewColumn IDColumn = new DataGridViewColumn();
         IDColumn.Name = "ID";
         IDColumn.HeaderText = "ID";
         IDColumn.Visible = true;
         // The ID is never typed by the user. AddNewRec assigns it.
         IDColumn.ReadOnly = true;
         IDColumn.DataPropertyName = "ID";
         IDColumn.CellTemplate = new DataGridViewTextBoxCell();
         IDColumn.SortMode = DataGridViewColumnSortMode.Automatic;
         dgv.Columns.Add(IDColumn);

         DataGridViewColumn SortColumn = new DataGridViewColumn();
         SortColumn.Name = "Sort";
         SortColumn.HeaderText = "П№";
         SortColumn.Visible = true;
         SortColumn.ReadOnly = false;
         SortColumn.DataPropertyName = "Sort";
         SortColumn.CellTemplate = new DataGridViewTextBoxCell();
         SortColumn.SortMode = DataGridViewColumnSortMode.Automatic;
         dgv.Columns.Add(SortColumn);

         DataGridViewColumn CategoryColumn = new DataGridViewColumn();
         CategoryColumn.Name = "Category";
         CategoryColumn.HeaderText = "Название";
         CategoryColumn.Visible = true;
         CategoryColumn.ReadOnly = false;
         CategoryColumn.DataPropertyName = "Category";
         CategoryColumn.CellTemplate = new DataGridViewTextBoxCell();
         CategoryColumn.SortMode = DataGridViewColumnSortMode.Automatic;
         dgv.Columns.Add(CategoryColumn);
         
         // The check box column brings its own cell template, so none is set here.
         DataGridViewCheckBoxColumn CollapsedColumn = new DataGridViewCheckBoxColumn();
         CollapsedColumn.Name = "Collapsed";
         CollapsedColumn.HeaderText = "Свернута";
         CollapsedColumn.Visible = true;
         CollapsedColumn.ReadOnly = false;
         CollapsedColumn.DataPropertyName = "Collapsed";
         CollapsedColumn.SortMode = DataGridViewColumnSortMode.Automatic;
         dgv.Columns.Add(CollapsedColumn);
         }

      void AddNewRec()
         {
         // Nothing is written to the database here, so that Cancel can still reject every change.
         int id = 1;
         // Compute takes the maximum over the current rows, those not yet stored included; Mono's
         // Select leaves them out of an aggregate in its filter.
         object max = m_Table.Compute("Max(ID)", "");
         // An empty table yields DBNull, so the first row gets ID 1. With IDs 3 and 7 present, the
         // max is 7 and the new row gets 8. The cast requires ID to be an Int32 column.
         if(max != DBNull.Value)
            id = (int)max + 1;
         DataRowView drv = (DataRowView)this.m_BS.Current;
         drv["ID"] = id;
         // Committing the row puts it in m_Table, so the next Max(ID) counts it and two added rows
         // never get the same ID.
         drv.EndEdit();
         }

      /// <summary>
      /// Fires when the user starts typing in the grid's placeholder row, which is then the binding
      /// source's current row.
      /// </summary>
      void dgv_UserAddedRow(object sender, DataGridViewRowEventArgs e)
         {
         AddNewRec();
         }
      void bnAddNewItem_Click(object sender, EventArgs e)
         {
         // AddNew makes the new row current before AddNewRec fills its ID.
         m_BS.AddNew();
         AddNewRec();
         }

      void bnDeleteItem_Click(object sender, EventArgs e)
         {
         DataRowView drv = (DataRowView)m_BS.Current;
         // A row still being added has no committed ID to delete by, so it is skipped without a
         // prompt.
         if(drv.IsNew)
            return;
         if(MessageBox.Show("Выбранные записи будут удалены.", "Внимание", MessageBoxButtons.YesNo) != DialogResult.Yes)
            return;

         int id = (int)((DataRowView)m_BS.Current)["ID"];
         // The filter reads like "ID=8". Every row with that ID is marked deleted; added rows are
         // removed outright.
         DataRow[] dr = m_Table.Select("ID=" + id);
         foreach(DataRow r in dr)
            r.Delete();
         }

      }
   }
