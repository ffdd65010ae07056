using System;
using System.ComponentModel;
using System.Collections.Generic;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Events
{
    /// <summary>
    /// Summary description for EventDispatcher.
    /// This class contains all events that can be dispatched in the module.
    /// </summary>
    public class EventDispatcher
    {
        /// <summary>
        /// All members are static, so no instance is ever needed; the constructor stays protected
        /// so the class can still be derived from.
        /// </summary>
        protected EventDispatcher()
		{
		}

        #region PRIVATE EVENT KEYS

        // Keys are used to identify the event
        private static readonly object ActiveProjectChangedEventKey = new object ();
        /// <summary>
        /// Each key is its own object instance, and EventHandlerList matches keys by reference, so
        /// every event keeps a separate delegate chain.
        /// </summary>
        private static readonly object ModuleTaskStatusChangedEventKey = new object ();
        private static readonly object ProjectListChangedEventKey = new object ();
        private static readonly object BatchRunCompletedEventKey = new object();

        #endregion

        #region EVENT HANDLER LIST
        /// <summary>
        /// A list of all eventhandlers
        /// </summary>
        protected static EventHandlerList EventHandlerList = new EventHandlerList (); 

        /// <summary>
        /// Get the event handler
        /// </summary>
        /// <param name="key"> The key </param>
        /// <returns> </returns>
        protected static Delegate GetEventHandler (object key)
        {
            // Returns null when nothing is subscribed to the key, which is why every On... method
            // checks for null before invoking.
            return EventHandlerList[key];
        }

        /// <summary>
        /// Add an event handler to the eventhandler list
        /// </summary>
        /// <param name="key"> Event key </param>
        /// <param name="handler"> The event handler </param>
        protected static void AddEventHandler (object key, Delegate handler)
        {
            // The handler is combined into the existing chain for the key; adding the same handler
            // twice makes it run twice per event.
            EventHandlerList.AddHandler (key, handler);
        }

        /// <summary>
        /// Remove an event handler from the eventhandler list
        /// </summary>
        /// <param name="key">Event key</param>
        /// <param name="handler">The event handler </param>
        protected static void RemoveEventHandler (object key, Delegate handler)
        {
            // Removing a handler that was never added leaves the chain unchanged. The list is
            // static, so a subscriber that never removes its handler stays reachable for the life
            // of the process.
            EventHandlerList.RemoveHandler (key, handler);
        }
        #endregion

        #region ACTIVE PROJECT CHANGED EVENT
        /// <summary>
        /// A new project was selected in the project combobox
        /// </summary>
        public static event ActiveProjectChangedEventHandler ActiveProjectChanged
        {
            // The custom add and remove store subscriptions in the shared list instead of in a
            // delegate field.
            add { AddEventHandler (ActiveProjectChangedEventKey, value); }
            remove { RemoveEventHandler (ActiveProjectChangedEventKey, value); }
        }

        /// <summary>
        /// Project has been changed
        /// </summary>
        /// <param name="sender"> Sender of the events </param>
        /// <param name="e"> The new project </param>
        public static void OnActiveProjectChanged (object sender, ActiveProjectChanged e)
        {
            // The chain is read once into a local, so a handler removed while the event is being
            // raised still runs for this call.
            var handler = GetEventHandler (ActiveProjectChangedEventKey);
            if (handler != null)
            {
                // The argument array must match the delegate signature (sender, args);
                // DynamicInvoke checks this only at run time.
                object[] parameters = new object[] { sender, e };
                // Handlers run synchronously on the caller's thread, in subscription order. An
                // exception in one handler reaches the caller wrapped in a
                // TargetInvocationException, and the remaining handlers do not run.
                handler.DynamicInvoke (parameters);
            }
        }

        #endregion

        #region MODULE TASK STATUS CHANGED EVENT

        /// <summary>
        /// The status of a running task has changed
        /// </summary>
        public static event ModuleTaskStatusChangedEventHandler ModuleTaskStatusChanged
        {
            add { AddEventHandler (ModuleTaskStatusChangedEventKey, value); }
            remove { RemoveEventHandler (ModuleTaskStatusChangedEventKey, value); }
        }
        
        /// <summary>
        /// Task status has been changed
        /// </summary>
        /// <param name="sender">Sender of the events</param>
        /// <param name="e">The task status</param>
        public static void OnModuleTaskStatusChanged (object sender, ModuleTaskStatusChanged e)
        {
            var handler = GetEventHandler (ModuleTaskStatusChangedEventKey);
            if (handler != null)
            {
                object[] parameters = new object[] { sender, e };
                handler.DynamicInvoke (parameters);
            }
        }

        #endregion

        #region RUN BATCH COMPLETED EVENT

        /// <summary>
        /// A run batch job has completed
        /// </summary>
        public static event BatchRunCompletedEventHandler BatchRunCompleted
        {
            add { AddEventHandler(BatchRunCompletedEventKey, value); }
            remove { RemoveEventHandler(BatchRunCompletedEventKey, value); }
        }

        /// <summary>
        /// A run batch job has completed
        /// </summary>
        /// <param name="sender">Sender of the events</param>
        /// <param name="e">The task status</param>
        public static void OnBatchRunCompleted(object sender, ModuleTaskStatusChanged e)
        {
            // The completed event carries the same ModuleTaskStatusChanged arguments as a status
            // change, so subscribers read the final status, output streams and result file from
            // it.
            var handler = GetEventHandler(BatchRunCompletedEventKey);
            if (handler != null)
            {
                object[] parameters = new object[] { sender, e };
                handler.DynamicInvoke(parameters);
            }
        }

        #endregion

        #region PROJECT LIST CHANGED EVENT

        /// <summary>
        /// The content of the project list has been changed (projects added or deleted)
        /// </summary>
        public static event ProjectListChangedEventHandler ProjectListChanged
        {
            add { AddEventHandler (ProjectListChangedEventKey, value); }
            remove { RemoveEventHandler (ProjectListChangedEventKey, value); }
        }

        /// <summary>
        /// The content of project list has been changed (projects added or deleted)
        /// </summary>
        /// <param name="sender"> Sender of the events </param>
        /// <param name="e"> The list of projects and the index </param>
        public static void OnProjectListChanged (object sender, ProjectListChanged e)
        {
            // Raised in the same way as the other events: nothing happens without subscribers, and
            // handlers run synchronously in order.
            var handler = GetEventHandler (ProjectListChangedEventKey);
            if (handler != null)
            {
                object[] parameters = new object[] { sender, e };
                handler.DynamicInvoke (parameters);
            }
        }
        #endregion
    }

    #region EVENT ARGS CLASSES

    /// <summary>
    /// Object properties have changed
    /// </summary>
    public class ObjectPropertiesChanged : EventArgs
    {
        /// <summary>
        /// Set only by the constructor; the arguments are read-only for subscribers.
        /// </summary>
        private ObjectProperties _objectProperties = null;

        public ObjectPropertiesChanged (ObjectProperties p)
        {
            _objectProperties = p;
        }

        public ObjectProperties ObjectProperties
        {
            get { return _objectProperties; }
        }
    }

    /// <summary>
    /// Object plane properties have changed
    /// </summary>
    public class ObjectPlanePropertiesChanged : EventArgs
    {
        private ObjectPlaneProperties _objectProperties = null;

        public ObjectPlanePropertiesChanged (ObjectPlaneProperties p)
        {
            _objectProperties = p;
        }

        public ObjectPlaneProperties ObjectProperties
        {
            get { return _objectProperties; }
        }
    }

    /// <summary>
    /// The status of task running has changed
    /// </summary>
    public partial class ModuleTaskStatusChanged : EventArgs
    {
        #region INSTANCE VARIABLES

        private TaskStatus taskStatus;
        private TaskName taskName;
        /// <summary>
        /// Reading a StreamReader advances its position. If several handlers read StandardOutput or
        /// StandardError, each one sees only what earlier readers left.
        /// </summary>
        private System.IO.StreamReader standardOutput;
        private System.IO.StreamReader standardError;
        /// <summary>
        /// Used to find the result files for this task.
        /// </summary>
        private ModuleTaskResultFile resultFile;
        private string parameters;

        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Create a ModuleTaskStatusChanged object
        /// </summary>
        /// <param name="taskStatus">The new task status</param>
        /// <param name="taskName">The task name</param>
        /// <param name="standardOutput">The standard out stream</param>
        /// <param name="standardError">The standard error stream</param>
        /// <param name="resultFile">The result file, needed to find result names</param>
        /// <param name="parameters"> Parameters </param>
        public ModuleTaskStatusChanged (TaskStatus taskStatus, TaskName taskName, System.IO.StreamReader standardOutput, System.IO.StreamReader standardError, ModuleTaskResultFile resultFile, string parameters)
        {
            this.taskStatus = taskStatus;
            this.taskName = taskName;
            this.standardOutput = standardOutput;
            this.standardError = standardError;
            this.resultFile = resultFile;
            this.parameters = parameters;
        }

        #endregion

        #region PUBLIC PROPERTIES
        /// <summary>
        /// The new status of task running
        /// </summary>
        public TaskStatus TaskStatus
        {
            get { return taskStatus; }
        }

        /// <summary>
        /// The task name
        /// </summary>
        public TaskName TaskName
        {
            get { return taskName; }
        }

        /// <summary>
        /// The standard output stream (holds the cmd box output)
        /// </summary>
        public System.IO.StreamReader StandardOutput
        {
            get { return standardOutput; }
        }

        /// <summary>
        /// The standard error stream (holds the cmd box error output)
        /// </summary>
        public System.IO.StreamReader StandardError
        {
            get { return standardError; }
        }

        /// <summary>
        /// Object used to match r-file in the res folder
        /// </summary>
        public ModuleTaskResultFile ResultFile
        {
            get { return resultFile; }
        }

        /// <summary>
        /// Parameters
        /// </summary>
        public string Parameters
        {
            get { return parameters; }
        }
        #endregion
    }

    /// <summary>
    /// List of projects has been changed
    /// </summary>
    public partial class ProjectListChanged : EventArgs
    {
        private int indexActiveProject;

        /// <summary>
        /// The new content of the project list has been calculated
        /// </summary>
        /// <param name="projects">The list of projects</param>
        /// <param name="indexActiveProject">The index of the new selected project</param>
        public ProjectListChanged (string[] projects, int indexActiveProject)
        {
            // The array is stored as passed, so the raiser and all subscribers share it.
            // ActiveProjectIndex is not range-checked against it.
            this.ProjectList = projects;
            this.indexActiveProject = indexActiveProject;
        }

        public int ActiveProjectIndex
        {
            get { return indexActiveProject; }
        }
    }

    #endregion // EVENT ARGS CLASSES
}
