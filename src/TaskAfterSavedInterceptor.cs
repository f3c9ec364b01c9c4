/*
 * Provides a do-nothing task after-save hook that takes the old and the new task.
 */
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.ProjectManagement.Business;
using GALREVAN.ProjectManagement.Entities;

namespace GALREVAN.ProjectManagement.BusinessPlugins
{
    public class TaskAfterSavedInterceptor : ITaskAfterSavedInterceptor
    {
        /// <summary>
        /// Returns a completed task without reading either task version; a subclass can override it
        /// to add behaviour.
        /// </summary>
        public virtual async Task Intercept(Guid applicationId, PmTask oldTask, PmTask newTask, RequestUser user)
        {
        }
    }
}
