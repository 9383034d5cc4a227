// Small working replacement of Stan's Assets' Google Doc Connector (SA.GoogleDoc), written from its callers: sheets read from CSV files shipped in <ResourcesRoot>/Docs/<DocName>.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace SA.GoogleDoc
{
    public enum RanageDirection { Collumn }

    /// <summary>A start cell such as "A2"; the keys run down a column (the only direction there is).</summary>
    public class CellRange
    {
        public readonly int Column;
        public readonly int Row;

        public CellRange(string startCell, RanageDirection direction)
        {
            int i = 0, col = 0;
            while (i < startCell.Length && char.IsLetter(startCell[i]))
                col = col * 26 + (char.ToUpperInvariant(startCell[i++]) - 'A' + 1);
            Column = col - 1;
            Row = int.Parse(startCell.Substring(i)) - 1;
        }
    }

    /// <summary>Keys from a cell range; each value sits columnShift columns and rowShift rows away from its key.</summary>
    public class CellDictionaryRange
    {
        public readonly CellRange Keys;
        public readonly int ColumnShift;
        public readonly int RowShift;

        public CellDictionaryRange(CellRange keys, int columnShift, int rowShift)
        {
            Keys = keys;
            ColumnShift = columnShift;
            RowShift = rowShift;
        }
    }

    /// <summary>One document (sheet file) by name.</summary>
    public class DocTemplate
    {
        public string name;
    }

    /// <summary>The documents found in the Docs folder, sorted by name.</summary>
    public class Settings
    {
        static Settings instance;

        public static Settings Instance { get { return instance ?? (instance = new Settings()); } }

        public List<DocTemplate> docs
        {
            get
            {
                var list = new List<DocTemplate>();
                if (!Directory.Exists(Reader.Folder)) return list;
                var files = Directory.GetFiles(Reader.Folder, "*.csv");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var file in files) list.Add(new DocTemplate { name = Path.GetFileNameWithoutExtension(file) });
                return list;
            }
        }
    }

    /// <summary>Reads and caches the sheet files.</summary>
    public static class Reader
    {
        static readonly Dictionary<string, List<List<string>>> sheets = new Dictionary<string, List<List<string>>>();
        static string cachedFolder;

        internal static string Folder { get { return Path.Combine(Engine.ResourcesRoot, "Docs"); } }

        /// <summary>Reads the document's file again (there is no network: the shipped file is the sheet).</summary>
        public static void RetivePublicSheetData(DocTemplate doc, bool drawProgressBar)
        {
            sheets.Remove(doc.name);
            Sheet(doc.name);
        }

        /// <summary>Rows of cells of a document; empty when its file is missing.</summary>
        internal static List<List<string>> Sheet(string docName)
        {
            if (cachedFolder != Folder) { sheets.Clear(); cachedFolder = Folder; }
            List<List<string>> rows;
            if (!sheets.TryGetValue(docName, out rows))
            {
                string path = Path.Combine(Folder, docName + ".csv");
                sheets[docName] = rows = File.Exists(path) ? ParseCsv(File.ReadAllText(path)) : new List<List<string>>();
            }
            return rows;
        }

        /// <summary>RFC 4180 style: quoted fields may hold commas, line breaks and "" for a quote.</summary>
        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(cell.ToString()); cell.Clear();
                    rows.Add(row); row = new List<string>();
                }
                else cell.Append(c);
            }
            if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
            return rows;
        }
    }

    public static class API
    {
        /// <summary>
        /// Keys run down from the range's start cell until an empty cell or "null"; each value is the cell
        /// shifted by the range's column/row shift (empty when missing). One sheet per document: worksheet is ignored.
        /// </summary>
        public static Dictionary<K, V> GetDictionary<K, V>(string docName, CellDictionaryRange range, int worksheet)
        {
            var rows = Reader.Sheet(docName);
            var result = new Dictionary<K, V>();
            for (int r = range.Keys.Row; r < rows.Count; r++)
            {
                string key = Cell(rows, r, range.Keys.Column);
                if (key.Length == 0 || key == "null") break;
                string value = Cell(rows, r + range.RowShift, range.Keys.Column + range.ColumnShift);
                result[(K)Convert.ChangeType(key, typeof(K))] = (V)Convert.ChangeType(value, typeof(V));
            }
            return result;
        }

        static string Cell(List<List<string>> rows, int row, int column)
        {
            return row < rows.Count && column < rows[row].Count ? rows[row][column] : "";
        }
    }
}
