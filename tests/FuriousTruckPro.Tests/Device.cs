using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceStandIn;
using FuriousTruckPro.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FuriousTruckPro.Tests
{
    /// <summary>
    /// The device stand-in that the tests share: one data folder made for the run, and one content
    /// server for each set of options, which the device's web view reaches through its proxy.
    /// </summary>
    static class Device
    {
        static readonly string data = Directory.CreateTempSubdirectory("furioustruckpro-tests-").FullName;
        static readonly Dictionary<string, string> servers = new Dictionary<string, string>();

        public static string Start(params string[] serverOptions) => Front.Start(data, Server(serverOptions));

        public static string Run(string command)
        {
            Front.Boot(data);
            return Front.Run(command);
        }

        public static T OnMain<T>(Func<T> func)
        {
            Front.Boot(data);
            var result = Phone.OnMain(func);
            Phone.WaitIdle();
            return result;
        }

        /// <summary>The app's database, emptied when asked; the table is made before it returns.</summary>
        public static GameitemDatabase Database(bool empty = false)
        {
            var database = OnMain(() => new GameitemDatabase());
            if (empty)
                foreach (var game in database.GetAllItemsAsync().Result) database.DeleteItemAsync(game).Wait();
            return database;
        }

        static string Server(string[] options)
        {
            string key = string.Join(" ", options);
            if (!servers.TryGetValue(key, out var url))
            {
                var app = ContentServer.Build(options.Concat(new[] { "--port", "0" }).ToArray());
                app.StartAsync().Wait();
                servers[key] = url = app.Urls.First();
            }
            return url;
        }
    }
}
