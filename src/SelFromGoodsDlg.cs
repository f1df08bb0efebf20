using System;
using System.Collections.Generic;
using System.Data;

namespace WFDialogsProtoLibs
{
    /// <summary>
    /// Выбор товаров из таблицы NGoods, которую ProtoLibEditorDlg загружает в набор данных.
    /// </summary>
    public class SelFromGoodsDlg : SelFromListDlg
    {
        public SelFromGoodsDlg(ref DataSet ProtoDS, List<int> IDList,
            AcfGetIntEventHandler AcfGetIntEvent, AcfWriteIntEventHandler AcfWriteIntEvent)
            : base("SelFromGoodsDlg", "Выбор из товаров", ProtoDS.Tables["NGoods"].Select("", "Name"),
                IDList, AcfGetIntEvent, AcfWriteIntEvent)
        {
        }
    }
}
