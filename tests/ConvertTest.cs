/*
 * Runs the built DBF2CSV.exe under mono on a copy of each test .dbf in a fresh temporary
 * directory, then compares the CSV it writes with the expected text exactly.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ConvertTest
{
    [Theory]
    [InlineData("kunden", "Müller;12.5;01/15/2024 00:00:00;True\r\nSchmidt;;;\r\nWeber;-3;12/31/1999 00:00:00;False")]
    [InlineData("sonder", "\"Meier; Hans\";Bonn\r\n\"Sag \"\"Hallo\"\"\";Ulm\r\n\"Zeile1\r\nZeile2\";Kiel")]
    public void WritesRowsNotMarkedDeleted(string name, string csv)
    {
        // Four levels up from the test output directory is treated as the repository root, which
        // holds both tests/ and src/.
        string top = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../"));
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.Copy(top + "tests/" + name + ".dbf", Path.Combine(dir, name + ".dbf"));
        var start = new ProcessStartInfo("mono") { WorkingDirectory = dir };
        start.ArgumentList.Add(top + "src/bin/Debug/net48/DBF2CSV.exe");
        // The table name is passed without its .dbf extension.
        start.ArgumentList.Add(name);
        start.ArgumentList.Add(name + ".csv");
        start.Environment["LANG"] = "C.UTF-8";
        // Waiting for exit ensures the CSV is fully written before it is read.
        Process.Start(start).WaitForExit();
        Assert.Equal(csv, File.ReadAllText(Path.Combine(dir, name + ".csv")));
    }
}
