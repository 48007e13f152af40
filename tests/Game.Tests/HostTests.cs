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
