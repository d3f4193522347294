using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Starts the game as a player would and types a command script into it.</summary>
static class GameRun
{
    public static string Play(string script, string account = "Tester")
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "example.dll") + (account == null ? "" : " " + account))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
        };
        using Process game = Process.Start(start);
        game.StandardInput.Write("wait 0.1\n" + script.Replace("; ", "\n") + "\n");
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output;
    }

    /// <summary>Picks a preset look in NewCharacter, then joins the game.</summary>
    public static string Pick(string preset) => $"click Character; wait 0.1; click {preset}Preset; click Done; wait 0.1; click Play; wait 0.5";

    /// <summary>The line that the last `show` printed for the object named name.</summary>
    public static string Shown(this string output, string name) =>
        output.Split('\n').Last(l => l.TrimStart().StartsWith(name + " ") || l.TrimStart() == name);

    public static void Shows(this string output, string name, string expected) => Assert.Contains(expected, output.Shown(name));
}
