using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// Runs the start (example.dll) in a fresh process with its own PlayerPrefs file, written first
/// from the given lines, and a command script; keeps what it printed.
/// </summary>
public sealed class Scenario
{
    public readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    public string output = "";

    public Scenario(params string[] prefs)
    {
        File.WriteAllLines(prefsFile, prefs);
    }

    public Scenario Run(params string[] commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        info.Environment["PLAYERPREFS_FILE"] = prefsFile;
        using Process process = Process.Start(info);
        process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
        process.StandardInput.Close();
        Task<string> errors = process.StandardError.ReadToEndAsync();
        output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.Equal("", errors.Result);
        return this;
    }

    /// <summary>What the n-th show printed.</summary>
    public string Show(int n = 0)
    {
        string block = output.Split("> show\n")[n + 1];
        int end = block.IndexOf("\n> ");
        return end < 0 ? block : block.Substring(0, end);
    }

    public static int Number(string text, string pattern)
    {
        return int.Parse(Regex.Match(text, pattern).Groups[1].Value);
    }

    public static int Count(string text, string pattern)
    {
        return Regex.Matches(text, pattern).Count;
    }

    public string Prefs()
    {
        return File.ReadAllText(prefsFile);
    }
}
