// Replacement for the CsvFile library, which no package registry serves: the reader and writer
// FieldCal calls, handing the CSV work on to CsvHelper.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace CsvFile
{
    /// <summary>What ReadRow gives for an empty line.</summary>
    public enum EmptyLineBehavior
    {
        /// <summary>A row with no columns.</summary>
        NoColumns
    }

    public class CsvFileReader : IDisposable
    {
        private readonly CsvParser parser;

        public CsvFileReader(string path, EmptyLineBehavior emptyLineBehavior)
        {
            parser = new CsvParser(new StreamReader(path), new CsvConfiguration(CultureInfo.InvariantCulture) { IgnoreBlankLines = false });
        }

        /// <summary>Fills row with the next line's fields; false at the end of the file.</summary>
        public bool ReadRow(List<string> row)
        {
            if (!parser.Read())
            {
                return false;
            }
            row.Clear();
            if (parser.RawRecord.Trim().Length > 0)
            {
                row.AddRange(parser.Record);
            }
            return true;
        }

        public void Dispose()
        {
            parser.Dispose();
        }
    }

    public class CsvFileWriter : IDisposable
    {
        private readonly CsvWriter writer;

        public CsvFileWriter(string path)
        {
            writer = new CsvWriter(new StreamWriter(path), CultureInfo.InvariantCulture);
        }

        public void WriteRow(List<string> row)
        {
            foreach (string field in row)
            {
                writer.WriteField(field);
            }
            writer.NextRecord();
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }
}
