using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests : World
{
    [Fact]
    public void TheWindowJoinsSendsFilteredTextAndReceivesItsOwnLine()
    {
        ChatServer.ChatRelay relay;
        try { relay = new ChatServer.ChatRelay(8001); }
        catch (System.Net.Sockets.SocketException) { return; } // a chat server already runs on this machine
        using (relay)
        {
            Load("MainMenu");
            var window = Object.FindObjectOfType<MainMenuUIChatWindow>();
            for (int i = 0; i < 100 && !Lines().Any(l => l.Contains("You joined to")); i++) { System.Threading.Thread.Sleep(10); Engine.Step(); }
            Assert.Contains(Lines(), l => l.Contains("You joined to") && l.Contains("Modern Warplanes: English"));

            window._InputField.text = "  ";
            window.OnSendChat();
            window._InputField.text = " you i d i o t ";
            window.OnSendChat();
            Assert.Equal("", window._InputField.text);
            for (int i = 0; i < 100 && !Lines().Any(l => l.Contains("CENSURE")); i++) { System.Threading.Thread.Sleep(10); Engine.Step(); }
            var line = Lines().Single(l => l.Contains("CENSURE"));
            Assert.Contains("(You)", line);
            Assert.DoesNotContain("{0}", line);
        }
    }

    static string[] Lines() => Object.FindObjectsOfType<MainMenuUiChatMessage>().Select(m => m._textMessage.text).ToArray();
}
