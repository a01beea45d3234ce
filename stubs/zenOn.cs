// Stand-in for the zenon Runtime's COM interface (namespace zenOn): the runtime is a host program that
// can't be had here, and its COM interface needs Windows. Only the members that the worker calls.
// The project is the current folder; its variables are the lines name=value of Values.txt there.
using System;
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
            return new OnlineVariables(Path);
        }
    }

    public class OnlineVariables
    {
        private string path;

        public OnlineVariables(string path)
        {
            this.path = path;
        }

        public OnlineVariable CreateOnlineVariables(string name)
        {
            return new OnlineVariable(System.IO.Path.Combine(path, "Values.txt"));
        }
    }

    public class OnlineVariable
    {
        public event VariableChangeEventHandler VariableChange;

        private string valuesFile;
        private List<string> names = new List<string>();
        private Dictionary<string, string> raised = new Dictionary<string, string>();
        private Timer timer = new Timer();

        public OnlineVariable(string valuesFile)
        {
            this.valuesFile = valuesFile;
        }

        public void Add(string name)
        {
            names.Add(name);
        }

        // Reads Values.txt twice a second on the UI thread and raises VariableChange for each added
        // variable whose value is new or differs from the last one raised.
        public void Define()
        {
            timer.Interval = 500;
            timer.Tick += (sender, e) =>
            {
                foreach (string line in File.ReadAllLines(valuesFile))
                {
                    int equals = line.IndexOf('=');
                    if (equals < 0)
                        continue;
                    Variable variable = new Variable(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
                    string last;
                    if (!names.Contains(variable.Name) || (raised.TryGetValue(variable.Name, out last) && last == variable.Value))
                        continue;
                    raised[variable.Name] = variable.Value;
                    VariableChange?.Invoke(variable);
                }
            };
            timer.Start();
        }
    }

    public class Variable
    {
        public string Name { get; }
        internal string Value { get; }

        internal Variable(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public object get_Value(object index)
        {
            return Value;
        }
    }
}
