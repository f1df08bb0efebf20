/*
 * Loads prototype libraries, their prototypes, the prototypes' parameters and several lookup
 * tables from an OLE DB source into one DataSet, lets the user edit them in two linked grids, and
 * writes the changes back. Init must run before the form is shown: it stores the caller's
 * connection, transaction and settings and help callbacks, fills the tables through FillDataSet,
 * then restores window layout and the last selection through ReadACF. Picking a library in the
 * combo box filters the prototype list, picking a prototype filters the parameter list, and
 * picking a parameter refreshes its picture; the current ids are kept in m_currProtoLib,
 * m_currProtoID and m_currProtoParID. Most edits stay in the DataSet until FormClosing writes them
 * in a fixed table order, but the prototype and parameter delete buttons write their deletions at
 * once.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;

namespace WFDialogsProtoLibs
{
	public class ProtoLibEditorDlg : Form
	{
		#region Данные, специфичные для ProtoLibEditorDlg
		/// <summary>
		/// Connection received from Init; the hand-built insert, update and delete commands of the
		/// Fill methods are bound to it.
		/// </summary>
		private System.Data.OleDb.OleDbConnection	m_connection	=	null;
		/// <summary>
		/// Shared select command for the adapters. Each Fill method overwrites its CommandText just
		/// before its own FillSchema and Fill, so the adapters all hold this one object, and after
		/// FillDataSet it carries the TProtoParSubst query, the last one loaded. Its Transaction,
		/// set in Init, is copied onto the hand-built write commands.
		/// </summary>
		private System.Data.OleDb.OleDbCommand		m_cmd			=	new	OleDbCommand();

		/// <summary>
		/// Holds every loaded table under the database table's name; CreateConstraint joins them
		/// with relations, and ProtoSubstDlg receives this DataSet by ref.
		/// </summary>
		private DataSet							m_ProtoDS			=	new DataSet();
		/// <summary>
		/// Adapters used by the Fill methods take m_cmd as their select command. TProtoLib, TProto
		/// and TProtoPar get write commands from OleDbCommandBuilder; TProtoCategory,
		/// TProtoParType, TProtoParMean, TProtoParSubst and TProtoSubst get hand-written ones.
		/// </summary>
		private OleDbDataAdapter				m_DAProtoLib		=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DAProto			=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DAProtoPar		=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DAProtoParSubst	=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DAProtoSubst		=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DAProtoParType	=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DAProtoParKind	=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DAProtoCategory	=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DANNomeclature	=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DANGoods			=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DANGroups			=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DANGoodsGroups	=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DAMatTypes		=	new OleDbDataAdapter();
		private OleDbDataAdapter				m_DAProtoParMean	=	new OleDbDataAdapter();

		/// <summary>
		/// Binding sources between DataSet tables and controls. Their Filter and Position carry the
		/// current library, prototype and parameter selection, and the handlers read the current
		/// row from them instead of from the grids.
		/// </summary>
		private BindingSource					m_BSProtoLib		=	new	BindingSource();
		private BindingSource					m_BSProto			=	new	AddNewBindingSource();
		private BindingSource					m_BSProtoPar		=	new	AddNewBindingSource();
		private BindingSource					m_BSProtoParSubst	=	new	AddNewBindingSource();
		private BindingSource					m_BSProtoSubst		=	new	BindingSource();
		private BindingSource					m_BSProtoParType	=	new	BindingSource();
		private BindingSource					m_BSProtoCategory	=	new	AddNewBindingSource();
		private BindingSource					m_BSProtoParMean	=	new	BindingSource();

		/// <summary>
		/// False from the constructor until Init finishes; ChangeCurrentProtoParID and
		/// dgvProtoPar_RowsAdded return early while it is false, so grid events raised during
		/// binding do not act on half-loaded data. Being static, it is shared by all instances, and
		/// constructing another dialog sets it back to false.
		/// </summary>
		private static bool						m_isinit;

		/// <summary>
		/// Parameter type whose default value is edited in ValueKitDlg rather than typed:
		/// dgvProtoPar_RowsAdded turns such DefValue cells into buttons, and
		/// dgvProtoPar_CellContentClick opens the dialog for them.
		/// </summary>
		private const int						ValueKit			=	4;
		/// <summary>
		/// Set by ChangeCurrentProtoLib from the combo selection; it becomes 0 while a new,
		/// uncommitted library row is selected.
		/// </summary>
		private int								m_currProtoLib		=	0;	//	0 - не определен
																			//	1 - стандарт графики
																			//	2 - технология
		private bool							m_IsToUpdate		=	false;
		/// <summary>
		/// Read only in ProtoLibEditorDlg_FormClosing: 1 saves all changes, 2 closes without
		/// saving, and 0 asks the user when SaveUpdate finds pending changes.
		/// </summary>
		private int								m_ExitVariant		=	0; // 0 - показано окно, 1 - сохранено, 2 - отменено	
		/// <summary>
		/// Restored by ReadACF, then used by Init to position m_BSProto; WriteACF stores it again
		/// on close.
		/// </summary>
		private int								m_currProtoID		=	0; //id текущего проотипа
		private int								m_currProtoParID	=	0; //id текущего параметра прототипа
		/// <summary>
		/// Base folder put in place of &lt;PROTO&gt; in a library's ProtoFullPath. It is read only
		/// when the library changes, so it must be set before Init for the first selected library
		/// to get a LibPath.
		/// </summary>
		private string							m_ProtoPath			=	null;
		/// <summary>
		/// Folder of the current library, ending in a directory separator. Picture and macro names
		/// in the grids are stored relative to it, and the picture methods do nothing while it is
		/// null or empty.
		/// </summary>
		private	string							m_libpath			=	null;
		/// <summary>
		/// Running total exposed as ModifyRecCount: the row counts returned by adapter Update
		/// calls, plus one for each OK from the category dialog.
		/// </summary>
		private	int								m_ModifyRecCnt		=	0;

		/// <summary>
		/// Settings callbacks from Init. WriteACF and ReadACF store and restore layout and
		/// selection through the int pair, and all four are passed on to ProtoSubstDlg.
		/// </summary>
		private	AcfGetStringEventHandler		m_AcfGetStringEvent;
		private	AcfWriteIntEventHandler			m_AcfWriteIntEvent;
		private	AcfGetIntEventHandler			m_AcfGetIntEvent;
		private	AcfWriteStringEventHandler		m_AcfWriteStringEvent;

		/// <summary>
		/// Help callbacks from Init: bHelp_Click shows help, and RunProtoSubstDlg switches the help
		/// topic while its dialog is open.
		/// </summary>
		private ShowAppHelpEventHandler			m_ShowAppHelpEvent;
		private SetHelpTopicEventHandler		m_SetHelpTopicEvent;
		private GetHelpTopicEventHandler		m_GetHelpTopicEvent;

		#endregion
			
		/// <summary>
		/// Builds the controls only; no data is loaded until Init, and grid events raised before
		/// then are ignored through m_isinit.
		/// </summary>
		public ProtoLibEditorDlg()
		{
			InitializeComponent();
			m_isinit	=	false;
		}

		#region		Инициализация данных
		// Нужно, чтобы класс умел получать информацию о соединении и транзакции от своего "родителя"
		public bool	Init(	ref	System.Data.OleDb.OleDbConnection connect, 
							ref	System.Data.OleDb.OleDbTransaction trans,
							AcfGetIntEventHandler	AcfGetIntEvent,
							AcfWriteIntEventHandler	AcfWriteIntEvent,
							AcfGetStringEventHandler	AcfGetStringEvent,
							AcfWriteStringEventHandler	AcfWritetStringEvent,
							ShowAppHelpEventHandler ShowAppHelpEvent, 
							SetHelpTopicEventHandler SetHelpTopicEvent, 
							GetHelpTopicEventHandler GetHelpTopicEvent)
		{
			try
			{
				// The connection and transaction must be on m_cmd before FillDataSet runs, because
				// each Fill method copies m_cmd.Transaction onto the write commands it builds.
				m_connection			=	connect;
				m_cmd.Connection		=	connect;
				m_cmd.Transaction		=	trans;
				m_AcfGetIntEvent		=	AcfGetIntEvent;
				m_AcfWriteIntEvent		=	AcfWriteIntEvent;
				m_AcfGetStringEvent		=	AcfGetStringEvent;
				m_AcfWriteStringEvent	=	AcfWritetStringEvent;

				m_ShowAppHelpEvent		=	ShowAppHelpEvent;
				m_SetHelpTopicEvent		=	SetHelpTopicEvent;
				m_GetHelpTopicEvent		=	GetHelpTopicEvent;

				// Рекомендуемый порядок инициализации:

				FillDataSet();
				// ReadACF comes after FillDataSet because it selects a combo index, which needs
				// the bound library list, and it restores m_currProtoID, which the following Find
				// looks up in m_BSProto.
				ReadACF();

				// Установка текущей строки в двух вторых
				m_BSProto.Position		=	m_BSProto.Find("ProtoID", m_currProtoID);
				// Set last, so the handlers guarded by m_isinit stay inactive while the data is
				// bound and positioned above.
				m_isinit				=	true;
				return true;
			}
			catch (Exception	ex)
			{
				// Errors caught inside the Fill methods are shown there and do not reach this
				// handler; exceptions thrown elsewhere during setup, such as in CreateConstraint,
				// end here and make Init return false.
				MessageBox.Show(ex.ToString());
				return false;
			}
		}
		#endregion

		#region		Работа с источником данных
		private bool FillDataSet()
		{
			// Создание и настройка набора данных

			// Вначале следует поместить в набор данных левые таблицы
			FillTProtoParType();
			// Lookup tables are loaded before the grid columns are built because
			// SetProtoParColumns binds its combo columns to m_BSProtoParType, the TProtoCategory
			// table and m_BSProtoParMean.
			m_BSProtoParType.DataSource	=	m_ProtoDS.Tables["TProtoParType"];

			FillTProtoCategory();
			m_BSProtoCategory.DataSource = m_ProtoDS.Tables["TProtoCategory"];

			FillTProtoSubst();
			m_BSProtoSubst.DataSource = m_ProtoDS.Tables["TProtoSubst"];

			// TProtoParKind is only loaded into m_ProtoDS; no control in this form is bound to it.
			FillTProtoParKind();

			FillTProtoParMean();
			m_BSProtoParMean.DataSource = m_ProtoDS.Tables["TProtoParMean"];

			// Номенклатура и товары только читаются: из них выбирают диалоги выбора ProtoSubstDlg
			FillNNomenclature();
			FillNGoods();

			// Установка столбцов в таблицах представления 
			SetProtoColumns();
			SetProtoParColumns();
			// Called once both column sets exist and before any data source is given to
			// dgvProtoPar.
			ProtoLibUtils.MapComboValues(dgvProtoPar);

			FillTProtoLib();
			m_BSProtoLib.DataSource = m_ProtoDS.Tables["TProtoLib"];
			
			// cmbProtoLib
			cmbProtoLib.DisplayMember	=	"ProtoLibCaption";
			cmbProtoLib.ValueMember		=	"LibID";
			// Binding selects the first library, which can raise the combo's SelectedIndexChanged
			// and SelectedValueChanged here, running ProtoLib_SelectedIndexChanged and
			// OnProtoLibChange before TProto and TProtoPar are loaded.
			cmbProtoLib.DataSource		=	m_BSProtoLib;

			// dgvProto and bnProto share m_BSProto, so the navigator's moves and the grid's
			// selection stay on the same prototype row.
			FillTProto();
			m_BSProto.DataSource		=	m_ProtoDS.Tables["TProto"];
			dgvProto.DataSource			=	m_BSProto;
			bnProto.BindingSource		=	m_BSProto;

			// Parameters of all prototypes are loaded once; the grid shows one prototype's rows
			// through the Filter that ChangeCurrentProtoID puts on m_BSProtoPar.
			FillTProtoPar();
			m_BSProtoPar.DataSource		=	m_ProtoDS.Tables["TProtoPar"];
			dgvProtoPar.DataSource		=	m_BSProtoPar;
			bnProtoPar.BindingSource	=	m_BSProtoPar;
			// Грид из Mono не сообщает RowsAdded о строках, построенных заново из источника данных
			m_BSProtoPar.ListChanged	+=	new System.ComponentModel.ListChangedEventHandler(m_BSProtoPar_ListChanged);
			// ни о строках, построенных заново при создании окна
			dgvProtoPar.DataBindingComplete	+=	new DataGridViewBindingCompleteEventHandler(dgvProtoPar_DataBindingComplete);

			// Value-set rows are not shown in this form's grids; they are reached through
			// m_BSProtoParSubst when dgvProtoPar_CellContentClick opens ValueKitDlg.
			FillTProtoParSubst();
			m_BSProtoParSubst.DataSource	=	m_ProtoDS.Tables["TProtoParSubst"];
			
			// Relations are created after all tables are filled, so adding them checks the rows
			// already loaded: duplicate parent keys or a child value with no parent make
			// Relations.Add throw, which ends in Init's catch.
			CreateConstraint();
			
			return true;
		}

		private void CreateConstraint()
		{
				// Создание связей между таблицами

				// Связь между TProtoPar и TProtoParSubst
			DataColumn[] parent1	= new DataColumn[2];
			DataColumn[] child1		= new DataColumn[2];

			parent1[0]	=	m_ProtoDS.Tables["TProtoPar"].Columns["ParID"];
			parent1[1]	=	m_ProtoDS.Tables["TProtoPar"].Columns["LibID"];

			child1[0]	=	m_ProtoDS.Tables["TProtoParSubst"].Columns["ParID"];
			child1[1]	=	m_ProtoDS.Tables["TProtoParSubst"].Columns["LibID"];

			// The key has two parts, so value-set rows match a parameter on both ParID and LibID;
			// equal ParIDs in different libraries stay apart.
			DataRelation rel1		=	new DataRelation("TProtoParTProtoParSubst",parent1,child1);

			m_ProtoDS.Relations.Add(rel1);

			ForeignKeyConstraint fkc1	=	rel1.ChildKeyConstraint;
			// Cascade means deleting or re-keying a parameter row deletes or re-keys its value-set
			// rows in the DataSet. AcceptChanges and RejectChanges are not carried down
			// (AcceptRejectRule.None): a table accepted after its own write must not accept or
			// reject its child rows that are not written yet.
			fkc1.DeleteRule				=	Rule.Cascade;
			fkc1.UpdateRule				=	Rule.Cascade;
			fkc1.AcceptRejectRule		=	AcceptRejectRule.None;

				// Связь между TProtoParType и TProtoPar 
			DataColumn[] parent2		= new DataColumn[2];
			DataColumn[] child2			= new DataColumn[2];

			// Parameter types are keyed by ID and LibID, and a parameter points at its type
			// through ParType and TypeLibID; this is why dataGridViewProtoPar_CellValueChanged
			// sets TypeLibID whenever the ParType combo changes.
			parent2[0]	=	m_ProtoDS.Tables["TProtoParType"].Columns["ID"];
			parent2[1]	=	m_ProtoDS.Tables["TProtoParType"].Columns["LibID"];

			child2[0]	=	m_ProtoDS.Tables["TProtoPar"].Columns["ParType"];
			child2[1]	=	m_ProtoDS.Tables["TProtoPar"].Columns["TypeLibID"];

			DataRelation rel2			=	new DataRelation("TProtoParTypeTProtoPar", parent2, child2);

			m_ProtoDS.Relations.Add(rel2);

			ForeignKeyConstraint fkc2	=	rel2.ChildKeyConstraint;

			// With Cascade, deleting a parameter type in the DataSet deletes the parameters that
			// use it, and through the first relation their value-set rows as well.
			fkc2.DeleteRule				=	Rule.Cascade;
			fkc2.UpdateRule				=	Rule.Cascade;
			fkc2.AcceptRejectRule		=	AcceptRejectRule.None;

				// Связь между TProtoParType и TProtoSubst 
			DataColumn[] parent3		= new DataColumn[1];
			DataColumn[] child3			= new DataColumn[1];

			// This relation keys TProtoParType by ID alone, so the table's IDs must be unique
			// across all libraries even though rel2 keys it by ID and LibID; duplicate IDs make
			// Relations.Add throw.
			parent3[0]	=	m_ProtoDS.Tables["TProtoParType"].Columns["ID"];

			child3[0]	=	m_ProtoDS.Tables["TProtoSubst"].Columns["ParType"];

			DataRelation rel3			=	new DataRelation("TProtoParTypeTProtoSubst", parent3, child3);

			m_ProtoDS.Relations.Add(rel3);

			ForeignKeyConstraint fkc3	=	rel3.ChildKeyConstraint;

			fkc3.DeleteRule				=	Rule.Cascade;
			fkc3.UpdateRule				=	Rule.Cascade;
			fkc3.AcceptRejectRule		=	AcceptRejectRule.None;

				// Связь между TProto и TProtoPar 
			DataColumn[] parent4		= new DataColumn[2];
			DataColumn[] child4			= new DataColumn[2];

			// Prototypes are keyed by LibID and ProtoID together, the same pair that
			// ChangeCurrentProtoID filters TProtoPar by; deleting a prototype cascades to its
			// parameters.
			parent4[0]					=	m_ProtoDS.Tables["TProto"].Columns["LibID"];
			parent4[1]					=	m_ProtoDS.Tables["TProto"].Columns["ProtoID"];

			child4[0]					=	m_ProtoDS.Tables["TProtoPar"].Columns["LibID"];
			child4[1]					=	m_ProtoDS.Tables["TProtoPar"].Columns["ProtoID"];

			DataRelation rel4			=	new DataRelation("TProtoTProtoPar", parent4, child4);

			m_ProtoDS.Relations.Add(rel4);

			ForeignKeyConstraint fkc4	=	rel4.ChildKeyConstraint;

			fkc4.DeleteRule				=	Rule.Cascade;
			fkc4.UpdateRule				=	Rule.Cascade;
			fkc4.AcceptRejectRule		=	AcceptRejectRule.None;

				// Связь между TProtoCategory и TProtoPar 
			DataColumn parent5			=	m_ProtoDS.Tables["TProtoCategory"].Columns["ID"];

			// Category and meaning links use Rule.None: deleting or re-keying a category or
			// meaning that parameters still use throws instead of changing those parameters. A
			// null CategoryID or ParMean passes; any other value must exist in the parent table.
			DataColumn child5			=	m_ProtoDS.Tables["TProtoPar"].Columns["CategoryID"];

			DataRelation rel5			=	new DataRelation("TProtoCategoryTProtoPar", parent5, child5);

			m_ProtoDS.Relations.Add(rel5);

			ForeignKeyConstraint fkc5	=	rel5.ChildKeyConstraint;

			fkc5.DeleteRule				=	Rule.None;
			fkc5.UpdateRule				=	Rule.None;
			fkc5.AcceptRejectRule		=	AcceptRejectRule.None;
			
			// Same rule for ParMean against TProtoParMean.
			DataColumn parent6			=	m_ProtoDS.Tables["TProtoParMean"].Columns["ID"];

			DataColumn child6			=	m_ProtoDS.Tables["TProtoPar"].Columns["ParMean"];

			DataRelation rel6			=	new DataRelation("TProtoParMeanTProtoPar", parent6, child6);

			m_ProtoDS.Relations.Add(rel6);

			ForeignKeyConstraint fkc6	=	rel6.ChildKeyConstraint;

			fkc6.DeleteRule				=	Rule.None;
			fkc6.UpdateRule				=	Rule.None;
			fkc6.AcceptRejectRule		=	AcceptRejectRule.None;

		}

		private void SetProtoColumns()
		{
			// Сам датагрид
			dgvProto.AutoGenerateColumns	=	false;
			// Необходимо установить "один	к одному" каждой
			// таблице представления соответствующую ей
			// колонку в таблице источника данных, свойством
			// DataGridViewColumn.DataPropertyName
			DataGridViewColumn	col0			=	new DataGridViewColumn();
			// Columns are added by hand because AutoGenerateColumns is off. Each DataPropertyName
			// must name a column of the TProto select, and the Name values are what the handlers
			// look cells up by, such as ProtoID, ProtoPic and ProtoMacro.
			col0.Name							=	"LibID";
			col0.HeaderText						=	"LibID";
			col0.Visible						=	true;
			col0.ReadOnly						=	true;
			col0.DataPropertyName				=	"LibID";
			col0.CellTemplate					=	new DataGridViewTextBoxCell();
			col0.SortMode						=	DataGridViewColumnSortMode.Automatic;
			// Добавить колонку в грид:
			dgvProto.Columns.Add(col0);

			DataGridViewColumn	col1			=	new DataGridViewColumn();
			col1.Name							=	"ProtoID";
			col1.HeaderText						=	"ID";
			col1.Visible						=	true;
			col1.ReadOnly						=	true;
			col1.DataPropertyName				=	"ProtoID";
			col1.CellTemplate					=	new DataGridViewTextBoxCell();
			col1.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProto.Columns.Add(col1);
			
			DataGridViewColumn	col2			=	new DataGridViewColumn();
			col2.Name							=	"ProtoSort";
			col2.HeaderText						=	"П№";
			col2.Visible						=	true;
			col2.ReadOnly						=	false;
			col2.DataPropertyName				=	"ProtoSort";
			col2.CellTemplate					=	new DataGridViewTextBoxCell();
			col2.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProto.Columns.Add(col2);
			
			DataGridViewColumn	col3			=	new DataGridViewColumn();
			col3.Name							=	"ProtoName";
			col3.HeaderText						=	"Наименование прототипа";
			col3.Visible						=	true;
			col3.ReadOnly						=	false;
			col3.DataPropertyName				=	"ProtoName";
			col3.CellTemplate					=	new DataGridViewTextBoxCell();
			col3.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProto.Columns.Add(col3);

			// ProtoPic and ProtoMacro are button columns: a click runs dgvProto_CellContentClick,
			// which opens a file chooser and stores the chosen path relative to LibPath.
			DataGridViewButtonColumn	col4	=	new DataGridViewButtonColumn();
			col4.FlatStyle						=	FlatStyle.Popup;
			col4.Name							=	"ProtoPic";
			col4.HeaderText						=	"Изображение";
			col4.Visible						=	true;
			col4.ReadOnly						=	false;
			col4.DataPropertyName				=	"ProtoPic";
			col4.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProto.Columns.Add(col4);

			DataGridViewButtonColumn col5		=	new DataGridViewButtonColumn();
			col5.FlatStyle						=	FlatStyle.Popup;
			col5.Name							=	"ProtoMacro";
			col5.HeaderText						=	"Файл макро";
			col5.Visible						=	true;
			col5.ReadOnly						=	false;
			col5.DataPropertyName				=	"ProtoMacro";
			col5.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProto.Columns.Add(col5);

			// ProtoDLL and ProtoDLLFunc are bound but hidden, so their values are kept and written
			// back but cannot be edited in this grid.
			DataGridViewColumn col6				=	new DataGridViewColumn();
			col6.Name							=	"ProtoDLL";
			col6.HeaderText						=	"Файл пользовательской dll";
			col6.Visible						=	false;
			col6.ReadOnly						=	false;
			col6.DataPropertyName				=	"ProtoDLL";
			col6.CellTemplate					=	new DataGridViewTextBoxCell();
			col6.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProto.Columns.Add(col6);

			DataGridViewColumn col7				=	new DataGridViewColumn();
			col7.Name							=	"ProtoDLLFunc";
			col7.HeaderText						=	"Имя функции";
			col7.Visible						=	false;
			col7.ReadOnly						=	false;
			col7.DataPropertyName				=	"ProtoDLLFunc";
			col7.CellTemplate					=	new DataGridViewTextBoxCell();
			col7.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProto.Columns.Add(col7);

		}

		private void SetProtoParColumns()
		{
			// Сам датагрид
			dgvProtoPar.AutoGenerateColumns	=	false;
			// Необходимо установить "один	к одному" каждой
			// таблице представления соответствующую ей
			// колонку в таблице источника данных, свойством
			// DataGridViewColumn.DataPropertyName
			DataGridViewColumn	col0			=	new DataGridViewColumn();
			// Name is the lookup key used by the handlers and can differ from DataPropertyName:
			// ParType1 and ParType both bind the ParType column, one as a number and one as a type
			// name.
			col0.Name							=	"ParID";
			col0.HeaderText						=	"ParID";
			col0.Visible						=	true;
			col0.ReadOnly						=	true;
			col0.DataPropertyName				=	"ParID";
			col0.CellTemplate					=	new DataGridViewTextBoxCell();
			// Добавить колонку в грид:
			dgvProtoPar.Columns.Add(col0);

			DataGridViewColumn	col1			=	new DataGridViewColumn();
			col1.Name							=	"LibID";
			col1.HeaderText						=	"LibID";
			col1.Visible						=	true;
			col1.ReadOnly						=	true;
			col1.DataPropertyName				=	"LibID";
			col1.CellTemplate					=	new DataGridViewTextBoxCell();
			dgvProtoPar.Columns.Add(col1);

			DataGridViewColumn	col2			=	new DataGridViewColumn();
			col2.Name							=	"ProtoID";
			col2.HeaderText						=	"ProtoID";
			col2.Visible						=	true;
			col2.ReadOnly						=	true;
			col2.DataPropertyName				=	"ProtoID";
			col2.CellTemplate					=	new DataGridViewTextBoxCell();
			dgvProtoPar.Columns.Add(col2);
			
			DataGridViewColumn	col3			=	new DataGridViewColumn();
			col3.Name							=	"ParSort";
			col3.HeaderText						=	"П№";
			col3.Visible						=	true;
			col3.ReadOnly						=	false;
			col3.DataPropertyName				=	"ParSort";
			col3.CellTemplate					=	new DataGridViewTextBoxCell();
			col3.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col3);
			
			DataGridViewColumn	col4			=	new DataGridViewColumn();
			col4.Name							=	"ParName";
			col4.HeaderText						=	"Имя";
			col4.Visible						=	true;
			col4.ReadOnly						=	false;
			col4.DataPropertyName				=	"ParName";
			col4.CellTemplate					=	new DataGridViewTextBoxCell();
			col4.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col4);

			DataGridViewColumn	col5			=	new DataGridViewColumn();
			col5.Name							=	"ParPrompt";
			col5.HeaderText						=	"Запрос";
			col5.Visible						=	true;
			col5.ReadOnly						=	false;
			col5.DataPropertyName				=	"ParPrompt";
			col5.CellTemplate					=	new DataGridViewTextBoxCell();
			col5.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col5);

			DataGridViewColumn	col6			=	new DataGridViewColumn();
			col6.Name							=	"ParType1";
			col6.HeaderText						=	"Тип1";
			col6.Visible						=	true;
			col6.ReadOnly						=	false;
			col6.DataPropertyName				=	"ParType";
			col6.CellTemplate					=	new DataGridViewTextBoxCell();
			col6.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col6);

			// Combo column showing the type Name and storing its ID. Its list is m_BSProtoParType,
			// filtered to library 1 plus the current library, so a stored ParType outside that
			// list raises DataError, handled by dataGridViewProtoPar_DataError.
			DataGridViewComboBoxColumn col7		=	new DataGridViewComboBoxColumn();
			col7.Name							=	"ParType";
			col7.HeaderText						=	"Тип";
			col7.Visible						=	true;
			col7.ReadOnly						=	false;
			col7.DataPropertyName				=	"ParType";
			col7.DataSource						=	m_BSProtoParType;
			col7.DisplayMember					=	"Name";
			col7.ValueMember					=	"ID";
			col7.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col7);

			DataGridViewColumn col8				=	new DataGridViewColumn();
			col8.Name							=	"DefValue";
			col8.HeaderText						=	"Умолчание";
			col8.Visible						=	true;
			col8.ReadOnly						=	false;
			col8.DataPropertyName				=	"DefValue";
			col8.CellTemplate					=	new DataGridViewTextBoxCell();
			col8.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col8);

			// Value has no DataPropertyName: it is unbound, and SetParDefault fills it from
			// DefValue as text or as a drop-down of substitution values, so what is typed here is
			// not written to TProtoPar.
			DataGridViewColumn	col9			=	new DataGridViewColumn();
			col9.Name							=	"Value";
			col9.HeaderText						=	"Умолчание1";
			col9.Visible						=	true;
			col9.ReadOnly						=	false;
			col9.CellTemplate					=	new DataGridViewTextBoxCell();
			col9.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col9);

			DataGridViewColumn	col10			=	new DataGridViewColumn();
			col10.Name							=	"DefSValue";
			col10.HeaderText					=	"УмолчаниеТекстуры";
			col10.Visible						=	true;
			col10.ReadOnly						=	false;
			col10.DataPropertyName				=	"DefSValue";
			col10.CellTemplate					=	new DataGridViewTextBoxCell();
			col10.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col10);

			DataGridViewColumn	col11			=	new DataGridViewColumn();
			col11.Name							=	"MinValue";
			col11.HeaderText					=	"Мин.";
			col11.Visible						=	true;
			col11.ReadOnly						=	false;
			col11.DataPropertyName				=	"MinValue";
			col11.CellTemplate					=	new DataGridViewTextBoxCell();
			col11.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col11);

			DataGridViewColumn	col12			=	new DataGridViewColumn();
			col12.Name							=	"MaxValue";
			col12.HeaderText					=	"Макс.";
			col12.Visible						=	true;
			col12.ReadOnly						=	false;
			col12.DataPropertyName				=	"MaxValue";
			col12.CellTemplate					=	new DataGridViewTextBoxCell();
			col12.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col12);

			// Bound to the TProtoCategory table itself rather than m_BSProtoCategory, so a filter
			// on that binding source would not narrow this list.
			DataGridViewComboBoxColumn col13	=	new DataGridViewComboBoxColumn();
			col13.Name							=	"CategoryID";
			col13.HeaderText					=	"Категория";
			col13.Visible						=	true;
			col13.ReadOnly						=	false;
			col13.DataPropertyName				=	"CategoryID";
			col13.DataSource					=	m_ProtoDS.Tables["TProtoCategory"];
			col13.DisplayMember					=	"Category";
			col13.ValueMember					=	"ID";
			col13.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col13);

			DataGridViewCheckBoxColumn col14	=	new DataGridViewCheckBoxColumn();
			col14.Name							=	"Invisible";
			col14.HeaderText					=	"Не отображать";
			col14.Visible						=	true;
			col14.ReadOnly						=	false;
			col14.DataPropertyName				=	"Invisible";
			col14.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col14);

			DataGridViewCheckBoxColumn col15	=	new DataGridViewCheckBoxColumn();
			col15.Name							=	"ReadOnly";
			col15.HeaderText					=	"Только для чтения";
			col15.Visible						=	true;
			col15.ReadOnly						=	false;
			col15.DataPropertyName				=	"ReadOnly";
			col15.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col15);

			// TypeLibID is editable, and together with ParType it must name an existing
			// TProtoParType row, or committing the row fails the TProtoParTypeTProtoPar
			// constraint.
			DataGridViewColumn	col16			=	new DataGridViewColumn();
			col16.Name							=	"TypeLibID";
			col16.HeaderText					=	"TypeLibID";
			col16.Visible						=	true;
			col16.ReadOnly						=	false;
			col16.DataPropertyName				=	"TypeLibID";
			col16.CellTemplate					=	new DataGridViewTextBoxCell();
			col16.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col16);

			DataGridViewCheckBoxColumn col17	=	new DataGridViewCheckBoxColumn();
			col17.Name							=	"IsStandart";
			col17.HeaderText					=	"Стандартность";
			col17.Visible						=	true;
			col17.ReadOnly						=	false;
			col17.DataPropertyName				=	"IsStandart";
			col17.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col17);

			// ParPic button: a click runs dgvProtoPar_CellContentClick, which stores a picture
			// path relative to LibPath.
			DataGridViewButtonColumn	col18	=	new DataGridViewButtonColumn();
			col18.FlatStyle						=	FlatStyle.Popup;
			col18.Name							=	"ParPic";
			col18.HeaderText					=	"Рисунок";
			col18.Visible						=	true;
			col18.ReadOnly						=	false;
			col18.DataPropertyName				=	"ParPic";
			col18.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col18);
			
			
			// Meaning combo bound to m_BSProtoParMean, listed by USort then Name as loaded by
			// FillTProtoParMean.
			DataGridViewComboBoxColumn col19	=	new DataGridViewComboBoxColumn();
			col19.Name							=	"ParMean";
			col19.HeaderText					=	"Смысл";
			col19.Visible						=	true;
			col19.ReadOnly						=	false;
			col19.DataPropertyName				=	"ParMean";
			col19.DataSource					=	m_BSProtoParMean;
			col19.DisplayMember					=	"Name";
			col19.ValueMember					=	"ID";
			col19.SortMode						=	DataGridViewColumnSortMode.Automatic;
			dgvProtoPar.Columns.Add(col19);
					
		}

		private bool FillTProtoCategory()
		{
			m_ProtoDS.Tables.Add(new DataTable("TProtoCategory"));

			String SQLSelectProtoCategory	=	"SELECT ID, Category, Collapsed, Sort FROM TProtoCategory ORDER BY Sort ";

			m_cmd.CommandText			=	SQLSelectProtoCategory;
			m_DAProtoCategory.SelectCommand	=	m_cmd;

			// FillSchema with SchemaType.Source copies column types, keys and constraints from the
			// query before Fill loads the rows; the relations in CreateConstraint depend on those
			// keys.
			try
			{
				m_DAProtoCategory.FillSchema(m_ProtoDS, SchemaType.Source, "TProtoCategory");
				m_DAProtoCategory.Fill(m_ProtoDS, "TProtoCategory");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			OleDbParameter inParam = new OleDbParameter();

			// Update
			OleDbCommand	cmdUpdate		=	new OleDbCommand();
			// The hand-built commands share the connection and the transaction taken from m_cmd,
			// so Update runs inside the caller's transaction.
			cmdUpdate.Connection			=	m_connection;
			cmdUpdate.Transaction			=	m_cmd.Transaction;
			// OLE DB binds ? markers by position, so the Parameters.Add calls must follow the SET
			// list and then the WHERE key, in that order.
			cmdUpdate.CommandText			=	"Update TProtoCategory set  Category=?, Collapsed=?, Sort=?  where ID=?";

			cmdUpdate.Parameters.Add("Category",	OleDbType.VarChar,	255, "Category");
			cmdUpdate.Parameters.Add("Collapsed",	OleDbType.Boolean,	 5, "Collapsed");
			cmdUpdate.Parameters.Add("Sort",		OleDbType.Integer,	 5, "Sort");
			// ID is read from the row's current value, so a row whose ID was edited is matched in
			// the database by its new ID.
			cmdUpdate.Parameters.Add("ID",			OleDbType.Integer,	 5, "ID");
	
			m_DAProtoCategory.UpdateCommand	=	cmdUpdate;

			// Insert
			OleDbCommand	cmdInsert		=	new OleDbCommand();
			cmdInsert.Connection			=	m_connection;
			cmdInsert.Transaction			=	m_cmd.Transaction;
			// The ID column is written explicitly, so new rows must already carry their ID when
			// Update runs.
			cmdInsert.CommandText			=	"Insert into TProtoCategory ( ID, Category, Collapsed, Sort)  Values (?,?,?,?) ";

			cmdInsert.Parameters.Add("ID",			OleDbType.Integer,	 5, "ID");
			cmdInsert.Parameters.Add("Category",	OleDbType.VarChar,	255, "Category");
			cmdInsert.Parameters.Add("Collapsed",	OleDbType.Boolean,	  5, "Collapsed");
			cmdInsert.Parameters.Add("Sort",		OleDbType.Integer,	  5, "Sort");

			m_DAProtoCategory.InsertCommand =	cmdInsert;

			// Delete
			OleDbCommand	cmdDelete				=	new OleDbCommand();
			cmdDelete.Connection					=	m_connection;
			cmdDelete.Transaction					=	m_cmd.Transaction;
			cmdDelete.CommandText					=	"Delete from TProtoCategory Where ID=?";

			inParam							=	cmdDelete.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			inParam.SourceVersion			=	DataRowVersion.Current;
			m_DAProtoCategory.DeleteCommand	=	cmdDelete;


			return	true;
		}

		private bool FillTProtoParType()
		{
			m_ProtoDS.Tables.Add(new DataTable("TProtoParType"));

			// Ordered by Name, which is the order the ParType combo lists the types in.
			String SQLSelectProtoParType	=	"SELECT ID, Name, KindID, Sort,LibID FROM TProtoParType ORDER BY Name ";

			m_cmd.CommandText				=	SQLSelectProtoParType;
			m_DAProtoParType.SelectCommand	=	m_cmd;

			try
			{
				m_DAProtoParType.FillSchema(m_ProtoDS, SchemaType.Source, "TProtoParType");
				m_DAProtoParType.Fill(m_ProtoDS, "TProtoParType");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			OleDbParameter	inParam;

			// Update
			OleDbCommand	cmdUpdate				=	new OleDbCommand();
			cmdUpdate.Connection					=	m_connection;
			cmdUpdate.Transaction					=	m_cmd.Transaction;
			// Update writes Name, KindID and Sort and matches the row by ID alone; LibID is
			// written only on insert.
			cmdUpdate.CommandText					=	"Update TProtoParType set Name=?, KindID =?, Sort =? where  ID = ?";

			inParam									=	cmdUpdate.Parameters.Add("Name", OleDbType.VarChar, 255, "Name");
			inParam									=	cmdUpdate.Parameters.Add("KindID", OleDbType.Integer, 5, "KindID");
			inParam									=	cmdUpdate.Parameters.Add("Sort", OleDbType.Integer, 5, "Sort");
			inParam									=	cmdUpdate.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			m_DAProtoParType.UpdateCommand			=	cmdUpdate;

			// Insert
			OleDbCommand	cmdInsert				=	new OleDbCommand();
			cmdInsert.Connection					=	m_connection;
			cmdInsert.Transaction					=	m_cmd.Transaction;
			cmdInsert.CommandText					=	"Insert into TProtoParType (ID,Name,KindID, Sort, LibID) VALUES (?,?,?,?,?)";

			inParam									=	cmdInsert.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			inParam									=	cmdInsert.Parameters.Add("Name", OleDbType.VarChar, 255, "Name");
			inParam									=	cmdInsert.Parameters.Add("KindID", OleDbType.Integer, 5, "KindID");
			inParam									=	cmdInsert.Parameters.Add("Sort", OleDbType.Integer, 5, "Sort");
			inParam									=	cmdInsert.Parameters.Add("LibID", OleDbType.Integer, 5, "LibID");
			m_DAProtoParType.InsertCommand			=	cmdInsert;

			// Delete
			OleDbCommand	cmdDelete				=	new OleDbCommand();
			cmdDelete.Connection					=	m_connection;
			cmdDelete.Transaction					=	m_cmd.Transaction;
			cmdDelete.CommandText					=	"Delete from TProtoParType Where ID=?";

			inParam									=	cmdDelete.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			inParam.SourceVersion					=	DataRowVersion.Current;
			m_DAProtoParType.DeleteCommand			=	cmdDelete;

			return	true;
		}

		private bool FillTProtoParMean()
		{
			m_ProtoDS.Tables.Add(new DataTable("TProtoParMean"));

			// Ordered by USort, then Name, which is the order of the ParMean combo.
			String SQLSelectProtoParMean	=	"SELECT ID, Name, USort FROM TProtoParMean ORDER BY USort, Name ";

			m_cmd.CommandText				=	SQLSelectProtoParMean;
			m_DAProtoParMean.SelectCommand	=	m_cmd;

			try
			{
				m_DAProtoParMean.FillSchema(m_ProtoDS, SchemaType.Source, "TProtoParMean");
				m_DAProtoParMean.Fill(m_ProtoDS, "TProtoParMean");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Update
			OleDbCommand cmdUpdate = new OleDbCommand();
			cmdUpdate.Connection			=	m_connection;
			cmdUpdate.Transaction			=	m_cmd.Transaction;
			// Named @ markers are still bound by position under OLE DB, so the Add order Name,
			// USort, ID must match their order in the text.
			cmdUpdate.CommandText			=	"Update TProtoParMean set Name=@Name, USort=@USort where ID=@ID";

				cmdUpdate.Parameters.Add("@Name", OleDbType.VarChar, 255, "Name");
				cmdUpdate.Parameters.Add("@Usort", OleDbType.Integer, 5, "Usort");
				// Unlike the other hand-built commands, the key here uses the row's original ID,
				// so a row with an edited ID still finds its stored record.
				cmdUpdate.Parameters.Add("@ID", OleDbType.Integer, 5, "ID").SourceVersion = DataRowVersion.Original;

			m_DAProtoParMean.UpdateCommand	=	cmdUpdate;

			// Insert
			OleDbCommand	cmdInsert		=	new OleDbCommand();
			cmdInsert.Connection			=	m_connection;
			cmdInsert.Transaction			=	m_cmd.Transaction;
			cmdInsert.CommandText			=	"Insert into TProtoParMean (ID,Name, USort) VALUES (@ID,@Name,@USort)";

				cmdInsert.Parameters.Add("@ID", OleDbType.Integer, 5, "ID");
				cmdInsert.Parameters.Add("@Name", OleDbType.VarChar, 255, "Name");
				cmdInsert.Parameters.Add("@USort", OleDbType.Integer, 5, "USort");

			m_DAProtoParMean.InsertCommand	=	cmdInsert;

			// Delete
			OleDbCommand	cmdDelete				=	new OleDbCommand();
			cmdDelete.Connection					=	m_connection;
			cmdDelete.Transaction					=	m_cmd.Transaction;
			cmdDelete.CommandText					=	"Delete from TProtoParMean Where ID=@ID";

				cmdDelete.Parameters.Add("@ID", OleDbType.Integer, 5, "ID").SourceVersion = DataRowVersion.Original;

			m_DAProtoParMean.DeleteCommand			=	cmdDelete;

			return	true;
		}
		
		private bool FillNNomenclature()
		{
			m_ProtoDS.Tables.Add(new DataTable("NNomenclature"));

			// Only a select command is set on this adapter, so no changes to NNomenclature can be
			// written through it.
			String SQLSelectNNomenclature	=	"SELECT ID, Name, KindID FROM NNomenclature ORDER BY Name ";

			m_cmd.CommandText				=	SQLSelectNNomenclature;
			m_DANNomeclature.SelectCommand	=	m_cmd;

			try
			{
				m_DANNomeclature.FillSchema(m_ProtoDS, SchemaType.Source, "NNomenclature");
				m_DANNomeclature.Fill(m_ProtoDS, "NNomenclature");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return	true;
		}

		private bool FillNGoods()
		{
			m_ProtoDS.Tables.Add(new DataTable("NGoods"));

			String SQLSelectNGoods			=	"SELECT ID, Name FROM NGoods ORDER BY Name ";

			m_cmd.CommandText				=	SQLSelectNGoods;
			m_DANGoods.SelectCommand		=	m_cmd;

			try
			{
				m_DANGoods.FillSchema(m_ProtoDS, SchemaType.Source, "NGoods");
				m_DANGoods.Fill(m_ProtoDS, "NGoods");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return	true;
		}

		private bool FillTProtoParKind()
		{
			m_ProtoDS.Tables.Add(new DataTable("TProtoParKind"));

			String SQLSelectProtoParKind	=	"SELECT ID, Name, USort,KindTypeID FROM TProtoParKind ORDER BY USort ";

			m_cmd.CommandText				=	SQLSelectProtoParKind;
			m_DAProtoParKind.SelectCommand	=	m_cmd;

			try
			{
				m_DAProtoParKind.FillSchema(m_ProtoDS, SchemaType.Source, "TProtoParKind");
				m_DAProtoParKind.Fill(m_ProtoDS, "TProtoParKind");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// After loading, a row with ID -99, empty Name and KindTypeID 1 is appended. It stays
			// in the Added state, but this adapter has no write commands and SaveUpdate does not
			// write TProtoParKind, so the row never reaches the database.
			DataRow	row	=	m_ProtoDS.Tables["TProtoParKind"].NewRow(); // row - пустая строка в данных
			row["ID"]	=	-99;
			row["Name"]			=	"";
			row["KindTypeID"]	=	1;
			m_ProtoDS.Tables["TProtoParKind"].Rows.Add(row);

			return	true;
		}

		private bool FillTProtoLib()
		{
			m_ProtoDS.Tables.Add(new DataTable("TProtoLib"));

			String SQLSelectProtoLib		=	"SELECT LibID, ProtoLibName, ProtoLibCaption, ProtoFullPath, ProtoLibSort, UseAsDefault FROM TProtoLib ORDER BY ProtoLibSort ";

			m_cmd.CommandText				=	SQLSelectProtoLib;
			m_DAProtoLib.SelectCommand		=	m_cmd;

			try
			{
				m_DAProtoLib.FillSchema(m_ProtoDS, SchemaType.Source, "TProtoLib");
				m_DAProtoLib.Fill(m_ProtoDS, "TProtoLib");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Create Update Command
			OleDbCommandBuilder	cb0			=	new OleDbCommandBuilder(m_DAProtoLib);
			m_DAProtoLib.UpdateCommand		=	cb0.GetUpdateCommand(true);

			// Create Insert Command	
			OleDbCommandBuilder	cb1			=	new OleDbCommandBuilder(m_DAProtoLib);
			m_DAProtoLib.InsertCommand		=	cb1.GetInsertCommand(true);
		
			// Create Delete Command
			OleDbCommandBuilder	cb2			=	new OleDbCommandBuilder(m_DAProtoLib);
			m_DAProtoLib.DeleteCommand		=	cb2.GetDeleteCommand(true);

			return	true;
		}

		private bool FillTProto()
		{
			m_ProtoDS.Tables.Add(new DataTable("TProto"));

			// Ordered by LibID, then ProtoSort; the grid shows one library at a time through
			// m_BSProto's filter.
			string	SQLSelectProto		=	"SELECT ProtoID, ProtoSort, ProtoName, ProtoPic, ProtoMacro,LibID, ProtoDLL, ProtoDLLFunc FROM TProto ORDER BY LibID, ProtoSort ";

			m_cmd.CommandText				=	SQLSelectProto;
			m_DAProto.SelectCommand			=	m_cmd;

			
			try
			{
				m_DAProto.FillSchema(m_ProtoDS, SchemaType.Source, "TProto");
				m_DAProto.Fill(m_ProtoDS, "TProto");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Create Update Command
			OleDbCommandBuilder	cb0			=	new OleDbCommandBuilder(m_DAProto);
			// Generated update and delete commands compare the row's original values in their
			// WHERE clause, so a row changed in the database since loading makes Update throw
			// DBConcurrencyException.
			m_DAProto.UpdateCommand			=	cb0.GetUpdateCommand(true);

			// Create Insert Command	
			OleDbCommandBuilder	cb1			=	new OleDbCommandBuilder(m_DAProto);
			m_DAProto.InsertCommand			=	cb1.GetInsertCommand(true);
		
			// Create Delete Command
			OleDbCommandBuilder	cb2			=	new OleDbCommandBuilder(m_DAProto);
			m_DAProto.DeleteCommand			=	cb2.GetDeleteCommand(true);
			
			
			return	true;
		}

		private void	SetParDefault()
		{
			// Fills the unbound Value column for the parameter rows now in dgvProtoPar;
			// ChangeCurrentProtoID calls it after changing the parameter filter.
			foreach	(DataGridViewRow row in	dgvProtoPar.Rows)
			{
				// Types 16 and above get a drop-down built from TProtoSubst rows with the same
				// ParType; lower types copy DefValue as text. For example, ParType 17 with three
				// substitution rows gives a combo of three items in SubstSort order, set to
				// DefValue.
				if (row.Cells["ParType"].Value	!=	null && row.Cells["ParType"].Value	!=	DBNull.Value && (int)row.Cells["ParType"].Value	>=	16)
				{
					DataGridViewComboBoxCell	cb	=	new ProtoComboBoxCell();
					cb.DisplayMember		=	"ItemName";
					cb.ValueMember			=	"Value";
					// m_BSProtoSubst is shared, so its Filter and Sort are set for this row,
					// walked with MoveFirst and MoveNext, then cleared before the next row.
					m_BSProtoSubst.Filter	=	"ParType = " + row.Cells["ParType"].Value.ToString();
					m_BSProtoSubst.Sort		=	"SubstSort asc";
					m_BSProtoSubst.MoveFirst();
					
					// Count is read after filtering, so the loop visits exactly the matching rows,
					// one per MoveNext.
					for	(int	i	=	0; i	<	m_BSProtoSubst.Count; i++)
					{
						DataRowView	dr		=	(DataRowView)m_BSProtoSubst.Current;
						// Each item is built from the row's TValue and Value, and the cell shows
						// the item's ItemName and stores its Value.
						cb.Items.Add(new	ProtoSubstItem(dr["TValue"].ToString(),dr["Value"]));
						m_BSProtoSubst.MoveNext();
					}
					m_BSProtoSubst.Filter	=	"";
					m_BSProtoSubst.Sort		=	"";
					cb.Value				=	row.Cells["DefValue"].Value;
					ProtoLibUtils.SetCell(row, "Value", cb);
				}
				else
				{
					row.Cells["Value"].Value	=	row.Cells["DefValue"].Value;
				}
			}
		}
		private bool FillTProtoPar()
		{
			m_ProtoDS.Tables.Add(new DataTable("TProtoPar"));

			// Parameters of all libraries and prototypes are loaded at once; ChangeCurrentProtoID
			// narrows the view through m_BSProtoPar's filter rather than re-querying.
			string	SQLSelectProtoPar	= @"SELECT ParID,
										       ProtoID,
										       ParName,
										       ParPrompt,
										       ParType,
										       DefValue,
										       MinValue,
										       MaxValue,
										       ParSort,
										       CategoryID,
										       ReadOnly,
										       Invisible,
										       ParPic,
										       LibID,
										       TypeLibID,
										       IsStandart,
										       DefSValue,
										       ParMean
										  From TProtoPar";

			m_cmd.CommandText				=	SQLSelectProtoPar;
			m_DAProtoPar.SelectCommand		=	m_cmd;

			try
			{
				m_DAProtoPar.FillSchema(m_ProtoDS, SchemaType.Source, "TProtoPar");
				m_DAProtoPar.Fill(m_ProtoDS, "TProtoPar");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}


			// Create Update Command
			OleDbCommandBuilder	cb0				=	new OleDbCommandBuilder(m_DAProtoPar);
			m_DAProtoPar.UpdateCommand			=	cb0.GetUpdateCommand(true);

			// Create Insert Command	
			OleDbCommandBuilder	cb1				=	new OleDbCommandBuilder(m_DAProtoPar);
			m_DAProtoPar.InsertCommand			=	cb1.GetInsertCommand(true);
		
			// Create Delete Command
			OleDbCommandBuilder	cb2				=	new OleDbCommandBuilder(m_DAProtoPar);
			m_DAProtoPar.DeleteCommand			=	cb2.GetDeleteCommand(true);

			

			return	true;
		}

		private bool FillTProtoParSubst()
		{
			m_ProtoDS.Tables.Add(new DataTable("TProtoParSubst"));

			// All value-set rows are loaded; dgvProtoPar_CellContentClick filters them by ParID
			// and LibID before opening ValueKitDlg.
			string	SQLSelectProtoParSubst	=	"SELECT ID, ParID, Value, TValue,SubstSort, LibID  From TProtoParSubst";

			m_cmd.CommandText				=	SQLSelectProtoParSubst;
			m_DAProtoParSubst.SelectCommand =	m_cmd;

			try
			{
				m_DAProtoParSubst.FillSchema(m_ProtoDS, SchemaType.Source, "TProtoParSubst");
				m_DAProtoParSubst.Fill(m_ProtoDS, "TProtoParSubst");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			OleDbParameter	inParam;

			// Update
			OleDbCommand	cmdUpdate			=	new OleDbCommand();
			cmdUpdate.Connection				=	m_connection;
			cmdUpdate.Transaction				=	m_cmd.Transaction;
			cmdUpdate.CommandText				=	"Update TProtoParSubst set [Value] =?, TValue =?, SubstSort = ? where  ID = ?";

			inParam								=	cmdUpdate.Parameters.Add("Value", OleDbType.Double, 5, "Value");
			inParam								=	cmdUpdate.Parameters.Add("TValue", OleDbType.VarChar, 255, "TValue");
			inParam								=	cmdUpdate.Parameters.Add("SubstSort", OleDbType.Integer, 5, "SubstSort");
			// Update matches by ID and writes Value, TValue and SubstSort; ParID and LibID are
			// written only on insert.
			inParam								=	cmdUpdate.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			m_DAProtoParSubst.UpdateCommand		=	cmdUpdate;

			// Insert
			OleDbCommand	cmdInsert			=	new OleDbCommand();
			cmdInsert.Connection				=	m_connection;
			cmdInsert.Transaction				=	m_cmd.Transaction;
			cmdInsert.CommandText				=	"Insert into TProtoParSubst (ID,ParID, [Value], TValue,SubstSort, LibID) VALUES (?,?,?,?,?,?)";

			inParam								=	cmdInsert.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			inParam								=	cmdInsert.Parameters.Add("ParID", OleDbType.Integer, 5, "ParID");
			inParam								=	cmdInsert.Parameters.Add("Value", OleDbType.Double, 5, "Value");
			inParam								=	cmdInsert.Parameters.Add("TValue", OleDbType.VarChar, 255, "TValue");
			inParam								=	cmdInsert.Parameters.Add("SubstSort", OleDbType.Integer, 5, "SubstSort");
			inParam								=	cmdInsert.Parameters.Add("LibID", OleDbType.Integer, 5, "LibID");
			m_DAProtoParSubst.InsertCommand		=	cmdInsert;

			// Delete
			OleDbCommand	cmdDelete			=	new OleDbCommand();
			cmdDelete.Connection				=	m_connection;
			cmdDelete.Transaction				=	m_cmd.Transaction;
			cmdDelete.CommandText				=	"Delete from TProtoParSubst Where ID=?";

			inParam								=	cmdDelete.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			inParam.SourceVersion				=	DataRowVersion.Current;
			m_DAProtoParSubst.DeleteCommand		=	cmdDelete;

			return	true;
		}

		private bool FillTProtoSubst()
		{
			m_ProtoDS.Tables.Add(new DataTable("TProtoSubst"));

			// Ordered by SubstSort; SetParDefault also sorts by SubstSort through m_BSProtoSubst.
			string	SQLSelectProtoSubst	=	"SELECT ID, ParType, Value, TValue, SubstSort, LibID  From TProtoSubst  order by SubstSort";

			m_cmd.CommandText				=	SQLSelectProtoSubst;
			m_DAProtoSubst.SelectCommand	=	m_cmd;

			try
			{
				m_DAProtoSubst.FillSchema(m_ProtoDS, SchemaType.Source, "TProtoSubst");
				m_DAProtoSubst.Fill(m_ProtoDS, "TProtoSubst");
			}
			catch	(Exception	ex)
			{
				MessageBox.Show(ex.ToString(), "ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			OleDbParameter	inParam;

			// Update
			OleDbCommand	cmdUpdate			=	new OleDbCommand();
			cmdUpdate.Connection				=	m_connection;
			cmdUpdate.Transaction				=	m_cmd.Transaction;
			// Unlike TProtoParSubst, this update also writes ParType, so a substitution row can be
			// moved to another type.
			cmdUpdate.CommandText				=	"Update TProtoSubst set ParType=?, [Value] =?, TValue =?, SubstSort = ? where  ID = ?";

			inParam								=	cmdUpdate.Parameters.Add("ParType", OleDbType.Integer, 5, "ParType");
			inParam								=	cmdUpdate.Parameters.Add("Value", OleDbType.Double, 5, "Value");
			inParam								=	cmdUpdate.Parameters.Add("TValue", OleDbType.VarChar, 255, "TValue");
			inParam								=	cmdUpdate.Parameters.Add("SubstSort", OleDbType.Integer, 5, "SubstSort");
			inParam								=	cmdUpdate.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			m_DAProtoSubst.UpdateCommand		=	cmdUpdate;

			// Insert
			OleDbCommand	cmdInsert			=	new OleDbCommand();
			cmdInsert.Connection				=	m_connection;
			cmdInsert.Transaction				=	m_cmd.Transaction;
			cmdInsert.CommandText				=	"Insert into TProtoSubst (ID,ParType, [Value], TValue,SubstSort, LibID) VALUES (?,?,?,?,?,?)";

			inParam								=	cmdInsert.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			inParam								=	cmdInsert.Parameters.Add("ParType", OleDbType.Integer, 5, "ParType");
			inParam								=	cmdInsert.Parameters.Add("Value", OleDbType.Double, 5, "Value");
			inParam								=	cmdInsert.Parameters.Add("TValue", OleDbType.VarChar, 255, "TValue");
			inParam								=	cmdInsert.Parameters.Add("SubstSort", OleDbType.Integer, 5, "SubstSort");
			inParam								=	cmdInsert.Parameters.Add("LibID", OleDbType.Integer, 5, "LibID");
			m_DAProtoSubst.InsertCommand		=	cmdInsert;

			// Delete
			OleDbCommand	cmdDelete			=	new OleDbCommand();
			cmdDelete.Connection				=	m_connection;
			cmdDelete.Transaction				=	m_cmd.Transaction;
			cmdDelete.CommandText				=	"Delete from TProtoSubst Where ID=?";

			inParam								=	cmdDelete.Parameters.Add("ID", OleDbType.Integer, 5, "ID");
			inParam.SourceVersion				=	DataRowVersion.Current;
			m_DAProtoSubst.DeleteCommand		=	cmdDelete;

			return	true;
		}
		
		//Процедура устанавливает переданный LibID как текущий.
		//В зависимости от этого значения выставляет фильтры у
		//дочерних таблиц.
		private void	ChangeCurrentProtoLib(int	libID)
		{
			// Picking the same library again changes nothing, so LibPath and the filters are
			// rebuilt only on a real change of library.
			if	(CurrProtoLib	==	libID)
			{
				return;
			}
			
			CurrProtoLib			=	libID;

			// Find returns -1 when no row has this LibID, as for libID 0 from a new library row.
			int index				=	m_BSProtoLib.Find("LibID", CurrProtoLib);

			m_BSProtoLib.Position	=	index;

			DataRowView rowView = m_BSProtoLib.Current as DataRowView;
			if (rowView != null && !rowView.IsNew && ProtoPath != null && ProtoPath.Length > 0)
			{
				// ProtoFullPath may hold the placeholder <PROTO>, which is replaced with
				// ProtoPath. The stored path is upper-cased first, so a lower-case placeholder is
				// matched too. For example, with ProtoPath "D:\Lib" the value "<PROTO>\Std"
				// becomes "D:\Lib\STD", and a trailing directory separator is then added.
				LibPath = ((string)rowView["ProtoFullPath"]).ToUpper().Replace("<PROTO>", ProtoPath);
				if (LibPath.LastIndexOf(Path.DirectorySeparatorChar) != LibPath.Length - 1) LibPath = LibPath + Path.DirectorySeparatorChar;
			}

			//Для таблицы TProto устанавливаем фильтрацию по LibID
			m_BSProto.Filter		=	string.Format("LibID={0}",CurrProtoLib);
			m_BSProto.MoveFirst();

			// Library 1's types are offered in every library: for library 3 the filter is "LibID=1
			// OR LibID=3". RunProtoSubstDlg re-applies the same filter after its dialog.
			m_BSProtoParType.Filter = string.Format("LibID={0} OR LibID={1}", 1, CurrProtoLib);
		}

		//Процедура устанавливает переданный ProtoID как текущий.
		//В зависимости от этого значения выставляет фильтры у
		//дочерних таблиц.

		private void	ChangeCurrentProtoID(int	LibID, int ProtoID)
		{
			// Unlike ChangeCurrentProtoLib there is no early return, so each call re-filters the
			// parameters and rebuilds the Value cells, even for the same prototype.
			CurrProtoID				=	ProtoID;
			CurrProtoLib			=	LibID;

			// Library 2 and prototype 15 give "ProtoID=15 AND LibID=2"; both ids are needed
			// because ProtoID alone can repeat across libraries.
			m_BSProtoPar.Filter		=	string.Format("ProtoID={0} AND LibID={1}",CurrProtoID,CurrProtoLib);

			// SetParDefault runs after the filter so it rebuilds Value for the rows now shown, and
			// the pictures are refreshed for the new current rows.
			SetParDefault();

			UpdateProtoPic();
			UpdateProtoParPic();
		}

		private void	UpdateProtoPic()
		{
			if (LibPath == null || LibPath.Length == 0)		// Нет базового пути
				return;

			// A picture is loaded only for a saved row; with no current row or a new one, the
			// image already shown stays.
			DataRowView rowView = m_BSProto.Current as DataRowView;
			if (rowView != null && !rowView.IsNew)
			{
				string filename = rowView["ProtoPic"] as string;
				if (filename == null || filename.Length == 0)
				{
					picProtoPic.Image = null;
					return;
				}

				// ProtoPic holds a path relative to LibPath, as dgvProto_CellContentClick stores
				// it: "D:\LIB\STD\" plus "img\a.png" gives "D:\LIB\STD\img\a.png".
				filename	=	LibPath + filename;

				// When the file is missing, no picture is shown.
				if (!(new FileInfo(filename).Exists))
				{
					picProtoPic.Image = null;
					return;
				}

				// Image.FromFile keeps the file locked while the image is alive. The previous
				// image in the PictureBox is disposed when it is replaced.
				Image image	=	Image.FromFile(filename);

				if (picProtoPic.Image != null) picProtoPic.Image.Dispose();
				picProtoPic.Image	=	image;
			}
		}

		//Процедура устанавливает переданные LibID, ProtoID  и ParID как текущие.
		private void	ChangeCurrentProtoParID(int LibID, int ProtoID, int ParID)
		{
			// Ignored until Init completes, because dgvProtoPar raises selection changes while it
			// is being bound.
			if (!m_isinit)
				return;

			// The picture is refreshed only when one of the three ids differs from the stored
			// ones.
			if	(CurrProtoID == ProtoID && CurrProtoLib == LibID && CurrProtoParID == ParID)
			{
				return;
			}

			CurrProtoParID			=	ParID;
			CurrProtoID				=	ProtoID;
			CurrProtoLib			=	LibID;
			UpdateProtoParPic();
		}

		private void	UpdateProtoParPic()
		{
			if (LibPath == null || LibPath.Length == 0)		// Нет базового пути
				return;
			
			// Unlike UpdateProtoPic, having no current row or a new row clears the picture.
			DataRowView rowView = m_BSProtoPar.Current as DataRowView;
			if (rowView != null && !rowView.IsNew)
			{
				string filename = rowView["ParPic"] as string;
				if (filename == null || filename.Length == 0)
				{
					picProtoParPic.Image = null;
					return;
				}

				filename	=	LibPath + filename;

				if (!(new FileInfo(filename).Exists))
				{
					picProtoParPic.Image = null;
					return;
				}

				// The file is loaded before the old image is disposed, so an exception from
				// Image.FromFile, for example on a file that is not an image, leaves the previous
				// picture in place and goes to the caller.
				Image image	=	Image.FromFile(filename);

				if (picProtoParPic.Image != null) picProtoParPic.Image.Dispose();
				picProtoParPic.Image	=	image;
			}
			else
			{
				picProtoParPic.Image = null;
			}

		}

		// Обработка изменения текущей строки
		private void	OnProtoLibChange(object	sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			// SelectedIndex -1 means nothing is selected and is ignored. The selected item is a
			// DataRowView because the combo is bound to m_BSProtoLib; an uncommitted new library
			// row maps to library 0.
			if	(cb	!=	null &&	cb.SelectedIndex	!=	-1)
			{
				DataRowView	rowV	=	cb.SelectedItem	as DataRowView;
				if	(rowV	!=	null)
				{
					if (rowV.IsNew)
					{
						ChangeCurrentProtoLib(0);
					}
					else
					{
						int libID	=	(int)rowV["LibID"];
						ChangeCurrentProtoLib(libID);
					}
				}
			}
		}

		/// <summary>
		/// Plain accessors with no side effects: setting CurrProtoLib does not re-filter anything,
		/// which is what ChangeCurrentProtoLib does.
		/// </summary>
		public int	CurrProtoLib
		{
			get
			{
				return	m_currProtoLib;
			}
			set
			{
				m_currProtoLib	=	value;
			}
		}

		public	int	CurrProtoID
		{
			get
			{
				return	m_currProtoID;
			}
			set
			{
				m_currProtoID	=	value;
			}
		}

		public	int	CurrProtoParID
		{
			get
			{
				return	m_currProtoParID;
			}
			set
			{
				m_currProtoParID	=	value;
			}
		}

		/// <summary>
		/// Read only when the library changes, so a value set after the current library was chosen
		/// takes effect at the next library change.
		/// </summary>
		public string ProtoPath
		{
			get
			{
				return m_ProtoPath;
			}
			set
			{
				m_ProtoPath = value;
			}
		}

		public string LibPath
		{
			get
			{
				return m_libpath;
			}
			set
			{
				m_libpath = value;
			}
		}

		/// <summary>
		/// Read-only total of the rows written while the dialog was open; see m_ModifyRecCnt.
		/// </summary>
		public	int	ModifyRecCount
		{
			get
			{
				return	m_ModifyRecCnt;
			}
		}
		
		/// <summary>
		/// Returns false at the first row of the table that has HasErrors set; an empty table gives
		/// true.
		/// </summary>
		private	bool	Reconcile(DataTable thisTable)
		{
			foreach	(DataRow	thisRow in thisTable.Rows)
			{
				if	(thisRow.HasErrors)
				{
					return	false;
				}
			}
			
			return	true;
		}

		/// <summary>
		/// Checks the tables of m_ProtoDS in collection order and stops at the first that has a row
		/// with errors; a DataSet with no tables gives true.
		/// </summary>
		public	bool	Reconcile()
		{
			foreach	(DataTable	thisTable in m_ProtoDS.Tables)
			{
				if (!Reconcile(thisTable))
				{
					return	false;
				}
			}

			return	true;
		}

		/// <summary>
		/// Result for the caller: set true in FormClosing when changes were saved, or from
		/// ProtoSubstDlg.m_NeedCommit when RunProtoSubstDlg was called for all libraries.
		/// </summary>
		public bool	IsToUpdate
		{
			get
			{
				return	m_IsToUpdate;
			}
			set
			{
				m_IsToUpdate	=	value;
			}
		}
		#endregion

		#region		Обработчики событий $HelpID${C24BAA43-4B84-47F2-B868-2C40001D0173}

		private	void	OnProtoParChanged(object sender, EventArgs e)
		{
			// Only a single selected row moves the current parameter; a multi-row selection made
			// for deletion leaves it unchanged.
			if(dgvProtoPar.SelectedRows.Count == 1)
			{
				int	parID		=	-1;
				// A row whose ParID cell is null or DBNull, such as a new row, yields -1.
				if (dgvProtoPar.SelectedRows[0].Cells["ParID"].Value != null  && dgvProtoPar.SelectedRows[0].Cells["ParID"].Value != DBNull.Value)
				{
					parID		=	(int)dgvProtoPar.SelectedRows[0].Cells["ParID"].Value;
				}

				ChangeCurrentProtoParID(CurrProtoLib, CurrProtoID, parID);
			}
		}

		private void dataGridViewProtoPar_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			DataGridView	senderDG = sender as DataGridView;

			// Only the combo column named ParType is checked; typing a number into the ParType1
			// column changes ParType without resetting DefValue or TypeLibID.
			if	(senderDG != null && senderDG.Columns[e.ColumnIndex].Name	==	"ParType")
			{
				// Если пользователь пытается сменить тип,
				// то умолчание обнуляется (устанавливается в DESIGN_TIME)
				senderDG.CurrentRow.Cells["DefValue"].Value		=	DBNull.Value;
				// TypeLibID is copied from the type row at m_BSProtoParType's current position, so
				// ParType and TypeLibID are changed together as the key of the
				// TProtoParTypeTProtoPar relation.
				senderDG.CurrentRow.Cells["TypeLibID"].Value	=	((DataRowView)m_BSProtoParType.Current)["LibID"];
			}
		}

		private void dataGridViewProtoPar_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Any grid data error, such as a combo value missing from its list, is shown with the
		/// table name as caption, and CancelEdit drops the edit and restores the cell's previous
		/// value.
		/// </summary>
		private	void	dataGridViewProtoType_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			MessageBox.Show(e.Exception.Message, "TProto", MessageBoxButtons.OK, MessageBoxIcon.Error);
			((DataGridView)sender).CancelEdit();
		}

		private	void	dataGridViewProtoPar_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			MessageBox.Show(e.Exception.Message, "TProtoPar", MessageBoxButtons.OK, MessageBoxIcon.Error);
			((DataGridView)sender).CancelEdit();
		}

		private void dataGridViewProtoType_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
		}
		#endregion

		#region		Методы для кнопок ОК, Справка, Отмена $HelpID${EC42BA90-D125-4343-9D42-72426CE53942}

		private void ProtoLib_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Shows the chosen library's UseAsDefault flag in the checkbox. Select finds rows by
			// LibID, for example "LibID = 5", and any count other than one leaves the checkbox
			// unchanged.
			int	libID	=	(int)cmbProtoLib.SelectedValue;
			DataRow[]	foundRows;
			foundRows	=	m_ProtoDS.Tables["TProtoLib"].Select("LibID = " + libID.ToString());
			if  ( foundRows.Length  ==  1)
			{
	            bool    b   =   (bool)foundRows[0]["UseAsDefault"];
				chkBxUseAsDefault.CheckState	=	b	?	CheckState.Checked	:	CheckState.Unchecked;
			}
		}


		private bool SaveUpdate(bool bOnlyCheck)
		{
			// With bOnlyCheck true, the method only reports whether a table has changes and stops
			// at the first one found; with false it writes every changed table and accepts it, and
			// returns whether any table had changes.
			bool bCheck = false;
			DataTable changes;

			// Правка ячейки и запись, добавленная навигатором, принимаются в таблицы до проверки и записи
			dgvProto.EndEdit();
			dgvProtoPar.EndEdit();
			m_BSProto.EndEdit();
			m_BSProtoPar.EndEdit();

			// Tables are written in this order: TProtoLib, TProto, TProtoPar, TProtoSubst,
			// TProtoParType, TProtoParSubst. TProtoCategory and TProtoParMean are not written
			// here.
			changes = m_ProtoDS.Tables["TProtoLib"].GetChanges();
			
			if (changes != null)
			{
				bCheck = true;
				// In check mode the method jumps to the end with bCheck already true, without
				// writing anything.
				if (bOnlyCheck)
					goto Go_Out;

				// Update writes the GetChanges copy, so the real table's row states change only
				// through the AcceptChanges that follows; an exception from Update leaves them
				// pending and leaves this method.
				m_ModifyRecCnt += m_DAProtoLib.Update(changes);
				m_ProtoDS.Tables["TProtoLib"].AcceptChanges();
			}

			changes = m_ProtoDS.Tables["TProto"].GetChanges();
			if (changes != null)
			{
				bCheck = true;
				if (bOnlyCheck)
					goto Go_Out;

				m_ModifyRecCnt += m_DAProto.Update(changes);
				m_ProtoDS.Tables["TProto"].AcceptChanges();
			}

			changes = m_ProtoDS.Tables["TProtoPar"].GetChanges();
			if (changes != null)
			{
				bCheck = true;
				if (bOnlyCheck)
					goto Go_Out;

				m_ModifyRecCnt += m_DAProtoPar.Update(changes);
				m_ProtoDS.Tables["TProtoPar"].AcceptChanges();
			}

			changes = m_ProtoDS.Tables["TProtoSubst"].GetChanges();
			if (changes != null)
			{
				bCheck = true;
				if (bOnlyCheck)
					goto Go_Out;

				m_ModifyRecCnt += m_DAProtoSubst.Update(changes);
				m_ProtoDS.Tables["TProtoSubst"].AcceptChanges();
			}
			
			changes = m_ProtoDS.Tables["TProtoParType"].GetChanges();
			if (changes != null)
			{
				bCheck = true;
				if (bOnlyCheck)
					goto Go_Out;

				m_ModifyRecCnt += m_DAProtoParType.Update(changes);
				m_ProtoDS.Tables["TProtoParType"].AcceptChanges();
			}

			changes = m_ProtoDS.Tables["TProtoParSubst"].GetChanges();
			if (changes != null)
			{
				bCheck = true;
				if (bOnlyCheck)
					goto Go_Out;
				m_ModifyRecCnt += m_DAProtoParSubst.Update(changes);
				m_ProtoDS.Tables["TProtoParSubst"].AcceptChanges();
			}

		Go_Out:

			return	bCheck;
		}

		/// <summary>
		/// Only records the choice and closes; the save happens in ProtoLibEditorDlg_FormClosing.
		/// </summary>
		private void bOK_Click(object sender, EventArgs e)
		{
			m_ExitVariant	=	1;
			Close();						// ОК+Grid
		}

		private void dgvProto_SelectionChanged(object sender, EventArgs e)
		{
			if(dgvProto.SelectedRows.Count == 1)
			{
				int	protoID		=	-1;
				// Placeholder rows have DBNull as their id, and a row being removed has none. -1 is
				// then used as the ProtoID for filtering, which matches no parameter rows.
				if (dgvProto.SelectedRows[0].Cells["ProtoID"].Value != null && dgvProto.SelectedRows[0].Cells["ProtoID"].Value != DBNull.Value)
				{
					protoID		=	(int)dgvProto.SelectedRows[0].Cells["ProtoID"].Value;
				}
				// CurrProtoLib is passed unchanged because dgvProto shows only the current
				// library's prototypes.
				ChangeCurrentProtoID(CurrProtoLib, protoID);
			}
		}

		private void dgvProto_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
		}


		private void bCancel_Click(object sender, EventArgs e)
		{
			m_ExitVariant	=	2;
			Close();
		}


		private void dgvProto_UserAddedRow(object sender, DataGridViewRowEventArgs e)
		{
			AddNewProtoRec();
		}

		private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
		{

			AddNewProtoRec();
		}

		private void AddNewProtoRec()
		{
			// The new row takes the library selected in the combo, which is the one m_BSProto is
			// filtered to.
			int	cLibID			=	(int)cmbProtoLib.SelectedValue;

			int	protoID			=	1;
			DataRow[]	foundRows;
			// Select with an aggregate filter returns the rows whose ProtoID equals the maximum
			// across all libraries, highest first; the new id is that maximum plus one, so 40
			// gives 41. An empty table gives 1.
			foundRows			=	m_ProtoDS.Tables["TProto"].Select("ProtoID>=Max(ProtoID)","ProtoID DESC");
			if (foundRows.Length > 0)
			{
				protoID			=	(int)foundRows[0]["ProtoID"];
				protoID			+=  1;
			}

			// The row at m_BSProto.Current receives the keys, and EndEdit commits it to TProto;
			// that is when the unique key on LibID and ProtoID is checked.
			DataRowView	drv		=	(DataRowView)m_BSProto.Current;
			drv["ProtoID"]		=	protoID;
			drv["LibID"]		=	cLibID;
			drv.EndEdit();
			// Выбор строки сработал, когда у неё ещё не было ProtoID: параметры фильтруются заново
			ChangeCurrentProtoID(cLibID, protoID);
		}

		private void bnProtoDeleteItem_Click(object sender, EventArgs e)
		{
			// An empty grid or the new-row placeholder has nothing to delete.
			if (null == dgvProto.CurrentRow || dgvProto.CurrentRow.IsNewRow)
			{
				return;
			}

			int		protoID = (int)dgvProto.CurrentRow.Cells["ProtoID"].Value;
			if (MessageBox.Show("Удалить прототип ProtoID=" + protoID.ToString() + "?",
							"Внимание",
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question) == DialogResult.Yes)
			{
				m_BSProto.RemoveAt(dgvProto.CurrentRow.Index);
				// RemoveAt on the binding source deletes the TProto row (the grid's own RemoveAt
				// leaves the data row in place under Mono). The TProtoTProtoPar relation
				// cascades that delete to the prototype's parameters. Parameters are written first
				// so their rows leave the database before the prototype row they point to.
				DataTable t1 = m_ProtoDS.Tables["TProtoPar"].GetChanges();

				if (t1 != null)
				{
					// These writes happen at once, not on OK. The rows are accepted afterwards, so
					// closing with Cancel does not bring them back.
					m_ModifyRecCnt	+=	m_DAProtoPar.Update(t1);
					m_ProtoDS.Tables["TProtoPar"].AcceptChanges();
				}
				t1	=	m_ProtoDS.Tables["TProto"].GetChanges();
				if (t1 != null)
				{
					m_ModifyRecCnt	+=	m_DAProto.Update(t1);
					m_ProtoDS.Tables["TProto"].AcceptChanges();
				}
			}
		}

		private void dgvProtoPar_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
		}

		private void AddNewProtoParRec()
		{
			int	cLibID			=	(int)cmbProtoLib.SelectedValue;

			int		parID	= 1;
			DataRow[]	foundRows;
			// Same max-plus-one rule as AddNewProtoRec, over ParID in all libraries and
			// prototypes: a largest ParID of 120 gives 121.
			foundRows		= m_ProtoDS.Tables["TProtoPar"].Select("ParID>=Max(ParID)","ParID DESC");
			if (foundRows.Length > 0)
			{
				parID		= (int)foundRows[0]["ParID"];
				parID		+= 1;
			}

			// A new parameter starts with type 1 of library 1 and the first row of
			// m_BSProtoCategory. TProtoParType must then hold ID 1 with LibID 1, or EndEdit fails
			// the relation, and an empty category list makes the index throw.
			int			parTypeID	=	1;
			int			typeLibID	=	1;
			
			DataRowView	drv		=	(DataRowView)m_BSProtoPar.Current;
			drv["ParID"]		=	parID;
			// ProtoID is taken from the current prototype row, so a prototype must be selected.
			drv["ProtoID"]		=	(int)((DataRowView)m_BSProto.Current)["ProtoID"];
			drv["LibID"]		=	cLibID;
			drv["TypeLibID"]	=	typeLibID;
			drv["ParType"]		=	parTypeID;
			drv["CategoryID"]	=	(int)((DataRowView)m_BSProtoCategory[0])["ID"]; // первая категория
			drv.EndEdit();
		}

		private void bnProtoParAddNewItem_Click(object sender, EventArgs e)
		{
			AddNewProtoParRec();
		}


		private void dgvProtoPar_UserAddedRow(object sender, DataGridViewRowEventArgs e)
		{

			AddNewProtoParRec();
		}

		private void bnProtoParDeleteItem_Click(object sender, EventArgs e)
		{
			if (dgvProtoPar.SelectedRows.Count > 0 &&
				MessageBox.Show("Удалить выбранные параметры прототипа?",
								"Внимание",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Rows are removed through m_BSProtoPar, so the DataSet rows are deleted and the
				// cascade on TProtoParTProtoParSubst deletes their value-set rows too. Only
				// TProtoPar is written below; the value-set deletions wait for SaveUpdate.
				foreach (DataGridViewRow item in dgvProtoPar.SelectedRows)
				{
					if (!item.IsNewRow)
						m_BSProtoPar.RemoveAt(item.Index);
				}
				DataTable t1	=	m_ProtoDS.Tables["TProtoPar"].GetChanges();
				if (t1 != null)
				{
					m_ModifyRecCnt += m_DAProtoPar.Update(t1);
					m_ProtoDS.Tables["TProtoPar"].AcceptChanges();
				}
			}
		}

		private void dgvProtoPar_RowLeave(object sender, DataGridViewCellEventArgs e)
		{
		}

		private void ProtoLibEditorDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Layout and selection are saved on every close, even when the close is then
			// cancelled.
			WriteACF();

			switch	(m_ExitVariant)
			{
				case	1:		// OK
					// OK writes all pending changes without asking.
					SaveUpdate(false);
					m_IsToUpdate	=	true;
					break;
				case	2:		// Отмена
					m_IsToUpdate	=	false;
					break;
				default:		// Closed from System Menu
					DialogResult res;
					m_IsToUpdate	=	false;
					// Closed another way: the user is asked only when SaveUpdate(true) finds
					// changes. No closes without saving, and Cancel keeps the dialog open.
					if	(SaveUpdate(true)) // Есть несохранённые изменения
					{
						res	=	MessageBox.Show(this,
										"Хотите сохранить внесенные изменения?",
										Text,
										MessageBoxButtons.YesNoCancel,
										MessageBoxIcon.Question);
						if (res == DialogResult.Cancel)
						{
							e.Cancel = true;
							break;
						}
						else 
						{
							if (res == DialogResult.Yes)
							{
								SaveUpdate(false);
								m_IsToUpdate	=	true;
							}
						}
					}
					break;
			}
		}

		private void WriteACF()
		{
			// Keys are prefixed with the form name, as in "ProtoLibEditorDlg.Form.Width"; ReadACF
			// reads the same keys.
			string s = "ProtoLibEditorDlg";
			m_AcfWriteIntEvent.Invoke(s + ".Form.Location.X", Location.X);
			m_AcfWriteIntEvent.Invoke(s + ".Form.Location.Y", Location.Y);
			m_AcfWriteIntEvent.Invoke(s + ".Form.Width", Width);
			m_AcfWriteIntEvent.Invoke(s + ".Form.Height", Height);
			m_AcfWriteIntEvent.Invoke(s + ".SplitterDistance1", splitContainer1.SplitterDistance);
			m_AcfWriteIntEvent.Invoke(s + ".cmbProtoLib.SelectedIndex", cmbProtoLib.SelectedIndex);
			m_AcfWriteIntEvent.Invoke(s + ".CurrProtoID", this.m_currProtoID);


		}

		private void SetSpliterDistance(SplitContainer splitCont, int Dist)
		{
			// A stored distance is applied only if it lies strictly between Panel1MinSize and
			// Width minus Panel2MinSize: with width 800 and both minimums 25, 300 is applied and
			// 790 is ignored.
			if (splitCont.Panel1MinSize < Dist && Dist < splitCont.Width - splitCont.Panel2MinSize)
			{
				splitCont.SplitterDistance = Dist;
			}
		}

		private void ReadACF()
		{
			int	x, y, width, height;

			string s = "ProtoLibEditorDlg";

			// The current value is passed with each key, and the returned value replaces it.
			x = m_AcfGetIntEvent.Invoke(s + ".Form.Location.X", Location.X);
			y = m_AcfGetIntEvent.Invoke(s + ".Form.Location.Y", Location.Y);
			width = m_AcfGetIntEvent.Invoke(s + ".Form.Width", Width);
			height = m_AcfGetIntEvent.Invoke(s + ".Form.Height", Height);

			int screenW = Screen.PrimaryScreen.WorkingArea.Width;
			int screenH = Screen.PrimaryScreen.WorkingArea.Height;
			// The size is first cut to the primary screen's working area, then the position is
			// moved so the window lies inside it. Screen width 1920, stored width 2500 and x 100
			// give width 1920 and x 0.
			if (width > screenW) width = screenW;
			if (height > screenH) height = screenH;
			if (x < 0 || (x + width) < 0) x = 0;
			if (x > screenW || (x + width) > screenW) x = screenW - width;
			if (y < 0 || (y + height) < 0) y = 0;
			if (y > screenH || (y + height) > screenH) y = screenH - height;
			
			Location = new Point(x, y);
			Width = width;
			Height = height;

			SetSpliterDistance(splitContainer1, m_AcfGetIntEvent.Invoke(s + ".SplitterDistance1", splitContainer1.SplitterDistance));
			// A stored index past the end of the list is ignored. Setting it raises the combo's
			// selection events and switches the library.
			int ii = m_AcfGetIntEvent.Invoke(s + ".cmbProtoLib.SelectedIndex", cmbProtoLib.SelectedIndex);
			if (ii < cmbProtoLib.Items.Count)
				cmbProtoLib.SelectedIndex = ii;
			// Only the field is set here; Init then positions m_BSProto on this ProtoID.
			m_currProtoID = m_AcfGetIntEvent.Invoke(s + ".CurrProtoID", m_currProtoID);


		}
		private void dgvProto_RowLeave(object sender, DataGridViewCellEventArgs e)
		{

		}

		private void dgvProto_Leave(object sender, EventArgs e)
		{
			ProtoLibUtils.EndRowEdit(dgvProto);
		}

		private void dgvProto_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Only the two button columns react to a click.
			if (dgvProto.Columns[e.ColumnIndex].Name == "ProtoPic" || dgvProto.Columns[e.ColumnIndex].Name == "ProtoMacro")
			{
				string  filename = "";
				object	o1		 = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
				char[] trimC1 = {'\''};

				// DBNull gives an empty name, and surrounding single quotes are trimmed off.
				if (o1 != DBNull.Value)
				{
					filename = (string)o1;
				}

				filename		= filename.Trim(trimC1);
				string lpTemp	= LibPath;

				OpenFileDialog openFileDialog = new OpenFileDialog();
				if (dgvProto.Columns[e.ColumnIndex].Name == "ProtoPic")
					openFileDialog.Filter = "Файлы с картинкой (*.wmf;*.jpg;*.png)|*.wmf;*.jpg;*.png|Все файлы (*.*)|*.*||";
				else openFileDialog.Filter = "Файлы макро (*.mac;*.py)|*.mac;*.py|Все файлы (*.*)|*.*||";
				// LibPath "D:\LIB\STD\" and name "img\a.png" open the chooser in "D:\LIB\STD\img"
				// with "a.png" preselected.
				openFileDialog.FileName		= lpTemp + filename;
				openFileDialog.Multiselect	= false;
				// The dialog is given a folder and a file name separately. The full path is split
				// at its last directory separator.
				int slashP = openFileDialog.FileName.LastIndexOf(Path.DirectorySeparatorChar);
				openFileDialog.InitialDirectory = openFileDialog.FileName.Substring(0, slashP);
				openFileDialog.FileName = openFileDialog.FileName.Substring(slashP+1);
				openFileDialog.FilterIndex = 1;
				openFileDialog.RestoreDirectory = true;
				if (openFileDialog.ShowDialog() == DialogResult.OK)		// Выбрали файл
				{
					// The chosen file must lie under LibPath. The stored name is the part after it,
					// so the cell holds a path relative to the library folder. The prefix check is
					// case-insensitive.
					if (openFileDialog.FileName.Length > lpTemp.Length && openFileDialog.FileName.Substring(0, lpTemp.Length).ToUpper() == lpTemp.ToUpper())
					{
						filename =	openFileDialog.FileName.Substring(lpTemp.Length);
						// For ProtoMacro the extension is dropped, so "macros\run.py" is stored as
						// "macros\run".
						if (dgvProto.Columns[e.ColumnIndex].Name == "ProtoMacro")
							filename = Path.ChangeExtension(filename, null);	// удаляем расширение
						((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value	=	filename;
	
						UpdateProtoPic();
					}
					else MessageBox.Show("Путь должен быть задан относительно папки '" + lpTemp + "'.", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}	// Выбрали файл
			}
		}

		// Подправка значений графы Умолчание
		private void dgvProtoPar_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			if (!m_isinit)
				return;
			// Handles rows e.RowIndex through e.RowIndex + e.RowCount - 1; the two internal
			// callers pass 0 and the full row count.
			for	(int	i = e.RowIndex; i < e.RowIndex + e.RowCount; i++)
			{
				// Parameters of type ValueKit (4) have their value set in a separate dialog. Their
				// DefValue cell becomes a button that opens it, and the stored value is copied
				// across because a new cell starts empty. A cell that is already a button stays: under
				// .NET the rebuilt rows come here more than once, from the grid, from
				// m_BSProtoPar_ListChanged and from dgvProtoPar_DataBindingComplete.
				if	(dgvProtoPar.Rows[i].Cells["ParType"].Value	!=	null  && dgvProtoPar.Rows[i].Cells["ParType"].Value	!=	System.DBNull.Value  && (int)dgvProtoPar.Rows[i].Cells["ParType"].Value	== ValueKit
					&& !(dgvProtoPar.Rows[i].Cells["DefValue"] is DataGridViewButtonCell))
				{
					object	o	=	dgvProtoPar.Rows[i].Cells["DefValue"].Value;
					ProtoLibUtils.SetCell(dgvProtoPar.Rows[i], "DefValue", new	DataGridViewButtonCell());
					// Кнопка ячейки из Mono не принимает FlatStyle.Popup и бросает исключение: там у неё обычный вид
					try
					{
						((DataGridViewButtonCell)this.dgvProtoPar.Rows[i].Cells["DefValue"]).FlatStyle = FlatStyle.Popup;
					}
					catch (Exception)
					{
					}
					// Ячейка строки из источника данных сама показывает значение записи, а грид из Mono
					// записал бы его туда снова и пометил бы запись изменённой
					if (!object.Equals(dgvProtoPar.Rows[i].Cells["DefValue"].Value, o))
						dgvProtoPar.Rows[i].Cells["DefValue"].Value	= 	o;
				}
			}
		}
		
		// Список параметров перестроен (фильтр, сортировка): его строки проходят через
		// dgvProtoPar_RowsAdded, как в .NET, где грид сам сообщает о них RowsAdded
		private void m_BSProtoPar_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			// Only Reset is handled here; adding or changing a single item does not run the button
			// conversion again.
			if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset)
				dgvProtoPar_RowsAdded(dgvProtoPar, new DataGridViewRowsAddedEventArgs(0, dgvProtoPar.Rows.Count));
		}

		// Строки параметров построены заново (в Mono и при создании окна): они проходят через
		// dgvProtoPar_RowsAdded
		private void dgvProtoPar_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			dgvProtoPar_RowsAdded(dgvProtoPar, new DataGridViewRowsAddedEventArgs(0, dgvProtoPar.Rows.Count));
		}

		private void dgvProtoPar_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Only the DefValue cell of a ValueKit-type parameter opens ValueKitDlg; the ParPic
			// column is handled below.
			if	(dgvProtoPar.Columns[e.ColumnIndex].Name == "DefValue" &&
				(int)dgvProtoPar.Rows[e.RowIndex].Cells["ParType"].Value == ValueKit)
			{
				// Текущий параметр таблицы TProtoPar
				int parID = (int)((DataRowView)m_BSProtoPar.Current)["ParID"];

				ValueKitDlg dlg = new ValueKitDlg(m_currProtoLib, parID);

				// Фильтруем TProtoParSubst для ParID
				m_BSProtoParSubst.Filter = "ParID= " + parID.ToString() + " and LibID=" + CurrProtoLib.ToString();
				m_BSProtoParSubst.Sort = "SubstSort asc";

				DataGridViewCell thisColumn = dgvProtoPar.Rows[e.RowIndex].Cells[e.ColumnIndex];
				// Positions on the value-set row whose Value equals the cell's current DefValue,
				// so Current is that row when ValueKitDlg receives the binding source.
				m_BSProtoParSubst.Position = m_BSProtoParSubst.Find("Value", thisColumn.Value);
				
				// Init
				dlg.Init(ref m_DAProtoParSubst,
						ref m_BSProtoParSubst,
						m_ProtoDS.Tables["TProtoParSubst"],
						m_AcfGetIntEvent,
						m_AcfWriteIntEvent);

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					// On OK the DefValue cell takes the Value of the row m_BSProtoParSubst is on
					// after the dialog.
					dgvProtoPar.Rows[e.RowIndex].Cells[e.ColumnIndex].Value	=	((DataRowView)(m_BSProtoParSubst.Current))["Value"];
				}
			}

			// Same chooser as dgvProto_CellContentClick, limited to pictures; here the stored name
			// keeps its extension.
			if	(dgvProtoPar.Columns[e.ColumnIndex].Name == "ParPic")
			{
				string  filename = "";
				object	o1		 = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
				char[] trimC1 = {'\''};

				if (o1 != DBNull.Value)
				{
					filename = (string)o1;
				}

				filename		= filename.Trim(trimC1);
				string lpTemp	= LibPath;

				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Filter = "Файлы с картинкой (*.wmf;*.jpg;*.png)|*.wmf;*.jpg;*.png|Все файлы (*.*)|*.*||";
				openFileDialog.FileName		= lpTemp + filename;
				openFileDialog.Multiselect	= false;
				int slashP = openFileDialog.FileName.LastIndexOf(Path.DirectorySeparatorChar);
				openFileDialog.InitialDirectory = openFileDialog.FileName.Substring(0, slashP);
				openFileDialog.FileName = openFileDialog.FileName.Substring(slashP+1);
				openFileDialog.FilterIndex = 1;
				openFileDialog.RestoreDirectory = true;
				if (openFileDialog.ShowDialog() == DialogResult.OK)		// Выбрали файл
				{
					if (openFileDialog.FileName.Length > lpTemp.Length && openFileDialog.FileName.Substring(0, lpTemp.Length).ToUpper() == lpTemp.ToUpper())
					{
						filename =	openFileDialog.FileName.Substring(lpTemp.Length);
						((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value	=	filename;
	
						UpdateProtoParPic();
					}
					else MessageBox.Show("Путь должен быть задан относительно папки '" + lpTemp + "'.", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}	// Выбрали файл
			}
		}

		private void dgvProtoPar_Leave(object sender, EventArgs e)
		{
			ProtoLibUtils.EndRowEdit(dgvProtoPar);
		}
		#endregion

		#region		Методы для работы со справочниками  $HelpID${4B1C2CE1-1376-419B-8AE0-DADE58B3C82F}

		private void CategoryMenuItem_Click(object sender, EventArgs e)  // Категории
		{
			CategoryDlg	vDlg	=	new	CategoryDlg();
			vDlg.Init(ref m_DAProtoCategory, ref m_BSProtoCategory, m_ProtoDS.Tables["TProtoCategory"], m_AcfGetIntEvent, m_AcfWriteIntEvent);
			if	(DialogResult.OK	==	vDlg.ShowDialog(this))
			{
				// Any OK from the category dialog counts as one modification, whatever it changed.
				m_ModifyRecCnt++;
			}
		}


		private void GroupsMenuItem_Click(object sender, EventArgs e)
		{
			RunProtoSubstDlg(true);
		}

        /// <summary>
        /// метод чтобы открыть справочник прототипов
        /// </summary>
		public void RunProtoSubstDlg(bool bIsCurrProtoLib)
		{
			try
			{

				// The help topic is switched for the dialog and restored afterwards; an exception
				// skips the restore because it is inside the same try.
				int oldHelpID = m_GetHelpTopicEvent.Invoke();
				m_SetHelpTopicEvent.Invoke(15061);
				// With bIsCurrProtoLib false the dialog is given library 0 instead of the current
				// one.
				ProtoSubstDlg vDlg = new ProtoSubstDlg(	bIsCurrProtoLib?CurrProtoLib:0,
					ref m_ProtoDS,
					ref m_DAProtoParType,
					ref m_DAProtoSubst,
					ref m_DANNomeclature,
					m_AcfGetIntEvent,
					m_AcfWriteIntEvent,
					m_AcfGetStringEvent,
					m_AcfWriteStringEvent,
					m_ShowAppHelpEvent);
				if (DialogResult.OK == vDlg.ShowDialog(this))
				{
					// Only then does the dialog's m_NeedCommit set IsToUpdate.
					if (!bIsCurrProtoLib)
						IsToUpdate = vDlg.m_NeedCommit;
				}
				// Re-applies the same type filter as ChangeCurrentProtoLib, refreshing the ParType
				// combo's list after the dialog, which shares m_ProtoDS and m_DAProtoParType.
				m_BSProtoParType.Filter = string.Format("LibID={0} OR LibID={1}", 1, CurrProtoLib);
				m_SetHelpTopicEvent.Invoke(oldHelpID);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.ToString());
			}
		}

		#endregion

		private void bHelp_Click(object sender, EventArgs e)
		{
			m_ShowAppHelpEvent();	// Вызов контекстной справки
		}

		private void ProtoLibEditorDlg_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so these keys reach the form before the focused control: F1 shows
			// help, Esc acts as Cancel and Ctrl+Enter acts as OK.
			if (e.KeyCode == Keys.F1)
			{
				e.Handled	=	true;
				bHelp_Click(sender, e);
			}
			if (e.KeyCode == Keys.Escape)
			{
				e.Handled	=	true;
				bCancel_Click(sender, e);
			}
			if	((e.KeyCode	== Keys.Enter) && e.Control)
			{
				e.Handled	= true;
				bOK_Click(sender, e);
			}
		}

        private void chkBxUseAsDefault_Click(object sender, EventArgs e)
        {
            // Writes the checkbox state into the selected library's UseAsDefault; it is saved with
            // TProtoLib through SaveUpdate. Other libraries' flags are left as they are.
            int libID = (int)cmbProtoLib.SelectedValue;
            DataRow[] foundRows;
            foundRows = m_ProtoDS.Tables["TProtoLib"].Select("LibID = " + libID.ToString());
            if (foundRows.Length == 1)
            {
                foundRows[0]["UseAsDefault"] = chkBxUseAsDefault.Checked;
            }
        }

		#region Код, автоматически созданный конструктором форм

		/// <summary>
		/// Container for the designer's components, such as the tooltip and the navigators,
		/// released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; resources supply sizes and texts. AddNewItem is assigned before the add
		/// buttons' Click handlers are attached, so the navigator adds the row first and Current is
		/// the new row when AddNewProtoRec or AddNewProtoParRec runs. Both navigators have
		/// DeleteItem null, so deletion goes only through the confirming handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtoLibEditorDlg));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.chkBxUseAsDefault = new System.Windows.Forms.CheckBox();
			this.picProtoPic = new System.Windows.Forms.PictureBox();
			this.bnProto = new System.Windows.Forms.BindingNavigator(this.components);
			this.bnProtoAddNewItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
			this.bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
			this.bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.bnProtoDeleteItem = new System.Windows.Forms.ToolStripButton();
			this.dgvProto = new System.Windows.Forms.DataGridView();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbProtoLib = new System.Windows.Forms.ComboBox();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.bOK = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.bHelp = new System.Windows.Forms.Button();
			this.bnProtoPar = new System.Windows.Forms.BindingNavigator(this.components);
			this.bnProtoParAddNewItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorCountItem1 = new System.Windows.Forms.ToolStripLabel();
			this.bindingNavigatorMoveFirstItem1 = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorMovePreviousItem1 = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.bindingNavigatorPositionItem1 = new System.Windows.Forms.ToolStripTextBox();
			this.bindingNavigatorSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.bindingNavigatorMoveNextItem1 = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorMoveLastItem1 = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.bnProtoParDeleteItem = new System.Windows.Forms.ToolStripButton();
			this.picProtoParPic = new System.Windows.Forms.PictureBox();
			this.dgvProtoPar = new System.Windows.Forms.DataGridView();
			this.PLEMenuStrip = new System.Windows.Forms.MenuStrip();
			this.справочникиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CategoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.GroupsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picProtoPic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bnProto)).BeginInit();
			this.bnProto.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvProto)).BeginInit();
			this.flowLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bnProtoPar)).BeginInit();
			this.bnProtoPar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picProtoParPic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvProtoPar)).BeginInit();
			this.PLEMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
			this.splitContainer1.Panel1.Controls.Add(this.chkBxUseAsDefault);
			this.splitContainer1.Panel1.Controls.Add(this.picProtoPic);
			this.splitContainer1.Panel1.Controls.Add(this.bnProto);
			this.splitContainer1.Panel1.Controls.Add(this.dgvProto);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			this.splitContainer1.Panel1.Controls.Add(this.cmbProtoLib);
			// 
			// splitContainer1.Panel2
			// 
			resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
			this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel2);
			this.splitContainer1.Panel2.Controls.Add(this.bnProtoPar);
			this.splitContainer1.Panel2.Controls.Add(this.picProtoParPic);
			this.splitContainer1.Panel2.Controls.Add(this.dgvProtoPar);
			// 
			// chkBxUseAsDefault
			// 
			resources.ApplyResources(this.chkBxUseAsDefault, "chkBxUseAsDefault");
			this.chkBxUseAsDefault.Name = "chkBxUseAsDefault";
			this.toolTip1.SetToolTip(this.chkBxUseAsDefault, resources.GetString("chkBxUseAsDefault.ToolTip"));
			this.chkBxUseAsDefault.UseVisualStyleBackColor = true;
			this.chkBxUseAsDefault.Click += new System.EventHandler(this.chkBxUseAsDefault_Click);
			// 
			// picProtoPic
			// 
			this.picProtoPic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.picProtoPic, "picProtoPic");
			this.picProtoPic.Name = "picProtoPic";
			this.picProtoPic.TabStop = false;
			// 
			// bnProto
			// 
			this.bnProto.AddNewItem = this.bnProtoAddNewItem;
			resources.ApplyResources(this.bnProto, "bnProto");
			this.bnProto.CountItem = this.bindingNavigatorCountItem;
			this.bnProto.CountItemFormat = "из {0}";
			this.bnProto.DeleteItem = null;
			this.bnProto.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.bindingNavigatorMoveFirstItem,
			this.bindingNavigatorMovePreviousItem,
			this.bindingNavigatorSeparator,
			this.bindingNavigatorPositionItem,
			this.bindingNavigatorCountItem,
			this.bindingNavigatorSeparator1,
			this.bindingNavigatorMoveNextItem,
			this.bindingNavigatorMoveLastItem,
			this.bindingNavigatorSeparator2,
			this.bnProtoAddNewItem,
			this.bnProtoDeleteItem});
			this.bnProto.MoveFirstItem = this.bindingNavigatorMoveFirstItem;
			this.bnProto.MoveLastItem = this.bindingNavigatorMoveLastItem;
			this.bnProto.MoveNextItem = this.bindingNavigatorMoveNextItem;
			this.bnProto.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
			this.bnProto.Name = "bnProto";
			this.bnProto.PositionItem = this.bindingNavigatorPositionItem;
			// 
			// bnProtoAddNewItem
			// 
			this.bnProtoAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bnProtoAddNewItem, "bnProtoAddNewItem");
			this.bnProtoAddNewItem.Name = "bnProtoAddNewItem";
			this.bnProtoAddNewItem.Click += new System.EventHandler(this.bindingNavigatorAddNewItem_Click);
			// 
			// bindingNavigatorCountItem
			// 
			this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
			resources.ApplyResources(this.bindingNavigatorCountItem, "bindingNavigatorCountItem");
			// 
			// bindingNavigatorMoveFirstItem
			// 
			this.bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMoveFirstItem, "bindingNavigatorMoveFirstItem");
			this.bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
			// 
			// bindingNavigatorMovePreviousItem
			// 
			this.bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMovePreviousItem, "bindingNavigatorMovePreviousItem");
			this.bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
			// 
			// bindingNavigatorSeparator
			// 
			this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
			resources.ApplyResources(this.bindingNavigatorSeparator, "bindingNavigatorSeparator");
			// 
			// bindingNavigatorPositionItem
			// 
			resources.ApplyResources(this.bindingNavigatorPositionItem, "bindingNavigatorPositionItem");
			this.bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
			// 
			// bindingNavigatorSeparator1
			// 
			this.bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
			resources.ApplyResources(this.bindingNavigatorSeparator1, "bindingNavigatorSeparator1");
			// 
			// bindingNavigatorMoveNextItem
			// 
			this.bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMoveNextItem, "bindingNavigatorMoveNextItem");
			this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
			// 
			// bindingNavigatorMoveLastItem
			// 
			this.bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMoveLastItem, "bindingNavigatorMoveLastItem");
			this.bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
			// 
			// bindingNavigatorSeparator2
			// 
			this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
			resources.ApplyResources(this.bindingNavigatorSeparator2, "bindingNavigatorSeparator2");
			// 
			// bnProtoDeleteItem
			// 
			this.bnProtoDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bnProtoDeleteItem, "bnProtoDeleteItem");
			this.bnProtoDeleteItem.Name = "bnProtoDeleteItem";
			this.bnProtoDeleteItem.Click += new System.EventHandler(this.bnProtoDeleteItem_Click);
			// 
			// dgvProto
			// 
			this.dgvProto.AllowUserToAddRows = false;
			this.dgvProto.AllowUserToDeleteRows = false;
			this.dgvProto.AllowUserToOrderColumns = true;
			this.dgvProto.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dgvProto, "dgvProto");
			this.dgvProto.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvProto.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dgvProto.MultiSelect = false;
			this.dgvProto.Name = "dgvProto";
			this.dgvProto.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvProto.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProto_CellContentClick);
			this.dgvProto.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProto_CellEndEdit);
			this.dgvProto.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewProtoType_DataError);
			this.dgvProto.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProto_RowLeave);
			this.dgvProto.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewProtoType_RowsAdded);
			this.dgvProto.SelectionChanged += new System.EventHandler(this.dgvProto_SelectionChanged);
			this.dgvProto.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgvProto_UserAddedRow);
			this.dgvProto.Leave += new System.EventHandler(this.dgvProto_Leave);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cmbProtoLib
			// 
			this.cmbProtoLib.AllowDrop = true;
			this.cmbProtoLib.DisplayMember = "LibID";
			this.cmbProtoLib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbProtoLib, "cmbProtoLib");
			this.cmbProtoLib.Name = "cmbProtoLib";
			this.cmbProtoLib.ValueMember = "LibID";
			this.cmbProtoLib.SelectedIndexChanged += new System.EventHandler(this.ProtoLib_SelectedIndexChanged);
			this.cmbProtoLib.SelectedValueChanged += new System.EventHandler(this.OnProtoLibChange);
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.bOK);
			this.flowLayoutPanel2.Controls.Add(this.bCancel);
			this.flowLayoutPanel2.Controls.Add(this.bHelp);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// bOK
			// 
			resources.ApplyResources(this.bOK, "bOK");
			this.bOK.Name = "bOK";
			this.bOK.Tag = "";
			this.bOK.UseVisualStyleBackColor = true;
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// bCancel
			// 
			resources.ApplyResources(this.bCancel, "bCancel");
			this.bCancel.Name = "bCancel";
			this.bCancel.Tag = "";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
			// 
			// bHelp
			// 
			resources.ApplyResources(this.bHelp, "bHelp");
			this.bHelp.Name = "bHelp";
			this.bHelp.Tag = "";
			this.bHelp.UseVisualStyleBackColor = true;
			this.bHelp.Click += new System.EventHandler(this.bHelp_Click);
			// 
			// bnProtoPar
			// 
			this.bnProtoPar.AddNewItem = this.bnProtoParAddNewItem;
			resources.ApplyResources(this.bnProtoPar, "bnProtoPar");
			this.bnProtoPar.CountItem = this.bindingNavigatorCountItem1;
			this.bnProtoPar.CountItemFormat = "из {0}";
			this.bnProtoPar.DeleteItem = null;
			this.bnProtoPar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.bindingNavigatorMoveFirstItem1,
			this.bindingNavigatorMovePreviousItem1,
			this.bindingNavigatorSeparator3,
			this.bindingNavigatorPositionItem1,
			this.bindingNavigatorCountItem1,
			this.bindingNavigatorSeparator4,
			this.bindingNavigatorMoveNextItem1,
			this.bindingNavigatorMoveLastItem1,
			this.bindingNavigatorSeparator5,
			this.bnProtoParAddNewItem,
			this.bnProtoParDeleteItem});
			this.bnProtoPar.MoveFirstItem = this.bindingNavigatorMoveFirstItem1;
			this.bnProtoPar.MoveLastItem = this.bindingNavigatorMoveLastItem1;
			this.bnProtoPar.MoveNextItem = this.bindingNavigatorMoveNextItem1;
			this.bnProtoPar.MovePreviousItem = this.bindingNavigatorMovePreviousItem1;
			this.bnProtoPar.Name = "bnProtoPar";
			this.bnProtoPar.PositionItem = this.bindingNavigatorPositionItem1;
			// 
			// bnProtoParAddNewItem
			// 
			this.bnProtoParAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bnProtoParAddNewItem, "bnProtoParAddNewItem");
			this.bnProtoParAddNewItem.Name = "bnProtoParAddNewItem";
			this.bnProtoParAddNewItem.Click += new System.EventHandler(this.bnProtoParAddNewItem_Click);
			// 
			// bindingNavigatorCountItem1
			// 
			this.bindingNavigatorCountItem1.Name = "bindingNavigatorCountItem1";
			resources.ApplyResources(this.bindingNavigatorCountItem1, "bindingNavigatorCountItem1");
			// 
			// bindingNavigatorMoveFirstItem1
			// 
			this.bindingNavigatorMoveFirstItem1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMoveFirstItem1, "bindingNavigatorMoveFirstItem1");
			this.bindingNavigatorMoveFirstItem1.Name = "bindingNavigatorMoveFirstItem1";
			// 
			// bindingNavigatorMovePreviousItem1
			// 
			this.bindingNavigatorMovePreviousItem1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMovePreviousItem1, "bindingNavigatorMovePreviousItem1");
			this.bindingNavigatorMovePreviousItem1.Name = "bindingNavigatorMovePreviousItem1";
			// 
			// bindingNavigatorSeparator3
			// 
			this.bindingNavigatorSeparator3.Name = "bindingNavigatorSeparator3";
			resources.ApplyResources(this.bindingNavigatorSeparator3, "bindingNavigatorSeparator3");
			// 
			// bindingNavigatorPositionItem1
			// 
			resources.ApplyResources(this.bindingNavigatorPositionItem1, "bindingNavigatorPositionItem1");
			this.bindingNavigatorPositionItem1.Name = "bindingNavigatorPositionItem1";
			// 
			// bindingNavigatorSeparator4
			// 
			this.bindingNavigatorSeparator4.Name = "bindingNavigatorSeparator4";
			resources.ApplyResources(this.bindingNavigatorSeparator4, "bindingNavigatorSeparator4");
			// 
			// bindingNavigatorMoveNextItem1
			// 
			this.bindingNavigatorMoveNextItem1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMoveNextItem1, "bindingNavigatorMoveNextItem1");
			this.bindingNavigatorMoveNextItem1.Name = "bindingNavigatorMoveNextItem1";
			// 
			// bindingNavigatorMoveLastItem1
			// 
			this.bindingNavigatorMoveLastItem1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMoveLastItem1, "bindingNavigatorMoveLastItem1");
			this.bindingNavigatorMoveLastItem1.Name = "bindingNavigatorMoveLastItem1";
			// 
			// bindingNavigatorSeparator5
			// 
			this.bindingNavigatorSeparator5.Name = "bindingNavigatorSeparator5";
			resources.ApplyResources(this.bindingNavigatorSeparator5, "bindingNavigatorSeparator5");
			// 
			// bnProtoParDeleteItem
			// 
			this.bnProtoParDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bnProtoParDeleteItem, "bnProtoParDeleteItem");
			this.bnProtoParDeleteItem.Name = "bnProtoParDeleteItem";
			this.bnProtoParDeleteItem.Click += new System.EventHandler(this.bnProtoParDeleteItem_Click);
			// 
			// picProtoParPic
			// 
			this.picProtoParPic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.picProtoParPic, "picProtoParPic");
			this.picProtoParPic.Name = "picProtoParPic";
			this.picProtoParPic.TabStop = false;
			// 
			// dgvProtoPar
			// 
			this.dgvProtoPar.AllowUserToAddRows = false;
			this.dgvProtoPar.AllowUserToDeleteRows = false;
			this.dgvProtoPar.AllowUserToOrderColumns = true;
			this.dgvProtoPar.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dgvProtoPar, "dgvProtoPar");
			this.dgvProtoPar.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvProtoPar.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dgvProtoPar.Name = "dgvProtoPar";
			this.dgvProtoPar.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvProtoPar.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProtoPar_CellContentClick);
			this.dgvProtoPar.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProtoPar_CellEndEdit);
			this.dgvProtoPar.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewProtoPar_CellValueChanged);
			this.dgvProtoPar.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewProtoPar_CurrentCellDirtyStateChanged);
			this.dgvProtoPar.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewProtoPar_DataError);
			this.dgvProtoPar.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProtoPar_RowLeave);
			this.dgvProtoPar.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvProtoPar_RowsAdded);
			this.dgvProtoPar.SelectionChanged += new System.EventHandler(this.OnProtoParChanged);
			this.dgvProtoPar.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgvProtoPar_UserAddedRow);
			this.dgvProtoPar.Leave += new System.EventHandler(this.dgvProtoPar_Leave);
			// 
			// PLEMenuStrip
			// 
			this.PLEMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.справочникиToolStripMenuItem});
			resources.ApplyResources(this.PLEMenuStrip, "PLEMenuStrip");
			this.PLEMenuStrip.Name = "PLEMenuStrip";
			// 
			// справочникиToolStripMenuItem
			// 
			this.справочникиToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.CategoryMenuItem,
			this.GroupsMenuItem});
			this.справочникиToolStripMenuItem.Name = "справочникиToolStripMenuItem";
			resources.ApplyResources(this.справочникиToolStripMenuItem, "справочникиToolStripMenuItem");
			// 
			// CategoryMenuItem
			// 
			this.CategoryMenuItem.Name = "CategoryMenuItem";
			resources.ApplyResources(this.CategoryMenuItem, "CategoryMenuItem");
			this.CategoryMenuItem.Click += new System.EventHandler(this.CategoryMenuItem_Click);
			// 
			// GroupsMenuItem
			// 
			this.GroupsMenuItem.Name = "GroupsMenuItem";
			resources.ApplyResources(this.GroupsMenuItem, "GroupsMenuItem");
			this.GroupsMenuItem.Click += new System.EventHandler(this.GroupsMenuItem_Click);
			// 
			// ProtoLibEditorDlg
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.PLEMenuStrip);
			this.HelpButton = true;
			this.KeyPreview = true;
			this.Name = "ProtoLibEditorDlg";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProtoLibEditorDlg_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProtoLibEditorDlg_KeyDown);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picProtoPic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bnProto)).EndInit();
			this.bnProto.ResumeLayout(false);
			this.bnProto.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvProto)).EndInit();
			this.flowLayoutPanel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bnProtoPar)).EndInit();
			this.bnProtoPar.ResumeLayout(false);
			this.bnProtoPar.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picProtoParPic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvProtoPar)).EndInit();
			this.PLEMenuStrip.ResumeLayout(false);
			this.PLEMenuStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.SplitContainer splitContainer1;
		/// <summary>
		/// Prototype grid, bound to m_BSProto in FillDataSet, with the columns built in
		/// SetProtoColumns.
		/// </summary>
		private System.Windows.Forms.DataGridView dgvProto;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbProtoLib;
		/// <summary>
		/// Parameter grid, bound to m_BSProtoPar, with the columns built in SetProtoParColumns; its
		/// DefValue and Value cells are replaced at run time by dgvProtoPar_RowsAdded and
		/// SetParDefault.
		/// </summary>
		private System.Windows.Forms.DataGridView dgvProtoPar;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bHelp;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.PictureBox picProtoPic;
		private System.Windows.Forms.PictureBox picProtoParPic;
		/// <summary>
		/// Navigators tied in FillDataSet to m_BSProto and m_BSProtoPar, whose add and delete
		/// buttons run the handlers of this form.
		/// </summary>
		private System.Windows.Forms.BindingNavigator bnProto;
		private System.Windows.Forms.ToolStripButton bnProtoAddNewItem;
		private System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
		private System.Windows.Forms.ToolStripButton bnProtoDeleteItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator;
		private System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
		private System.Windows.Forms.BindingNavigator bnProtoPar;
		private System.Windows.Forms.ToolStripButton bnProtoParAddNewItem;
		private System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem1;
		private System.Windows.Forms.ToolStripButton bnProtoParDeleteItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem1;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem1;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator3;
		private System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem1;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator4;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem1;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem1;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator5;
		private System.Windows.Forms.MenuStrip PLEMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem справочникиToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem CategoryMenuItem;
		private System.Windows.Forms.ToolStripMenuItem GroupsMenuItem;
		/// <summary>
		/// Shows and sets the selected library's UseAsDefault through ProtoLib_SelectedIndexChanged
		/// and chkBxUseAsDefault_Click.
		/// </summary>
		private System.Windows.Forms.CheckBox chkBxUseAsDefault;
		private System.Windows.Forms.ToolTip toolTip1;

		#endregion

    } // public	class	ProtoLibEditorDlg : Form

}
