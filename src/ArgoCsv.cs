/*
 * Opens CSV readers and writers over a file path, both fixed to the invariant culture so that
 * numbers read and write the same on any machine locale. The writer first creates the parent
 * folder if it is missing. Callers own the returned reader or writer and must dispose it to
 * release the underlying stream.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using CsvHelper;
using CsvHelper.Configuration;

public static class ArgoCsv
{
    public static CsvReader GetReader(string filePath)
    {
        var dataStream = new StreamReader(filePath);

        var configuration = CultureInfo.InvariantCulture;
        var reader = new CsvReader(dataStream, configuration);
        return reader;
    }

    public static CsvWriter GetWriter(string filePath)
    {
        var containingDirectory = Path.GetDirectoryName(Path.GetFullPath(filePath));

        if (!System.IO.Directory.Exists(containingDirectory))
        {
            Debug.Log($"The directory {containingDirectory} does not exist, generating it.");
            System.IO.Directory.CreateDirectory(containingDirectory);
        }

        var dataStream = new StreamWriter(filePath);
        var configuration = CultureInfo.InvariantCulture;

        return new CsvWriter(dataStream, configuration);
    }

    public interface IRecordWithKey
    {
        string Key { get; }
    }
}
