/*
 * Tests the auto-update flow end to end. Each test copies the built programs into its own
 * temporary app folder, serves update.xml and the listed files from a served folder through an
 * in-process HttpListener, and runs the example host as a child process. Buttons of the update
 * dialog are found by their window names and clicked with xdotool. Served, WriteLocal and
 * WriteList set up the server's list and files and the local list, while AppProcesses finds
 * running copies of the app through /proc. Dispose kills leftover app processes, stops the
 * listener and deletes the folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using RenviDor.AutoUpdate;
using Xunit;

namespace RenviDor.Tests
{
    /// <summary>
    /// 更新流程:示例宿主程序作为子进程在Xvfb下运行,用xdotool点击按钮
    /// </summary>
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folders, port and
        /// request log.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "update-test-" + Guid.NewGuid().ToString("N"));
        private readonly string app;
        private readonly string served;
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Every request path in arrival order, recorded by Serve; tests count update.xml fetches
        /// and check which files were downloaded.
        /// </summary>
        private readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
        private readonly ConcurrentQueue<string> output = new ConcurrentQueue<string>();
        /// <summary>
        /// The local list; WriteLocal adds to it and rewrites app/update.xml on each call.
        /// </summary>
        private readonly Project local = new Project();
        private readonly string url;

        public UpdateTests()
        {
            this.app = Directory.CreateDirectory(Path.Combine(this.root, "app")).FullName;
            this.served = Directory.CreateDirectory(Path.Combine(this.root, "served")).FullName;
            // Copies everything beside the test assembly, including UpdateExample.exe, so the app
            // runs and updates inside root without touching the build output.
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(this.app, Path.GetFileName(file)));
            }
            var port = Child.FreePort();
            this.url = "http://127.0.0.1:" + port + "/update.xml";
            this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            this.listener.Start();
            // A background thread does not keep the test run alive; Serve returns once Dispose
            // stops the listener.
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        [Fact]
        public void Update_InstallsNewFiles_AndRestartsToFindNothing()
        {
            this.WriteLocal("readme.txt", "old", "1.0");
            this.WriteLocal("same.txt", "kept", "1.0");
            this.WriteList(true, Served("readme.txt", "new", "2.0"), Served("data/sample.txt", "sub", "2.0"), Served("Same.txt", "other", "1.0"));
            this.StartApp(this.url);

            // 必须更新时"下次再说"不起作用
            this.Click("下次再说");
            // Gives the app time to react to that click; had the dialog closed, WaitForWindow for
            // the next button would time out.
            Thread.Sleep(500);
            this.Click("立即更新");
            this.WaitForRestartToFinish();

            Assert.Equal("new", this.ReadApp("readme.txt"));
            Assert.Equal("sub", this.ReadApp("data/sample.txt"));
            Assert.Equal("kept", this.ReadApp("same.txt"));
            Assert.DoesNotContain("/files/Same.txt", this.requests);
            // The app's update.xml must end up byte for byte equal to the served list.
            Assert.Equal(File.ReadAllText(Path.Combine(this.served, "update.xml")), this.ReadApp("update.xml"));
            // Neither the temporary download folder nor any .old backup may be left behind.
            Assert.False(Directory.Exists(Path.Combine(this.app, "update_tmp")));
            Assert.Empty(Directory.GetFiles(this.app, "*.old", SearchOption.AllDirectories));
        }

        [Fact]
        public void WrongMd5_KeepsLocalFiles_AndRetryUpdates()
        {
            // 没有本地update.xml时所有文件都是新的
            File.WriteAllText(Path.Combine(this.app, "readme.txt"), "old");
            // A plain file named data blocks creating the data folder that data/sample.txt needs.
            File.WriteAllText(Path.Combine(this.app, "data"), "in the way");
            this.WriteList(false, Served("readme.txt", "new", "2.0"), Served("data/sample.txt", "sub", "2.0"));
            // Served stored the MD5 of "new", so serving "broken" makes the download fail its
            // check.
            File.WriteAllText(Path.Combine(this.served, "files", "readme.txt"), "broken");
            this.StartApp(this.url);
            this.Click("立即更新");

            // A failed check must offer a retry and show a message, and readme.txt must stay
            // unchanged.
            this.WaitForWindow("重新更新");
            this.WaitForWindow("OK");
            Assert.Equal("old", this.ReadApp("readme.txt"));

            // With the right content restored, the retry passes the MD5 check and reaches the copy
            // step.
            File.WriteAllText(Path.Combine(this.served, "files", "readme.txt"), "new");
            this.Click("OK");
            this.Click("重新更新");

            // 文件data挡住了目录data:复制到一半出错,已有readme.txt.old时再重试
            Child.WaitUntil(() => File.Exists(Path.Combine(this.app, "readme.txt.old")), "first file replaced");
            this.Click("OK");
            // With the blocking file gone, the second retry can create data and finish.
            File.Delete(Path.Combine(this.app, "data"));
            this.Click("重新更新");
            this.WaitForRestartToFinish();
            Assert.Equal("new", this.ReadApp("readme.txt"));
            Assert.Equal("sub", this.ReadApp("data/sample.txt"));
        }

        [Fact]
        public void LaterUnreachableOrOutsideName_ChangeNothing()
        {
            this.WriteLocal("readme.txt", "old", "1.0");
            this.WriteList(false, Served("readme.txt", "new", "2.0"));
            var process = this.StartApp(this.url);
            // With MustUpdate false, the later button must let the process exit without
            // downloading anything.
            this.Click("下次再说");
            Child.WaitUntil(() => process.HasExited, "exit after later");

            // Nothing listens on this port, so the app shows a message with an OK button and then
            // exits.
            process = this.StartApp("http://127.0.0.1:" + Child.FreePort() + "/update.xml");
            this.Click("OK");
            Child.WaitUntil(() => process.HasExited, "exit after unreachable server");

            // A name with ../ would resolve outside the app folder; the assertions below require
            // that nothing is downloaded or written there.
            this.WriteList(false, Served("../outside.txt", "evil", "2.0"));
            this.StartApp(this.url);
            this.Click("立即更新");
            this.WaitForWindow("重新更新");

            Assert.Equal("old", this.ReadApp("readme.txt"));
            Assert.False(File.Exists(Path.Combine(this.root, "outside.txt")));
            Assert.DoesNotContain(this.requests, r => r.StartsWith("/files/"));
        }

        public void Dispose()
        {
            // Kills every app process still running, including restarted copies; a process may
            // exit between the listing and Kill, so errors are ignored.
            foreach (var pid in this.AppProcesses())
            {
                try
                {
                    System.Diagnostics.Process.GetProcessById(pid).Kill();
                }
                catch (Exception)
                {
                }
            }
            // Waits until none remain before stopping the server and deleting root.
            Child.WaitUntil(() => this.AppProcesses().Length == 0, "programs ended");
            this.listener.Stop();
            Directory.Delete(this.root, true);
        }

        private ProjectFile Served(string name, string content, string version)
        {
            // The file sits under served/files/name, creating subfolders as needed, e.g.
            // data/sample.txt creates served/files/data; the MD5 is taken from the file as written
            // here.
            var path = Path.Combine(this.served, "files", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return new ProjectFile { Name = name, Version = version, MD5 = Utils.GetFileMD5Hash(path) };
        }

        private void WriteLocal(string name, string content, string version)
        {
            File.WriteAllText(Path.Combine(this.app, name), content);
            // Local entries carry no MD5, and every call rewrites app/update.xml with all entries
            // so far.
            this.local.Files.Add(new ProjectFile { Name = name, Version = version });
            Write(Path.Combine(this.app, "update.xml"), this.local);
        }

        private void WriteList(bool mustUpdate, params ProjectFile[] files)
        {
            // Each call replaces the served update.xml with a new list.
            var project = new Project { MustUpdate = mustUpdate };
            project.Files.AddRange(files);
            Write(Path.Combine(this.served, "update.xml"), project);
        }

        private static void Write(string path, Project project)
        {
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(Project)).Serialize(stream, project);
            }
        }

        private string ReadApp(string name)
        {
            return File.ReadAllText(Path.Combine(this.app, name));
        }

        private System.Diagnostics.Process StartApp(string serverPath)
        {
            // MONO_IOMAP=all turns on Mono's Windows-style path mapping, including
            // case-insensitive file names.
            return Child.Start(Path.Combine(this.app, "UpdateExample.exe"), "", this.output, "UPDATE_URL", serverPath, "MONO_IOMAP", "all");
        }

        /// <summary>
        /// 重启后的程序自己检查一次更新,等它结束
        /// </summary>
        private void WaitForRestartToFinish()
        {
            // Counts update.xml requests over the whole test and waits for the third, then for
            // every app process to end.
            Child.WaitUntil(() => this.requests.Count(r => r == "/update.xml") == 3, "restarted program checks again");
            Child.WaitUntil(() => this.AppProcesses().Length == 0, "restarted program ends");
        }

        private int[] AppProcesses()
        {
            // Lists process ids whose /proc/<pid>/cmdline contains this test's app folder; a
            // process that ends while being read throws and is skipped.
            return Directory.GetDirectories("/proc")
                .Select(d => Path.GetFileName(d))
                .Where(d => d.All(char.IsDigit))
                .Where(d =>
                {
                    try
                    {
                        return File.ReadAllText("/proc/" + d + "/cmdline").Contains(this.app);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                })
                .Select(int.Parse).ToArray();
        }

        /// <summary>
        /// Mono下每个按钮是以其文字命名的X窗口
        /// </summary>
        private string WaitForWindow(string name)
        {
            string id = null;
            Child.WaitUntil(() =>
            {
                var lines = new ConcurrentQueue<string>();
                // Prints one "id name" line for each visible window; a name may contain spaces, so
                // only the part before the first space is kept as the id.
                var shell = Child.Start("sh", "-c 'for w in $(xdotool search --onlyvisible --name \"\"); do echo \"$w $(xdotool getwindowname $w)\"; done'", lines);
                shell.WaitForExit();
                // Takes the first window whose line ends with a space and the name, e.g. "12345
                // OK" gives "12345" for OK; with no match the poll repeats until the 30-second
                // timeout.
                id = lines.Where(l => l.EndsWith(" " + name)).Select(l => l.Split(' ')[0]).FirstOrDefault();
                return id != null;
            }, "window " + name);
            return id;
        }

        private void Click(string name)
        {
            // Moves the pointer 5 pixels into the button window and left-clicks, then waits for
            // xdotool to exit so clicks happen in order.
            Child.Start("xdotool", "mousemove --window " + this.WaitForWindow(name) + " 5 5 click 1", new ConcurrentQueue<string>()).WaitForExit();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    // GetContext throws once Dispose stops the listener, which ends this thread.
                    return;
                }
                var path = context.Request.Url.AbsolutePath;
                // The path is recorded before the lookup, so requests answered with 404 are
                // counted too.
                this.requests.Enqueue(path);
                // Maps the URL path onto the served folder, e.g. /files/data/sample.txt to
                // served/files/data/sample.txt.
                var file = Path.Combine(this.served, path.TrimStart('/'));
                if (File.Exists(file))
                {
                    var bytes = File.ReadAllBytes(file);
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
