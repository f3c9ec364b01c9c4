/*
 * Before a task is saved, looks up the stored task's parent and throws when the new end date is
 * later than the parent's end date.
 */
using GALREVAN.ProjectManagement.Business;
using GALREVAN.ProjectManagement.Entities;
using System;
using System.Threading.Tasks;

namespace GALREVAN.ProjectManagement.BusinessPlugins
{
    public class VerifyDateTaskBeforeSaveInterceptor : ITaskBeforeSaveInterceptor
    {
        public const string TaskToDateIsOverParentTask = "TaskToDateIsOverParentTask";
        private readonly ITaskRepository _taskRepository;
        public int Order { get; } = 1;

        public VerifyDateTaskBeforeSaveInterceptor(ITaskRepository taskRepository)
        {
            _taskRepository = taskRepository;
        }

        public async Task Intercept(PmTask oldTask, PmTask newTask)
        {
            if (newTask.ToDate.HasValue)
            {
                // The parent and application id come from oldTask, so nothing is checked when
                // oldTask is null.
                if (oldTask != null && oldTask.ParentId.HasValue)
                {
                    var parentTask = await _taskRepository.FindAsync(oldTask.ApplicationId, oldTask.ParentId.Value);
                    // Example: parent ends 10 March and new end is 11 March, so it throws. Equal
                    // dates pass, as does a missing parent or one with no end date.
                    if (parentTask != null && parentTask.ToDate.HasValue && newTask.ToDate.Value > parentTask.ToDate.Value)
                    {
                        throw new ArgumentException(TaskToDateIsOverParentTask);
                    }
                }
            }
        }
    }
}
