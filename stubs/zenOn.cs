// Stand-in for the zenon Runtime's COM interface (namespace zenOn): the runtime is a host program that
// can't be had here, and its COM interface needs Windows. Only the members that the worker calls.
// The project is the current folder; its variables are the lines name=value of Values.txt there.
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace zenOn
{
    public delegate void VariableChangeEventHandler(Variable obVar);

    public class Application
    {
        public Projects Projects()
        {
            return new Projects();
        }
    }

    public class Projects
    {
        public IProject Item(object index)
        {
            return new IProject();
        }
    }

    public class IProject
    {
        public string Path { get; } = Directory.GetCurrentDirectory();

        public OnlineVariables OnlineVariables()
        {
            return new OnlineVariables();
        }
    }

    public class OnlineVariables
    {
        public OnlineVariable CreateOnlineVariables(string name)
        {
            return new OnlineVariable();
        }
    }

    public class OnlineVariable
    {
        public event VariableChangeEventHandler VariableChange;

        private List<string> names = new List<string>();
        private Dictionary<string, string> raised = new Dictionary<string, string>();
        private Timer timer = new Timer();

        public void Add(string name)
        {
            names.Add(name);
        }

        // Reads Values.txt twice a second on the UI thread and raises VariableChange for each added
        // variable whose value is new or differs from the last one raised.
        public void Define()
        {
            string valuesFile = System.IO.Path.Combine(new IProject().Path, "Values.txt");
            timer.Interval = 500;
            timer.Tick += (sender, e) =>
            {
                foreach (string line in File.ReadAllLines(valuesFile))
                {
                    string[] pair = line.Split(new[] { '=' }, 2);
                    string last;
                    if (pair.Length < 2 || !names.Contains(pair[0]) || (raised.TryGetValue(pair[0], out last) && last == pair[1]))
                        continue;
                    raised[pair[0]] = pair[1];
                    VariableChange?.Invoke(new Variable { Name = pair[0], value = pair[1] });
                }
            };
            timer.Start();
        }
    }

    public class Variable
    {
        public string Name { get; internal set; }
        internal string value;

        public object get_Value(object index)
        {
            return value;
        }
    }
}
