using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HostTests : World
{
    static string Texts() => string.Join("\n", Object.FindObjectsOfType<Text>().Select(t => t.text));

    [Fact]
    public void PreloaderLeadsToTheHangarWithThePlayersData()
    {
        Load("Preloader");
        Engine.Run(0.2f);
        Assert.Equal("MainMenu", Engine.ActiveScene);
        var texts = Texts();
        Assert.Contains("Recruit", texts);
        Assert.Contains(PhotonNetwork.playerName, texts);
    }

    [Fact]
    public void PlayGameFliesShootsTheOtherCraftAndLeavesToTheHangar()
    {
        Load("Preloader");
        Engine.Run(0.2f);
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.2f);
        Assert.Equal(Scenes.Battle, Engine.ActiveScene);
        var craft = GameMode.instance.GlobalPlayer.Vehicle;
        var start = craft.transform.position;
        Input.SetAxis("Vertical", 1f);
        Engine.Run(1f);
        Assert.True(craft.transform.position.z - start.z > 20f);
        var enemy = GameObject.Find("EnemyCraft").GetComponent<FireableObjects>();
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Run(2f);
        Assert.InRange(enemy.GetHealth(), 1f, enemy.GetHealthMax() - 10f);
        Object.FindObjectOfType<LeaveBattleBehaviour>().LeaveGame();
        Engine.Run(0.1f);
        Assert.Equal("Loduot", Engine.ActiveScene);
    }
}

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
            "send LeaveBattle LeaveGame", "frames 3", "quit")));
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
        Assert.Equal("Loduot", Engine.ActiveScene);
    }
}
