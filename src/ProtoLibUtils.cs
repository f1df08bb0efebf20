using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace WFDialogsProtoLibs
{
	//--- ProtoSubst1 ------------------
	/// <summary>
	/// Klasa sluzy do wypelniania wartoscia listy Items.
	/// </summary>
	public class ProtoSubst1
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
		public ProtoSubst1(string ItemName, object Value)
		{
			// ToString returns this name, so a list or combo box shows it as the item text; a null
			// name shows as an empty item.
			m_ItemName = ItemName;
			m_Value = Value;
		}
	}
	//--- ProtoLibUtils -----------------------
	internal class ProtoLibUtils
	{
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
