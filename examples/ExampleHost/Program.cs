// Пример хоста, не настоящая CAD-программа: он делает только то, что делает хост библиотеки.
// Хранит настройки Acf* в файле key=value рядом с базой (следующий запуск восстанавливает
// расположение окон), отвечает на события справки (ShowAppHelp печатает текущую тему),
// строит ProtoLibEditor на файле базы и папке прототипов из аргументов, вызывает
// RunProtoLibDlg("ru-RU", OnlySubst) и печатает, сохранена ли работа.
//
// ExampleHost.exe <файл базы> <папка прототипов> [true|false - только групповые подстановки]

using System;
using System.Collections.Generic;
using System.IO;
using WFDialogsProtoLibs;

namespace ExampleHost
{
	static class Program
	{
		static Dictionary<string, string>	m_Acf		=	new Dictionary<string, string>();
		static int							m_HelpTopic	=	0;

		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("ExampleHost.exe <файл базы> <папка прототипов> [true|false]");
				return 2;
			}
			string	acfFile		=	args[0] + ".acf";
			bool	onlySubst	=	args.Length > 2 && bool.Parse(args[2]);

			if (File.Exists(acfFile))
			{
				foreach (string line in File.ReadAllLines(acfFile))
				{
					int eq = line.IndexOf('=');
					if (eq > 0)
						m_Acf[line.Substring(0, eq)] = line.Substring(eq + 1);
				}
			}

			ProtoLibEditor editor = new ProtoLibEditor("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + args[0], Path.GetFullPath(args[1]));
			editor.AcfGetIntEvent		+=	AcfGetInt;
			editor.AcfWriteIntEvent		+=	(key, value) => m_Acf[key] = value.ToString();
			editor.AcfGetStringEvent	+=	AcfGetString;
			editor.AcfWriteStringEvent	+=	(key, value) => m_Acf[key] = value;
			editor.ShowAppHelpEvent		+=	() => Console.WriteLine("Справка: тема " + m_HelpTopic);
			editor.SetHelpTopicEvent	+=	topic => m_HelpTopic = topic;
			editor.GetHelpTopicEvent	+=	() => m_HelpTopic;

			bool saved = editor.RunProtoLibDlg("ru-RU", onlySubst);
			editor.ProtoLibDlg.Dispose();

			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in m_Acf)
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(acfFile, lines);

			Console.WriteLine(saved ? "Изменения сохранены." : "Изменения не сохранены.");
			return 0;
		}

		static int AcfGetInt(string key, int defaultValue)
		{
			string s;
			int v;
			return m_Acf.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
		}

		static string AcfGetString(string key, string defaultValue, out string value, int maxLength)
		{
			if (!m_Acf.TryGetValue(key, out value))
				value = defaultValue;
			if (value.Length > maxLength)
				value = value.Substring(0, maxLength);
			return value;
		}
	}
}
