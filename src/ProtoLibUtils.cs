using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;

namespace WFDialogsProtoLibs
{
	//--- ProtoSubstItem ---------------
	/// <summary>
	/// Klasa sluzy do wypelniania wartoscia listy Items.
	/// </summary>
	public class ProtoSubstItem
	{
		/// <summary>
		/// Value is read-only after construction, so selected items keep their hidden value.
		/// </summary>
		object m_Value;
		string m_ItemName;
		/// <summary>
		/// Readonly wlasciwosc zwraca wartosc.
		/// </summary>
		public object Value { get { return m_Value; } }
		/// <summary>
		/// Override metody ToString, zwraca tekst do wypelniania listbox lub combobox.
		/// </summary>
		public override string ToString() { return m_ItemName; }
		/// <summary>
		/// Konstruktor, konfiguracja nazwy etykiety tekstowej i wartosci.
		/// </summary>
		public ProtoSubstItem(string ItemName, object Value)
		{
			// ToString returns this name, so a list or combo box shows it as the item text; a null
			// name shows as an empty item.
			m_ItemName = ItemName;
			m_Value = Value;
		}
	}
	//--- OneKind -----------------------------
	/// <summary>
	/// Вид подстановки в списке видов ProtoSubstDlg (DisplayMember "Name", ValueMember "ID").
	/// </summary>
	public class OneKind
	{
		int m_ID;
		string m_Name;
		public int ID { get { return m_ID; } }
		public string Name { get { return m_Name; } }
		public OneKind(int ID, string Name)
		{
			m_ID = ID;
			m_Name = Name;
		}
	}
	//--- RetOutItem --------------------------
	/// <summary>
	/// Элемент, выбранный в SelFromNomenclatureDlg или SelFromGoodsDlg.
	/// </summary>
	public class RetOutItem
	{
		int m_ID;
		string m_Name;
		public int ID { get { return m_ID; } }
		public string Name { get { return m_Name; } }
		public RetOutItem(int ID, string Name)
		{
			m_ID = ID;
			m_Name = Name;
		}
	}
	//--- AddNewBindingSource ------------------
	/// <summary>
	/// BindingSource, в котором добавленная AddNew запись становится текущей и остаётся текущей,
	/// когда сортировка переносит её на другое место, и появляется в гриде один раз, как в .NET.
	/// В Mono BindingSource позицию при AddNew не меняет и за перенесённой записью не следует, а
	/// DataView, принимая добавленную запись, ещё раз сообщает ItemAdded; код диалогов заполняет
	/// Current. В .NET эти исправления ничего не меняют.
	/// </summary>
	internal class AddNewBindingSource : BindingSource
	{
		object m_Added;

		public override object AddNew()
		{
			object o = base.AddNew();
			m_Added = o;
			Position = IndexOf(o);
			return o;
		}

