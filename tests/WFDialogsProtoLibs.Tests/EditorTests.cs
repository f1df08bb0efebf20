/*
 * Drives ProtoLibEditorDlg through a Host seeded with SQL and a queue of steps, then checks both
 * what the window shows and what reached the database. Host.Run opens the editor when its flag is
 * false. Each step acts on the next window of a given type (Ui.On), answers the next message box
 * (Ui.Answer) or picks a file (Ui.PickFile). Run returns true when the editor's changes were
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace WFDialogsProtoLibs.Tests
{
	public class EditorTests
	{
		/// <summary>
		/// Type 20 belongs to library 2. Prototypes 10 and 11 are in library 1 and 12 is in library
		/// 2, so the editor opens with two prototypes and library 2 shows only 12. Library 1 and
		/// types 1 and 4 come with the Host's own data.
		/// </summary>
		const string TwoLibraries = @"
INSERT INTO TProtoLib VALUES (2, 'TECH', 'Технология', '<PROTO>/TECH', 2, 0);
INSERT INTO TProto VALUES (10, 1, 'Болт', 'bolt.png', NULL, 1, NULL, NULL);
INSERT INTO TProto VALUES (11, 2, 'Гайка', NULL, NULL, 1, NULL, NULL);
INSERT INTO TProto VALUES (12, 1, 'Фреза', NULL, NULL, 2, NULL, NULL);
INSERT INTO TProtoPar (ParID, ProtoID, ParName, ParType, ParSort, CategoryID, LibID, TypeLibID) VALUES (100, 10, 'L', 1, 1, 1, 1, 1);
INSERT INTO TProtoPar (ParID, ProtoID, ParName, ParType, ParSort, CategoryID, LibID, TypeLibID, DefValue) VALUES (101, 10, 'D', 16, 2, 1, 1, 1, 2);
INSERT INTO TProtoParType VALUES (16, 'Материал', 1, 16, 1);
INSERT INTO TProtoParType VALUES (20, 'Режим', 1, 20, 2);
INSERT INTO TProtoSubst (ParType, Value, TValue, SubstSort, LibID) VALUES (16, 2, 'Металл', 2, 1);
INSERT INTO TProtoSubst (ParType, Value, TValue, SubstSort, LibID) VALUES (16, 1, 'Дерево', 1, 1);
";

		static int Rows(Form f, string grid)
		{
			return Ui.Find<DataGridView>(f, grid).Rows.Count;
		}

		static List<int> OfferedTypes(Form f)
		{
			List<int> ids = new List<int>();
			// Reads the types offered by the ParType combo column of the parameter grid, sorted so
			// the assertion doesn't depend on list order.
			foreach (DataRowView t in (BindingSource)((DataGridViewComboBoxColumn)Ui.Find<DataGridView>(f, "dgvProtoPar").Columns["ParType"]).DataSource)
				ids.Add((int)t["ID"]);
			ids.Sort();
			return ids;
		}

		[Fact]
		public void OpenEditorLoadsLibraryPrototypesAndParameters()
		{
			using (Host host = new Host(TwoLibraries))
			{
				bool saved = host.Run(false, Ui.On<ProtoLibEditorDlg>(f =>
				{
					ComboBox libs = Ui.Find<ComboBox>(f, "cmbProtoLib");
					Assert.Equal(2, libs.Items.Count);
					Assert.Equal(1, libs.SelectedValue);
					// Library 1 holds prototypes 10 and 11, and the current prototype, 10, has
					// parameters 100 and 101.
					Assert.Equal(2, Rows(f, "dgvProto"));
					Assert.Equal(2, Rows(f, "dgvProtoPar"));
					Ui.Click(f, "bCancel");
				}));
				Assert.False(saved);
			}
		}

		[Fact]
		public void OkCommitsAndCancelRollsBack()
		{
			using (Host host = new Host(TwoLibraries))
			{
				Assert.True(host.Run(false, Ui.On<ProtoLibEditorDlg>(f =>
				{
					Ui.Click(f, "bnProtoAddNewItem");
					Ui.Click(f, "bOK");
				})));
				// The new prototype takes ID 13, next after the highest existing 12, in the
				// selected library 1.
				Assert.Equal(1L, host.Count("TProto WHERE ProtoID = 13 AND LibID = 1"));

				Assert.False(host.Run(false, Ui.On<ProtoLibEditorDlg>(f =>
				{
					Ui.Click(f, "bnProtoAddNewItem");
					Ui.Click(f, "bCancel");
				})));
				// The cancelled add would also have had ID 14; nothing is stored, so the next
				// run's add takes 14 again.
				Assert.Equal(0L, host.Count("TProto WHERE ProtoID = 14"));

				// closing the window with unsaved changes asks: Cancel stays, Yes saves
				Assert.True(host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						Ui.Click(f, "bnProtoAddNewItem");
						f.Close();
					}),
					Ui.Answer(DialogResult.Cancel),
					Ui.On<ProtoLibEditorDlg>(f => f.Close()),
					Ui.Answer(DialogResult.Yes)));
				// After the Cancel answer the window stays open with its add, and the second close
				// saves it as prototype 14.
				Assert.Equal(1L, host.Count("TProto WHERE ProtoID = 14"));
			}
		}

		[Fact]
		public void SwitchingLibraryFiltersPrototypesTypesAndDefaultFlag()
		{
			using (Host host = new Host(TwoLibraries))
			{
				Assert.True(host.Run(false, Ui.On<ProtoLibEditorDlg>(f =>
				{
					CheckBox useAsDefault = Ui.Find<CheckBox>(f, "chkBxUseAsDefault");
					Assert.True(useAsDefault.Checked);
					// Type 20 is of library 2, so it joins the offered list only after the switch
					// below; 1, 4 and 16 are offered for both libraries.
					Assert.Equal(new List<int> { 1, 4, 16 }, OfferedTypes(f));

					Ui.Find<ComboBox>(f, "cmbProtoLib").SelectedIndex = 1;
					Assert.Equal(1, Rows(f, "dgvProto"));
					Assert.Equal(12, Ui.Find<DataGridView>(f, "dgvProto").Rows[0].Cells["ProtoID"].Value);
					Assert.Equal(new List<int> { 1, 4, 16, 20 }, OfferedTypes(f));
					Assert.False(useAsDefault.Checked);
					Ui.Click(f, "chkBxUseAsDefault");
					Ui.Click(f, "bOK");
				})));
				// Ticking the box for library 2 and saving writes UseAsDefault to library 2's row.
				Assert.Equal(true, host.Scalar("SELECT UseAsDefault FROM TProtoLib WHERE LibID = 2"));
			}
		}

		[Fact]
		public void PrototypesAreAddedEditedAndDeleted()
		{
			using (Host host = new Host(TwoLibraries))
			{
				Assert.True(host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						Ui.Find<ComboBox>(f, "cmbProtoLib").SelectedIndex = 1;
						Ui.Click(f, "bnProtoAddNewItem");
						Ui.Click(f, "bnProtoAddNewItem");
						Ui.Select(f, "dgvProto", "ProtoID", 13).Cells["ProtoName"].Value = "Сверло";
						Ui.Select(f, "dgvProto", "ProtoID", 14).Cells["ProtoSort"].Value = 5;
						// Back in library 1, the unsaved rows of library 2 are kept, as the final
						// counts show. Prototype 10 is then chosen for deletion, which asks for
						// confirmation.
						Ui.Find<ComboBox>(f, "cmbProtoLib").SelectedIndex = 0;
						Ui.Select(f, "dgvProto", "ProtoID", 10);
						Ui.Click(f, "bnProtoDeleteItem");
					}),
					Ui.Answer(DialogResult.Yes),
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						Assert.Equal(1, Rows(f, "dgvProto"));
						Ui.Click(f, "bOK");
					})));
				Assert.Equal(1L, host.Count("TProto WHERE ProtoID = 13 AND LibID = 2 AND ProtoName = 'Сверло'"));
				Assert.Equal(1L, host.Count("TProto WHERE ProtoID = 14 AND LibID = 2 AND ProtoSort = 5"));
				Assert.Equal(0L, host.Count("TProto WHERE ProtoID = 10"));
				// The deleted prototype's parameters 100 and 101 go with it.
				Assert.Equal(0L, host.Count("TProtoPar WHERE ProtoID = 10"));
			}
		}

		[Fact]
		public void ParametersAreAddedRetypedAndDeleted()
		{
			using (Host host = new Host(TwoLibraries + "INSERT INTO TProtoCategory VALUES (2, 'Размеры', 0, 2);"))
			{
				Assert.True(host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						// a type 16 parameter shows its type's values in the default column, and its
						// later columns keep their own cells: its category is picked from the list, and
						// the library is switched at once: the click on the list takes the focus, the row is not left
						DataGridViewRow d = Ui.Select(f, "dgvProtoPar", "ParID", 101);
						DataGridViewComboBoxCell values = (DataGridViewComboBoxCell)d.Cells["Value"];
						// Values are listed by their sort number, so Дерево (sort 1) comes first
						// although it was inserted after Металл (sort 2).
						Assert.Equal(new[] { "Дерево", "Металл" }, new[] { values.Items[0].ToString(), values.Items[1].ToString() });
						// its type list and its value list, opened and left without a choice, keep the type and the default
						foreach (string column in new[] { "ParType", "Value" })
						{
							d.DataGridView.CurrentCell = d.Cells[column];
							d.DataGridView.BeginEdit(false);
							d.DataGridView.EndEdit();
						}
						d.DataGridView.CurrentCell = d.Cells["CategoryID"];
						d.DataGridView.BeginEdit(false);
						ComboBox categories = (ComboBox)d.DataGridView.EditingControl;
						categories.SelectedIndex = categories.FindStringExact("Размеры");

						ComboBox library = Ui.Find<ComboBox>(f, "cmbProtoLib");
						library.Select();
						// The switch comes while the category cell is still in edit; the last
						// assertion shows the picked category 2 saved for parameter 101.
						library.SelectedIndex = 1;
						Ui.Click(f, "bnProtoParAddNewItem");
						Ui.Click(f, "bnProtoParAddNewItem");
						DataGridViewRow par = Ui.Select(f, "dgvProtoPar", "ParID", 102);
						// New parameter 102 gets prototype 12, the only one of library 2, library
						// 2, type 1 from library 1 and category 1. The second add becomes 103.
						Assert.Equal(new object[] { 12, 2, 1, 1, 1 }, new[] { par.Cells["ProtoID"].Value, par.Cells["LibID"].Value,
							par.Cells["ParType"].Value, par.Cells["TypeLibID"].Value, par.Cells["CategoryID"].Value });
						par.Cells["DefValue"].Value = 5.0;
						DataGridView grid = par.DataGridView;
						grid.CurrentCell = par.Cells["ParType"];
						grid.BeginEdit(false);
						((ComboBox)grid.EditingControl).SelectedValue = 20;
						grid.EndEdit();
						// Changing the type to 20 clears the default 5.0 and sets TypeLibID to 2,
						// the library of type 20.
						Assert.Equal(DBNull.Value, par.Cells["DefValue"].Value);
						Assert.Equal(2, par.Cells["TypeLibID"].Value);
						Ui.Select(f, "dgvProtoPar", "ParID", 103);
						Ui.Click(f, "bnProtoParDeleteItem");
					}),
					Ui.Answer(DialogResult.Yes),
					Ui.On<ProtoLibEditorDlg>(f => Ui.Click(f, "bOK"))));
				Assert.Equal(1L, host.Count("TProtoPar WHERE ParID = 102 AND ProtoID = 12 AND ParType = 20 AND TypeLibID = 2 AND DefValue IS NULL"));
				Assert.Equal(0L, host.Count("TProtoPar WHERE ParID = 103"));
				// Parameter 101 keeps type 16 and default 2 after its combos were opened and left,
				// and it now has category 2.
				Assert.Equal(1L, host.Count("TProtoPar WHERE ParID = 101 AND CategoryID = 2 AND ParType = 16 AND DefValue = 2"));
			}
		}

		[Fact]
		public void LayoutLibraryAndPrototypeAreRestoredOnTheNextRun()
		{
			using (Host host = new Host(TwoLibraries + "INSERT INTO TProto VALUES (15, 2, 'Метчик', NULL, NULL, 2, NULL, NULL);"))
			{
				// Place, size, splitter, library and current prototype are all saved by a Cancel
				// close and restored on the next run.
				host.Run(false, Ui.On<ProtoLibEditorDlg>(f =>
				{
					f.Location = new Point(100, 60);
					f.Size = new Size(900, 640);
					Ui.Find<SplitContainer>(f, "splitContainer1").SplitterDistance = 320;
					Ui.Find<ComboBox>(f, "cmbProtoLib").SelectedIndex = 1;
					Ui.Select(f, "dgvProto", "ProtoID", 15);
					Ui.Click(f, "bCancel");
				}));
				host.Run(false, Ui.On<ProtoLibEditorDlg>(f =>
				{
					Assert.Equal(new Point(100, 60), f.Location);
					Assert.Equal(new Size(900, 640), f.Size);
					Assert.Equal(320, Ui.Find<SplitContainer>(f, "splitContainer1").SplitterDistance);
					Assert.Equal(1, Ui.Find<ComboBox>(f, "cmbProtoLib").SelectedIndex);
					Assert.Equal(15, Ui.Find<DataGridView>(f, "dgvProto").CurrentRow.Cells["ProtoID"].Value);
					Ui.Click(f, "bCancel");
				}));

				// a place saved off the screen is brought back onto it
				host.Ints["ProtoLibEditorDlg.Form.Location.X"] = 5000;
				host.Ints["ProtoLibEditorDlg.Form.Location.Y"] = -300;
				host.Run(false, Ui.On<ProtoLibEditorDlg>(f =>
				{
					Rectangle screen = Screen.PrimaryScreen.WorkingArea;
					// X 5000 lies past the right edge, so the 900-wide window is moved to end at
					// the working area's width. Y -300 lies above the top and becomes 0.
					Assert.Equal(new Point(screen.Width - 900, 0), f.Location);
					Ui.Click(f, "bCancel");
				}));
			}
		}

		[Fact]
		public void HelpAndKeysReachTheHost()
		{
			using (Host host = new Host(TwoLibraries))
			{
				Assert.True(host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						Ui.Click(f, "bHelp");
						Ui.Key(f, Keys.F1);
						// Both the Help button and F1 show topic 7, which is why HelpShown begins
						// 7, 7; the menu item then opens the groups dialog.
						Ui.Click(f, "GroupsMenuItem");
					}),
					Ui.On<ProtoSubstDlg>(f =>
					{
						// While the groups dialog is open the host's current topic is 15061, and
						// F1 there adds that topic to HelpShown.
						Assert.Equal(15061, host.HelpTopic);
						Ui.Key(f, Keys.F1);
						DataGridView types = Ui.Find<DataGridView>(f, "dgvProtoParType");
						types.CurrentCell = Ui.Select(f, "dgvProtoParType", "ID", 16).Cells["ID"];
						Ui.Click(f, "bnPPSAddNewItem");
						// Ctrl+Enter closes the groups dialog and keeps its new value of type 16,
						// stored as Новый элемент.
						Ui.Key(f, Keys.Control | Keys.Enter);
					}),
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						Assert.Equal(7, host.HelpTopic);
						Ui.Click(f, "bnProtoAddNewItem");
						// Ctrl+Enter saves the editor like OK, so prototype 13 is stored and Run
						// returns true.
						Ui.Key(f, Keys.Control | Keys.Enter);
					})));
				Assert.Equal(new List<int> { 7, 7, 15061 }, host.HelpShown);
				Assert.Equal(1L, host.Count("TProto WHERE ProtoID = 13"));
				Assert.Equal(1L, host.Count("TProtoSubst WHERE ParType = 16 AND TValue = 'Новый элемент'"));

				Assert.False(host.Run(false, Ui.On<ProtoLibEditorDlg>(f =>
				{
					Ui.Click(f, "bnProtoAddNewItem");
					// Escape closes without saving, so the add, which would be 14, leaves no row
					// and Run returns false.
					Ui.Key(f, Keys.Escape);
				})));
				Assert.Equal(0L, host.Count("TProto WHERE ProtoID = 14"));
			}
		}

		[Fact]
		public void PrototypePictureIsShownFromTheLibraryFolder()
		{
			using (Host host = new Host(@"
INSERT INTO TProto VALUES (10, 1, 'Болт', 'bolt.png', NULL, 1, NULL, NULL);
INSERT INTO TProto VALUES (11, 2, 'Гайка', 'missing.png', NULL, 1, NULL, NULL);
INSERT INTO TProtoLib VALUES (2, 'TECH', 'Технология', '<PROTO>/TECH', 2, 0);
INSERT INTO TProto VALUES (12, 1, 'Фреза', NULL, NULL, 2, NULL, NULL);"))
			{
				// An 8 by 8 image saved as bolt.png in the prototype folder is the picture of
				// prototype 10, shown on opening. Prototype 11 names missing.png, which doesn't
				// exist, so its picture is empty.
				using (Bitmap picture = new Bitmap(8, 8))
					picture.Save(System.IO.Path.Combine(host.ProtoPath, "bolt.png"), System.Drawing.Imaging.ImageFormat.Png);
				// The TECH folder of library 2 is created so that it exists when a file is picked
				// for library 2's prototype 12.
				System.IO.Directory.CreateDirectory(System.IO.Path.Combine(host.ProtoPath, "TECH"));
				host.Run(false,
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						PictureBox pic = Ui.Find<PictureBox>(f, "picProtoPic");
						Assert.NotNull(pic.Image);
						Ui.Select(f, "dgvProto", "ProtoID", 11);
						Assert.Null(pic.Image);

						// a file of the prototype folder, but outside the library's folder TECH
						Ui.Find<ComboBox>(f, "cmbProtoLib").SelectedIndex = 1;
						DataGridView protos = Ui.Find<DataGridView>(f, "dgvProto");
						// Raising the content click of the ProtoPic cell of prototype 12 opens the
						// file dialog that the next step answers.
						Ui.Raise(protos, "OnCellContentClick", new DataGridViewCellEventArgs(protos.Columns["ProtoPic"].Index, Ui.Select(f, "dgvProto", "ProtoID", 12).Index));
					}),
					Ui.PickFile(System.IO.Path.Combine(host.ProtoPath, "bolt.png")),
					Ui.Answer(DialogResult.OK),
					Ui.On<ProtoLibEditorDlg>(f =>
					{
						// The file is refused after a message answered OK, and the picture cell
						// stays DBNull.
						Assert.Equal(DBNull.Value, Ui.Select(f, "dgvProto", "ProtoID", 12).Cells["ProtoPic"].Value);
						Ui.Click(f, "bCancel");
					}));
			}
		}
	}
}
