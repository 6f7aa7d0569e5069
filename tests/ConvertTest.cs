using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ConvertTest
{
    [Fact]
    public void WritesRowsNotMarkedDeleted()
    {
        string top = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../"));
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.Copy(top + "tests/kunden.dbf", Path.Combine(dir, "kunden.dbf"));
        var start = new ProcessStartInfo("mono") { WorkingDirectory = dir };
        start.ArgumentList.Add(top + "src/bin/Debug/net48/DBF2CSV.exe");
        start.ArgumentList.Add("kunden");
        start.ArgumentList.Add("kunden.csv");
        start.Environment["LANG"] = "C.UTF-8";
        Process.Start(start).WaitForExit();
        Assert.Equal("Müller;12.5;01/15/2024 00:00:00;True\r\nSchmidt;;;\r\nWeber;-3;12/31/1999 00:00:00;False",
            File.ReadAllText(Path.Combine(dir, "kunden.csv")));
    }
}
