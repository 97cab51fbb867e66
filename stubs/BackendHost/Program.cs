// Stand-in for the game's AWS backend: serves NinjaBackend.BackendServer at NINJA_BACKEND_URL (default http://127.0.0.1:5055/) until stopped.
using System;
using System.Threading;

string url = Environment.GetEnvironmentVariable("NINJA_BACKEND_URL");
if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:5055/";
if (!url.EndsWith("/")) url += "/";
new NinjaBackend.BackendServer().Start(url);
Console.WriteLine("Backend stand-in listening on " + url + " (Ctrl+C to stop)");
Thread.Sleep(Timeout.Infinite);
