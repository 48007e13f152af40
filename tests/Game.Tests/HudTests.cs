/*
 * Checks battle HUD pieces in a running scene: kill feed, timed messages, scoreboard, stat panel,
 * in-battle chat with moderator commands, scene effects, mission dialogue, and the state tracker
 * that outlives scene loads. Each test loads its scene through Battle or Load and moves time with
 * Engine.Step and Engine.Run. The chat test sets a moderator flag on the local Photon player and
 * removes it in a finally block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : World
{
    VehShip Player => GameMode.instance.GlobalPlayer.Vehicle;


    [Fact]
    public void TheKillFeedAddsARowWithTheThreeNamesAndClears()
    {
        Battle();
        var box = Object.FindObjectOfType<UIKillBox>();
        // One row must appear holding the killer, the victim and the weapon names.
        box.AddKillerToBoard("Ace", "Rookie", "M61");
        var row = Assert.Single(box.KillerList);
        var text = string.Join(" ", row.GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Contains("Ace", text);
        Assert.Contains("Rookie", text);
        Assert.Contains("M61", text);
        box.ClearBoard();
        Assert.Empty(box.KillerList);
    }

    [Fact]
    public void AHudMessageShowsForTwoSecondsAndTheQueueFollows()
    {
        Battle();
        var messages = Object.FindObjectOfType<UISingleMessage>();
        var effect = Object.FindObjectOfType<UiPlayerAcircrafthud>()._killEffect;
        // Traced in time: at 1 second First is shown, at 2.5 seconds Second has replaced it, and
        // by 5 seconds the queue is empty and the effect hidden.
        Engine.Step();
        Assert.False(effect.gameObject.activeSelf);
        messages.AddMessage("First");
        messages.AddMessage("Second");
        Engine.Run(1f);
        Assert.True(effect.gameObject.activeSelf);
        Assert.Equal("First", effect._text.text);
        Engine.Run(1.5f);
        Assert.Equal("Second", effect._text.text);
        Engine.Run(2.5f);
        Assert.False(effect.gameObject.activeSelf);
    }

    [Fact]
    public void TheScoreboardFillsRowsAndClampsThePing()
    {
        Battle();
        var leaders = Object.FindObjectOfType<UIMatchLeaders>();
        leaders.SetPlayerCount(2);
        leaders.ActivateLeads(true);
        // A ping of 250 is shown as 99, and 6 frags over 2 deaths gives 3.0 behind a green colour
        // tag.
        leaders.AddPlayerToBoard("Ace", 6, 2, 4, 250, true, false, true, 0, 1);
        var row = leaders.LeadersList.Single().GetComponent<UIMatchPlayerLead>();
        Assert.Equal("Ace [ADMIN]", row._name.text);
        Assert.Equal("6", row._frags.text);
        Assert.Equal("2", row._deaths.text);
        Assert.Equal("99", row._ping.text);
        Assert.Equal("4", row._level.text);
        Assert.Equal("[00ff00]3.0", row._KD.text);
        Assert.True(row._isModerator);
        leaders.ClearBoard();
        Assert.Empty(leaders.LeadersList);
    }

    [Fact]
    public void TheStatPanelShowsTheCraftsNumbers()
    {
        Battle();
        Engine.Step();
        var stats = Object.FindObjectOfType<UIStatTracker>();
        // One frame after the battle starts, the panel shows the F16's 400 health, weapon damages
        // of 20 and 120, top speed 40 and one repair.
        Assert.Equal("400", stats.ShipHP.text);
        Assert.Equal("20", stats.ShipW1Damage.text);
        Assert.Equal("120", stats.ShipW2Damage.text);
        Assert.Equal("40", stats.ShipSpeed.text);
        Assert.Equal("1", stats.PlayerRepairs.text);
    }

    [Fact]
    public void ChatLinesReachEveryoneAndModeratorCommandsActOnTheNamedPlayer()
    {
        Battle();
        var chat = Object.FindObjectOfType<UIChatbox>();
        // An RPC sent to all players reaches the local chat box, so the new line ends with the
        // text sent.
        chat.photonView.RPC("AddMessage", PhotonTargets.All, "hello");
        Assert.Contains(Object.FindObjectsOfType<UIChatMessage>(), m => m.ChatMessage.text.EndsWith("hello"));

        // Naming yourself with !m does nothing without the mod property; with it, naming someone
        // else leaves the mute at 0, naming yourself sets it to 120, and !k sends you back to
        // Loduot.
        chat.photonView.RPC("AddMessage", PhotonTargets.All, "!m " + PhotonNetwork.playerName);
        Assert.Equal(0f, chat.ChatMute);
        PhotonNetwork.player.customProperties["mod"] = true;
        try
        {
            chat.photonView.RPC("AddMessage", PhotonTargets.All, "!m someone else");
            Assert.Equal(0f, chat.ChatMute);
            chat.photonView.RPC("AddMessage", PhotonTargets.All, "!m " + PhotonNetwork.playerName);
            Assert.Equal(120f, chat.ChatMute);
            chat.photonView.RPC("AddMessage", PhotonTargets.All, "!k " + PhotonNetwork.playerName);
            Engine.Run(0.1f);
            Assert.Equal("Loduot", Engine.ActiveScene);
        }
        finally { PhotonNetwork.player.customProperties.Remove("mod"); }
    }

    [Fact]
    public void SceneEffectsSpawnFlickerRotateAndFade()
    {
        Battle();
        var cruiser = Object.FindObjectOfType<VehCruiser>();
        // After 5.1 seconds an explosion has spawned and the dish has turned; the smoke from the
        // cruiser's death is gone within 3.2 seconds.
        Engine.Run(5.1f, 0.1f);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        var dish = GameObject.Find("Dish");
        Assert.NotEqual(0f, dish.transform.eulerAngles.y);
        cruiser.Death();
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));
        Engine.Run(3.2f, 0.1f);
        Assert.Null(GameObject.Find("Smoke(Clone)"));
        Assert.Equal(120f, Object.FindObjectOfType<SceneBehaviour>().GetSceneHeightError());
    }

    [Fact]
    public void TheMissionDialogueShowsAndHides()
    {
        Battle();
        // The intro entry and its hero supply the text keys that show as Enemy fighters ahead and
        // Commander; an unknown id gives null.
        var entry = UOW_MissionDialogueBase.Get("intro");
        var hero = UOW_MissionDialogueBase.GetHero(entry.HeroID);
        var dialogue = UiDialogueBehaiour.instance;
        dialogue.ShowDialog(entry.Reference.DescriptionID, hero.DisplayNameID, hero.Icon, true);
        Assert.True(dialogue.DialogRootPanel.activeSelf);
        Assert.Equal("Enemy fighters ahead", dialogue.DialogPanel.DialogLabel.text);
        Assert.Equal("Commander", dialogue.DialogPanel.AuthorLabel.text);
        dialogue.StopDialog();
        Assert.False(dialogue.DialogPanel.DialogLabel.gameObject.activeInHierarchy);
        Assert.Null(UOW_MissionDialogueBase.Get("missing"));
    }

    [Fact]
    public void TheStateTrackerIsOneAcrossScenesAndKeepsMessagesPerState()
    {
        Load("Preloader");
        Engine.Run(0.2f);
        var tracker = Object.FindObjectOfType<LegionStateMachine>();
        Assert.Equal(LegionState.MAIN_MENU, tracker.GetCurrentState());
        // A message filed for INGAME stays hidden while the state is MAIN_MENU and appears once
        // PlayGame moves the tracker to INGAME.
        tracker.AddStateMessage(LegionStateMessageType.ON_WEAPON_DENIED, LegionState.INGAME);
        Assert.Null(tracker.HasMessageOnCurrentState(LegionStateMessageType.ON_WEAPON_DENIED));
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.2f);
        Assert.Equal(LegionState.INGAME, tracker.GetCurrentState());
        var message = tracker.HasMessageOnCurrentState(LegionStateMessageType.ON_WEAPON_DENIED);
        Assert.NotNull(message);
        tracker.DestroyMessage(message);
        Assert.Null(tracker.HasMessageOnCurrentState(LegionStateMessageType.ON_WEAPON_DENIED));
        // A second tracker is destroyed after one frame, and comparing it with null is true
        // through UnityEngine.Object's equality, leaving a single instance.
        var copy = new GameObject("Copy").AddComponent<LegionStateMachine>();
        Engine.Step();
        Assert.True(copy == null);
        Assert.Single(Object.FindObjectsOfType<LegionStateMachine>());
    }
}
