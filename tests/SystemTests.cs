/*
 * Checks engine-facing services: log files written on pause, fetching version data and scene text
 * through a local HTTP proxy, the emotion bench and its export, and constructor order. Serve
 * answers requests on a loopback port, and HttpClient.DefaultProxy is pointed at it so that the
 * game's requests reach it. Until pumps frames until a condition holds. The proxy, HOME and the
 * current culture are global, so each test puts them back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemTests
{
    [Fact]
    public void LogsAreWrittenOnPauseAndAtMostFiveAreKept()
    {
        // No log file exists after start. The first pause writes Log 01.txt with the logged line,
        // and after six more pauses between one and five files remain, each ending with the
        // session marker.
        Game.Start();
        string logs = Path.Combine(Game.DataPath, "Logs");
        Assert.Empty(Directory.GetFiles(logs));
        Debug.Log("hello log");
        EngineHost.Pause(true);
        Assert.Equal(new[] { "Log 01.txt" }, Directory.GetFiles(logs).Select(Path.GetFileName));
        Assert.Contains("Log: hello log", File.ReadAllText(Path.Combine(logs, "Log 01.txt")));
        for (int i = 0; i < 6; i++) EngineHost.Pause(true);
        string[] files = Directory.GetFiles(logs);
        Assert.InRange(files.Length, 1, 5);
        Assert.All(files, f => Assert.Contains("SESSION ENDED ON", File.ReadAllText(f)));
    }

    /// <summary>Answers HTTP requests that come through it as a proxy, by the end of the address.</summary>
    static async Task Serve(TcpListener listener)
    {
        // Handles one request per connection. The second word of the request line is the URL,
        // which is absolute when the request comes through a proxy. Headers are read up to the
        // blank line and dropped, and the using blocks close the connection after the reply.
        while (true)
        {
            using TcpClient client = await listener.AcceptTcpClientAsync();
            using NetworkStream stream = client.GetStream();
            var reader = new StreamReader(stream);
            string url = (await reader.ReadLineAsync()).Split(' ')[1];
            while (await reader.ReadLineAsync() != "") { }
            // Any other URL, such as the second scene's file, gets a 404 with an empty body.
            string body = url.EndsWith("/Bundles/versions") ? "35"
                : url.EndsWith("/XML/xmlVersion") ? "7"
                : url.EndsWith("/XML/Chapter1/_us/scene_1_us.xml") ? "<Scene><Item type=\"Narator\"><Line actor=\"Narator\" emotion=\"Neutral\" text=\"Served line\"/></Item></Scene>"
                : null;
            string status = body == null ? "404 Not Found" : "200 OK";
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
            // Content-Length is the UTF-8 byte count, not the character count.
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head);
            await stream.WriteAsync(bytes);
        }
    }

    static void Until(Func<bool> done)
    {
        // Polls up to 500 times, running one frame and sleeping 10 ms each time, so for about 5 s
        // at most. The final assert makes a timeout fail the test.
        for (int i = 0; i < 500 && !done(); i++) { EngineHost.Frame(); System.Threading.Thread.Sleep(10); }
        Assert.True(done());
    }

    [Fact]
    public void VersionsAndAScenesTextAreFetchedThroughTheProxyAndReadFromTheCache()
    {
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint. Serve
        // runs without being awaited until the listener stops.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        _ = Serve(listener);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        try
        {
            // Resetting these statics makes Until wait for a fresh download.
            GeneralSettings.versionsFileDownloaded = false;
            GeneralSettings.downloadedXmlVersion = string.Empty;
            Game.Start();
            Until(() => GeneralSettings.downloadedXmlVersion != string.Empty);
            // The versions body "35" is read one character at a time: '3' for scenes and '5' for
            // json.
            Assert.Equal('3', GeneralSettings.scenesVersionFromNet);
            Assert.Equal('5', GeneralSettings.jsonVersionFromNet);
            Assert.Equal("7", GeneralSettings.downloadedXmlVersion);

            StoryScene scene = GlobalVariables.storyBook.GetCurrentScene();
            GeneralSettings.Instance.UpdateXML(scene);
            Until(() => File.Exists(Path.Combine(Game.DataPath, "cache", "Chapter1", "_us", "scene_1_us.xml")));
            Parser.ReadXMLScene(scene);
            Assert.Equal("Served line", ((StoryLine)scene.listStoryItems.Single()).listLines[0].textLine);

            // The second scene's file gets a 404, and the scene is still expected to parse with
            // ChoicesCustomization first.
            GlobalVariables.storyBook.SetCurrentScene(1);
            scene = GlobalVariables.storyBook.GetCurrentScene();
            GeneralSettings.Instance.UpdateXML(scene);
            EngineHost.Run(1f);
            Parser.ReadXMLScene(scene);
            Assert.Equal(GlobalEnum.StoryItemType.ChoicesCustomization, scene.listStoryItems[0].type);
        }
        finally
        {
            // Afterwards the proxy points at Game.ClosedPort, so later requests find no server.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + Game.ClosedPort);
            listener.Stop();
        }
    }

    [Fact]
    public void TheEmotionBenchSetsEmotionsLooksAndWeightsAndExportsThem()
    {
        Game.Start();
        ScriptForTesting.LoadTestScene();
        EngineHost.Frame();
        ScriptForTesting bench = Game.One<ScriptForTesting>();

        // Setting the index fires onValueChanged and sets the caption. 0.6 s later the first
        // sadness slider is at 1 and neutral at 0.
        bench.dropdownEmotion.value = bench.dropdownEmotion.options.FindIndex(o => o.text == "Sadness_H");
        Assert.Equal("Sadness_H", bench.dropdownEmotion.captionText.text);
        EngineHost.Run(0.6f);
        Assert.Equal(1f, bench.sadnessSliders[0].value);
        Assert.Equal(0f, bench.neutralSliders[0].value);

        Game.Click("Bench/Clothes");
        Assert.Equal("1", bench.clothesCounter.text);
        var clothes = bench.characters[0].transform.Find("CharacterHolder/SpriteMeshes/Clothes/ClothesMesh").GetComponent<Anima2D.SpriteMeshInstance>();
        Assert.Equal("Main_Clothes_1", clothes.spriteMesh.sprite.name);

        // A slider's value appears in the third child of its parent, and allSliders[7] drives
        // every disgust slider.
        bench.fearSliders[0].value = 0.4f;
        Assert.Equal("0.4", bench.fearSliders[0].transform.parent.GetChild(2).GetComponent<Text>().text);
        bench.allSliders[7].value = 0.3f;
        Assert.All(bench.disgustSliders, s => Assert.Equal(0.3f, s.value));
        bench.talkToggle.isOn = true;
        Assert.True(bench.characters[0].GetComponent<ActorControl>().talk);

        string home = Environment.GetEnvironmentVariable("HOME");
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        string desktop = Path.Combine(Game.DataPath, "Desktop");
        try
        {
            // HOME is redirected so that the export lands in a Desktop folder under the data path.
            // The German culture writes 0,4 by default, so the expected 0.4 shows that the export
            // ignores the culture.
            Environment.SetEnvironmentVariable("HOME", Game.DataPath);
            Directory.CreateDirectory(desktop);
            bench.emotionNameInput.text = "Smirk";
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            Game.Click("Bench/Save");
            string export = File.ReadAllText(Path.Combine(desktop, "Smirk_EmotionValues.txt"));
            Assert.StartsWith("\t\tcase GlobalEnum.ActorEmotion.Smirk:\n", export);
            Assert.Contains("\t\t\tSetState(GlobalEnum.BodyState.Fear, 0.4);\n", export);
            Assert.DoesNotContain("AllState", export);

            // An empty name only logs, leaving the single earlier file.
            bench.emotionNameInput.text = "";
            Game.Click("Bench/Save");
            Assert.True(Game.Logged("Put name in input field!"));
            Assert.Single(Directory.GetFiles(desktop));
        }
        finally { Environment.SetEnvironmentVariable("HOME", home); System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void AChildIsBuiltAfterItsParent()
    {
        Game.Logs.Clear();
        // The parent's log line comes before the child's, as C# runs a base constructor before the
        // derived constructor body.
        var child = new TestChild(5);
        Assert.Equal(5, child.x);
        Assert.Equal(5, child.y);
        Assert.Equal(new[] { "Log: TestParnet X = 5", "Log: TestChild Y = 5" }, Game.Logs);
    }
}
