using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

// One run of the program (host/), fed typed commands as a player would type them, with its own save folder.
public sealed class HostSession : IDisposable
{
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();
    readonly AutoResetEvent arrived = new AutoResetEvent(false);
    public readonly string DataDir;
    public readonly string Screen;

    public HostSession(string dataDir = null)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("esports-legend-").FullName;
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.UseShellExecute = false;
        start.Environment["ESPORTS_DATA_DIR"] = DataDir;
        start.Environment["ESPORTS_SEED"] = "7";
        process = Process.Start(start);
        process.ErrorDataReceived += delegate { };
        process.BeginErrorReadLine();
        Thread reader = new Thread(Read);
        reader.IsBackground = true;
        reader.Start();
        Screen = Next();
    }

    void Read()
    {
        Stream stream = process.StandardOutput.BaseStream;
        Decoder decoder = Encoding.UTF8.GetDecoder();
        byte[] bytes = new byte[4096];
        char[] chars = new char[4096];
        int n;
        while ((n = stream.Read(bytes, 0, bytes.Length)) > 0)
        {
            int count = decoder.GetChars(bytes, 0, n, chars, 0);
            lock (output)
            {
                output.Append(chars, 0, count);
            }
            arrived.Set();
        }
        arrived.Set();
    }

    // What the program printed up to its next prompt.
    string Next()
    {
        DateTime end = DateTime.Now.AddSeconds(120);
        while (true)
        {
            lock (output)
            {
                string text = output.ToString();
                if (text == "> " || text.EndsWith("\n> "))
                {
                    output.Clear();
                    return text.Substring(0, text.Length - 2);
                }
            }
            Assert.False(process.HasExited && !arrived.WaitOne(0), "the program ended: " + Tail());
            Assert.True(DateTime.Now < end, "no prompt after: " + Tail());
            arrived.WaitOne(200);
        }
    }

    string Tail()
    {
        lock (output)
        {
            return output.ToString(Math.Max(0, output.Length - 600), Math.Min(600, output.Length));
        }
    }

    public string Do(string command)
    {
        process.StandardInput.WriteLine(command);
        process.StandardInput.Flush();
        return Next();
    }

    // Behind the version check (which refuses play): from the archive list, a new game in slot 1 with this team name,
    // through the story to day 1 in the club.
    public string NewGame(string teamName = "Falcons")
    {
        Do("wait 13");
        Do("click Canvas/UI_Start/intoArchiveList()");
        Do("wait 1");
        Do("click Canvas/UI_Start/start2/archive1/createNewArchive()");
        Do("type Canvas/UI_Start/teamNameInput " + teamName);
        Do("click Canvas/UI_Start/submitCreateNewTeamName()");
        Do("wait 1");
        Do("click Canvas/UI_TeamLogo(Clone)/submitCreateNewArchive()");
        Do("wait 4");
        Do("click Canvas/story");
        return Do("wait 4");
    }

    // The coach hired from the staff market, as day one's guide asks (Gus is there from the start, for 0K), his word heard.
    public void HireCoach()
    {
        Do("click Canvas/UI_Menu/UI_Menu(Clone)/clickTeamInformation()");
        Do("click Canvas/UI_TeamInformation/UI_TeamInformation(Clone)/showStaffMarket()");
        Do("wait 1");
        Do("click Canvas/UI_Staff/UI_Staff(Clone)/clickBuy()");
        Do("click Canvas/UI_Tip1(Clone)/Image_submit");
        Do("wait 2");
        Do("click Canvas/UI_Event/UI_Event(Clone)");
        Do("wait 2");
    }

    // The league application from the competition map's schedule (5 players are enough for City League); returns what the
    // event then tells, which is closed with the map.
    public string ApplyForCityLeague()
    {
        Do("click Canvas/UI_Menu/UI_Menu(Clone)/clickMatch()");
        Do("wait 1");
        Do("click Canvas/UI_CompetitionMap/UI_CompetitionMap(Clone)/ui_CompetitionManagement/clickSignUpCD()");
        Do("wait 1");
        Do("click Canvas/UI_LeagueMatchApply/UI_LeagueMatchApply(Clone)/clickApply()");
        Do("wait 1");
        string told = Do("show Canvas/UI_Event");
        Do("click Canvas/UI_Event/UI_Event(Clone)");
        Do("click Canvas/UI_CompetitionMap/UI_CompetitionMap(Clone)/DestroyUI()");
        Do("wait 1");
        return told;
    }

    // The save of a new game in slot 1, changed as later play would have left it, then loaded from the archive list.
    public static HostSession LoadEdited(Action<JsonNode> edit, string dataDir = null)
    {
        if (dataDir == null)
        {
            using (HostSession first = new HostSession())
            {
                first.NewGame();
                dataDir = first.DataDir;
            }
        }
        string path = Path.Combine(dataDir, "archive1.json");
        JsonNode save = JsonNode.Parse(File.ReadAllText(path));
        edit(save);
        File.WriteAllText(path, save.ToJsonString());
        HostSession game = new HostSession(dataDir);
        game.Do("wait 13");
        game.Do("click Canvas/UI_Start/intoArchiveList()");
        game.Do("wait 1");
        game.Do("click Canvas/UI_Start/start2/archive1/selectOldArchive()");
        game.Do("wait 5");
        return game;
    }

    // A new club as it stands once the guides have hired its three staff (assistant Anna, coach Gus and leader Ming, each at
    // his office desk): the new game's save given them (data/staff.json), with any other change, then loaded.
    public static HostSession LoadStaffed(Action<JsonNode> edit = null)
    {
        return LoadEdited(delegate (JsonNode save)
        {
            save["staffList"] = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "staff.json")));
            save["deskList"] = JsonNode.Parse("[1,2,3]");
            if (edit != null)
            {
                edit(save);
            }
        });
    }

    public void Dispose()
    {
        if (!process.HasExited)
        {
            process.StandardInput.WriteLine("quit");
            if (!process.WaitForExit(10000))
            {
                process.Kill();
            }
        }
    }
}
