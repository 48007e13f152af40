/*
 * Runs the main menu against a local chat relay and checks the chat window from both ends. Relay
 * starts the relay and points the game at its port through CHAT_PORT before the menu loads, and
 * Lines reads the text of every message row on screen. Each wait polls up to 100 times, sleeping
 * 10 ms and stepping one frame, until the expected line appears, so a line that never comes fails
 * the assertion after about a second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests : World
{
    [Fact]
    public void TheWindowJoinsSendsFilteredTextAndReceivesItsOwnLine()
    {
        using (var relay = Relay())
        {
            Load("MainMenu");
            var window = Object.FindObjectOfType<MainMenuUIChatWindow>();
            for (int i = 0; i < 100 && !Lines().Any(l => l.Contains("You joined to")); i++) { System.Threading.Thread.Sleep(10); Engine.Step(); }
            Assert.Contains(Lines(), l => l.Contains("You joined to") && l.Contains("Modern Warplanes: English"));

            // A blank message and then a spaced-out insult are sent; the input box must be empty
            // afterwards, and only the filtered line, marked CENSURE, is awaited.
            window._InputField.text = "  ";
            window.OnSendChat();
            window._InputField.text = " you i d i o t ";
            window.OnSendChat();
            Assert.Equal("", window._InputField.text);
            for (int i = 0; i < 100 && !Lines().Any(l => l.Contains("CENSURE")); i++) { System.Threading.Thread.Sleep(10); Engine.Step(); }
            var line = Lines().Single(l => l.Contains("CENSURE"));
            // The player's own line carries the (You) mark, and its {0} placeholder must have been
            // filled in.
            Assert.Contains("(You)", line);
            Assert.DoesNotContain("{0}", line);
            // Braces typed by the player must come back as literal text, not be treated as a
            // format item.
            window._InputField.text = "hello {pilots}";
            window.OnSendChat();
            for (int i = 0; i < 100 && !Lines().Any(l => l.Contains("hello {pilots}")); i++) { System.Threading.Thread.Sleep(10); Engine.Step(); }
            Assert.Contains(Lines(), l => l.Contains("hello {pilots}"));
        }
    }

    [Fact]
    public void AnotherPlayersLinesArriveAndOnesNamingThePlayerAreMarked()
    {
        using (var relay = Relay())
        {
            Load("MainMenu");
            string me = Object.FindObjectOfType<PlayerName>().Name;
            // A second chat client joins the same channel as Iceman through the relay's port.
            var other = new GameObject("OtherPlayer").AddComponent<DraviBex.ChatClient.ChatClientUnity>();
            other.Init("Iceman", "127.0.0.1", relay.Port);
            other.Connect("Modern Warplanes: English", System.Guid.NewGuid());
            for (int i = 0; i < 100 && !Lines().Any(l => l.Contains("You joined to")); i++) { System.Threading.Thread.Sleep(10); Engine.Step(); }
            var window = Object.FindObjectOfType<MainMenuUIChatWindow>();
            window.ToogleMenu();
            window.ToogleMenu();
            // The line names the local player, so it must arrive prefixed with the red 'message
            // for you' marker, without (You), and light the chat alert on the main panel.
            other.SendChatMessage("<color=orange>Iceman</color> [{0}]: good flying, " + me, null);
            for (int i = 0; i < 100 && !Lines().Any(l => l.Contains("good flying")); i++) { System.Threading.Thread.Sleep(10); Engine.Step(); }
            var line = Lines().Single(l => l.Contains("good flying"));
            Assert.StartsWith("<color=red>[message for you]</color>", line);
            Assert.DoesNotContain("(You)", line);
            Assert.True(Object.FindObjectOfType<MainMenuUiMainPanelBehaviour>()._chatAlert.activeSelf);
        }
    }

    /// <summary>The chat server stand-in on a free port, which the game's chat setting names.</summary>
    static ChatServer.ChatRelay Relay()
    {
        // Passing 0 and then reading Port gives the port actually in use, which CHAT_PORT hands to
        // the game.
        var relay = new ChatServer.ChatRelay(0);
        System.Environment.SetEnvironmentVariable("CHAT_PORT", relay.Port.ToString());
        return relay;
    }

    static string[] Lines() => Object.FindObjectsOfType<MainMenuUiChatMessage>().Select(m => m._textMessage.text).ToArray();
}
