using System;
using System.IO;
using System.Reflection;
using Core.Loading;
using Core.Messaging;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts from fresh preferences in a folder of its own, running time and no pause.
    /// </summary>
    public abstract class TestState : IDisposable
    {
        private readonly TextWriter console = Console.Error;
        private readonly StringWriter errors = new StringWriter();

        protected TestState()
        {
            Console.SetError(errors);
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid());
            PlayerPreferences.Clear();
            if (MessageBus.IsPaused) MessageBus.InvokeToggleGamePause();
            Time.timeScale = 1;
        }

        /// <summary>What the engine logged as an error (an exception in a message or handler) fails the test.</summary>
        public virtual void Dispose()
        {
            Console.SetError(console);
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
            Assert.DoesNotContain("error:", errors.ToString());
        }

        /// <summary>Sets fields by name, public or not, as a saved asset or scene does.</summary>
        protected static T With<T>(T target, params (string field, object value)[] fields)
        {
            foreach (var (field, value) in fields)
            {
                var type = target.GetType();
                FieldInfo info;
                while ((info = type.GetField(field, Any)) == null) type = type.BaseType;
                info.SetValue(target, value);
            }

            return target;
        }

        /// <summary>Sends a message by name, as the engine does when an asset is loaded.</summary>
        protected static void Send(object target, string message) => target.GetType().GetMethod(message, Any).Invoke(target, null);

        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    }
}
