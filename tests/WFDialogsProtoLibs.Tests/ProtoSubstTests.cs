/*
 * Runs ProtoSubstDlg, reached from the editor's groups menu or opened alone with Host.Run(true,
 * ...). It checks the type and value grids, the kind filter and the nomenclature and goods pickers
 * against the stored TProtoParType and TProtoSubst rows. The helpers choose a kind by ID, read a
 * grid column without its new-row placeholder, and leave exactly the named items checked in a
 * picker. Later tests trace how editing a sort number renumbers the other values, how header
 * clicks cycle the sort, and which layout comes back on the next opening.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace WFDialogsProtoLibs.Tests
{
	/// <summary>
	/// The group substitutions dialog (ProtoSubstDlg) and its pickers, from the editor's menu and alone.
	/// </summary>
	public class ProtoSubstTests
	{
		/// <summary>
		/// Types 16 and 19 are of kind 1, 17 of kind 2 and 18 of kind 3, all in library 1, while 20
		/// is in library 2. Type 16 has four values sorted 1 to 4, and type 17 has one.
		/// </summary>
		const string Groups = @"
INSERT INTO TProtoLib VALUES (2, 'TECH', 'Технология', '<PROTO>/TECH', 2, 0);
INSERT INTO TProtoParKind VALUES (4, 'Номенклатура 2', 4, 1);
INSERT INTO TProtoParType VALUES (16, 'Материал', 1, 16, 1);
INSERT INTO TProtoParType VALUES (17, 'Сталь', 2, 17, 1);
INSERT INTO TProtoParType VALUES (18, 'Крепёж', 3, 18, 1);
INSERT INTO TProtoParType VALUES (19, 'Ящик', 1, 19, 1);
INSERT INTO TProtoParType VALUES (20, 'Режим', 1, 20, 2);
INSERT INTO TProtoSubst (ParType, Value, TValue, SubstSort, LibID) VALUES (16, 1, 'Дерево', 1, 1);
INSERT INTO TProtoSubst (ParType, Value, TValue, SubstSort, LibID) VALUES (16, 2, 'Металл', 2, 1);
INSERT INTO TProtoSubst (ParType, Value, TValue, SubstSort, LibID) VALUES (16, 3, 'Камень', 3, 1);
INSERT INTO TProtoSubst (ParType, Value, TValue, SubstSort, LibID) VALUES (16, 4, 'Стекло', 4, 1);
INSERT INTO TProtoSubst (ParType, Value, TValue, SubstSort, LibID) VALUES (17, 1, 'Сталь 45', 1, 1);
INSERT INTO NNomenclature VALUES (1, 'Сталь 45', 2);
INSERT INTO NNomenclature VALUES (2, 'Сталь 40Х', 2);
INSERT INTO NNomenclature VALUES (3, 'Бронза', 4);
INSERT INTO NGoods VALUES (1, 'Болт М10');
INSERT INTO NGoods VALUES (2, 'Гайка М10');
";

		static DataGridView Grid(Form f, string name)
		{
			return Ui.Find<DataGridView>(f, name);
		}

		static List<object> Column(Form f, string grid, string column)
		{
			List<object> values = new List<object>();
			foreach (DataGridViewRow r in Grid(f, grid).Rows)
				if (!r.IsNewRow)
					values.Add(r.Cells[column].Value);
			return values;
		}

		static void Kind(Form f, int id)
		{
			ComboBox kinds = Ui.Find<ComboBox>(f, "comboBoxProtoKind");
			// An ID matching no kind leaves the selection as it was.
			foreach (OneKind k in kinds.Items)
				if (k.ID == id)
					kinds.SelectedItem = k;
		}

		static void CheckOnly(Form f, params string[] names)
		{
			CheckedListBox list = Ui.Find<CheckedListBox>(f, "clbItems");
			for (int i = 0; i < list.Items.Count; i++)
				list.SetItemChecked(i, Array.IndexOf(names, ((RetOutItem)list.Items[i]).Name) >= 0);
		}

		[Fact]
		public void TypesAndValuesAreEditedFromTheEditorsMenu()
		{
			using (Host host = new Host(Groups))
			{
				Assert.True(host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "GroupsMenuItem")),
					Ui.On<ProtoSubstDlg>(f =>
					{
						Kind(f, 2);
						Assert.Equal(new List<object> { 17 }, Column(f, "dgvProtoParType", "ID"));
						Kind(f, -100);
						// Kind -100 lists all four types of library 1.
						Assert.Equal(4, Column(f, "dgvProtoParType", "ID").Count);

						Ui.Select(f, "dgvProtoParType", "ID", 16);
						// A plain add on type 16 creates Новый элемент; the final check finds it
						// with Value 0 and SubstSort 5, one past the highest sort 4.
						Ui.Click(f, "bnPPSAddNewItem");
						Ui.Select(f, "dgvProtoParType", "ID", 17);
						// An add on type 17, of kind 2, opens the nomenclature picker with its
						// present value Сталь 45 already checked.
						Ui.Click(f, "bnPPSAddNewItem");
					}),
					Ui.On<SelFromNomenclatureDlg>(f =>
					{
						CheckedListBox list = Ui.Find<CheckedListBox>(f, "clbItems");
						Assert.Equal(2, list.Items.Count);
						Assert.Equal("Сталь 45", ((RetOutItem)list.CheckedItems[0]).Name);
						CheckOnly(f, "Сталь 40Х");
						Ui.Click(f, "btnOK");
					}),
					Ui.On<ProtoSubstDlg>(f =>
					{
						// Сталь 45 is removed and Сталь 40Х is added in its place, stored with
						// Value 2, its nomenclature ID.
						Assert.Equal(new List<object> { "Сталь 40Х" }, Column(f, "dgvProtoSubst", "TValue"));
						Ui.Select(f, "dgvProtoParType", "ID", 18);
						// Type 18, of kind 3, opens the goods picker instead; Гайка М10 is stored
						// with its goods ID 2 as Value.
						Ui.Click(f, "bnPPSAddNewItem");
					}),
					Ui.On<SelFromGoodsDlg>(f =>
					{
						CheckOnly(f, "Гайка М10");
						Ui.Click(f, "btnOK");
					}),
					Ui.On<ProtoSubstDlg>(f =>
					{
						Ui.Select(f, "dgvProtoParType", "ID", 16);
						Ui.Select(f, "dgvProtoSubst", "TValue", "Дерево");
						// Deleting a value asks for confirmation, answered Yes.
						Ui.Click(f, "bnPPSDeleteItem");
					}),
					Ui.Answer(DialogResult.Yes),
					Ui.On<ProtoSubstDlg>(f =>
					{
						// the last row of the list
						Ui.Select(f, "dgvProtoParType", "ID", 19);
						Ui.Click(f, "bnPPTDeleteItem");
					}),
					Ui.Answer(DialogResult.Yes),
					Ui.On<ProtoSubstDlg>(f =>
					{
						// The new type gets ID 21, one past 20 across both libraries, with library
						// 1 and, from the combo below, kind 2.
						Ui.Click(f, "bnPPTAddNewItem");
						// the new type is named in its cell and confirmed with Enter
						DataGridView types = Grid(f, "dgvProtoParType");
						types.CurrentCell = types.CurrentRow.Cells["Name"];
						types.BeginEdit(true);
						types.EditingControl.Text = "Резьба";
						Ui.Raise(types, "ProcessDialogKey", Keys.Enter);
						Assert.Equal("Резьба", types.CurrentRow.Cells["Name"].Value);
						// its kind is picked from its list, and the new type, still unsaved, gets a value at once
						types.CurrentCell = types.CurrentRow.Cells["KindID"];
						types.BeginEdit(false);
						((ComboBox)types.EditingControl).SelectedValue = 2;
						// As the new type is of kind 2, the add opens the nomenclature picker;
						// Сталь 45 is stored for type 21 with Value 1.
						Ui.Click(f, "bnPPSAddNewItem");
					}),
					Ui.On<SelFromNomenclatureDlg>(f =>
					{
						CheckOnly(f, "Сталь 45");
						Ui.Click(f, "btnOK");
					}),
					Ui.On<ProtoSubstDlg>(f =>
					{
						// a value is typed over, and OK is clicked without leaving its row: the click takes the focus
						Ui.Select(f, "dgvProtoParType", "ID", 16);
						DataGridView values = Grid(f, "dgvProtoSubst");
						values.CurrentCell = Ui.Select(f, "dgvProtoSubst", "TValue", "Металл").Cells["TValue"];
						values.BeginEdit(true);
						values.EditingControl.Text = "Железо";
						Ui.Find<Button>(f, "btnOK").Select();
						Ui.Click(f, "btnOK");
					}),
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "bOK"))));

				Assert.Equal(1L, host.Count("TProtoSubst WHERE ParType = 16 AND TValue = 'Новый элемент' AND Value = 0 AND SubstSort = 5"));
				Assert.Equal(0L, host.Count("TProtoSubst WHERE TValue = 'Дерево'"));
				// Металл keeps Value 2 with its new text.
				Assert.Equal(1L, host.Count("TProtoSubst WHERE ParType = 16 AND Value = 2 AND TValue = 'Железо'"));
				Assert.Equal(1L, host.Count("TProtoSubst WHERE ParType = 17"));
				Assert.Equal(1L, host.Count("TProtoSubst WHERE ParType = 17 AND Value = 2 AND TValue = 'Сталь 40Х' AND LibID = 1"));
				Assert.Equal(1L, host.Count("TProtoSubst WHERE ParType = 18 AND Value = 2 AND TValue = 'Гайка М10'"));
				Assert.Equal(1L, host.Count("TProtoParType WHERE ID = 21 AND LibID = 1 AND KindID = 2 AND Name = 'Резьба'"));
				Assert.Equal(1L, host.Count("TProtoSubst WHERE ParType = 21 AND Value = 1 AND TValue = 'Сталь 45'"));
				Assert.Equal(0L, host.Count("TProtoParType WHERE ID = 19"));
				// Seven types remain: the Host's 1 and 4, the seeded 16, 17, 18 and 20, and the
				// new 21, with 19 deleted.
				Assert.Equal(7L, host.Count("TProtoParType"));
			}
		}

		[Fact]
		public void AloneTheDialogCommitsOnlyWhenTheAnswerIsYes()
		{
			using (Host host = new Host(Groups))
			{
				Assert.True(host.Run(true,
					Ui.On<ProtoSubstDlg>(f =>
					{
						// Opened alone, the dialog can't add or delete types.
						Assert.False(Ui.Item(f, "bnPPTAddNewItem").Enabled);
						Assert.False(Ui.Item(f, "bnPPTDeleteItem").Enabled);
						// alone, only library 1's types: all but type 20 of library 2
						Assert.Equal(4, Column(f, "dgvProtoParType", "ID").Count);
						Assert.DoesNotContain(20, Column(f, "dgvProtoParType", "ID"));
						Ui.Select(f, "dgvProtoParType", "ID", 19);
						Ui.Click(f, "bnPPSAddNewItem");
						// Cancel with unsaved changes asks first. The answer Cancel keeps the
						// dialog open, Escape asks again, and Yes saves.
						Ui.Click(f, "btnCancel");
					}),
					Ui.Answer(DialogResult.Cancel),
					Ui.On<ProtoSubstDlg>(f => Ui.Key(f, Keys.Escape)),
					Ui.Answer(DialogResult.Yes)));
				Assert.Equal(1L, host.Count("TProtoSubst WHERE ParType = 19 AND LibID = 1 AND TValue = 'Новый элемент'"));

				Assert.False(host.Run(true,
					Ui.On<ProtoSubstDlg>(f =>
					{
						Ui.Select(f, "dgvProtoParType", "ID", 19);
						Ui.Click(f, "bnPPSAddNewItem");
						Ui.Click(f, "btnCancel");
					}),
					Ui.Answer(DialogResult.No)));
				Assert.Equal(1L, host.Count("TProtoSubst WHERE ParType = 19"));
			}
		}

		/// <summary>
		/// Types a new SubstSort over a value's cell and ends the edit, which is what sets off the
		/// renumbering.
		/// </summary>
		static void EditSort(Form f, string value, string text)
		{
			DataGridView grid = Grid(f, "dgvProtoSubst");
			grid.CurrentCell = Ui.Select(f, "dgvProtoSubst", "TValue", value).Cells["SubstSort"];
			grid.BeginEdit(true);
			grid.EditingControl.Text = text;
			grid.EndEdit();
		}

		static string Order(Form f)
		{
			List<string> order = new List<string>();
			foreach (DataGridViewRow r in Grid(f, "dgvProtoSubst").Rows)
				order.Add(r.Cells["TValue"].Value + "=" + r.Cells["SubstSort"].Value);
			// Sorted by text so the string doesn't depend on row order; a NULL sort prints as
			// nothing after the =.
			order.Sort();
			return string.Join(" ", order);
		}

		[Fact]
		public void EditingANumberRenumbersTheOthers()
		{
			// Глина is added with no sort number.
			using (Host host = new Host(Groups + "INSERT INTO TProtoSubst (ParType, Value, TValue, SubstSort, LibID) VALUES (16, 5, 'Глина', NULL, 1);"))
			{
				host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "GroupsMenuItem")),
					Ui.On<ProtoSubstDlg>(f =>
					{
						Ui.Select(f, "dgvProtoParType", "ID", 16);
						// Стекло moves from 4 to 2: Металл 2 and Камень 3 shift to 3 and 4, while
						// Дерево 1 and Глина stay.
						EditSort(f, "Стекло", "2");
						Assert.Equal("Глина= Дерево=1 Камень=4 Металл=3 Стекло=2", Order(f));
						// Дерево moves from 1 to 3: Стекло 2 and Металл 3 shift to 1 and 2, while
						// Камень 4 stays.
						EditSort(f, "Дерево", "3");
						Assert.Equal("Глина= Дерево=3 Камень=4 Металл=2 Стекло=1", Order(f));
						// Глина, with no number, gets 2: every value from 2 up shifts by one, so
						// Металл becomes 3, Дерево 4 and Камень 5, while Стекло 1 stays.
						EditSort(f, "Глина", "2");
						Assert.Equal("Глина=2 Дерево=4 Камень=5 Металл=3 Стекло=1", Order(f));
						Ui.Click(f, "btnOK");
					}),
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "bCancel")));
			}
		}

		[Fact]
		public void HeaderClickCyclesAscendingDescendingUnsorted()
		{
			using (Host host = new Host(Groups))
			{
				host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "GroupsMenuItem")),
					Ui.On<ProtoSubstDlg>(f =>
					{
						Ui.Select(f, "dgvProtoParType", "ID", 16);
						DataGridView grid = Grid(f, "dgvProtoSubst");
						BindingSource values = (BindingSource)grid.DataSource;
						DataGridViewCellMouseEventArgs header = new DataGridViewCellMouseEventArgs(grid.Columns["TValue"].Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
						Ui.Raise(grid, "OnColumnHeaderMouseClick", header);
						Assert.Equal("TValue ASC", values.Sort);
						// The first click sorts ascending, putting Дерево first; the second sorts
						// descending, putting Стекло first; the third clears the sort.
						Assert.Equal("Дерево", grid.Rows[0].Cells["TValue"].Value);
						Ui.Raise(grid, "OnColumnHeaderMouseClick", header);
						Assert.Equal("TValue DESC", values.Sort);
						Assert.Equal("Стекло", grid.Rows[0].Cells["TValue"].Value);
						Ui.Raise(grid, "OnColumnHeaderMouseClick", header);
						Assert.True(string.IsNullOrEmpty(values.Sort));
						Ui.Click(f, "btnOK");
					}),
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "bCancel")));
			}
		}

		[Fact]
		public void LayoutKindTypeValueWidthsAndSortAreRestored()
		{
			// a value with no number sorts before the one that is restored
			using (Host host = new Host(Groups + "INSERT INTO TProtoSubst (ParType, Value, TValue, SubstSort, LibID) VALUES (16, NULL, 'Глина', 5, 1);"))
			{
				host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "GroupsMenuItem")),
					Ui.On<ProtoSubstDlg>(f =>
					{
						f.Location = new Point(50, 40);
						f.Size = new Size(820, 520);
						Ui.Find<SplitContainer>(f, "splitContainer1").SplitterDistance = 320;
						Kind(f, 1);
						Ui.Select(f, "dgvProtoParType", "ID", 16);
						DataGridView grid = Grid(f, "dgvProtoSubst");
						grid.Columns["TValue"].Width = 160;
						// One header click sorts the value column ascending.
						Ui.Raise(grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(grid.Columns["TValue"].Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
						Ui.Select(f, "dgvProtoSubst", "TValue", "Металл");
						Ui.Click(f, "btnOK");
					}),
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "GroupsMenuItem")),
					Ui.On<ProtoSubstDlg>(f =>
					{
						Assert.Equal(new Point(50, 40), f.Location);
						Assert.Equal(new Size(820, 520), f.Size);
						Assert.Equal(320, Ui.Find<SplitContainer>(f, "splitContainer1").SplitterDistance);
						Assert.Equal(1, ((OneKind)Ui.Find<ComboBox>(f, "comboBoxProtoKind").SelectedItem).ID);
						Assert.Equal(16, Grid(f, "dgvProtoParType").CurrentRow.Cells["ID"].Value);
						DataGridView grid = Grid(f, "dgvProtoSubst");
						// Kind, current type, current value, column width and sort all come back
						// on the second opening within the same editor run.
						Assert.Equal("Металл", grid.CurrentRow.Cells["TValue"].Value);
						Assert.Equal(160, grid.Columns["TValue"].Width);
						Assert.Equal("TValue ASC", ((BindingSource)grid.DataSource).Sort);
						Ui.Click(f, "btnOK");
					}),
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "bCancel")));
			}
		}
	}
}
