/*
 * Sets up one playable run. The constructor writes a JSON account state to a temporary file,
 * starts GameServer.Server on that file, sends Console output into a buffer, and creates a Host
 * aimed at the server's URL, in that order. Tests then type commands through Do, which checks each
 * command's new console output and Engine.Errors. Find, Text, Active, Faded and Message read the
 * UI by hierarchy path. Dispose restores the console, stops the server and deletes the file, and
 * the assembly attribute runs tests one at a time because Console and engine state are shared
 * across the process.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A run of the start: the server stand-in with its accounts, and the host reading commands.</summary>
    public sealed class Play : IDisposable
    {
        /// <summary>
        /// Holds five accounts and one match. Hero (m_no 1) owns four monster kinds and has a saved
        /// PVP line-up. In the match, hero lost 1 - 2 to Rival (m_no 2) with revenge_flag 1, and
        /// its line-ups are stored as JSON text inside strings. olduser has no password, which the
        /// old-login enrolment tests use.
        /// </summary>
        public const string Accounts = @"{ ""accounts"": [
            { ""m_no"": 1, ""id"": ""hero"", ""pw"": ""hero123"", ""name"": ""Hero"", ""gold"": 5000, ""level"": 3, ""exp"": 40, ""open_stage"": 3,
              ""treeman1"": 2, ""treeman2"": 1, ""archer"": 1, ""magic3"": 5, ""hp_stone"": 1, ""att_stone"": 1, ""gold_stone"": 2, ""fireball"": 1, ""lang"": ""Korean"",
              ""monsters"": [""treeman1"", ""archer""], ""pvp_monsters"": [""treeman1"", ""treeman2"", ""archer""], ""pvp_ladder"": 1020 },
            { ""m_no"": 2, ""id"": ""rival"", ""pw"": ""rival123"", ""name"": ""Rival"", ""gold"": 100, ""level"": 15, ""treeman1"": 3, ""sword"": 2, ""magic1"": 1,
              ""pvp_monsters"": [""treeman1"", ""sword"", ""magic1""], ""pvp_ladder"": 990 },
            { ""m_no"": 3, ""id"": ""guest3"", ""pw"": ""guest3pw"", ""is_guest"": 1 },
            { ""m_no"": 4, ""id"": ""testuser1"", ""pw"": ""<TEST_PASSWORD>"", ""name"": ""Mr.Tester"" },
            { ""m_no"": 5, ""id"": ""olduser"", ""name"": ""Old Timer"" } ],
          ""matches"": [ { ""m_no"": 1, ""pvp_m_no"": 2, ""win_flag"": 0, ""revenge_flag"": 1, ""win"": 1, ""lose"": 2, ""reg_datetime"": ""2026-01-01 10:00:00"",
              ""monsters"": ""[{\""name\"":\""treeman1\"",\""level\"":2}]"", ""pvp_monsters"": ""[{\""name\"":\""sword\"",\""level\"":2}]"" } ] }";

        /// <summary>
        /// GetTempFileName creates an empty file; the constructor fills it and Dispose deletes it.
        /// </summary>
        readonly string stateFile = Path.GetTempFileName();
        readonly StringWriter log = new StringWriter();
        /// <summary>
        /// The real console writer is kept so that Dispose can put it back after the redirect.
        /// </summary>
        readonly TextWriter console = Console.Out;
        public readonly GameServer.Server Server;
        public readonly Host Host;

        /// <summary>
        /// The file must be written before the server reads it. The console is redirected before
        /// the Host is built, so output from the host's start-up lands in log.
        /// </summary>
        public Play(string state = Accounts)
        {
            File.WriteAllText(stateFile, state);
            Server = new GameServer.Server(stateFile);
            Console.SetOut(log);
            Host = new Host(Server.Url);
        }

        public string Log { get { return log.ToString(); } }

        /// <summary>Types the commands as a player would; each must run without a host or game error.</summary>
        public Play Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                // Records the buffer length so that only this command's output is checked.
                int before = log.GetStringBuilder().Length;
                Host.Do(c);
                string said = log.ToString().Substring(before);
                // Output starting with "! " marks a failed command; the message shows the command
                // and what it printed.
                Assert.False(said.StartsWith("! "), c + " -> " + said);
                // Any engine error fails the test at the command that caused it, not later.
                Assert.Empty(Engine.Errors);
            }
            // Returns this so that calls can be chained, as in Login().Do(...).
            return this;
        }

        public Play Login(string id = "hero", string pw = "hero123")
        {
            return Do("type UI Root/Camera/LoginForm/ID " + id, "type UI Root/Camera/LoginForm/Password " + pw, "click UI Root/Camera/LoginForm/LoginButton");
        }

        public GameObject Find(string path) { return Host.Find(path); }
        public string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
        /// <summary>
        /// Returns false both for a missing object and for one hidden anywhere up its hierarchy.
        /// </summary>
        public bool Active(string path) { var go = Find(path); return go != null && go.activeInHierarchy; }
        /// <summary>The messages that CommonData.showFadeMsg put under the object.</summary>
        public string[] Faded(string path)
        {
            // Reads only direct children named floatTextMsg, in child order, taking each one's
            // first label text.
            return Find(path).transform.Cast<Transform>().Where(t => t.name == "floatTextMsg").Select(t => t.GetComponentInChildren<UILabel>().text).ToArray();
        }
        public string Message { get { return Text("UI Root/Camera/SystemMessage/MessagePanel/Content"); } }

        public void Dispose()
        {
            // The console is restored first, so anything written while the server shuts down goes
            // to the real output.
            Console.SetOut(console);
            Server.Dispose();
            File.Delete(stateFile);
        }
    }
}
