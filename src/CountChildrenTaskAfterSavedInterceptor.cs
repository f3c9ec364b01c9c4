/*
 * After a task is saved, counts the tasks whose ParentId is the saved task's Id twice, first with
 * no status filter and then only Closed ones, and patches both numbers onto that task's extended
 * property record. Both counts share one query model, so the unfiltered count has to run before a
 * status is added.
 */
using GALREVAN.ProjectManagement.Business;
using GALREVAN.ProjectManagement.Entities;
using GALREVAN.ProjectManagement.Entities.Enums;
using GALREVAN.ProjectManagement.Models;
using GALREVAN.Framework.ApiUtils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.ProjectManagement.BusinessPlugins
{
    public class CountChildrenTaskAfterSavedInterceptor : ITaskAfterSavedInterceptor
    {
        private readonly ITaskRepository _taskRepository;
        private readonly ITaskExtendPropertyRepository _taskExtendPropertyRepository;
        public int Order { get; } = 1;

        public CountChildrenTaskAfterSavedInterceptor(ITaskRepository taskRepository, ITaskExtendPropertyRepository taskExtendPropertyRepository)
        {
            _taskRepository = taskRepository;
            _taskExtendPropertyRepository = taskExtendPropertyRepository;
        }

        public async Task Intercept(Guid applicationId, PmTask oldTask, PmTask updatedTask, RequestUser actor)
        {
            // A null updatedTask skips both counts and the patch.
            if (updatedTask != null)
            {
                var taskQueryModel = new TaskQueryModel
                {
                    DateFrom = new DateTime(1950, 1, 1),
                    DateTo = new DateTime(2099, 1, 1),
                    ParentId = updatedTask.Id
                };

                var childrenTaskCount = await _taskRepository.CountByParentTaskAsync(applicationId, taskQueryModel);

                // The same model is reused, so this count keeps the ParentId and date range and
                // adds only the Closed status. Setting this before the first count would make both
                // figures closed-only.
                taskQueryModel.StatusObjs = new List<PmStatusEnums> { PmStatusEnums.Closed };
                var childrenTaskDone = await _taskRepository.CountByParentTaskAsync(applicationId, taskQueryModel);

                // actor.UserId is read here without a null check.
                await _taskExtendPropertyRepository.PatchUpdateAsync(
                    applicationId,
                    new PmTaskExtendPropertyPatchRequestModel
                    {
                        TaskId = updatedTask.Id,
                        ChildrenTaskCount = childrenTaskCount,
                        ChildrenTaskDone = childrenTaskDone
                    },
                    actor.UserId);
            }
        }
    }
}
