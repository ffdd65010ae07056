/*
 * Subscribes one handler to each of four static EventDispatcher events, plus a second handler to
 * ProjectListChanged. It raises each event once and checks that the handlers ran in raise order
 * with the sender and data they were given. Because the events are static and shared by the whole
 * process, the handlers are removed in a finally block. The second handler is kept through one
 * more round, so only it should be heard, which shows that removed handlers get nothing while a
 * remaining one still runs.
 */
using System.Collections.Generic;
using SystemFrameworks.Enums;
using SystemFrameworks.Events;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The process-wide events of the EventDispatcher. </summary>
    public class EventDispatcherTests
    {
        [Fact]
        public void EachEventReachesItsSubscribersUntilRemoved()
        {
            var heard = new List<string>();
            ActiveProjectChangedEventHandler project = (s, e) => heard.Add(s + " active " + e.ProjectName);
            ModuleTaskStatusChangedEventHandler status = (s, e) => heard.Add(s + " status " + e.TaskName + " " + e.TaskStatus + " " + e.Parameters);
            BatchRunCompletedEventHandler batch = (s, e) => heard.Add(s + " batch " + e.TaskName + " " + e.TaskStatus);
            ProjectListChangedEventHandler list = (s, e) => heard.Add(s + " list " + string.Join(",", e.ProjectList) + " " + e.ActiveProjectIndex);
            ProjectListChangedEventHandler second = (s, e) => heard.Add(s + " list again");
            // The last constructor argument is the parameter text that the status handler prints;
            // the three nulls are left unset.
            var running = new ModuleTaskStatusChanged(TaskStatus.Running, TaskName.DTMCalc, null, null, null, "-x");
            var done = new ModuleTaskStatusChanged(TaskStatus.CompletedOK, TaskName.WindFieldCalc, null, null, null, "");
            EventDispatcher.ActiveProjectChanged += project;
            EventDispatcher.ModuleTaskStatusChanged += status;
            EventDispatcher.BatchRunCompleted += batch;
            EventDispatcher.ProjectListChanged += list;
            EventDispatcher.ProjectListChanged += second;
            try
            {
                EventDispatcher.OnActiveProjectChanged("a", new ActiveProjectChanged("Sample"));
                EventDispatcher.OnModuleTaskStatusChanged("b", running);
                EventDispatcher.OnBatchRunCompleted("c", done);
                EventDispatcher.OnProjectListChanged("d", new ProjectListChanged(new[] { "x.ws", "y.ws" }, 1));
                // Both ProjectListChanged handlers run, in the order they were subscribed.
                Assert.Equal(new[] { "a active Sample", "b status DTMCalc Running -x", "c batch WindFieldCalc CompletedOK", "d list x.ws,y.ws 1", "d list again" }, heard);
            }
            finally
            {
                EventDispatcher.ActiveProjectChanged -= project;
                EventDispatcher.ModuleTaskStatusChanged -= status;
                EventDispatcher.BatchRunCompleted -= batch;
                EventDispatcher.ProjectListChanged -= list;
            }

            heard.Clear();
            EventDispatcher.OnActiveProjectChanged("a", new ActiveProjectChanged("Sample"));
            EventDispatcher.OnModuleTaskStatusChanged("b", running);
            EventDispatcher.OnBatchRunCompleted("c", done);
            // An empty list with index 0 is enough, because the remaining handler ignores the
            // event data.
            EventDispatcher.OnProjectListChanged("d", new ProjectListChanged(new string[0], 0));
            // The last handler is removed only after the final raise, so the test leaves no
            // subscriber behind.
            EventDispatcher.ProjectListChanged -= second;
            Assert.Equal(new[] { "d list again" }, heard);
        }
    }
}
