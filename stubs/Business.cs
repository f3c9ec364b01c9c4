/*
 * Stand-in for the host application's API: the interceptor and repository interfaces, and
 * in-memory repositories in place of the ones the host hands in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.ProjectManagement.Entities;
using GALREVAN.ProjectManagement.Models;

namespace GALREVAN.ProjectManagement.Business
{
    public interface ITaskBeforeSaveInterceptor
    {
        Task Intercept(PmTask oldTask, PmTask newTask);
    }

    public interface ITaskAfterSavedInterceptor
    {
        Task Intercept(Guid applicationId, PmTask oldTask, PmTask newTask, RequestUser user);
    }

    public interface ITaskAfterDeleteInterceptor
    {
        Task Intercept(Guid applicationId, PmTask deletedTask, RequestUser actor);
    }

    public interface IProjectAfterSavedInterceptor
    {
        Task Intercept(Guid applicationId, PMProject oldProject, PMProject newProject, RequestUser user);
    }

    public interface IProjectAfterDeleteInterceptor
    {
        Task Intercept(Guid applicationId, PMProject deletedProject, RequestUser actor);
    }

    public interface ITaskRepository
    {
        Task<PmTask> FindAsync(Guid applicationId, Guid id);
        Task<int> CountByParentTaskAsync(Guid applicationId, TaskQueryModel model);
    }

    public interface ITaskExtendPropertyRepository
    {
        Task PatchUpdateAsync(Guid applicationId, PmTaskExtendPropertyPatchRequestModel model, Guid userId);
    }

    public class InMemoryTaskRepository : ITaskRepository
    {
        public Dictionary<Guid, PmTask> Tasks { get; } = new();

        public Task<PmTask> FindAsync(Guid applicationId, Guid id)
        {
            return Task.FromResult(Tasks.TryGetValue(id, out var task) && task.ApplicationId == applicationId ? task : null);
        }

        public Task<int> CountByParentTaskAsync(Guid applicationId, TaskQueryModel model)
        {
            return Task.FromResult(Tasks.Values.Count(t => t.ApplicationId == applicationId && t.ParentId == model.ParentId
                && (!t.ToDate.HasValue || (t.ToDate >= model.DateFrom && t.ToDate <= model.DateTo))
                && (model.StatusObjs == null || model.StatusObjs.Count == 0 || model.StatusObjs.Contains(t.Status))));
        }
    }

    public class InMemoryTaskExtendPropertyRepository : ITaskExtendPropertyRepository
    {
        public Dictionary<Guid, PmTaskExtendPropertyPatchRequestModel> Patches { get; } = new();

        public Task PatchUpdateAsync(Guid applicationId, PmTaskExtendPropertyPatchRequestModel model, Guid userId)
        {
            Patches[model.TaskId] = model;
            return Task.CompletedTask;
        }
    }
}
