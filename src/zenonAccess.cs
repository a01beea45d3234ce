/*
 * Connects to the first project of the running zenon runtime, registers the variable names listed
 * in VariablesToAdd.txt for online monitoring and writes each reported change to the debug log.
 * The single instance is built on first access to Instance, and DebugLog also takes its file
 * folder from it.
 */
using System;
using System.IO;
using zenOn;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace ExternalWorker
{
    public class zenonAccess
    {
        public static zenonAccess Instance { 
            get { if (instance == null)
                    instance = new zenonAccess();
                return instance; } }

        //Zenon must be running and project must be open

        private static zenonAccess instance = null;

        private string[] variablesToAdd; //Means Variables that will be monitored

        System.Array vars = null;

        private OnlineVariable OnlineC;
        private IProject project;


        private zenonAccess()
        {
            project = new zenOn.Application().Projects().Item(0);
            // Reads one variable name per line. If reading fails, the exception leaves instance
            // null, so the next access to Instance tries again.
            variablesToAdd = File.ReadAllLines(GetTextAndFormatPath() + @"\VariablesToAdd.txt");
            OnlineC = project.OnlineVariables().CreateOnlineVariables("ExternalWorker");
            foreach (string variable in variablesToAdd)
                OnlineC.Add(variable);
            OnlineC.VariableChange += OnlineC_VariableChange;
            OnlineC.Define();
            vars = variablesToAdd;
        }

        /// <summary>
        /// The project's "Text and formats" folder.
        /// </summary>
        public string GetTextAndFormatPath()
        {
            return project.Path + @"\FILES\zenon\custom\text";
        }

        private async void OnlineC_VariableChange(zenOn.Variable obVar)
        {
            // Skips changes that arrive before vars is set at the end of the constructor.
            if (vars != null)
            {
                await DebugLog.getinstance().CreateLogEntry(obVar.Name + " = " + obVar.get_Value(0));
            }
        }
    }
}
