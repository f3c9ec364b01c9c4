/*
 * Plays the host application's part: creates the six interceptors with the in-memory repositories
 * from stubs/ and runs them around saving and deleting tasks and a project.
 */
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.ProjectManagement.Business;
using GALREVAN.ProjectManagement.BusinessPlugins;
using GALREVAN.ProjectManagement.Entities;
using GALREVAN.ProjectManagement.Entities.Enums;

namespace GALREVAN.ProjectManagement.Example
{
    /// <summary>
    /// All fields are static and built once, and the counting and date-checking interceptors get
    /// the same repository instance that SaveTask writes to, so each of them sees the tasks stored
    /// so far.
    /// </summary>
    public static class Program
    {
        private static readonly InMemoryTaskRepository _taskRepository = new();
        private static readonly InMemoryTaskExtendPropertyRepository _taskExtendPropertyRepository = new();
        private static readonly ITaskBeforeSaveInterceptor _taskBeforeSaveInterceptor = new VerifyDateTaskBeforeSaveInterceptor(_taskRepository);
        /// <summary>
        /// SaveTask runs these in array order and awaits each, so the counting one finishes before
        /// the next starts.
        /// </summary>
        private static readonly ITaskAfterSavedInterceptor[] _taskAfterSavedInterceptors =
        {
            new CountChildrenTaskAfterSavedInterceptor(_taskRepository, _taskExtendPropertyRepository),
            new TaskAfterSavedInterceptor()
        };
        private static readonly ITaskAfterDeleteInterceptor _taskAfterDeleteInterceptor = new TaskAfterDeleteInterceptor();
        private static readonly IProjectAfterSavedInterceptor _projectAfterSavedInterceptor = new ProjectAfterSavedInterceptor();
        private static readonly IProjectAfterDeleteInterceptor _projectAfterDeleteInterceptor = new ProjectAfterDeleteInterceptor();
        private static readonly RequestUser _user = new RequestUser { UserId = Guid.NewGuid() };

        /// <summary>
        /// Follows the host's order: fetch the stored version, run the before-save check, store,
        /// then run the after-saved hooks. If the check throws, the task is neither stored nor
        /// passed on to the after-saved hooks.
        /// </summary>
        private static async Task SaveTask(PmTask task)
        {
            // Fetched before the dictionary write, so it is the previous version, or null for a
            // new task or one stored under another application id.
            var storedTask = await _taskRepository.FindAsync(task.ApplicationId, task.Id);
            await _taskBeforeSaveInterceptor.Intercept(storedTask, task);
            // Stored before the after-saved hooks so that child counts taken by parent id include
            // this task.
            _taskRepository.Tasks[task.Id] = task;
            foreach (var interceptor in _taskAfterSavedInterceptors)
            {
                await interceptor.Intercept(task.ApplicationId, storedTask, task, _user);
            }
        }

        public static async Task Main()
        {
            var applicationId = Guid.NewGuid();
            var parentId = Guid.NewGuid();
            var parentEnd = new DateTime(2027, 3, 10);
            // The parent has no parent and keeps the default Open status.
            await SaveTask(new PmTask { Id = parentId, ApplicationId = applicationId, ToDate = parentEnd });
            PmTask child = null;
            // One Open and two Closed children; child ends up holding the last, Closed one.
            foreach (var status in new[] { PmStatusEnums.Open, PmStatusEnums.Closed, PmStatusEnums.Closed })
            {
                child = new PmTask { Id = Guid.NewGuid(), ApplicationId = applicationId, ParentId = parentId, ToDate = parentEnd, Status = status };
                await SaveTask(child);
            }

            // Saving the parent again runs the counting interceptor now that three children are
            // stored. The dictionary indexer on the next line throws KeyNotFoundException if no
            // patch was recorded for the parent.
            await SaveTask(new PmTask { Id = parentId, ApplicationId = applicationId, ToDate = parentEnd });
            var patch = _taskExtendPropertyRepository.Patches[parentId];
            Console.WriteLine($"Parent saved: ChildrenTaskCount {patch.ChildrenTaskCount}, ChildrenTaskDone {patch.ChildrenTaskDone}");

            try
            {
                // Re-saves the last child ending one day after its parent, with the stored Closed
                // child as the old version. The theory test expects this case to throw
                // ArgumentException. If it does not, the child is stored with the later date and
                // the after-saved hooks run.
                await SaveTask(new PmTask { Id = child.Id, ApplicationId = applicationId, ParentId = parentId, ToDate = parentEnd.AddDays(1) });
            }
            catch (ArgumentException exception)
            {
                Console.WriteLine($"Child ending 11 March: {exception.Message}");
            }

            // Removed before the after-delete hook runs, so the hook gets a task no longer in the
            // repository.
            _taskRepository.Tasks.Remove(child.Id);
            await _taskAfterDeleteInterceptor.Intercept(applicationId, child, _user);
            Console.WriteLine("Task deleted");
            var project = new PMProject();
            // A null old project marks this as a newly saved project.
            await _projectAfterSavedInterceptor.Intercept(applicationId, null, project, _user);
            Console.WriteLine("Project saved");
            await _projectAfterDeleteInterceptor.Intercept(applicationId, project, _user);
            Console.WriteLine("Project deleted");
        }
    }
}
