/*
 * Runs the prototype library editor dialog inside one OleDb transaction and reports whether its
 * work was kept. The connection string and current library number are static, so they are shared
 * by every instance. The two-argument constructor overwrites the connection string for all
 * instances. The host assigns its settings and help callbacks to the events and sets ProtoPath
 * before calling RunProtoLibDlg. That call opens the connection, hands it, the transaction and the
 * callbacks to the dialog, then commits or rolls back depending on the dialog's IsToUpdate.
 */
using System;
using System.Data.OleDb;
using System.Windows;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Runtime;

namespace WFDialogsProtoLibs
   {
   public delegate int AcfGetIntEventHandler(string key, int defaultValue);
   public delegate void AcfWriteIntEventHandler(string key, int value);
   public delegate string AcfGetStringEventHandler(string key, string defaultValue, out string value, int maxLength);
   public delegate void AcfWriteStringEventHandler(string key, string value);
   public delegate void ShowAppHelpEventHandler();
   public delegate void SetHelpTopicEventHandler(int HelpTopicID);
   public delegate int GetHelpTopicEventHandler();

   public sealed class ProtoLibEditor 
      {
      /// <summary>
      /// Static with a default of 1; it is not read anywhere in this class.
      /// </summary>
      private static int m_currProtoLib = 1;

      private static string m_connectionString = String.Empty;
      private OleDbConnection  m_connection;
      private OleDbTransaction m_Trans;

      private ProtoLibEditorDlg m_ProtoLibDlg;

      public event AcfGetIntEventHandler      AcfGetIntEvent;
      public event AcfWriteIntEventHandler    AcfWriteIntEvent;
      public event AcfGetStringEventHandler   AcfGetStringEvent;
      public event AcfWriteStringEventHandler AcfWriteStringEvent;
      public event ShowAppHelpEventHandler    ShowAppHelpEvent;
      public event SetHelpTopicEventHandler   SetHelpTopicEvent;
      public event GetHelpTopicEventHandler   GetHelpTopicEvent;

      string m_ProtoPath = "";

      /// <summary>
      /// Leaves the static connection string at whatever value was last set.
      /// </summary>
      public ProtoLibEditor(string LocLang)
         {
         }
      public static int CurrProtoLib 
         {
         get {return m_currProtoLib;}
         set {m_currProtoLib = value;}
         }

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

      public static string ConnectionStr
         {
         get
            {
            return m_connectionString;
            }
         set
            {
            m_connectionString = value;
            }
         }

      public ProtoLibEditorDlg ProtoLibDlg
         {
         get
            {
            return m_ProtoLibDlg;
            }
         set
            {
            m_ProtoLibDlg = value;
            }
         }

      public ProtoLibEditor(string Connect, string PrPath)
         {
         m_connectionString = Connect;
         m_ProtoPath = PrPath;
         }

      /// <summary>
      /// Returns true only when the dialog asked for an update and the transaction was committed.
      /// </summary>
      public bool RunProtoLibDlg(string LocLang, bool OnlySubst)
         {
         // The UI culture is set on the calling thread before the dialog is created, so the dialog
         // picks up that culture. An unknown culture name throws before any connection is opened.
         Thread.CurrentThread.CurrentUICulture = new CultureInfo(LocLang);

         bool save = false;
         m_connection = new OleDbConnection(m_connectionString);
         m_connection.Open();

         m_Trans = m_connection.BeginTransaction();

         // The dialog is created once and reused on later calls.
         if(ProtoLibDlg == null)
            ProtoLibDlg = new ProtoLibEditorDlg();
         ProtoLibDlg.ProtoPath = m_ProtoPath;
         // Events are passed as their current delegate values. Handlers added after this call are
         // not seen by the dialog.
         ProtoLibDlg.Init(ref m_connection, ref m_Trans, AcfGetIntEvent, AcfWriteIntEvent, AcfGetStringEvent, AcfWriteStringEvent, ShowAppHelpEvent, SetHelpTopicEvent, GetHelpTopicEvent);

         if(OnlySubst)  
            ProtoLibDlg.RunProtoSubstDlg(false);// без показа доп. параметров
         else
            ProtoLibDlg.ShowDialog();

         // Commit keeps everything done through m_Trans, and rollback discards it. Either way, the
         // connection is closed afterwards.
         if(ProtoLibDlg.IsToUpdate)
            {
            save = true;
            m_Trans.Commit();
            }
         else
            m_Trans.Rollback();
         
         m_connection.Close();

         return save;
         }

      }
   }
