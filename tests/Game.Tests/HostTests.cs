/*
 * Runs the start program end to end on a scripted command list fed through standard input, with
 * standard output and the Debug sink captured in one writer. The script opens the statistics
 * panel, starts a battle, flies and fires, leaves, selects an entry and calls a missing method,
 * then quits. The asserts check exit code 0, the printed panel texts, the hit log and the error
 * line, and that the Loduot scene is active at the end.
 */
using UnityEngine;
using Xunit;

public class StartProgramTests : World
{
    [Fact]
    public void ACommandFileGoesFromPreloaderThroughABattleBackToTheHangar()
    {
        var output = new System.IO.StringWriter();
        var oldOut = System.Console.Out;
        var oldSink = Debug.Sink;
        System.Console.SetIn(new System.IO.StringReader(string.Join("\n",
            "frames 5", "send PlayerPanel OpenPlayerStatistic", "frames 2", "show",
            "send PlayerPanel PlayGame", "frames 5", "axis Vertical 1", "key Mouse0 down", "wait 3",
            "send LeaveBattle LeaveGame", "frames 3", "wait 600", "send ItemSelector SelectScrollViewitem SU27",
            "send AntiCheat set_CheatDetected False", "show", "quit")));
        System.Console.SetOut(output);
        Debug.Sink = (t, m) => System.Console.WriteLine(m);
        int exit;
        try { exit = Program.Main(new string[0]); }
        finally { System.Console.SetOut(oldOut); Debug.Sink = oldSink; }
        var text = output.ToString();
        Assert.Equal(0, exit);
        Assert.Contains("UserName: LocalPlayer", text);
        Assert.Contains("Level: 1", text);
        Assert.Contains("Money: 0", text);
        Assert.Contains("Gold: 0", text);
        Assert.Contains("EnemyCraft hit by M61", text);
        Assert.Contains("_costText: 100", text);
        Assert.Contains("error: no method set_CheatDetected on AntiCheat", text);
        Assert.Equal("Loduot", Engine.ActiveScene);
    }
}