		protected override void OnListChanged(ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemAdded && m_Added != null && e.NewIndex < Count && this[e.NewIndex] == m_Added)
			{
				m_Added = null;
				e = new ListChangedEventArgs(ListChangedType.ItemChanged, e.NewIndex);
			}
			bool moveCurrent = e.ListChangedType == ListChangedType.ItemMoved && e.OldIndex == Position;
			base.OnListChanged(e);
			if (moveCurrent)
				Position = e.NewIndex;
		}
	}
	//--- ProtoComboBoxCell --------------------
	/// <summary>
	/// Ячейка-список, которая показывает DisplayMember выбранного значения и принимает выбранный
	/// текст как его ValueMember (без DisplayMember - текст элемента), и значение которой пишется в
	/// строку, открытую для правки. DataGridViewComboBoxCell из Mono значение в текст и обратно не
	/// переводит (показывает и разбирает само значение, и выбор из списка по имени кончается
	/// ошибкой), а грид из Mono пишет ячейку в строку сразу, и связь по двум полям проверяется до
	/// того, как записано второе; список правки из Mono начинает не с текущего элемента ячейки, а с
	/// первого (или ни с какого), и ячейка, оставленная без выбора, получала его, а то же значение
	/// грид из Mono пишет снова, как новое (CellValueChanged); в .NET всё это делают сама ячейка и грид.
	/// </summary>
	internal class ProtoComboBoxCell : DataGridViewComboBoxCell
	{
		protected override bool SetValue(int rowIndex, object value)
		{
			if (rowIndex >= 0 && Equals(GetValue(rowIndex), value))
				return true;
			IEditableObject row = rowIndex < 0 ? null : DataGridView.Rows[rowIndex].DataBoundItem as IEditableObject;
			if (row != null)
				row.BeginEdit();
			return base.SetValue(rowIndex, value);
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
			ComboBox comboBox = DataGridView.EditingControl as ComboBox;
			int index = comboBox == null || !(initialFormattedValue is string) ? -1 : comboBox.FindStringExact((string)initialFormattedValue);
			if (index >= 0)
				comboBox.SelectedIndex = index;
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
			TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			object text;
			return Lookup(value, true, out text) ? text : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
		}

		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
			TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			object value;
			return Lookup(formattedValue, false, out value) ? value : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
		}

		bool Lookup(object key, bool toText, out object found)
		{
			found = null;
			if (key == null || key == DBNull.Value)
				return false;
			foreach (object item in DataSource != null ? ListBindingHelper.GetList(DataSource) as System.Collections.IEnumerable : Items)
			{
				object value = Member(item, ValueMember) ?? item;
				object text = Member(item, DisplayMember) ?? item.ToString();
				if (Equals(toText ? value : text, key))
				{
					found = toText ? text : value;
					return true;
				}
			}
			return false;
		}

		static object Member(object item, string name)
		{
			PropertyDescriptor p = String.IsNullOrEmpty(name) ? null : TypeDescriptor.GetProperties(item).Find(name, true);
			return p == null ? null : p.GetValue(item);
		}
	}
	//--- ProtoLibUtils -----------------------
	internal class ProtoLibUtils
	{
		/// <summary>
		/// Место и размер окна из настроек; окно возвращается в пределы рабочей области экрана,
		/// как в ProtoSubstDlg.ReadACF.
		/// </summary>
		public static void ReadFormPlace(Form F, string Name, AcfGetIntEventHandler AcfGetIntEvent)
		{
			int x = AcfGetIntEvent(Name + ".Form.Location.X", F.Location.X);
			int y = AcfGetIntEvent(Name + ".Form.Location.Y", F.Location.Y);
			int w = AcfGetIntEvent(Name + ".Form.Width", F.Width);
			int h = AcfGetIntEvent(Name + ".Form.Height", F.Height);

			int W = Screen.PrimaryScreen.WorkingArea.Width;
			int H = Screen.PrimaryScreen.WorkingArea.Height;
			if (w > W) w = W;
			if (h > H) h = H;
			if (x < 0 || (x + w) < 0) x = 0;
			if (x > W || (x + w) > W) x = W - w;
			if (y < 0 || (y + h) < 0) y = 0;
			if (y > H || (y + h) > H) y = H - h;

			F.Location = new System.Drawing.Point(x, y);
			F.Width = w;
			F.Height = h;
		}
		public static void WriteFormPlace(Form F, string Name, AcfWriteIntEventHandler AcfWriteIntEvent)
		{
			AcfWriteIntEvent(Name + ".Form.Location.X", F.Location.X);
			AcfWriteIntEvent(Name + ".Form.Location.Y", F.Location.Y);
			AcfWriteIntEvent(Name + ".Form.Width", F.Width);
			AcfWriteIntEvent(Name + ".Form.Height", F.Height);
		}

		/// <summary>
		/// Колонки-списки грида получают ячейки ProtoComboBoxCell с теми же DataSource, DisplayMember
		/// и ValueMember.
		/// </summary>
		public static void MapComboValues(DataGridView dgv)
		{
			foreach (DataGridViewColumn column in dgv.Columns)
			{
				DataGridViewComboBoxColumn col = column as DataGridViewComboBoxColumn;
				if (col == null)
					continue;
				object dataSource = col.DataSource;
				string displayMember = col.DisplayMember, valueMember = col.ValueMember;
				col.CellTemplate = new ProtoComboBoxCell();
				col.DataSource = dataSource;
				col.DisplayMember = displayMember;
				col.ValueMember = valueMember;
			}
		}

		/// <summary>
		/// Ставит в строку грида ячейку на место ячейки колонки. Индексатор DataGridViewCellCollection
		/// из Mono вставляет ячейку перед прежней, и ячейки следующих колонок сдвигаются на одну
		/// вправо: прежняя ячейка убирается. В .NET индексатор ячейку заменяет.
		/// </summary>
		public static void SetCell(DataGridViewRow row, string columnName, DataGridViewCell cell)
		{
			DataGridViewCell old = row.Cells[columnName];
			row.Cells[columnName] = cell;
			if (row.Cells.Contains(old))
				row.Cells.Remove(old);
		}

		/// <summary>
		/// Заканчивает правку ячейки грида и его текущей записи, когда фокус уходит из грида или таблица
		/// пишется в базу, пока запись в правке, как это делает грид из .NET. Грид из Mono заканчивает
		/// правку записи только при переходе на другую свою строку: запись, оставленная щелчком по
		/// другому элементу окна, оставалась в правке, её не видели GetChanges и Update, а после смены
		/// фильтра EndEdit заканчивал правку другой записи.
		/// </summary>
		public static void EndRowEdit(DataGridView dgv)
		{
			dgv.EndEdit(DataGridViewDataErrorContexts.LeaveControl);
			((BindingSource)dgv.DataSource).EndEdit();
		}
	}
	//--- AdaBuild ----------------------------
	/// <summary>
	/// Klasa ulatwizijaca parametryzacje SQL, połączenie OleDbAdapter i CommandBuilder.
	/// </summary>
	internal sealed class AdaBuild
	{
		OleDbDataAdapter m_adap;
		OleDbCommandBuilder m_build;
		string m_SQLString;
		string m_TableName;
		/// <summary>
		/// readwrite, przypisanie i pobieranie OleDbDataAdapter.
		/// </summary>
		public OleDbDataAdapter Adapt { get { return m_adap; } set { m_adap = value; } }
		/// <summary>
		/// readwrite, przypisanie i pobieranie OleDbCommandBuilder.
		/// </summary>
		public OleDbCommandBuilder Build { get { return m_build; } set { m_build = value; } }
		/// <summary>
		/// readwrite String zawierajacy SQL statement.
		/// </summary>
		public string SQLString { get { return m_SQLString; } set { m_SQLString = value; } }
		/// <summary>
		/// readwrite String zawierajacy nazwe tablicy SQL.
		/// </summary>
		public string TableName { get { return m_TableName; } set { m_TableName = value; } }
		/// <summary>
		/// Procedura do wypelniania klasy.
		/// </summary>
		public void Add(OleDbDataAdapter a, OleDbCommandBuilder b, string t, string s)
		{
			// Add overwrites all four fields at once, exactly as the constructor does, so one
			// instance can be reused for another table; note the argument order is table name
			// before SQL text, the reverse of the field order.
			m_adap = a; m_build = b; m_SQLString = s; m_TableName = t;
		}
		/// <summary>
		/// Konstruktor, tworzy i wypelnia klase.
		/// </summary>
		public AdaBuild(OleDbDataAdapter a, OleDbCommandBuilder b, string t, string s)
		{
			// No argument is checked, so null adapter, builder or strings are stored as given and
			// only fail when later used.
			m_adap = a; m_build = b; m_SQLString = s; m_TableName = t;
		}
	}
}
