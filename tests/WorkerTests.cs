using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ExternalWorker.Tests
{
    public class WorkerTests
    {
        [Fact]
        public void MainAppEndsWithoutZenonRuntime()
        {
            Assert.Empty(Process.GetProcessesByName("ZenRt32"));
            Thread thread = new Thread(() => Application.Run(new MainApp())) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(20)));
        }
    }
}
