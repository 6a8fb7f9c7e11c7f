using System;
using System.IO;
using System.Linq;
using Core.Loading;
using Core.Messaging.UI;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the program as the example starts it, once for all tests; each test begins in a freshly loaded
    /// menu with fresh preferences, and drives it with the example's commands.
    /// </summary>
    public abstract class HostTest : TestState
    {
        private static Host host;
        protected readonly StringWriter output = new StringWriter();
        private static StringWriter hostOutput;

        protected HostTest()
        {
            if (host == null)
            {
                hostOutput = new StringWriter();
                host = new Host(Application.persistentDataPath, hostOutput);
            }

            LoadMenu();
        }

        /// <summary>The test ends in the menu, where no component hears what the game's own tests raise.</summary>
        public override void Dispose()
        {
            LoadMenu();
            base.Dispose();
        }

        /// <summary>Loads the menu anew, as its reset does, so it shows the preferences as they are.</summary>
        protected void LoadMenu()
        {
            UIMessageBus.InvokeResetButton();
            host.Wait(0.5f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        /// <summary>Runs the commands; what the host and the devices print is kept in output.</summary>
        protected void Do(params string[] commands)
        {
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                hostOutput.GetStringBuilder().Clear();
                foreach (var command in commands) host.Run(command);
                output.Write(hostOutput);
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>Leaves the menu for the game with the chosen mission, agent and ultimate.</summary>
        protected void Play() => Do("click Menu/Main/Play", "click Menu/Missions/Next", "click Menu/Loadout/AgentPanel/Next",
            "click Menu/Loadout/Start", "wait 0.5");

        protected static GameObject Object(string path) => Host.Find(path) ?? throw new ArgumentException("no object " + path);
        protected static bool Shown(string path) => Host.Find(path)?.activeInHierarchy == true;
        protected static string Text(string path) => Object(path).GetComponent<TMP_Text>().text;
        protected static bool Interactable(string path) => Object(path).GetComponent<Selectable>().interactable;
        protected static string Scene => SceneManager.GetActiveScene().name;
    }
}
