/*
 * Opens the categories dialog from the editor's menu and the value-set dialog from a parameter's
 * default button. It checks the rows stored in TProtoCategory and TProtoParSubst and the column
 * widths kept in host.Ints. Each run ends with the editor's OK before the database is checked. A
 * later run confirms that layout and data come back.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace WFDialogsProtoLibs.Tests
{
	/// <summary>
	/// The categories and value-set dialogs (CategoryDlg, ValueKitDlg on CommonGridDlg), driven from the editor.
	/// </summary>
	public class GridDialogTests
	{
		[Fact]
		public void CategoriesAreAddedEditedDeletedAndKeptOnOk()
		{
			using (Host host = new Host())
			{
				Assert.True(host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "CategoryMenuItem")),
					Ui.On<CategoryDlg>(f =>
					{
						f.Size = new System.Drawing.Size(500, 400);
						Ui.Find<DataGridView>(f, "dgv").Columns["Category"].Width = 150;
						Ui.Click(f, "bnAddNewItem");
						// With the Host's one category, ID 1, the two adds get IDs 2 and 3.
						Ui.Click(f, "bnAddNewItem");
						DataGridViewRow two = Ui.Select(f, "dgv", "ID", 2);
						two.Cells["Category"].Value = "Размеры";
						two.Cells["Sort"].Value = 5;
						two.Cells["Collapsed"].Value = true;
						Ui.Select(f, "dgv", "ID", 3);
						// Deleting ID 3 asks for confirmation, answered Yes.
						Ui.Click(f, "bnDeleteItem");
					}),
					Ui.Answer(DialogResult.Yes),
					Ui.On<CategoryDlg>(f => Ui.Click(f, "bOK")),
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "bOK"))));
				Assert.Equal(1L, host.Count("TProtoCategory WHERE ID = 2 AND Category = 'Размеры' AND Sort = 5 AND Collapsed = 1"));
				Assert.Equal(0L, host.Count("TProtoCategory WHERE ID = 3"));
				// The width is stored under the key WriteACF builds from the dialog's name.
				Assert.Equal(150, host.Ints["CategoryDlg.dgv.ColumnWidth.Category"]);

				host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "CategoryMenuItem")),
					Ui.On<CategoryDlg>(f =>
					{
						// Size and width come back through ReadACF on the next opening.
						Assert.Equal(new System.Drawing.Size(500, 400), f.Size);
						Assert.Equal(150, Ui.Find<DataGridView>(f, "dgv").Columns["Category"].Width);
						// an edit made before the add is dropped with it
						Ui.Select(f, "dgv", "ID", 2).Cells["Category"].Value = "Длины";
						Ui.Click(f, "bnAddNewItem");
						Ui.Click(f, "bCancel");
					}),
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "bOK")));
				Assert.Equal(2L, host.Count("TProtoCategory"));
				// The Cancel discards both the add and the earlier rename to Длины, so ID 2 keeps
				// Размеры.
				Assert.Equal(1L, host.Count("TProtoCategory WHERE ID = 2 AND Category = 'Размеры'"));
			}
		}

		[Fact]
		public void ValueSetOfAParameterIsEditedAndItsChoiceBecomesTheDefault()
		{
			// Parameters 102 and 103 of prototype 10 are of type 4, each with its own values in
			// TProtoParSubst; their defaults are 5 and 7.
			using (Host host = new Host(@"
INSERT INTO TProto VALUES (10, 1, 'Болт', NULL, NULL, 1, NULL, NULL);
INSERT INTO TProto VALUES (11, 2, 'Гайка', NULL, NULL, 1, NULL, NULL);
INSERT INTO TProtoPar (ParID, ProtoID, ParName, ParType, DefValue, ParSort, CategoryID, LibID, TypeLibID) VALUES (102, 10, 'Kit', 4, 5, 1, 1, 1, 1);
INSERT INTO TProtoPar (ParID, ProtoID, ParName, ParType, DefValue, ParSort, CategoryID, LibID, TypeLibID) VALUES (103, 10, 'Kit2', 4, 7, 2, 1, 1, 1);
INSERT INTO TProtoParSubst (ParID, Value, TValue, SubstSort, LibID) VALUES (102, 5, 'пять', 1, 1);
INSERT INTO TProtoParSubst (ParID, Value, TValue, SubstSort, LibID) VALUES (102, 6, 'шесть', 2, 1);
INSERT INTO TProtoParSubst (ParID, Value, TValue, SubstSort, LibID) VALUES (103, 7, 'семь', 1, 1);"))
			{
				Assert.True(host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						DataGridView pars = Ui.Find<DataGridView>(f, "dgvProtoPar");
						// on the prototype the editor opens on, the default of its type-4 parameters is the button
						DataGridViewRow kit = Ui.Select(f, "dgvProtoPar", "ParID", 102);
						Assert.IsType<DataGridViewButtonCell>(kit.Cells["DefValue"]);
						Assert.IsType<DataGridViewButtonCell>(Ui.Select(f, "dgvProtoPar", "ParID", 103).Cells["DefValue"]);
						Ui.Select(f, "dgvProtoPar", "ParID", 102);
						// Clicking the default button of 102 opens the value set of that
						// parameter.
						Ui.Raise(pars, "OnCellContentClick", new DataGridViewCellEventArgs(pars.Columns["DefValue"].Index, kit.Index));
					}),
					Ui.On<ValueKitDlg>(f =>
					{
						DataGridView values = Ui.Find<DataGridView>(f, "dgv");
						Assert.Equal(2, values.Rows.Count);
						// The dialog opens on the value equal to the parameter's default, 5.
						Assert.Equal(5.0, values.CurrentRow.Cells["Value"].Value);
						Ui.Click(f, "bnAddNewItem");
						DataGridViewRow added = values.CurrentRow;
						added.Cells["TValue"].Value = "восемь";
						added.Cells["Value"].Value = 8.0;
						// The text of value 6 is edited, and value 5, the current default, is
						// deleted after confirmation.
						Ui.Select(f, "dgv", "Value", 6.0).Cells["TValue"].Value = "шесть!";
						Ui.Select(f, "dgv", "Value", 5.0);
						Ui.Click(f, "bnDeleteItem");
					}),
					Ui.Answer(DialogResult.Yes),
					Ui.On<ValueKitDlg>(f =>
					{
						Ui.Select(f, "dgv", "Value", 8.0);
						Ui.Click(f, "bOK");
					}),
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						// The row that was current when OK was pressed, value 8, becomes the
						// default of parameter 102.
						Assert.Equal(8.0, Ui.Select(f, "dgvProtoPar", "ParID", 102).Cells["DefValue"].Value);
						Ui.Click(f, "bOK");
					})));
				Assert.Equal(8.0, host.Scalar("SELECT DefValue FROM TProtoPar WHERE ParID = 102"));
				Assert.Equal(1L, host.Count("TProtoParSubst WHERE ParID = 102 AND LibID = 1 AND Value = 8 AND TValue = 'восемь'"));
				Assert.Equal(1L, host.Count("TProtoParSubst WHERE ParID = 102 AND Value = 6 AND TValue = 'шесть!'"));
				Assert.Equal(0L, host.Count("TProtoParSubst WHERE Value = 5"));
				// Parameter 103's value is untouched by edits to 102's set.
				Assert.Equal(1L, host.Count("TProtoParSubst WHERE ParID = 103"));
				// Column widths are saved under ValueKitDlg's own keys.
				Assert.True(host.Ints.ContainsKey("ValueKitDlg.dgv.ColumnWidth.TValue"));

				// Cancel drops a value edited before an add, though the editor's OK commits
				host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						DataGridView pars = Ui.Find<DataGridView>(f, "dgvProtoPar");
						DataGridViewRow kit = Ui.Select(f, "dgvProtoPar", "ParID", 102);
						Ui.Raise(pars, "OnCellContentClick", new DataGridViewCellEventArgs(pars.Columns["DefValue"].Index, kit.Index));
					}),
					Ui.On<ValueKitDlg>(f =>
					{
						Ui.Select(f, "dgv", "Value", 6.0).Cells["TValue"].Value = "six";
						Ui.Click(f, "bnAddNewItem");
						Ui.Click(f, "bCancel");
					}),
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "bOK")));
				// The rename to six is dropped along with the cancelled add.
				Assert.Equal(1L, host.Count("TProtoParSubst WHERE TValue = 'шесть!'"));
				// Three values remain: шесть! and восемь of 102, and семь of 103.
				Assert.Equal(3L, host.Count("TProtoParSubst"));
				// the buttons change no record: closing the window unchanged asks nothing
				Assert.False(host.Run(false, Ui.On<ProtoLibEditorDlg>(f => f.Close())));
			}
		}
	}
}
