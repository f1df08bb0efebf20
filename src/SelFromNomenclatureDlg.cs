using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace WFDialogsProtoLibs
{
    /// <summary>
    /// Выбор элементов номенклатуры одного вида (TProtoParKind.ID) из таблицы NNomenclature,
    /// которую ProtoLibEditorDlg загружает в набор данных.
    /// </summary>
    public class SelFromNomenclatureDlg : SelFromListDlg
    {
        public SelFromNomenclatureDlg(ref DataSet ProtoDS, ref OleDbDataAdapter DANomeclature, int Kind, List<int> IDList,
            AcfGetIntEventHandler AcfGetIntEvent, AcfWriteIntEventHandler AcfWriteIntEvent)
            : base("SelFromNomenclatureDlg", "Выбор из номенклатуры",
                ProtoDS.Tables["NNomenclature"].Select("KindID=" + Kind.ToString(), "Name"),
                IDList, AcfGetIntEvent, AcfWriteIntEvent)
        {
        }
    }
}
