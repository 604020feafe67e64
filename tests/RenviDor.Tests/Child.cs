/*
 * Starts child processes for tests and waits on them. Start launches a program with stdout and
 * stderr redirected and appends every line to a queue that callers then poll. FreePort picks a
 * loopback port for a server to bind, and WaitUntil polls a condition until it holds or a timeout
 * passes. A test usually starts a child, then uses WaitUntil until an expected line appears in the
 * queue.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RenviDor.Tests
{
    /// <summary>
    /// 测试用:启动子进程、取空闲端口、轮询等待
    /// </summary>
    internal static class Child
    {
        public static Process Start(string file, string arguments, ConcurrentQueue<string> output, params string[] environment)
        {
            var info = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // environment holds name and value pairs in turn, so ("UPDATE_URL", url, "MONO_IOMAP",
            // "all") sets two variables; an odd length makes environment[i + 1] go out of range.
            for (int i = 0; i < environment.Length; i += 2)
            {
                info.EnvironmentVariables[environment[i]] = environment[i + 1];
            }
            var process = new Process { StartInfo = info };
            // Null Data marks the end of a stream, so it is not queued.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) output.Enqueue(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) output.Enqueue(e.Data); };
            process.Start();
            // Reading starts only after Start; without these calls the handlers never receive a
            // line.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        public static int FreePort()
        {
            // Port 0 lets the OS choose an unused port, and the listener is stopped before
            // returning so the caller can bind that port itself.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public static void WaitUntil(Func<bool> condition, string what, int seconds = 30)
        {
            // A condition that is already true returns at once; the deadline is only tested after
            // a failed check, and the TimeoutException carries the what text.
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException(what);
                Thread.Sleep(200);
            }
        }
    }
}
