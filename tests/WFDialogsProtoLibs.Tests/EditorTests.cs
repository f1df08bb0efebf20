using System;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace WFDialogsProtoLibs.Tests
{
	public class EditorTests
	{
		const string TwoLibraries = @"
INSERT INTO TProtoLib VALUES (2, 'TECH', 'Технология', '<PROTO>/TECH', 2, 0);
INSERT INTO TProto VALUES (10, 1, 'Болт', 'bolt.png', NULL, 1, NULL, NULL);
INSERT INTO TProto VALUES (11, 2, 'Гайка', NULL, NULL, 1, NULL, NULL);
INSERT INTO TProto VALUES (12, 1, 'Фреза', NULL, NULL, 2, NULL, NULL);
INSERT INTO TProtoPar (ParID, ProtoID, ParName, ParType, ParSort, CategoryID, LibID, TypeLibID) VALUES (100, 10, 'L', 1, 1, 1, 1, 1);
INSERT INTO TProtoPar (ParID, ProtoID, ParName, ParType, ParSort, CategoryID, LibID, TypeLibID) VALUES (101, 10, 'D', 1, 2, 1, 1, 1);
INSERT INTO TProtoParType VALUES (20, 'Режим', 1, 20, 2);
";

		static int Rows(Form f, string grid)
		{
			return Ui.Find<DataGridView>(f, grid).Rows.Count;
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
				Assert.Equal(1L, host.Count("TProto WHERE ProtoID = 13 AND LibID = 1"));

				Assert.False(host.Run(false, Ui.On<ProtoLibEditorDlg>(f =>
				{
					Ui.Click(f, "bnProtoAddNewItem");
					Ui.Click(f, "bCancel");
				})));
				Assert.Equal(0L, host.Count("TProto WHERE ProtoID = 14"));
			}
		}
	}
}
