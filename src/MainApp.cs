using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq;

namespace ExternalWorker
{
    /// <summary>
    /// Windowless application context that polls every 5 seconds and exits when ZenRt32 is gone.
    /// </summary>
    public class MainApp : ApplicationContext
    {
        private Timer timer = new Timer();
        zenonAccess acces = null;
        //WORKER:
        // 1. Check if ZENON is running with it and exit with it
        public MainApp()
        {
            timer.Interval = 5000;  // 5 seconds
            timer.Start();
            // The handler is attached after Start, which is fine because ticks run on the message
            // loop, only after the constructor has returned.
            timer.Tick += Timer_Tick;

            if (checkForZenonRuntime())
            {
                acces = zenonAccess.Instance;   //Lazy initialization
            }
                

        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            //Check for zenon and if project is opened
            if (!checkForZenonRuntime())
                Application.Exit();

            //Check if process is already running.
            checkForConcurrentProcess();
        }

        private bool checkForZenonRuntime()
        {
            // Check if zenon runtime is active
            Process[] processes = Process.GetProcessesByName("ZenRt32");
            foreach (var process in processes)
                process.Dispose();
            return processes.Length > 0;
        }

        private void checkForConcurrentProcess()
        {
            // Check how many instances for this process we have
            Process curProcess = Process.GetCurrentProcess();
            // Matches by process name, so any process with the same executable name counts as a
            // copy.
            Process[] processes = Process.GetProcessesByName(curProcess.ProcessName);

            if (processes.Length > 1)
            {
                // SOmething to kill
                DateTime lowestTime = processes.Min(item => item.StartTime);
                var others = processes.Where(item => item.StartTime != lowestTime);

                foreach (var process in others)
                {
                    process.Kill();
                }
            }

            foreach (var process in processes)
                process.Dispose();
            curProcess.Dispose();
        }
    }
}
